/*
 * Shows a reward group in fixed item slots together with a rank-range tip, leaving out rewards
 * whose amount is not positive.
 */
using UnityEngine;
using GameCore;
using System;
using System.Collections.Generic;
using NetworkFrame;

public class UnionPvpAwardItem : MonoBehaviour {
    public ItemGroupInfoItem[] items;
    public UILabel title;
    public UILabel Tip;

    #region Property

    /// <summary>
    /// True once at least one slot and the title label are assigned.
    /// </summary>
    public bool Completed
    {
        get { return items.Length > 0 && (title != null); }
    }
#endregion

#region Method
    public void Show(List<ItemSet> atts, int from, int to)
    {
        List<ShowElement> lst = new List<ShowElement>();
        if (null != atts)
        {
            foreach (var inner in atts)
            {
                if (inner.a > 0)
                {
                    // A null or empty icon list falls back to icon 0.
                    lst.Add(new ShowElement((null != inner.icon && inner.icon.Count > 0) ? inner.icon[0] : 0, inner.n, inner.a, inner.q));
                }
            }
        }

        for (int i = 0, count = items.Length; i < count; ++i)
        {
            if (i < lst.Count)
            {
                items[i].gameObject.SetActive(true);
                items[i].Show(lst[i], true, true, false);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }

        // A positive to gives a range, so from 4 and to 10 show "4-10"; a to of 0 or below shows
        // only "4".
        if (to > 0)
            Tip.text = from.ToString() + "-" + to.ToString();
        else
            Tip.text = from.ToString();
    }
#endregion
}
