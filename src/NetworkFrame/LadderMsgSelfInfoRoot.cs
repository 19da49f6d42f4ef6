using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 156001: the player's ranked state my, the season days data ([0] start in server
    /// seconds, [1] days a season), and minRound, the matches a day to play.
    /// </summary>
    public class LadderMsgSelfInfoRoot : NetMsg
    {
        public LadderMsgSelf my;
        public List<int> data;
        public int minRound;
    }

    /// <summary>
    /// Ranked totals: points p, honor r, wins w, losses l; d the same for today.
    /// </summary>
    public class LadderMsgSelf
    {
        public int p;
        public int r;
        public int w;
        public int l;
        public LadderMsgSelfDay d;
    }

    public class LadderMsgSelfDay
    {
        public int p;
        public int r;
        public int w;
        public int l;
    }
}
