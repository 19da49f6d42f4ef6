using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 14600: the gold cup state; my is the running bracket, if any.
    /// </summary>
    public class MatchTypeRewardList : NetMsg
    {
        public MatchData my;
    }
}
