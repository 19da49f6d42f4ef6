using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 197013: 1 when the road was reset.
/// </summary>
public class ApproachReset : NetMsg
{
    public int data;
}
