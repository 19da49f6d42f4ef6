/*
 * Builds the grand-prize list from union shop static data. ConvertFrom keeps only entries marked
 * for display and groups them by level into one AllRewardItemModel each. It appends each entry's
 * first item as a reward and then sorts the groups by ascending level. Each group's heading uses
 * the first union level that UnionShopViewPageController maps to that shop level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkFrame;
using GameCore;
using UnityEngine;


/// <summary>
/// 集市大奖
/// </summary>
public class AllRewardControlModel
{
    public string Title = string.Empty;
    public List<AllRewardItemModel> AllRewardItemList = new List<AllRewardItemModel>();

    public void ConvertFrom(Dictionary<int, StaticUnionShopItemInfo> staticDataMap)
    {
        Title = NLocalizer.get_single().get_info(3000230);
        Dictionary<int, AllRewardItemModel> infoMap = new Dictionary<int, AllRewardItemModel>();

        foreach (StaticUnionShopItemInfo info in staticDataMap.Values)
        {
            if (info.is_show != 1)
            {
                continue;
            }

            if (!infoMap.ContainsKey(info.level))
            {
                infoMap.Add(info.level, new AllRewardItemModel());
                string levels = string.Empty;
                var unionLevels = UnionShopViewPageController.get_single().UnionLevels(info.level);
                levels += unionLevels[0];
                infoMap[info.level].HeadTitle = string.Format(NLocalizer.get_single().get_info(3000231), levels);
                infoMap[info.level].id = info.level;
            }

            // If an entry's item or icon list is empty, the exception is only logged. That entry
            // adds no reward, but its group, already created above, stays in the list.
            try
            {
                DetailShowElement reward = new DetailShowElement(0, string.Empty, 0, 0);
                reward.id = info.item[0].icon[0];
                reward.n = info.item[0].n;
                reward.quality = info.item[0].q;
                reward.count = info.item[0].a;
                infoMap[info.level].Rewards.Add(reward);
            }
            catch (System.Exception exception)
            {
                Debug.Log(string.Format("{0}\n{1}", exception.Message, exception.StackTrace));
            }
        }

        List<AllRewardItemModel> viewModelList = infoMap.Values.ToList();
        viewModelList.Sort(SortByLevel);
        AllRewardItemList = viewModelList;
    }

    /// <summary>
    /// Sorts ascending by id, which holds the shop level; for example, levels 3 and 1 come out as
    /// 1, then 3.
    /// </summary>
    private int SortByLevel(AllRewardItemModel model1, AllRewardItemModel model2)
    {
        return model1.id - model2.id;
    }

}
