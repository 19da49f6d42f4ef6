using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 10600: the team skills by position (my1), learned skill levels (my2), and th, a flat
    /// list of skill id pairs (from, to).
    /// </summary>
    public class TeamSkillInfo : NetMsg
    {
        public List<TeamSkill> my1;
        public List<TeamSkill> my2;
        public List<int> th;
    }
}
