using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 158019: for each reward row, above 0 when it can be claimed (reward), and what the
/// row has earned so far (earning, 0 or less for nothing yet).
/// </summary>
public class LeagueRewardState : NetMsg
{
    public LeagueRewardStateData data;
}

public class LeagueRewardStateData
{
    public List<int> reward;
    public List<int> earning;
}
