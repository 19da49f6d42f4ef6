// Card evolution status (GameInfo.EvolStatusResult), as the server sends it.
using NetworkFrame;

/// <summary>
/// ucid is the card being evolved (null when none), ucidc the catalyst cards used so far and
/// exper the evolution experience.
/// </summary>
public class EvoStatusElement
{
    public Card ucid { get; set; }
    public int ucidc { get; set; }
    public int exper { get; set; }
}
