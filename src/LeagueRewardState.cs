using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 158019: for each reward row, above 0 when it can be claimed.
/// </summary>
public class LeagueRewardState : NetMsg
{
    public LeagueRewardStateData data;
}

public class LeagueRewardStateData
{
    public List<int> reward;
}
