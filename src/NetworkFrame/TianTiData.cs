using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Ranked season row: rewards by rank and the exchange list.
    /// </summary>
    public class TianTiData
    {
        public int _id;
        public List<TianTiReward> reward;
        public List<Exchange> exchange;
    }
}
