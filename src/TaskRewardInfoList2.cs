// Reply to the task reward claim (NetPortType.PORT_GET_TASK_REWARD_BY_TASK_ID_19).
using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// data holds the three task slots after the claim; i1, i2 and cards are what the claim gives,
/// and display the reward lines to show, one entry per line.
/// </summary>
public class TaskRewardInfoList2
{
    public List<TaskInfo> data { get; set; }
    public List<AttElement> i1 { get; set; }
    public List<Equip> i2 { get; set; }
    public List<Card> cards { get; set; }
    public List<TaskRewardDisplay> display { get; set; }
}

/// <summary>
/// One shown reward line: the items of i1, i2 and i3 are listed in that order.
/// </summary>
public class TaskRewardDisplay
{
    public List<ItemChance> i1 { get; set; }
    public List<ItemChance> i2 { get; set; }
    public List<ItemChance> i3 { get; set; }
}
