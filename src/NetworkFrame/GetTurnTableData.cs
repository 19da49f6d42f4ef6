using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A prize of the lucky wheel: LuckRingData id i, s 1 once drawn.
    /// </summary>
    public class TurnData
    {
        public int i;
        public int s;
    }

    /// <summary>
    /// The wheel's prizes and its next free refresh t (server seconds).
    /// </summary>
    public class TurnTableInfo
    {
        public List<TurnData> l;
        public int t;
    }

    /// <summary>
    /// The wheel; p is the price of the next draw.
    /// </summary>
    public class GetTurnTableData : NetMsg
    {
        public TurnTableInfo data;
        public int p;
    }

    public class RefreshTurnTalbeData : NetMsg
    {
        public TurnTableInfo data;
        public int p;
        public List<AttElement> i1;
    }

    /// <summary>
    /// A draw: the prize index i, what it gave and the price p of the next draw.
    /// </summary>
    public class DrawTurnTableData : NetMsg
    {
        public int i;
        public int p;
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    /// <summary>
    /// Static row of a wheel prize: the items i; ic above 0 marks a top prize.
    /// </summary>
    public class LuckRingData
    {
        public int _id;
        public int ic;
        public List<ItemSet> i;
    }
}
