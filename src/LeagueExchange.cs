using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of the league shop: goods lei and the next refresh retime (server seconds).
/// </summary>
public class LeagueExchange : NetMsg
{
    public LeagueExchangeData data;
}

public class LeagueExchangeData
{
    public int retime;
    public List<LeagueExchangeItem> lei;
}
