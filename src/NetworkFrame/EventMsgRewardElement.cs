using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Item i, amount a, of an event reward.
    /// </summary>
    public class EventMsgRewardElement
    {
        public int i;
        public int a;
    }
}
