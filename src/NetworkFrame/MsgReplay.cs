using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A match to play back: the two teams, the ten players (five a side), the play report and,
    /// for ranked matches, the benchmark values of the analysis page.
    /// </summary>
    public class MsgReplay
    {
        public List<MsgReplayTeam> teams;
        public List<MsgReplayPlayer> players;
        public MsgReplayFighting fighting;
        public List<int> benchmark;

        public MsgReplay()
        {
        }

        /// <summary>
        /// With init, an empty replay that the client fills itself (two blank teams, no players).
        /// </summary>
        public MsgReplay(bool init)
        {
            if (init)
            {
                teams = new List<MsgReplayTeam>();
                teams.Add(new MsgReplayTeam());
                teams.Add(new MsgReplayTeam());
                players = new List<MsgReplayPlayer>();
                fighting = new MsgReplayFighting();
            }
        }
    }

    /// <summary>
    /// A side of a match: name n, logo i, experience ex, team power tf, position skills on.
    /// </summary>
    public class MsgReplayTeam
    {
        public string n;
        public int i;
        public int ex;
        public int tf;
        public List<MsgMatchPosSkill> on;
    }

    /// <summary>
    /// A player of a match: card id i, training x, star s, level lv.
    /// </summary>
    public class MsgReplayPlayer
    {
        public int i;
        public int x;
        public int s;
        public int lv;
    }

    public class MsgReplayFighting
    {
        public string report;
    }
}
