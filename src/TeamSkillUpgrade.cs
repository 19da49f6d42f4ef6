using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 10601: the new bank items i1 and the team skills after the upgrade.
/// </summary>
public class TeamSkillUpgrade : NetMsg
{
    public List<AttElement> i1;
    public List<TeamSkill> my1;
    public List<TeamSkill> my2;
}
