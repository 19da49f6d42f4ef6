using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// A side of a ranked match record: player id u, team name n, score s, point change p.
/// </summary>
public class LadderHistroy
{
    public long u;
    public string n;
    public int s;
    public int p;
}
