/*
 * Holds one row of the grand-prize list: the shop level as id, the row heading and the rewards
 * shown in it.
 */
using System.Collections.Generic;
using GameCore;

/// <summary>
/// 一行公会盛典奖励
/// </summary>
public class AllRewardItemModel
{
    public int id;
    public string HeadTitle = string.Empty;
    public List<DetailShowElement> Rewards = new List<DetailShowElement>();
}
