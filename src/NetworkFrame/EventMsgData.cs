using System.Collections.Generic;

namespace NetworkFrame
{
    public class EventMsgData : NetMsg
    {
        public List<EventMsgInfo> data;
    }

    /// <summary>
    /// The reward tied to a guild boss bet; nothing reads its fields yet.
    /// </summary>
    public class EventMsgReward
    {
    }
}
