// Static data tables read by GameCore.NewStaticData: the wrappers its JsonMapper calls fill (data
// is what GetData wraps the stored rows in) and the rows that no other file declares.
using System.Collections.Generic;

namespace NetworkFrame
{
    public class SuperStarApproachList
    {
        public List<SuperStarApproach> data { get; set; }
    }

    public class SuperStarConfigData
    {
        public SuperStarConfig data { get; set; }
    }

    public class SuperStarCupDataList
    {
        public List<SuperStarCup> data { get; set; }
    }

    public class AnjinEvolutionMaterialList
    {
        public List<AnjinEvolutionMaterial> data { get; set; }
    }

    public class ActivityTaskList
    {
        public List<ActivityTask> data { get; set; }
    }

    public class LegendGuanQiaRewardList
    {
        public List<LegendGuanQiaReward> data { get; set; }
    }

    /// <summary>
    /// pve_legend_guanqia_card_reward_list row, keyed by k.
    /// </summary>
    public class LegendGuanQiaReward
    {
        public int k { get; set; }
    }

    public class TianTiDataList
    {
        public List<TianTiData> data { get; set; }
    }

    public class CoachTexunList
    {
        public List<CoachData> data { get; set; }
    }

    /// <summary>
    /// team_coach_texun_upgrade_list: one list of levels per coach position.
    /// </summary>
    public class CoachTexunUpgradeList
    {
        public List<List<CoachInfo>> data { get; set; }
    }

    /// <summary>
    /// team_skill_type: one entry per skill category (0 top, 1 centre, 2 bottom).
    /// </summary>
    public class TeamSkillTypeList
    {
        public List<TeamSkillType> data { get; set; }
    }

    public class TeamSkillType
    {
        public List<SkillLevel> s { get; set; }
    }

    /// <summary>
    /// team_skill_upgrade_cost: the base price of each level step, multiplied by the skill's a.
    /// </summary>
    public class TeamSkillCostList
    {
        public List<int> data { get; set; }
    }

    /// <summary>
    /// task_star_reward. Nothing reads its rows yet.
    /// </summary>
    public class TaskStarRewardList
    {
    }

    public class EventMonthlyBuyList
    {
        public List<EventMonthlyBuy> data { get; set; }
    }

    /// <summary>
    /// daily_activity_list: the tasks of the daily activity page.
    /// </summary>
    public class DailyActivityList
    {
        public List<DailyActivity> data { get; set; }
    }

    public class DailyActivityRewardList
    {
        public List<DailyActivityReward> data { get; set; }
    }

    public class GoodFeedBackRewardList
    {
        public GoodFeedBackReward data { get; set; }
    }

    /// <summary>
    /// good_feedback_reward: the items given for rating the game.
    /// </summary>
    public class GoodFeedBackReward
    {
        public List<ItemSet> i { get; set; }
    }

    public class DksRewardList
    {
        public List<DksRewardData> data { get; set; }
    }

    /// <summary>
    /// dks_system_config.
    /// </summary>
    public class DksSystemConfigData
    {
        public int am_buy_limit { get; set; }
        public int am_buy_money_cost { get; set; }
        public int am_bonus_per_buy { get; set; }
        public int b2b_am_decrease { get; set; }
    }

    public class MeltaniaCardCrumbList
    {
        public List<MeltaniaCardCrumbData> data { get; set; }
    }

    public class MeltaniaEquipCrumbList
    {
        public List<MeltaniaEquipCrumb> data { get; set; }
    }

    public class LuckRingList
    {
        public List<LuckRingData> data { get; set; }
    }

    public class CardFusionList
    {
        public List<CardFusionData> data { get; set; }
    }

    public class RechargeRewardList
    {
        public List<EventRechargeReward> data { get; set; }
    }

    /// <summary>
    /// recharge_reward row: the reward tiers of the event _id.
    /// </summary>
    public class EventRechargeReward
    {
        public int _id { get; set; }
        public List<RechargeRewardData> data { get; set; }
    }

    public class AchCateList
    {
        public List<AchCateData> data { get; set; }
    }

    public class AchList
    {
        public List<AchListData> data { get; set; }
    }

    public class AchRewardList
    {
        public List<AchRewardData> data { get; set; }
    }

    public class MonthlySigningList
    {
        public List<MonthlySigningData> data { get; set; }
    }

    public class CountDownRewardList
    {
        public List<CountDownRewardData> data { get; set; }
    }

    /// <summary>
    /// equip_fusion_cost: the cost of each equipment level step.
    /// </summary>
    public class EquipFusionCostList
    {
        public List<int> data { get; set; }
    }

    public class KuaiFuRewardList
    {
        public List<KuaiFuRewardData> data { get; set; }
    }

    public class RankRewardList
    {
        public List<RankRewardInfo> data { get; set; }
    }

    public class StaticCommonShopLevelInfo
    {
        public List<CommonShopLevelInfo> data { get; set; }
    }

    public class StaticCommonShopItemInfo
    {
        public List<CommonShopItemInfo> data { get; set; }
    }

    public class StaticCommonShopRefreshCostInfo
    {
        public List<CommonShopRefreshCostInfo> data { get; set; }
    }

    public class StaticCommonShopRefreshTimeInfo
    {
        public List<CommonShopRefreshTimeInfo> data { get; set; }
    }

    /// <summary>
    /// shop_refresh row. Nothing reads its fields yet.
    /// </summary>
    public class CommonShopRefreshTimeInfo
    {
    }

    public class StaticCommonShopGridInfo
    {
        public List<CommonShopGridInfo> data { get; set; }
    }

    public class StaticSevenDayRewardInfo
    {
        public List<SevenDayRewardInfo> data { get; set; }
    }

    /// <summary>
    /// new_server_reward row for one login day.
    /// </summary>
    public class SevenDayRewardInfo
    {
        public int day { get; set; }
    }

    public class PlayerRecordExchangeList
    {
        public List<PlayerRecordExchange> data { get; set; }
    }

    public class NewLeagueStaticSectionList
    {
        public List<NewLeagueStaticSection> data { get; set; }
    }

    public class NewLeagueStaticRewardList
    {
        public List<NewLeagueStaticReward> data { get; set; }
    }
}
