using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The fights of one league group. Built by LitJson from the 158004 reply, or by the client
    /// from the schedule of the player's own group.
    /// </summary>
    public class LeagueGroupInfo : NetMsg
    {
        public List<LeagueFight> data;

        public LeagueGroupInfo()
        {
        }

        public LeagueGroupInfo(List<LeagueFight> schedule)
        {
            data = schedule;
        }
    }

    /// <summary>
    /// group is the player's league group, -1 when not in the league.
    /// </summary>
    public class LeagueMyInfo : NetMsg
    {
        public int group;
        public List<LeagueFight> schedule;
    }

    /// <summary>
    /// A team of the league standings: points p, wins lw, losses ll, win streak ww, score sc.
    /// </summary>
    public class LeagueTeamInfo
    {
        public long _id;
        public string n;
        public int p;
        public int lw;
        public int ll;
        public int ww;
        public int sc;
    }

    public class LeagueRankInfo : NetMsg
    {
        public List<LeagueTeamInfo> data;
    }

    /// <summary>
    /// A payout paid a times, each time the items in i.
    /// </summary>
    public class LeagueMsgReward
    {
        public int a;
        public List<ItemSet> i;
    }

    /// <summary>
    /// One league group of the league overview: its leading teams and the win and loss payouts.
    /// </summary>
    public class LeagueMsgData
    {
        public List<LeagueTeamInfo> top;
        public List<LeagueMsgReward> win;
        public List<LeagueMsgReward> lose;
    }
}
