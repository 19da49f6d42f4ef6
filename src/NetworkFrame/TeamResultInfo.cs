using System.Collections.Generic;
using GameCore;

namespace NetworkFrame
{
    /// <summary>
    /// Team totals of a match: shots and made shots, rebounds, assists, steals, blocks.
    /// </summary>
    public class TeamResultInfo
    {
        public int twoPointShot;
        public int twoPointShotSucc;
        public int threePointShot;
        public int threePointShotSucc;
        public int reboundSucc;
        public int assist;
        public int stealSucc;
        public int blockSucc;
    }
}
