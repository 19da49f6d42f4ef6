using System.Collections.Generic;
using GameCore;

namespace NetworkFrame
{
    /// <summary>
    /// A player's record bests: the best value of each statistic and, in *_break, whether the last
    /// match broke it.
    /// </summary>
    public class RecordInfo
    {
        public int? player_id;
        public int twoPointShotSucc;
        public int twoPointShotSucc_break;
        public int threePointShotSucc;
        public int threePointShotSucc_break;
        public int reboundSucc;
        public int reboundSucc_break;
        public int assist;
        public int assist_break;
        public int stealSucc;
        public int stealSucc_break;
        public int blockSucc;
        public int blockSucc_break;
    }
}
