/*
 * Shows one rank-reward entry, with its id as the title and its rewards spread over a fixed set of
 * item slots.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;

public class UnionPVPRankAwardItem : MonoBehaviour {
    public ItemGroupInfoItem[] items;
    public UILabel title;

    public void SetInfo(RankRewardInfo rewardInfo)
    {
        title.text = rewardInfo.id.ToString();

        List<ShowElement> lst = new List<ShowElement>();

        if (null != rewardInfo.reward)
        {
            foreach (var inner in rewardInfo.reward)
            {
                // Rewards with a zero or negative amount are dropped, and a missing or empty icon
                // list becomes icon 0.
                if (inner.a > 0)
                {
                    lst.Add(new ShowElement((null != inner.icon && inner.icon.Count > 0) ? inner.icon[0] : 0, inner.n, inner.a, inner.q));
                }
            }
        }

        // Slots beyond the filtered rewards are hidden, and rewards beyond the slot count are not
        // shown at all.
        for(int i =0,count = items.Length; i < count ; ++i)
        {
            if(i < lst.Count)
            {
                items[i].gameObject.SetActive(true);
                items[i].Show(lst[i], true, true, false);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }


    }
}
