/*
 * Shows the player's pending union PvP rewards from UnionInfo.pvpInfo and redeems them. OnEnable
 * builds one pooled RewardLineUnitController row per rewardList entry. OnRecessive sends the
 * redeem request, and its callback hides this viewer, updates bank info from the reply and opens
 * ItemGroupInfoControl with the added items. The callback also empties rewardList, so a later open
 * lists nothing until that list is filled again.
 */
using UnityEngine;
using UIManager;
using NetworkFrame;
using GameCore;
using System.Collections.Generic;
using ResourceLoad;

public class UnionPvpAwardViewer : MonoBehaviour {
    public Transform parent;
    public GameObject base_line;

    List<GameObject> m_line_list = new List<GameObject>();

    void OnRecessive()
    {
        NetworkArgument dic = new NetworkArgument();
        dic.AddParam("uid", GameInfo.mUserID.ToString());
        // Sends message 169033 with the user id; RedeemCallback handles the reply.
        NetworkHandler.Instance.Request(169033u, dic, RedeemCallback);
    }

    public void RedeemCallback(uint msgId, object msg)
    {
        UIHandler.Instance.HideControl("UnionPvpAwardViewer");
        UnionPVPRedeem redeemData = msg as UnionPVPRedeem;    
        // Bank info is updated from i1 first, and the popup below then shows GetAddedBankInfo for
        // the same i1.
        GameInfo.SetBankInfo(redeemData.data.i1);

        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (GameObject obj) =>
        {
            ItemGroupInfoController ctl = obj.GetComponent<ItemGroupInfoController>();

            ctl.Init().SetItems(GameInfo.GetAddedBankInfo(redeemData.data.i1), redeemData.data.i2, redeemData.data.cards, null);
            ctl.Title = NLocalizer.get_single().get_info(3000284);
            ctl.Description = NLocalizer.get_single().get_info(22003);
        }
        );
        // The popup callback reads redeemData, not rewardList, so clearing the list here leaves
        // the popup's contents intact.
        UnionInfo.pvpInfo.data.rewardList.Clear();
    }
    void OnExit()
    {
        UIHandler.Instance.HideControl("UnionPvpAwardViewer");
    }

    void OnEnable()
    {
        int count = 0;
        foreach (var inner in UnionInfo.pvpInfo.data.rewardList)
        {
            if (count >= m_line_list.Count)
            {
                GameObject temp = ResourceHandler.Instance.Instantiate(base_line, parent, Vector3.zero);
                m_line_list.Add(temp);
            }
            // Each row gets the reward's t together with the i1, i2 and cards parts of its r.
            m_line_list[count].GetComponent<RewardLineUnitController>().SetInfo(inner.t, inner.r.i1, inner.r.i2, inner.r.cards);
            m_line_list[count].SetActive(true); 
            count++;

        }
        for (int i = count; i < m_line_list.Count; ++i)
        {
            m_line_list[i].SetActive(false);
        }
        parent.GetComponent<UIGrid>().Reposition();
    }
}
