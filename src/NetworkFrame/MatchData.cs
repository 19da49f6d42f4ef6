using System.Collections.Generic;

namespace NetworkFrame
{
    public class MatchData
    {
        public MatchBracket m;
    }

    /// <summary>
    /// A gold cup bracket: cup level lv, the teams m in bracket order, and the scores s (two a
    /// match, in match order; s[12], s[13] the final).
    /// </summary>
    public class MatchBracket
    {
        public int lv;
        public List<int> s;
        public List<TeamChance> m;
    }
}
