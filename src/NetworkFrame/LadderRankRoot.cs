using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A row of the ladder ranking: player u, rank p (from 0), name n, points v.
    /// </summary>
    public class LadderRankInfo
    {
        public long u;
        public int p;
        public string n;
        public int v;
    }

    public class LadderRankRoot : NetMsg
    {
        public List<LadderRankInfo> data;
    }

    /// <summary>
    /// One ladder fight of the history: its two sides in p and the fight id t, sent back to
    /// fetch the replay.
    /// </summary>
    public class LadderHistoryInfo
    {
        public List<LadderHistroy> p;
        public string t;
    }

    public class LadderHistroyRoot : NetMsg
    {
        public List<LadderHistoryInfo> data;
    }

    /// <summary>
    /// data: [season start (server seconds), season length in days].
    /// </summary>
    public class LadderMsgSeasonInfo : NetMsg
    {
        public List<int> data;
    }

    /// <summary>
    /// A ladder fight: p is the point change, ret1 and ret2 the match returns of the two sides.
    /// </summary>
    public class LadderFightResult : NetMsg
    {
        public MsgReplay replay;
        public int p;
        public List<int> ret1;
        public List<int> ret2;
    }

    /// <summary>
    /// Ladder season reward tier: ranks up to rank get the items in i.
    /// </summary>
    public class TianTiReward
    {
        public int rank;
        public List<ItemSet> i;
    }

    /// <summary>
    /// The reward tier of a past season seas.
    /// </summary>
    public class LastReward
    {
        public int seas;
        public int rank;
        public List<ItemSet> i;
    }
}
