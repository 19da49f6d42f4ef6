using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 158005: the player's league state.
    /// </summary>
    public class LeagueNewInfo : NetMsg
    {
        public LeagueNewInfoData data;
    }

    /// <summary>
    /// League type (0 none), end of the current phase t (server seconds), s == 0 while the S group
    /// is closed, the group line-ups config, and the player's group (absent before joining).
    /// </summary>
    public class LeagueNewInfoData
    {
        public int type;
        public int t;
        public int s;
        public LeagueNewConfig config;
        public LeagueNewGroup group;
    }

    /// <summary>
    /// The cards allowed in group A (a) and group S (s).
    /// </summary>
    public class LeagueNewConfig
    {
        public LeagueNewCards a;
        public LeagueNewCards s;
    }

    public class LeagueNewCards
    {
        public List<int> w;
        public List<int> d;
    }

    /// <summary>
    /// The player's league team: group t (0 A, 1 S), cards ca, gear it and effects e.
    /// </summary>
    public class LeagueNewGroup
    {
        public int t;
        public List<int> ca;
        public List<LeagueGear> it;
        public List<AttEffect> e;
    }
}
