// Replies of the three-slot task (mission) page: the task list and the reward preview.
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The three task slots (l = 0 marks the slot in progress), the reward of each slot and the
    /// bank changes that came with the reply.
    /// </summary>
    public class TaskInfoList
    {
        public List<TaskInfo> data { get; set; }
        public List<List<ItemSet>> reward { get; set; }
        public List<AttElement> i1 { get; set; }
    }

    /// <summary>
    /// Reward preview of the task in progress; MissionDetailViewController.Show receives it whole.
    /// </summary>
    public class TaskRewardInfoList
    {
    }
}
