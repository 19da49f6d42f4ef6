using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 10607: coach experience of each position.
    /// </summary>
    public class TeamCoach : NetMsg
    {
        public List<int> my;
    }
}
