using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Achievement category row of the static table; mid is the key that achievements point at.
    /// </summary>
    public class AchCateData
    {
        public int mid;
        public string d;        //分类名称
    }

    /// <summary>
    /// Reward row of one achievement, keyed by the achievement id.
    /// </summary>
    public class AchRewardData
    {
        public int id;
        public List<ItemSet> reward;
    }
}
