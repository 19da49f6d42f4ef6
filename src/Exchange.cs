using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// A ranked season exchange: card i for points p and honor r.
/// </summary>
public class Exchange
{
    public int i;
    public int p;
    public int r;
}
