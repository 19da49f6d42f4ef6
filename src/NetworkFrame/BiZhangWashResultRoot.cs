using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A wristband after strengthening, washing or upgrading, and the player's new effect list.
    /// </summary>
    public class BiZhangWashResult
    {
        public Equip item;
        public List<AttEffect> e;
    }

    public class BiZhangWashResultRoot : NetMsg
    {
        public BiZhangWashResult data;
    }

    public class BiZhangQiangHuaRoot : NetMsg
    {
        public BiZhangWashResult data;
    }

    /// <summary>
    /// data: washes done today.
    /// </summary>
    public class BiZhangWashNumResut : NetMsg
    {
        public int data;
    }

    public class EquipSwitchData : NetMsg
    {
        public List<AttEffect> data;
    }

    public class EquipSwitchHubiData : NetMsg
    {
        public List<AttEffect> data;
    }

    public class CardCrumbData : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    public class EquipCrumbData : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    /// <summary>
    /// Reply of pre_equip: the level one strengthen takes the piece to, and its cost in coins.
    /// </summary>
    public class EquipPreData : NetMsg
    {
        public int lv;
        public int yb;
    }

    /// <summary>
    /// Reply of play_equip and autoplay_equip: the piece's new level and the bank values changed.
    /// </summary>
    public class EquipPlayData : NetMsg
    {
        public int lv;
        public List<AttElement> i1;
    }
}
