using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 158006/158009: the league effects.
/// </summary>
public class LeagueNewBegin : NetMsg
{
    public List<AttEffect> data;
}
