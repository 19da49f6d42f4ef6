using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// A team skill i at level lv.
/// </summary>
public class TeamSkill
{
    public int i;
    public int lv;
}
