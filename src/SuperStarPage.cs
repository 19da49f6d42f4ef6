/*
 * Shows the player's super star card, its fan progress, daily challenge and reset counters, and a
 * list of pending fan rewards, all read from the shared SuperStarData singleton. On enable the
 * page sends two requests for the current user: one for the super star record and one for the
 * pending fan list. Each reply is stored in the singleton by its own callback, and the two replies
 * may arrive in either order. The card and counter display is redrawn through the
 * "UI_SuperStarPage" event and after a successful reset or claim. The action methods check local
 * state before they send a request or open another page, and they record this page so the user can
 * come back to it. The static BackPage value picks where OnBack goes.
 */
using System;
using GameCore;
using UnityEngine;
using NetworkFrame;
using UIManager;
public class SuperStarPage : Page
{
    /// <summary>
    /// Static, so it is shared by every instance. A value of 0 or more is a lineup position, -2
    /// means AllMatchPage, and any other value means MainPage.
    /// </summary>
    static int BackPage;
    public CardShower cardShower;
    public UILabel super_level;
    public UILabel super_exp;
    public UILabel msg_content;
    public UILabel fans_tip;
    public UILabel challenge_count;
    public UILabel reset_count;
    public UILabel cost_number;
    public UILabel addition_val;
    public UISlider exp_slider;
    public GameObject root;
	public UIScrollBar scroll;
	public BoxCollider boxCollider;
    public UISprite receiveBtnSprite;
    public Collider receiveBtnCollider;
    public UISprite tag;
    public GameObject EmptyCard;

    public UISprite super_level_BG;
    public UISprite super_exp_BG;
    //记录重置花费的金币
    int m_current_cost;
    /// <summary>
    /// Set in ResetChallengeCount before the request is sent, then subtracted from gold in
    /// ResetCallback, so the amount taken is the cost worked out when the reset was asked for.
    /// </summary>
    int lineUpPos = -1;
    void Awake()
    {
        //重置次数
        reset_count.text = NLocalizer.get_single().get_format_info(9030053,"--");
        // The listener is removed again in OnDestroy, so the event never calls into a destroyed
        // page.
        EventManager.Instance.AddListener("UI_SuperStarPage", UIRefresh);
    }
    void OnDestroy()
    {
        EventManager.Instance.RemoveListener("UI_SuperStarPage", UIRefresh);
    }
    void OnEnable()
    {
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        UIHandler.Instance.SwitchBG("BG26", isAnim);
        // Both requests reuse this argument, which carries only the user id.
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid",GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(197001,arg,Callback,ErrorCallback);
        // Clears the old list so nothing stale shows before GetFansCallback rebuilds it.
        msg_content.text = string.Empty;
        NetworkHandler.Instance.Request(197009,arg,GetFansCallback,ErrorCallback);
    }
    public override void PageStart()
    {
        Single<UIHelper>.Instance.BackCallback = OnBack;
    }
    void GetFansCallback(uint msgId,object msg)
    {
        // The list is emptied before it is refilled, so entries missing from this reply do not
        // stay. Each entry is keyed by its _id, which is the key that ClaimFansCallback matches
        // against.
        Single<SuperStarData>.Instance.fansData.Clear();
        GetFansData _msg = msg as GetFansData; 
        Debug.Log("Fans num: " + _msg.data.Count);
        foreach(FansData _data in _msg.data)
        {
            Single<SuperStarData>.Instance.fansData.Add(_data._id,_data);
        }
        Single<SuperStarData>.Instance.claimed = _msg.claimed;
        RefreshFans();
    }
    public void RefreshFans()
    {
        string newInfo = string.Empty;
	    int lineCount = 0;
        foreach(FansData _data in Single<SuperStarData>.Instance.fansData.Values)
        {
			lineCount++;
            // Each entry adds one line: the fan name in yellow, then the name of the player looked
            // up by pi in green, then the fan count.
            newInfo += NLocalizer.get_single().get_format_info(9030082,
				                            Utility.YellowColor(_data.n),
				                            Utility.GreenColor(NewStaticData.Instance.PlayerDataList.GetElement(_data.pi).n),
				                            _data.fs.ToString())+"\n";
        }
		// The collider grows by 60 per line from a base of 300, so the scroll area covers the
		// whole text. For example, three entries give a size of 320 by 480.
		boxCollider.size = new Vector3(320,300+lineCount*60);
        msg_content.text = newInfo;
        // The claim cap comes from the table entry for the player's VIP level, and the tip shows
        // the amount already claimed against that cap.
        int max_fans = NewStaticData.Instance.superVips[GameInfo.Bank.vip].fans;
        fans_tip.text = NLocalizer.get_single().get_format_info(9030055,Single<SuperStarData>.Instance.claimed.ToString(),max_fans.ToString());
		// Scrolls back to the top after every rebuild.
		scroll.scrollValue = 0.0f;
        // With no entries the button turns grey and its collider is turned off, so it cannot be
        // pressed.
        if(Single<SuperStarData>.Instance.fansData.Count == 0)
        {
            receiveBtnSprite.spriteName = "COMMON_Button_gray";
            receiveBtnCollider.enabled = false; 
        }
        else
        {
            receiveBtnSprite.spriteName = "COMMON_Button";
            receiveBtnCollider.enabled = true; 
        }
    }
    void Callback(uint msgId,object msg)
    {
        NetworkFrame.SuperStar _msg = msg as NetworkFrame.SuperStar;
        Single<SuperStarData>.Instance.SuperStarInfo = _msg;
        // Stays at 0 when data or tf is missing, which hides the tag.
        int remainTF = 0;
        if(Single<SuperStarData>.Instance.SuperStarInfo.data !=  null && Single<SuperStarData>.Instance.SuperStarInfo.data.tf != null)
        {
            int usedTF = 0;
            foreach(int point in Single<SuperStarData>.Instance.SuperStarInfo.data.tf)
            {
                usedTF += point;
            }
            // The points left are SUPER_LV minus the sum of tf, floored at 0. For example,
            // SUPER_LV 5 with tf {2,1,0} leaves 2, so the tag is shown.
            remainTF = Math.Max(Single<SuperStarData>.Instance.SuperStarInfo.data.SUPER_LV - usedTF,0);
        }
        if(remainTF > 0)
        {
            tag.enabled = true;
        }
        else
        {
            tag.enabled = false;
        }
    }

    void ErrorCallback(uint msgId,object err)
    {
        // The error object is read as an ErrMessage, and its text goes into a dialog that has only
        // a confirm button.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,string.Empty,(err as ErrMessage).msg);
    }

    void UIRefresh()
    {
        NetworkFrame.Card card = null;
        if(Single<SuperStarData>.Instance.SuperStarInfo.data != null)
        {
            // Finds the star card among the player's cards by the stored _id. With no data the
            // card stays null and the page shows its empty state.
            card = GameInfo.GetCard(Single<SuperStarData>.Instance.SuperStarInfo.data._id);
        }

        cardShower.set_info(card);
        if(card == null)
        {
            super_level.text = string.Empty;
            exp_slider.sliderValue = 0f;
            super_exp.text = string.Empty;
            super_level_BG.enabled = false;
            super_exp_BG.enabled = false;
            EmptyCard.SetActive(true);
        }
        else
        {
            Debug.Log("Card:"+card.card.n+"  fs:"+card.fs);
            EmptyCard.SetActive(false);
            int lv = card.SUPER_LV;
            super_level.text = lv.ToString();
            super_level_BG.enabled = true;
            super_exp_BG.enabled = true;
            int total = 0;
            int current = 0;
            // At or above the level limit taken from the card quality's config entry (the same
            // check Challenge uses), the bar is full: current and total are both the size of the
            // last level's step.
            if(lv >= NewStaticData.Instance.SystemQualityList[card.card.q].config[11])
            {
                total = current = NewStaticData.Instance.superFans[lv].fans - NewStaticData.Instance.superFans[lv-1].fans;
            }
            else
            {
                // Otherwise the bar shows progress inside the current level. For example, with
                // thresholds of 100 at this level and 250 at the next, and fs at 180, it shows
                // 80/150 and a slider value of about 0.53.
                total = NewStaticData.Instance.superFans[lv+1].fans - NewStaticData.Instance.superFans[lv].fans;
                current = (int)card.fs - NewStaticData.Instance.superFans[lv].fans;
            }
            exp_slider.sliderValue = (float)current / (float)total;
            super_exp.text = current+"/"+total;
        }
        root.SetActive(true);

        int _total = NewStaticData.Instance.superReset.Count;
        int _usedRefreshCount = Single<SuperStarData>.Instance.SuperStarInfo.r;
        // Capped at the table size, so at most every entry counts as used.
        int curIndex = Math.Min(_usedRefreshCount,_total);
        int __cost = 0;
        int _cost = 0;
        // The bonus text uses the buff of the last reset already used, or 0 when none has been
        // used.
        if (curIndex == 0)
        {
            _cost = 0;
        }
        else
        {
            _cost = NewStaticData.Instance.superReset[curIndex-1].buff;
        }
        // The cost shown is the next reset's cost, or the last entry's cost once all are used. For
        // example, with 3 entries and r=1 it shows the buff of entry 0 and the cost of entry 1,
        // and with r=3 it shows the buff and cost of entry 2.
        if (curIndex == NewStaticData.Instance.superReset.Count)
            __cost = NewStaticData.Instance.superReset[curIndex-1].cost;
        else
            __cost = NewStaticData.Instance.superReset[curIndex].cost;
        addition_val.text = NLocalizer.get_single().get_format_info(9030054,_cost.ToString());
        reset_count.text = NLocalizer.get_single().get_format_info(9030053,(_total - _usedRefreshCount).ToString());
        cost_number.text = __cost.ToString();
        int _dailyCount = NewStaticData.Instance.superStarConfig.daily_play;
        // Shows the challenges left as "left/daily", where left is daily_play minus c.
        challenge_count.text = NLocalizer.get_single().get_format_info(9030064,_dailyCount - Single<SuperStarData>.Instance.SuperStarInfo.c + "/"+_dailyCount);
    }

    void Start()
    {
        
    }

    void Update()
    {
    }
    void OnSwitch()
    {
        // Stays 0 when no star is set, and is passed to the player list as the current choice.
        int index = 0;
        if(Single<SuperStarData>.Instance.SuperStarInfo.data !=  null)
        {
            index = Single<SuperStarData>.Instance.SuperStarInfo.data._id;
        }
        UIHandler.Instance.ShowPage("PlayerListPage",delegate(GameObject page)
        {
            page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT,9,index); 
        });
    }

    void SuperRoad()
    {
        // With no star chosen the user only gets a message and no request is sent.
        if(Single<SuperStarData>.Instance.SuperStarInfo.data == null)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030057));
            return;
        }
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid",GameInfo.mUserID.ToString());
        arg.AddParam("ucid",Single<SuperStarData>.Instance.SuperStarInfo.data._id.ToString());
        NetworkHandler.Instance.Request(197006,arg,GetApproachCallback);
    }
    void GetApproachCallback(uint msgId,object msg)
    {
        ApproachData _msg = msg as ApproachData;
        // Stores the returned talent spread on the star data so that other pages reading the
        // singleton see it.
        Single<SuperStarData>.Instance.SuperStarInfo.data.tf = _msg.data;
        int max = 0;
        int maxType = 0;
        // Reads the first three entries and keeps the first index holding the largest value that
        // is above zero, so a tie goes to the earlier index. For example, {0,3,3} gives 1.
        for(int i = 0;i < 3; i ++)
        {
            if(_msg.data[i] > max)
            {
                max = _msg.data[i];
                maxType = i;
            }
        }
        // If every point is zero the start page opens; otherwise the road page opens on the
        // strongest talent.
        if(max > 0)
        {
            Single<SuperStarData>.Instance.curTalentView = maxType;
            UIHandler.Instance.ShowPage("SuperRoadPage");
            // Records SuperStarPage as the cached page to go back to.
            Single<UIManager.UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE,"SuperStarPage"));
        }
        else
        {
            UIHandler.Instance.ShowPage("SuperRoadStartPage");
            Single<UIManager.UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE,"SuperStarPage"));
        }
    }
    void Challenge()
    {
        if(Single<SuperStarData>.Instance.SuperStarInfo.data == null)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030057));
            return;
        }
        //请先提升巨星体系运动员等级
        if(Single<SuperStarData>.Instance.SuperStarInfo.data.SUPER_LV >= NewStaticData.Instance.SystemQualityList[Single<SuperStarData>.Instance.SuperStarInfo.data.card.q].config[11])
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030127));
            return; 
        }
        int _dailyCount = NewStaticData.Instance.superStarConfig.daily_play;
        if(Single<SuperStarData>.Instance.SuperStarInfo.c >= _dailyCount)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030058));
            return;
        }

        UIHandler.Instance.ShowPage("SuperStarLineupPage");
        Single<UIManager.UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE,"SuperStarPage"));
    }
    
    void ResetChallengeCount()
    {
        int _total = NewStaticData.Instance.superReset.Count;
        int _usedRefreshCount = Single<SuperStarData>.Instance.SuperStarInfo.r;
        // Capped at the last index so the cost lookup stays in range even when every reset has
        // been used. This needs superReset to have at least one entry.
        int curIndex = Math.Min(_usedRefreshCount,_total - 1);
        int _dailyCount = NewStaticData.Instance.superStarConfig.daily_play;
        m_current_cost = NewStaticData.Instance.superReset[curIndex].cost;
        // A reset is only allowed once every daily challenge has been used.
        if(Single<SuperStarData>.Instance.SuperStarInfo.c < _dailyCount)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030056));
            return;
        }
        if(Single<SuperStarData>.Instance.SuperStarInfo.r >= _total)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030081));
            return;
        }

        // If gold (jb) is short of the cost, a recharge dialog opens instead of the request.
        if(m_current_cost > GameInfo.Bank.jb)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel,string.Empty,NLocalizer.get_single().get_info(615));
            return;
        }
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid",GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(197008,arg,ResetCallback);
    }
    void ResetCallback(uint msgId,object msg)
    {
        ResetSuperStarData _msg = msg as ResetSuperStarData;
        // The reply counts as success only when data is 1. The client then takes the gold, sets
        // the challenge count back to 0, adds one to the resets used, and redraws.
        if(_msg.data == 1)
        {
            GameInfo.Bank.jb -= m_current_cost;
            GameInfo.InvokeBankInfoUpdate();
            SoundMgr.get_single().play_se(SeType.UI_SUC);
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030059));
            Single<SuperStarData>.Instance.SuperStarInfo.c = 0;
            Single<SuperStarData>.Instance.SuperStarInfo.r ++;
            
            UIRefresh();
        }
        else
        {
            
        }
    }
    void ReceiveAward()
    {
        // A claim needs at least one pending entry and a claimed total below the VIP cap.
        if(Single<SuperStarData>.Instance.fansData.Count == 0)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030060));
            return;
        }           
        int max_fans = NewStaticData.Instance.superVips[GameInfo.Bank.vip].fans;
        if(Single<SuperStarData>.Instance.claimed >= max_fans)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030061));
            return;
        }
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid",GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(197010,arg,ClaimFansCallback);
    }
    void ClaimFansCallback(uint msgId,object msg)
    {
        SoundMgr.get_single().play_se(SeType.UI_SUC);
        ClaimFansData _msg = msg as ClaimFansData;
        // For each key in the reply that is still pending, the entry's fs is added to every owned
        // card whose _id equals the entry's p. The same fs is added to the claimed total, and the
        // entry is removed. Keys that are not pending are ignored.
        foreach(string key in _msg.s)
        {
            if(Single<SuperStarData>.Instance.fansData.ContainsKey(key))
            {
                foreach(Card card in GameInfo.Cards)
                {
                    if(card._id == Single<SuperStarData>.Instance.fansData[key].p)
                    {
                        card.fs += Single<SuperStarData>.Instance.fansData[key].fs;
                    }

                }
                Single<SuperStarData>.Instance.claimed += Single<SuperStarData>.Instance.fansData[key].fs;
                Single<SuperStarData>.Instance.fansData.Remove(key);
            }
        }
        // Both parts are redrawn, because card fan counts and the pending list have changed.
        UIRefresh();
        RefreshFans();
    }
    void OnBack()
    {
        int  _pos = BackPage;
        // Cleared right after it is read, so a later back press without a new SetOnBack goes to
        // MainPage.
        BackPage = -1;
        if(_pos >= 0)
        {
            UIHandler.Instance.ShowPage("LineUpPage",
                                        delegate(GameObject page) {
                // Opens the lineup page at the layout position for the stored slot.
                page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(_pos));
            });
        }
        else if(_pos == -2)
        {
            UIHandler.Instance.ShowPage("AllMatchPage");
        }
        else
        {
            UIHandler.Instance.ShowPage("MainPage");
        }
    }
    public void SetOnBack(int mPosition)
    {
        // Must be called before the back action for it to take effect. The value is shared by
        // every instance because the field is static.
        BackPage = mPosition;
    }
    void OnHelp()
    {
        // Opens a help dialog with a localized title and body.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,NLocalizer.get_single().get_info(9030062),NLocalizer.get_single().get_info(9030063),null,false,true,null,true);
    }

}
