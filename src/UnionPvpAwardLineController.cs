/*
 * Renders one row of the rank-reward table. UpdateRank picks the medal and rank art for the rank
 * number, UpdateItems fills the item slots, and SetInfo calls both in that order. Ranks 1 to 3 use
 * sprites for both the medal and the number, while every other rank shows the number as text over
 * a plain badge.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;

public class UnionPvpAwardLineController : MonoBehaviour {
    public UISprite MedalSprite;
    public UISprite RankSprite;
    public UILabel RankLabel;
    public List<ItemGroupInfoItem> ItemList = new List<ItemGroupInfoItem>();

#region Method
#region Public Method
    public void SetInfo(List<ItemSet> itemSets, int rank)
    {
        UpdateRank(rank);
        UpdateItems(itemSets);
    }

    /// <summary>
    /// Unlike the other lists, amount is not filtered here, and an item with a null or empty
    /// icon list is skipped.
    /// </summary>
    public void UpdateItems(List<ItemSet> itemSets)
    {
        List<ShowElement> lst = new List<ShowElement>();

        if (null != itemSets)
        {
            foreach (var inner in itemSets)
            {
                if (null != inner.icon && inner.icon.Count > 0)
                {
                    lst.Add(new ShowElement(inner.icon[0], inner.n, inner.a, inner.q));
                }
            }
        }

        for (int i = 0; i < ItemList.Count; ++i)
        {
            if (i < lst.Count)
            {
                ItemList[i].gameObject.SetActive(true);
                // The last argument here is true, while the other reward lists in this program
                // pass false.
                ItemList[i].Show(lst[i] , true , true , true);
            }
            else
            {
                ItemList[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateRank(int rank)
    {
        // Ranks 1, 2 and 3 show the number as a sprite and hide the text label.
        if (rank >= 1 && rank <= 3)
        {
            RankSprite.enabled = true;
            RankLabel.enabled = false;

            if (rank == 1)
            {
                MedalSprite.spriteName =  "paiming_jinpai";
                RankSprite.spriteName = "paiming_one1";
            }
            else if (rank == 2)
            {
                MedalSprite.spriteName = "paiming_yinpai";
                RankSprite.spriteName = "paiming_tow2";
            }
            else if (rank == 3)
            {
                MedalSprite.spriteName = "paiming_tongpai";
                RankSprite.spriteName = "paiming_three3";
            }

	        // Resizes both sprites to the native size of the sprite names just set.
	        MedalSprite.MakePixelPerfect();
	        RankSprite.MakePixelPerfect();

            
        }
        else
        {
            // Every other rank, including 0 and negatives, is shown as text, so rank 5 shows the
            // label "5" over Ladder_icon_four with the rank sprite hidden.
            RankSprite.enabled = false;
            RankLabel.enabled = true;
            RankLabel.text = rank.ToString();
            MedalSprite.spriteName = "Ladder_icon_four";
            MedalSprite.MakePixelPerfect();
        }
    }
#endregion
#endregion
}
