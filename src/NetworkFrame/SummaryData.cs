using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A gold cup fight: win 1 for a win, data the new cup slot states, the rewards and the
    /// replay.
    /// </summary>
    public class SummaryData : NetMsg
    {
        public int win;
        public List<int> data;
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
        public MsgReplay replay;
    }
}
