using NetworkFrame;

/// <summary>
/// What the sign-up control shows. The text fields that carry no server value keep what the
/// control's owner puts in them.
/// </summary>
public class WorldLeagueJoinModel
{
    public string Title = string.Empty;
    public string JoinCount = string.Empty;
    public string JoinPrefix = string.Empty;
    public string StartTime = string.Empty;
    public string IsJoinedStr = string.Empty;
    public string IWantJoin = string.Empty;
    public bool IsJoined;
    public bool IsCondidated;

    public void ConvertFrom(WorldLeagueJoinState state)
    {
        JoinCount = state.totalApplyCount.ToString();
        StartTime = MonoTimer.ServerTimeToClientTimeBySecond(state.nextEventStartDate).ToString("MM/dd HH:mm");
        IsJoined = state.isApplied != 0;
        IsCondidated = state.canApply != 0;
    }
}
