using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A card offered after a story stage: id i, amount a.
    /// </summary>
    public class SelectItem
    {
        public int i;
        public int a;
    }

    /// <summary>
    /// Result of a story stage: stars won, match returns, rewards, luck and the cards offered.
    /// </summary>
    public class MsgPveReplayData
    {
        public int star;
        public List<int> ret1;
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
        public int luck;
        public List<SelectItem> items;
    }

    public class MsgPveReplayInfo : NetMsg
    {
        public MsgReplay replay;
        public MsgPveReplayData data;
    }

    /// <summary>
    /// The player's story progress: the stages cleared (ugk) and the last normal (zdgq) and
    /// elite (zdjy) stage reached.
    /// </summary>
    public class LegendSections : NetMsg
    {
        public List<UserSection> ugk;
        public int zdgq;
        public int zdjy;
    }

    public class BuyPveData : NetMsg
    {
        public List<AttElement> data;
    }

    public class LegendSelectItemInfo : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    /// <summary>
    /// A line of a story dialog: the speaking player i (0 = none) and the text m.
    /// </summary>
    public class Story
    {
        public int i;
        public string m;
    }
}
