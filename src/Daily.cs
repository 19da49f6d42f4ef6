using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Today's draft pulls: the day d and the pulls of each offer by id.
/// </summary>
public class Daily
{
    public int d;
    public Dictionary<int, Niudan> dailyDic = new Dictionary<int, Niudan>();
}
