using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Tutorial progress: data[0] the main step, data[1] the first-pay flag, data[3] 1 once the
    /// award was taken, data[4] non-zero once the game was rated.
    /// </summary>
    public class MsgGuideIndexInfo : NetMsg
    {
        public List<int> data;
    }

    public class MsgGuideAwardInfo : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }
}
