// Static data tables read by GameCore.NewStaticData whose classes live in the global namespace.
using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// meltania_pvp_superstar_approach row. Rows sharing an _id form one cup path; j holds skill ids
/// (0 = none) and e at least six effects whose a[0] + i * (level - 1) fill the text's {0}..{5}.
/// </summary>
public class SuperStarApproach
{
    public int _id { get; set; }
    public string n { get; set; }
    public List<int> j { get; set; }
    public List<CommonEffect> e { get; set; }
}

/// <summary>
/// meltania_pvp_superstar_config: the table's single object.
/// </summary>
public class SuperStarConfig
{
    public int daily_play { get; set; }
    public int friend_invite_daily { get; set; }
    public int player_lv_min { get; set; }
    public int player_q_min { get; set; }
    public int reset_tf_cost { get; set; }
}

/// <summary>
/// meltania_pvp_superstar_fans row: the fan count that reaches the level equal to the row index.
/// </summary>
public class SuperFan
{
    public int fans { get; set; }
}

public class SuperFans
{
    public List<SuperFan> data { get; set; }
}

public class SuperReset
{
    public List<SuperInfo> data { get; set; }
}

/// <summary>
/// meltania_pvp_superstar_vip row, indexed by vip level: the most fans that can be claimed.
/// </summary>
public class SuperVip
{
    public int fans { get; set; }
}

public class SuperVips
{
    public List<SuperVip> data { get; set; }
}

/// <summary>
/// meltania_pvp_superstar_cup row: tn is the path title, tf the _id of its approach rows.
/// </summary>
public class SuperStarCup
{
    public int _id { get; set; }
    public int tf { get; set; }
    public string tn { get; set; }
}

/// <summary>
/// card_evolution row: card _id evolves into card eid; m lists the materials (i = id, 0 = empty
/// slot; a = amount), entry 3 being the sacrificed cards.
/// </summary>
public class AnjinEvolutionMaterial
{
    public int _id { get; set; }
    public int eid { get; set; }
    public List<ItemChance> m { get; set; }
}

/// <summary>
/// equip_hb_quality_config row, indexed by quality.
/// </summary>
public class BiZhangQuality
{
    public int _id { get; set; }
    public int maxLevel { get; set; }
    public double attrGrow { get; set; }
    public int baseAttrCount { get; set; }
    public int extentAttrCount { get; set; }
}

/// <summary>
/// equip_hb_system_config: the first xlFreeCount washes are free; a wash costs xlBase plus
/// xlLock[n] for the (n + 1)th locked line.
/// </summary>
public class BiZhangBaseConfig
{
    public int xlFreeCount { get; set; }
    public int xlBase { get; set; }
    public List<int> xlLock { get; set; }
}

/// <summary>
/// nleague_config. NewStaticData maps the wrapped table onto this class itself rather than onto a
/// wrapper, so the table's object arrives through data and its values are taken over from there.
/// </summary>
public class NewLeagueStaticConfig
{
    public int a_card_qua { get; set; }
    public int s_card_qua { get; set; }
    public int a_gear_qua { get; set; }
    public int s_gear_qua { get; set; }
    public int dbr { get; set; }
    public int wbr { get; set; }
    public int vip { get; set; }

    public NewLeagueStaticConfig data
    {
        set
        {
            if (value == null)
            {
                return;
            }
            a_card_qua = value.a_card_qua;
            s_card_qua = value.s_card_qua;
            a_gear_qua = value.a_gear_qua;
            s_gear_qua = value.s_gear_qua;
            dbr = value.dbr;
            wbr = value.wbr;
            vip = value.vip;
        }
    }
}

public class LuckRingConfig
{
    public LuckRingConfigData data { get; set; }
}

/// <summary>
/// lucky_ring_config: jb is the diamond price of a refresh.
/// </summary>
public class LuckRingConfigData
{
    public int jb { get; set; }
}

public class PvePataConfig
{
    public PvePataConfigData data { get; set; }
}

public class PvePataConfigData
{
    public int top_floor { get; set; }
}

public class DksSystemConfig
{
    public DksSystemConfigData data { get; set; }
}

public class LegendZhangJie
{
    public List<LegendInfo> data { get; set; }
}

public class LegendGuanQia
{
    public List<Section> data { get; set; }
}

/// <summary>
/// player_career_exchange_items row.
/// </summary>
public class PlayerRecordExchange
{
    public int exchange_id { get; set; }
    public int consume_item_num { get; set; }
}

/// <summary>
/// player_career_threshold. Nothing reads its content yet.
/// </summary>
public class PlayerRecordMaxPoint
{
}
