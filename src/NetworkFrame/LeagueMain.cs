using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The member's standing in the new league: g is the stage, r the rank (-1 = none), s the
    /// promotion status, p the best points; ranks up to upl go up, ranks up to kpl stay.
    /// </summary>
    public class LeagueMainRank
    {
        public int g;
        public int r;
        public int s;
        public int p;
        public int upl;
        public int kpl;
    }

    /// <summary>
    /// Today's fights: s is the search state, p the points so far and m the matches played.
    /// </summary>
    public class LeagueMainFight
    {
        public int s;
        public int p;
        public int m;
    }

    /// <summary>
    /// et: end time (server seconds); w and d: the two lists of player ids the page shows.
    /// </summary>
    public class LeagueMainConfig
    {
        public int et;
        public List<int> w;
        public List<int> d;
    }

    public class LeagueMainData
    {
        public LeagueMainRank rank;
        public LeagueMainFight fight;
        public LeagueMainConfig config;
        public int hasExitF;
        public int rankF;       //段位变化
        public int hasNewRank;
        public int hasReward;
        public List<LeagueRankData> rankList;
    }

    public class LeagueMain : NetMsg
    {
        public LeagueMainData data;
    }

    /// <summary>
    /// Row of the league rank table: p is the rank (-1 = relegated), v the points.
    /// </summary>
    public class LeagueRankData
    {
        public string n;
        public int p;
        public int v;
    }

    public class LeagueSearch : NetMsg
    {
    }

    public class LeagueFightResultData
    {
        public MsgReplay replay;
        public List<int> p;
    }

    public class LeagueFightResult : NetMsg
    {
        public LeagueFightResultData data;
    }

    /// <summary>
    /// One fight of a "play all" run: i and n are the opponent's logo and name, s1 - s2 the
    /// score, p the points won, w 1 for a win.
    /// </summary>
    public class LeagueFightAllResultData
    {
        public int i;
        public string n;
        public int s1;
        public int s2;
        public int p;
        public int w;
    }

    public class LeagueFightAllResult : NetMsg
    {
        public List<LeagueFightAllResultData> data;
    }

    /// <summary>
    /// An opponent of today's fight list: logo i, name n, level lv, power p.
    /// </summary>
    public class LeagueFightStateTeam
    {
        public int i;
        public string n;
        public int lv;
        public int p;
    }

    /// <summary>
    /// bp: best points, tp: points today, p: the points of each fight played.
    /// </summary>
    public class LeagueFightStateRank
    {
        public int bp;
        public int tp;
        public List<List<int>> p;
    }

    /// <summary>
    /// n: fights played so far; g: the opponents in order.
    /// </summary>
    public class LeagueFightStateFight
    {
        public int n;
        public List<LeagueFightStateTeam> g;
    }

    public class LeagueFightStateData
    {
        public ItemChance cost;    //刷新对手花费
        public LeagueFightStateRank rank;
        public LeagueFightStateFight fight;
        public int scoreF;
    }

    public class LeagueFightStateResult : NetMsg
    {
        public LeagueFightStateData data;
    }

    /// <summary>
    /// One fight of a league record: logo i, name n, score s0 - s1, points ps, w 1 for a win.
    /// </summary>
    public class NewLeagueRecordRecord
    {
        public int i;
        public string n;
        public int s0;
        public int s1;
        public int ps;
        public int w;
    }

    /// <summary>
    /// One past league season of the player: group t, stage g, rank r, points p.
    /// </summary>
    public class NewLeagueRecordData
    {
        public int id;
        public string date;
        public int t;
        public int g;
        public int r;
        public int p;
        public List<NewLeagueRecordRecord> record;
    }

    public class NewLeagueRecord : NetMsg
    {
        public List<NewLeagueRecordData> data;
    }

    /// <summary>
    /// A league team as shown in the detail box: name, level, logo, cards, talent type strT
    /// (1-3) and team skills.
    /// </summary>
    public class NewLeagueTeamData
    {
        public string n;
        public int lv;
        public int i;
        public List<Card> card;
        public int strT;
        public List<Skill> skill;
    }

    public class NewLeagueTeamInfo : NetMsg
    {
        public NewLeagueTeamData data;
    }

    public class LeaguePlayerData : NetMsg
    {
        public List<AttEffect> e;
    }

    public class LeagueReward : NetMsg
    {
        public List<AttElement> data;
    }

    public class LeagueExchangeResult : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    /// <summary>
    /// Static row of the new league stages: group t (1 = A, 2 = S), stage g; r holds the
    /// promotion and relegation ranks.
    /// </summary>
    public class NewLeagueStaticSection
    {
        public int t;
        public int g;
        public List<int> r;
    }

    /// <summary>
    /// Static row of the new league rewards: reward type rt, group t, stage g, rank s, amount n.
    /// </summary>
    public class NewLeagueStaticReward
    {
        public int rt;
        public int t;
        public int g;
        public int s;
        public int n;
    }
}
