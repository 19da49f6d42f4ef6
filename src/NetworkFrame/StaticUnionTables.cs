// Union static data tables read by GameCore.NewStaticData (union_* tables).
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// union_level: one row per union level, from level 0.
    /// </summary>
    public class StaticUnionLevel
    {
        public List<StaticUnionLevelInfo> data { get; set; }
    }

    /// <summary>
    /// Union level row: exp is the total needed to reach lv, member the member cap, xunlian_lv
    /// the training level cap, mall_lv the shop level it opens and d its description.
    /// </summary>
    public class StaticUnionLevelInfo
    {
        public int lv { get; set; }
        public int exp { get; set; }
        public int member { get; set; }
        public int xunlian_lv { get; set; }
        public int mall_lv { get; set; }
        public string d { get; set; }
    }

    public class StaticUnionConfig
    {
        public StaticUnionConfigInfo data { get; set; }
    }

    /// <summary>
    /// union_config: the table's single object.
    /// </summary>
    public class StaticUnionConfigInfo
    {
        public int founder_min_lv { get; set; }
        public int found_money_a { get; set; }
        public int member_min_lv { get; set; }
        public int union_apply_max { get; set; }
        public int refresh_cost { get; set; }
        public int refresh_cost_i { get; set; }
        public int additional_exp { get; set; }
    }

    public class StaticUnionDenote
    {
        public List<StaticUnionDenoteInfo> data { get; set; }
    }

    /// <summary>
    /// union_contribution row: donation type t (1 to 3), its cost and what it gives (p, u).
    /// </summary>
    public class StaticUnionDenoteInfo
    {
        public int t { get; set; }
        public List<ItemChance> cost { get; set; }
        public List<ItemChance> p { get; set; }
        public List<ItemChance> u { get; set; }
    }

    public class UnionTaskList
    {
        public List<UnionTaskData> data { get; set; }
    }

    public class StaticUnionShopListInfo
    {
        public List<StaticUnionShopItemInfo> data { get; set; }
    }

    /// <summary>
    /// union_shop row: the item sold, its cost, the shop column, the shop level it belongs to and
    /// how many a member may buy; is_show = 1 lists it among all rewards.
    /// </summary>
    public class StaticUnionShopItemInfo
    {
        public int _id { get; set; }
        public List<ItemSet> item { get; set; }
        public List<ItemSet> cost { get; set; }
        public int column { get; set; }
        public int level { get; set; }
        public int max_exchange { get; set; }
        public int is_show { get; set; }
    }

    public class StaticUnionMarketRefreshInfo
    {
        public List<StaticUnionMarketItemRefreshInfo> data { get; set; }
    }

    public class StaticUnionSkill
    {
        public List<StaticUnionSkillInfo> data { get; set; }
    }

    /// <summary>
    /// union_gym_list row: a training skill up to level qh; level n costs cost[0].a + (n - 1) * ex.
    /// </summary>
    public class StaticUnionSkillInfo
    {
        public string n { get; set; }
        public List<int> i { get; set; }
        public int qh { get; set; }
        public List<ItemSet> cost { get; set; }
        public int ex { get; set; }
        public List<StaticUnionSkillEffectInfo> e { get; set; }
    }

    /// <summary>
    /// Effect of a union skill: the text n shows a[0] + i * (level - 1).
    /// </summary>
    public class StaticUnionSkillEffectInfo
    {
        public string n { get; set; }
        public List<double> a { get; set; }
        public double i { get; set; }
    }
}
