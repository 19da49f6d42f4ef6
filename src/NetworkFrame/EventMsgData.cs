using System.Collections.Generic;

namespace NetworkFrame
{
    public class EventMsgData : NetMsg
    {
        public List<EventMsgInfo> data;
    }

    /// <summary>
    /// The reward of an event message (and of a guild boss bet): items i1, equipment i2 and cards,
    /// each given a times (the gift count).
    /// </summary>
    public class EventMsgReward
    {
        public int a;
        public List<EventMsgRewardElement> i1;
        public List<EventMsgRewardElement> i2;
        public List<EventMsgRewardElement> cards;
    }
}
