using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 156080: the rewards of the last season.
/// </summary>
public class LadderLastRewards : NetMsg
{
    public List<LastReward> data;
}
