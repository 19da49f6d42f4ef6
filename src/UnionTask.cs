using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Union daily task progress: task i done a times.
/// </summary>
public class UnionTask
{
    public int i;
    public int a;
}
