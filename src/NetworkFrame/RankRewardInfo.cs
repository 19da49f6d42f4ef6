using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Static row of the guild fight rank rewards: tier id and its items.
    /// </summary>
    public class RankRewardInfo
    {
        public int id;
        public List<ItemSet> reward;
    }
}
