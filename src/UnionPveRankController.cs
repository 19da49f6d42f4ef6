/*
 * Fetches the union PVE ranking and turns it into display models. RequestRankInfo sends the
 * request. RequestCallback opens the rank control with the converted list, or shows a dialog when
 * the list is empty. GetItemModel builds one model per entry, sorts them by points, and assigns
 * rank numbers and badge sprites. The controller is a lazily created singleton with no other
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using System;

public class UnionPveRankController
{
    private static UnionPveRankController _instance = null;

    public static UnionPveRankController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnionPveRankController();
            }
            return _instance;
        }
    }

    public void RequestRankInfo()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169039, arg, RequestCallback, ErrorCallback);

    }

    void RequestCallback(uint msgId, object msg)
    {
        // The reply is cast with as; an empty data list leads to a dialog instead of the rank
        // control.
        var info = msg as PVERankInfoList;
        if (info.data.Count > 0)
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>show UnionPveRankControl");
            // The converted list is passed to the view from inside the show callback, which
            // receives the control's GameObject.
            UIManager.UIHandler.Instance.ShowControl("UnionPveRankViewControl", (GameObject go) =>
                {
                    go.GetComponent<UnionPveRankView>().SetInfo(GetItemModel(info.data));
                });
        }
        else
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, String.Empty, NLocalizer.Instance.get_info(3000371));
        }
    }

    List<UnionPveRankItemModel> GetItemModel(List<PVERankInfo> info)
    {
        List<UnionPveRankItemModel> unitList = new List<UnionPveRankItemModel>();
        for (int i = 0; i < info.Count; i++)
        {
            UnionPveRankItemModel model = new UnionPveRankItemModel();
            model.Name = info[i].n;
            // The entry whose _id equals the union's l field is flagged as leader and gets its own
            // degree text.
            if(info[i]._id == UnionInfo.union_info.l)
            {
                model.Degree = NLocalizer.Instance.get_info(3000177);
                model.isLeader = true;
            }
            else
            {
                model.Degree = NLocalizer.Instance.get_info(3000178);
                model.isLeader = false;
            }
            model.Level = string.Format(NLocalizer.Instance.get_info(53252),info[i].lv.ToString());
            model.LogoName = info[i].i.ToString();
            model.Point = info[i].p.ToString();
            unitList.Add(model);
        }

        // Sorting by points comes before numbering, so Index reflects rank rather than the
        // server's order.
        unitList.Sort(CompareByPoint);

        for(int i = 0; i < unitList.Count; i++)
        {
            unitList[i].Index = (i+1).ToString();
            // Positions 0–2 get distinct badge and corner sprites; from the fourth entry on, only
            // a common badge is set and the corner is disabled.
            switch(i)
            {
                case 0:
                    unitList[i].MetalSpriteName = "Ladder_icon_badge_gold";
                    unitList[i].CornerSpriteName = "Guild-Ranking01";
                    unitList[i].IsCornerEnabled = true;
                    break;
                case 1:
                    unitList[i].MetalSpriteName = "Ladder_icon_badge_silver";
                    unitList[i].CornerSpriteName = "Guild-Ranking02";
                    unitList[i].IsCornerEnabled = true;
                    break;
                case 2:
                    unitList[i].MetalSpriteName = "Ladder_icon_badge_bronze";
                    unitList[i].CornerSpriteName = "Guild-Ranking03";
                    unitList[i].IsCornerEnabled = true;
                    break;
                default:
                    unitList[i].MetalSpriteName = "Ladder_icon_four";
                    unitList[i].IsCornerEnabled = false;
                    break;
            }
        }

        return unitList;
    }

    int CompareByPoint(UnionPveRankItemModel model1, UnionPveRankItemModel model2)
    {
        try
        {
            // This is a descending comparison: with model1 at 120 and model2 at 80 it returns 80 −
            // 120 = −40, so the higher score comes first. If either Point fails to parse, the pair
            // counts as equal.
            return int.Parse(model2.Point) - int.Parse(model1.Point);
        }
        catch
        {
            return 0;
        }

    }
    void ErrorCallback(uint msgId, object err)
    {
        ActiveTaskMgr.ErrorMessageCallBack(msgId, err);
    }


}
