using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// An east-west fight: the match replay, the rewards, the points each side gained and lost
/// (east eAm/eDecAm, west wAm/wDecAm) and the return lists ret1/ret2.
/// </summary>
public class DksFight
{
    public MsgReplay replay;
    public MsgBaseRewardRoot rewards;
    public double eAm;
    public double eDecAm;
    public double wAm;
    public double wDecAm;
    public List<int> ret1;
    public List<int> ret2;
}
