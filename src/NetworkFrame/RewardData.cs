using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply with a reward: items i1, equipment i2, cards, and the new vip state; _id is the score
    /// step of a fusion reward.
    /// </summary>
    public class RewardData : NetMsg
    {
        public int _id;
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
        public List<int> vip;
    }
}
