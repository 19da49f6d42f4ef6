/*
 * Drives the union tour flow for the AH page and the PVE map, stage and fight screens. Each
 * request sends a numbered network message; its callback converts the reply into a cached page
 * model and opens the matching page. The last PVE reply is kept in _unionPveInfo, and the stage
 * properties, ViewStage and Fight all read it, so a PVE info request must succeed before they are
 * used. _stageId carries the chosen stage into the next stage page conversion.
 */
using System;
using UnityEngine;
using NetworkFrame;
using GameCore;

public class UnionTourController
{
    /// <summary>
    /// Page models are created once and refilled by ConvertFrom or SyncStageInfo, so a page
    /// receives the same instance on every visit.
    /// </summary>
    UnionAHPageModel _ahInfo = new UnionAHPageModel();
    /// <summary>
    /// This is replaced by each PVE info reply, and the stage properties, ValidStage, ViewStage and
    /// Fight read its data field.
    /// </summary>
    MsgUnionPveStageInfo _unionPveInfo = new MsgUnionPveStageInfo();
    UnionPveStagePageModel _stageInfo = new UnionPveStagePageModel();
    UnionPveMapModel _mapInfo = new UnionPveMapModel();
    /// <summary>
    /// This holds the stage the next stage page converts for; it stays 1 until ViewStage or a
    /// confirmed SelectStage changes it.
    /// </summary>
    int _stageId = 1;

    private static UnionTourController _instance = null;

    public static UnionTourController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnionTourController();
            }
            return _instance;
        }
    }

    public void RequestAHInfo()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169029, arg, RetrieveAuctionHouseInfo, ErrorMessageCallBack);

    }

    void RetrieveAuctionHouseInfo(uint msgId, object msg)
    {
        var info = msg as MsgUnionBetListInfo;
        // A positive rCb is shown in a dialog and added to the local bank's julebu_gx before the
        // page model is refreshed.
        if(info.rCb > 0)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, String.Empty, string.Format(NLocalizer.Instance.get_info(3000372), info.rCb));
            GameCore.GameInfo.Bank.julebu_gx += info.rCb;
        }
        _ahInfo.ConvertFrom(info);
        // The model is converted even when the list is empty, but then only a pop-up appears
        // instead of the page.
        if (info.data == null || (info.data != null && info.data.Count == 0))
        {
            UIManager.UIHandler.Instance.ShowPopView(NLocalizer.Instance.get_info(3000307));
        }
        else
        {
            ShowAHPage();
        }

        
    }

    public void RequestCreatingBet(string id, int cp, int p)
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("_id", id);
        arg.AddParam("cp", cp.ToString());
        arg.AddParam("p", p.ToString());
        NetworkHandler.Instance.Request(169030, arg, RetrieveCreatingBetResult, CreateBetErrorMessageCallBack);
    }

    void CreateBetErrorMessageCallBack(uint msgId, object err)
    {
        ActiveTaskMgr.ErrorMessageCallBack(msgId, err);
        // After the error is reported, the AH info is fetched again and the page reopens if it has
        // entries.
        RequestAHInfo();
    }

    void RetrieveCreatingBetResult(uint msgId, object msg)
    {
        var info = msg as AttElements;
        // The reply's bank data goes through SetBankInfo before the AH list is fetched again.
        GameCore.GameInfo.SetBankInfo(info.data);
        RequestAHInfo();
    }

    void ShowAHPage()
    {
        // _ahInfo has already been filled by RetrieveAuctionHouseInfo; it is assigned once the
        // page object exists.
        UIManager.UIHandler.Instance.ShowPage("UnionAHPage", (GameObject go) => {
            var view = go.GetComponent<UnionAHPageView>();
            view.Data = _ahInfo;
        });
    }

    public void RequestPveInfo(PvePageType pageType)
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkCallback callBack;
        // Both pages use the same request; only the reply handler differs.
        if(pageType == PvePageType.Map)
        {
            callBack = RetrievePVEInfoShowMap;
        }
        else
        {
            callBack = RetrievePVEInfoShowStage;
        }
        NetworkHandler.Instance.Request(169026, arg, callBack, ErrorMessageCallBack);
    }

    void RetrievePVEInfoShowMap(uint msgId, object msg)
    {
        _unionPveInfo = msg as MsgUnionPveStageInfo;
        UIManager.UIHandler.Instance.ShowPage("UnionPveMapPage", (GameObject go) =>
        {
            // Conversion happens inside the page callback, once the page object exists, and the
            // callback also switches to the PVE background.
            _mapInfo.ConvertFrom(_unionPveInfo);
            var view = go.GetComponent<UnionPveMapView>();
            view.Data = _mapInfo;
            UIManager.UIHandler.Instance.SwitchBG("BgPve");
        });
    }

    void RetrievePVEInfoShowStage(uint msgId, object msg)
    {
        _unionPveInfo = msg as MsgUnionPveStageInfo;
        // Without pveUser data the stage page is not shown, and the same reply is handled as a map
        // request.
        if(_unionPveInfo.data.pveUser == null)
        {
            RetrievePVEInfoShowMap(msgId, msg);
            return;
        }

        UIManager.UIHandler.Instance.ShowPage("UnionPveStagePage", (GameObject go) =>
        {
            // Conversion uses _stageId from the last ViewStage or confirmed SelectStage.
            _stageInfo.ConvertFrom(_unionPveInfo, _stageId);
            var view = go.GetComponent<UnionPveStageView>();
            view.Data = _stageInfo;
        });
    }

    public void ShowMapPage()
    {
        UIManager.UIHandler.Instance.ShowPage("UnionPveMapPage");
        UIManager.UIHandler.Instance.SwitchBG("BgPve");
    }

    public void ShowStagePage()
    {
        UIManager.UIHandler.Instance.ShowPage("UnionPveStagePage");
    }

    /// <summary>
    /// These read the last cached reply; a SelectedStage of 0 is treated by ValidStage and
    /// ViewStage as no selection.
    /// </summary>
    public int SelectedStage
    {
        get{return _unionPveInfo.data.unionInfo.selPveGk;}
    }

    public int ProgressStage
    {
        get{return _unionPveInfo.data.unionInfo.pveGk;}
    }

    public int PrevStage
    {
        get{return _unionPveInfo.data.unionInfo.pvePreGkId;}
    }

    public int ValidStage
    {
        get
        {
            //user prev win, server has give pveResult, return win stage id
            //user prev lose, return lose stage id == selected or progress stage
            //user no prev, return seleced or progress stage 
            int id = 0;

            // Example: with no pveUser, SelectedStage 0 and ProgressStage 4 give 4, and
            // SelectedStage 3 gives 3. With pveUser present, pveResult's gkId takes precedence
            // over unionInfo.pveGk; if both are null the result is 0.
            if(_unionPveInfo.data.pveUser == null)
            {
                if(SelectedStage == 0)
                {
                    id = ProgressStage;
                }
                else
                {
                    id = SelectedStage;
                }
            }
            else if(_unionPveInfo.data.pveResult != null)
            {
                id = _unionPveInfo.data.pveResult.gkId;
            }
            else if(_unionPveInfo.data.unionInfo != null)
            {
                id = _unionPveInfo.data.unionInfo.pveGk;
            }

            return id;
        }
    }


    public void ViewStage(int stageId)
    {
        _stageId = stageId;
        // With a pveResult present, the stage page is requested only for ValidStage; other stages
        // do nothing.
        if(_unionPveInfo.data.pveResult != null)
        {
            if (stageId == ValidStage)
            {
                RequestPveInfo(PvePageType.Stage);
            }
        }
        else if(GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l)
        {
            if(SelectedStage == 0)
            {
                if (ProgressStage >= stageId)
                {
                    ShowDetailAndSelectStage(stageId, false);
                }
            }
            else
            {
                if (SelectedStage == stageId)
                {
                    ShowDetailAndSelectStage(stageId, true);
                }
            }

        }
    }

    public void ShowDetailAndSelectStage(int stageId, bool isSelected)
    {
        UIManager.UIHandler.Instance.ShowPage("UnionPveStagePage", (GameObject go) =>
        {
            // SyncStageInfo refreshes the cached stage model for this stage before the view
            // receives it.
            _stageInfo.SyncStageInfo(stageId, isSelected);
            var view = go.GetComponent<UnionPveStageView>();
            view.Data = _stageInfo;
        });
    }

    public void Fight()
    {
        #region validation
        // A fight requires a pveResult and a daily count c below challenge_number_per_day;
        // otherwise a dialog is shown and no request is sent.
        if(_unionPveInfo.data.pveResult != null)
        {
            if(_unionPveInfo.data.pveUser.c >= GameCore.NewStaticData.Instance.UnionPveSystemConfig.challenge_number_per_day)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, String.Empty, NLocalizer.Instance.get_info(3000279));
                return;
            }
        }
        else
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, String.Empty, NLocalizer.Instance.get_info(3000280));
            return;
        }
        #endregion

        // This snapshots ex, yb, the experience offset and the level before the fight, so
        // RetrieveUnionPVEFight can subtract them from the values after rewards.
        GameCore.GameInfo.mRewardInfo = new MatchRewardInfo();
        GameInfo.mRewardInfo.ex = GameInfo.Bank.ex;
        GameInfo.mRewardInfo.yb = GameInfo.Bank.yb;
        GameInfo.mRewardInfo.ex_begin_offset = GameInfo.get_exp_offset();
        GameInfo.mRewardInfo.begin_lv = GameInfo.Bank.lv;

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169028, arg, RetrieveUnionPVEFight, ErrorMessageCallBack);
    }

    void RetrieveUnionPVEFight(uint msgId, object msg)
    {
        var info = msg as MsgUnionPveFightInfo;
        GameCore.GameInfo.mRewardInfo.i2 = info.data.rewards.i2;
        GameCore.GameInfo.mRewardInfo.i1 = GameCore.GameInfo.GetAddedBankInfo(info.data.rewards.i1);
        GameCore.GameInfo.mRewardInfo.unionFall = info.data.rewards.uI1;
        GameCore.GameInfo.AddItems(info.data.rewards.i1, info.data.rewards.i2, info.data.rewards.cards);

        // Rewards are added before the subtraction, so if AddItems raises Bank.ex from 1000 to
        // 1150, ex becomes 150.
        GameInfo.mRewardInfo.ex = GameInfo.Bank.ex - GameInfo.mRewardInfo.ex;
        GameInfo.mRewardInfo.yb = GameInfo.Bank.yb - GameInfo.mRewardInfo.yb;
        GameInfo.mRewardInfo.ex_end_offset = GameInfo.get_exp_offset();
        GameInfo.mRewardInfo.end_lv = GameInfo.Bank.lv;

        GameCore.GameInfo.mReplayInfo = info.data.replay;
        GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.UNION_TOUR;
        // The replay and its type are set on GameInfo before MatchReadyPage is opened.
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
    }

    public void SelectStage(int stageId)
    {
        // The dialog names the stage from PVERobots indexed by stageId; only a "confirm" answer
        // stores _stageId and sends the selection.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, string.Empty, string.Format(NLocalizer.Instance.get_info(3000283), NewStaticData.Instance.PVERobots[stageId].n),delegate(string msg)
            {
                if (msg == "confirm")
                {
                    _stageId = stageId;

                    NetworkArgument arg = new NetworkArgument();
                    arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    arg.AddParam("gkId", stageId.ToString());
                    NetworkHandler.Instance.Request(169027, arg, RetrieveUnionSelectStageResult, ErrorMessageCallBack);
                }
            });

    }

    void RetrieveUnionSelectStageResult(uint msgId, object msg)
    {
        MessageResult info = msg as MessageResult;
        // On success the map is requested again so it shows the new selection.
        RequestPveInfo(PvePageType.Map);
    }

    void ErrorMessageCallBack(uint msgId, object err)
    {
        ActiveTaskMgr.ErrorMessageCallBack(msgId, err);
    }
}
