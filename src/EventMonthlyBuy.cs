using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// A month card: id, name n, quality q, price jb, the rewards at purchase (return1) and each day
/// (return2).
/// </summary>
public class EventMonthlyBuy
{
    public int _id;
    public string n;
    public int q;
    public int jb;
    public List<ItemSet> return1;
    public List<ItemSet> return2;
}
