using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 158000: the league season start (server seconds), its schedule and the groups.
    /// </summary>
    public class LeagueMsgDataRoot : NetMsg
    {
        public int start;
        public LeagueMsgConfig config;
        public List<LeagueMsgData> group;
    }

    public class LeagueMsgConfig
    {
        /// <summary>
        /// Hour and minute pairs of the daily matches.
        /// </summary>
        public List<int> scheduleTime;
    }
}
