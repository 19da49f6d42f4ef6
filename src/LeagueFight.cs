using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// A league match: teams i1/i2 (names n1/n2), scores s1/s2 (both 0 = not played), fight id fid.
/// </summary>
public class LeagueFight
{
    public string fid;
    public long i1;
    public long i2;
    public string n1;
    public string n2;
    public int s1;
    public int s2;
}
