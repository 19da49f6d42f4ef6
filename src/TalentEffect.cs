using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of the talent commands: the team's effects after the change.
/// </summary>
public class TalentEffect : NetMsg
{
    public List<AttEffect> e;
}
