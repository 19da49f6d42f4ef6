
/// <summary>
/// Extension that fills an AllRewardItemModel from a PVEReward. The header is formatted with the
/// reward's points. The item list comes from weekendReward when MonoTimer reports Saturday or
/// Sunday, and from reward otherwise.
/// </summary>
internal static class UnionPveModelConvertor
{
    public static void ConvertFrom(this AllRewardItemModel model, NetworkFrame.PVEReward rewards)
    {
        model.HeadTitle = string.Format(NLocalizer.get_single().get_info(3000278), rewards.point);
        if (MonoTimer.IsWeekdayMatch(NetworkFrame.WeekDay.SATURDAY)
            || MonoTimer.IsWeekdayMatch(NetworkFrame.WeekDay.SUNDAY))
        {
            model.Rewards = ItemGroupInfoController.DetailShowElementList(rewards.weekendReward);
        }
        else
        {
            model.Rewards = ItemGroupInfoController.DetailShowElementList(rewards.reward);
        }
    }
}
