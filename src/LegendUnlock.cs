using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 10531: the legend chapter zjid that was unlocked.
/// </summary>
public class LegendUnlock : NetMsg
{
    public int zjid;
}
