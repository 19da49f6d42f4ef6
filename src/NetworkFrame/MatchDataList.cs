using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 14602/14603: the gold cup bracket and the new bank items ii.
    /// </summary>
    public class MatchDataList : NetMsg, ICloneable
    {
        public MatchData data;
        public List<AttElement> ii;

        /// <summary>
        /// Copies the bracket (data.m and its lists) so that changes to the copy stay there.
        /// </summary>
        public object Clone()
        {
            MatchDataList copy = new MatchDataList();
            copy.ii = ii;
            if (data != null)
            {
                copy.data = new MatchData();
                if (data.m != null)
                {
                    copy.data.m = new MatchBracket();
                    copy.data.m.lv = data.m.lv;
                    copy.data.m.s = data.m.s == null ? null : new List<int>(data.m.s);
                    copy.data.m.m = data.m.m == null ? null : new List<TeamChance>(data.m.m);
                }
            }
            return copy;
        }
    }
}
