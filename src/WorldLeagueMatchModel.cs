using NetworkFrame;

/// <summary>
/// One bracket slot. SerialID is the round and MatchID the place in it; an empty model (no
/// fixture yet) shows blank names.
/// </summary>
public class WorldLeagueMatchModel
{
    public int SerialID;
    public int MatchID;
    public string Home = string.Empty;
    public string Away = string.Empty;
    public string HomeWin = string.Empty;
    public string AwayWin = string.Empty;
    public int HomeLogo;
    public int AwayLogo;
    public long HomeWuid;
    public long AwayWuid;
    public bool IsEmpty = true;

    public WorldLeagueMatchModel()
    {
    }

    public WorldLeagueMatchModel(WorldLeagueMatch match)
    {
        SerialID = match.serialId;
        MatchID = match.matchId;
        Home = match.homeName ?? string.Empty;
        Away = match.awayName ?? string.Empty;
        HomeWin = match.homeWin.ToString();
        AwayWin = match.awayWin.ToString();
        HomeLogo = match.homeLogo;
        AwayLogo = match.awayLogo;
        HomeWuid = match.homeWuid;
        AwayWuid = match.awayWuid;
        IsEmpty = false;
    }
}
