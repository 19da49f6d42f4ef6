using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply with a reward: items i1 (or data), equipment i2, cards, and a text msg to show.
    /// </summary>
    public class MsgBaseRewardRoot : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
        public List<AttElement> data;
        public string msg;
    }
}
