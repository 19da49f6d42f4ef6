using System.Collections.Generic;

/// <summary>
/// A gold cup team: id (a number or a text), name n, logo i, experience ex.
/// </summary>
public class TeamChance
{
    public object _id;
    public string n;
    public int i;
    public int ex;
}
