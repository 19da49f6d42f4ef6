/*
 * Fills one reward tier row: Show keeps only item sets with a positive a, places them in the item
 * slots in order, hides unused slots and writes the tier range as the title.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle 魔力搏擊獎勵項controller
/// </summary>
public class EastWestFightItemController1 : MonoBehaviour, ICompleted
{
    public ItemGroupInfoItem[] items;
    public UILabel title;

    public bool Completed
    {
        get
        {
            // Fails when no slots are assigned or the title is missing.
            return items.Length > 0 && title != null;
        }
    }

    /// <summary>
    /// 示範
    /// </summary>
    public void Show(List<NetworkFrame.ItemSet> atts, int from, int to)
    {
        List<ShowElement> newList = new List<ShowElement>();
        if(atts!=null){
            foreach (NetworkFrame.ItemSet i in atts)
            {
                // Sets with a of zero or less are dropped; the icon is the first entry of icon, or
                // 0 when that list is null or empty.
                if (i.a > 0) newList.Add(new ShowElement(i.icon != null && i.icon.Count > 0 ? i.icon[0] : 0, i.n, i.a , i.q));
            }
        }

        // Slots bound the output: 5 elements and 4 slots show the first 4; 2 elements hide slots 2
        // and 3.
        for (int i = 0, imax = items.Length; i < imax; ++i)
        {
            if (i < newList.Count)
            {
                items[i].gameObject.SetActive(true);
                items[i].Show(newList[i], true, true, false);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
        // from = 4 and to = 10 gives "4-10"; to of zero or less gives just "4".
        if (to > 0) this.title.text = from.ToString() + "-" + to.ToString();
        else this.title.text = from.ToString();
    }
}
