/*
 * Turns the server's sign-up state into display strings: fixed localized texts, the applicant
 * count, and the next start time shifted to client time and formatted as month/day hour:minute.
 */
using NetworkFrame;

/// <summary>
/// What the sign-up control shows.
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
        Title = NLocalizer.get_single().get_info(3000149);
        JoinPrefix = NLocalizer.get_single().get_info(3000150);
        IsJoinedStr = NLocalizer.get_single().get_info(3000151);
        IWantJoin = NLocalizer.get_single().get_info(3000152);
        JoinCount = state.totalApplyCount.ToString();
        StartTime = MonoTimer.ServerTimeToClientTimeBySecond(state.nextEventStartDate).ToString("MM/dd HH:mm");
        // The server sends both flags as ints; any nonzero value counts as true.
        IsJoined = state.isApplied != 0;
        IsCondidated = state.canApply != 0;
    }
}
