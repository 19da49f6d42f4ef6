// The game's command table: every request id with its URL, reply class and flags, and the server base URLs.
using System;
using UnityEngine;

namespace NetworkFrame
{
    /// <summary>
    /// Holds no instances, only static state: a fixed table of command rows, a counter for ids
    /// handed out at run time, and the two base URLs. Initialize turns each row into a
    /// NetworkCommand and registers it with NetworkHandler.Instance under the row's id.
    /// GetDynamicID, GameURL and LoginURL keep their values for the life of the process, and
    /// nothing here resets them.
    /// </summary>
    public static class NetworkInitializer
    {
        /// <summary>
        /// Already ends with "/", so WithSlash returns it unchanged. Its ":8200/" is exactly the
        /// text the Mode8100 switch in LoginURL rewrites. LoginURL falls back to this value only
        /// when neither the "LoginServer" player preference nor the GAME_LOGIN_SERVER environment
        /// variable gives a non-empty string.
        /// </summary>
        public const string DEFAULT_LOGIN_SERVER = "http://127.0.0.1:8200/";

        /// <summary>
        /// The four flags are distinct powers of two (1, 2, 4, 8), so each owns one bit and a row
        /// may combine them with |. Initialize tests each bit on its own with &amp;, so a combined
        /// value such as LOGIN | NO_BLOCK = 3 would set loginServer to true and isBlock to false at
        /// once.
        /// </summary>
        private const int LOGIN = 1;        // sent to the login server (LoginURL), not GameURL
        /// <summary>
        /// Unlike the other three, this bit is read inverted: a row with flags 0 gets isBlock =
        /// true, and only a set NO_BLOCK bit turns it off. The rows that set it are the two
        /// broadcast reads (10301, 10302) and the union stream read (169007).
        /// </summary>
        private const int NO_BLOCK = 2;     // isBlock = false: background refresh, no wait indicator
        /// <summary>
        /// Eight rows carry this bit: the monthly purchase init and confirm (13401, 13403) and the
        /// six recharge pay steps 13901 to 13906. Other purchase rows, such as the shop buys 14700
        /// to 14705, have flags 0.
        /// </summary>
        private const int BUSINESS = 4;     // isBusiness = true: payment step, survives NetworkHandler.Clear
        private const int FORCE_RELOGIN = 8;// isForceRelogin = true: an error sends the player back to login

        /// <summary>
        /// Private record for one table line, visible only inside this class. Initialize copies its
        /// fields into a new NetworkCommand, so changing a Row after Initialize has run does not
        /// alter any command that has already been registered.
        /// </summary>
        private class Row
        {
            /// <summary>
            /// Becomes both cmd.mId and the key passed to RegisterCommand. Fixed ids in the table
            /// run from 0 to 1970004, all far below FIRST_DYNAMIC_ID.
            /// </summary>
            public uint id;
            /// <summary>
            /// Written without a leading "/" (for example "login/mobage/tempToken"), so it can
            /// follow a base URL that WithSlash has already ended with "/".
            /// </summary>
            public string url;
            /// <summary>
            /// Stored as plain text, not as a Type, so the compiler does not check it against the
            /// reply classes. Renaming a reply class such as MatchDataList means the matching
            /// string in the table must be changed by hand.
            /// </summary>
            public string reply;
            /// <summary>
            /// A bit set of the constants above; 0 means a blocking game-server command with none
            /// of the special behaviours.
            /// </summary>
            public int flags;
        }

        /// <summary>
        /// A short factory, so each table entry fits one call on one line. It copies its four
        /// arguments into a new Row with no checks, so a duplicate id, an empty url or a null reply
        /// reaches Initialize exactly as written.
        /// </summary>
        private static Row R(uint id, string url, string reply, int flags)
        {
            Row row = new Row();
            row.id = id;
            row.url = url;
            row.reply = reply;
            row.flags = flags;
            return row;
        }

        /// <summary>
        /// One row per NetworkCmd entry: id, URL path (after the server's base URL), reply class
        /// (the class callers cast the reply to; null = the callback gets the body as a string),
        /// flags. The other id holders (MsgId, MessageID, NetworkCommand.X, ...) reuse these ids.
        /// </summary>
        private static readonly Row[] Table = new Row[]
        {
            R(0,       "test",                              null,                              0),
            R(10000,   "services",                          null,                              0),
            R(10001,   "log",                               null,                              0),
            R(10002,   "check_in",                          "CheckIn",                         0),
            R(10003,   "create_team",                       "LoginInfo",                       0),
            R(10004,   "check_name",                        "MsgTrainIntResult",               0),
            R(10005,   "check_in_wuid",                     "CheckIn",                         0),
            R(10006,   "register",                          null,                              LOGIN),
            R(10007,   "login",                             "LoginResult",                     LOGIN),
            R(10080,   "change_team_logo",                  "ChangeTeamLogoData",              0),
            R(10100,   "pick_wnd",                          "PickCardInfo",                    0),
            R(10101,   "pick_card",                         null,                              0),
            R(10102,   "pick_data",                         "NiuDanList",                      0),
            R(10111,   "draft_card",                        "PickResult",                      0),
            R(10112,   "draft_card_confirm",                "DraftCardConfirmResult",          0),
            R(10113,   "draft_card_check_last",             "PickLastResult",                  0),
            R(10114,   "draft_card_detail",                 "CardDetailResult",                0),
            R(10200,   "get_cards",                         "CardsList",                       0),
            R(10201,   "get_main_cards",                    "CardsList",                       0),
            R(10202,   "get_card_switch",                   "CardSwitchData",                  0),
            R(10203,   "get_card_sale",                     "AttElements",                     0),
            R(10204,   "get_card_viewed",                   "CardViewedList",                  0),
            R(10205,   "get_card_detail",                   "CardStateDetail",                 0),
            R(10206,   "get_card_preview",                  "AnjinKaResult",                   0),
            R(10300,   "broad_cast_put",                    null,                              0),
            R(10301,   "broad_cast_get",                    "BroadCastInfo",                   NO_BLOCK),
            R(10302,   "system_broad_cast_get",             "BroadCastInfo",                   NO_BLOCK),
            R(10303,   "message_sync",                      null,                              0),
            R(10310,   "broad_cast_switch_put",             "BroadCastPut",                    0),
            R(10400,   "get_equips_down",                   "Equips",                          0),
            R(10401,   "get_equips_up",                     null,                              0),
            R(10402,   "switch_equip",                      "EquipSwitchData",                 0),
            R(10403,   "sale_equip",                        "AttElements",                     0),
            R(10404,   "pre_equip",                         "EquipPreData",                    0),
            R(10405,   "play_equip",                        "EquipPlayData",                   0),
            R(10406,   "autoplay_equip",                    "EquipPlayData",                   0),
            R(10407,   "switch_hubi",                       "EquipSwitchHubiData",             0),
            R(10408,   "hubi_qianghua",                     "BiZhangQiangHuaRoot",             0),
            R(10409,   "get_hubi_wash_num",                 "BiZhangWashNumResut",             0),
            R(10410,   "wash_hubi",                         "BiZhangWashResultRoot",           0),
            R(10411,   "jinjie_hubi",                       "BiZhangWashResultRoot",           0),
            R(10500,   "get_legend_chapter",                "LegendChapter",                   0),
            R(10501,   "get_legend_sections",               "LegendSections",                  0),
            R(10504,   "get_legend_section_reset",          "BuyPveData",                      0),
            R(10505,   "get_legend_challenge_info",         "MsgPveReplayInfo",                0),
            R(10506,   "get_legend_reward_zhangjie",        "RewardData",                      0),
            R(10507,   "get_legend_quick_play",             "MsgPveReplayInfo",                0),
            R(10531,   "get_legend_unlock_retired_chapter", "LegendUnlock",                    0),
            R(10600,   "get_team_skill",                    "TeamSkillInfo",                   0),
            R(10601,   "up_team_skill",                     "TeamSkillUpgrade",                0),
            R(10604,   "get_team_talent_data",              null,                              0),
            R(10605,   "get_team_talent",                   null,                              0),
            R(10607,   "get_team_coach",                    "TeamCoach",                       0),
            R(10608,   "play_team_coach",                   "CoachPlay",                       0),
            R(10609,   "switch_team_skill",                 null,                              0),
            R(10610,   "synthesis",                         "RewardData",                      0),
            R(10660,   "fusion_init",                       "FusionEventInfo",                 0),
            R(10661,   "fusion",                            "RewardData",                      0),
            R(10700,   "plugin_schedule",                   null,                              0),
            R(10701,   "plugin_rank_regular",               null,                              0),
            R(10702,   "plugin_rank_playoff",               null,                              0),
            R(10800,   "get_match_list",                    null,                              0),
            R(10801,   "bet_create_bet",                    null,                              0),
            R(10802,   "bet_result_list",                   null,                              0),
            R(10803,   "bet_redeem_result",                 null,                              0),
            R(10804,   "bet_delete_result",                 null,                              0),
            R(10805,   "bet_coin_back",                     null,                              0),
            R(10806,   "get_my_match_list",                 null,                              0),
            R(10900,   "login/mobage/tempToken",            "TempToken",                       LOGIN),
            R(10901,   "get_access_token",                  "LoginResult",                     LOGIN),
            R(11000,   "talent_settings",                   "TalentSettings",                  0),
            R(11001,   "init_talent_type",                  null,                              0),
            R(11002,   "active_talent",                     "TalentEffect",                    0),
            R(11003,   "get_talent_add_point",              "TalentEffect",                    0),
            R(11004,   "get_talent_reset",                  "TalentEffect",                    0),
            R(11100,   "invitation_code",                   "RewardData",                      0),
            R(11200,   "team_price",                        null,                              0),
            R(11201,   "get_event_state",                   "EventStates",                     0),
            R(13000,   "dks_index",                         "DksIndexData",                    0),
            R(13001,   "dks_initside",                      null,                              0),
            R(13002,   "dks_buyam",                         "DksBuyAMData",                    0),
            R(13003,   "dks_fight",                         "DksFightData",                    0),
            R(13004,   "dks_redeem",                        "DksRedeemData",                   0),
            R(13100,   "recharge_rank",                     "RechargeRankData",                0),
            R(13200,   "ring_select_list",                  "GetTurnTableData",                0),
            R(13201,   "ring_refresh",                      "RefreshTurnTalbeData",            0),
            R(13202,   "ring_draw",                         "DrawTurnTableData",               0),
            R(13300,   "play_card_crub_fusion",             "CardCrumbData",                   0),
            R(13301,   "play_equip_crub_fusion",            "EquipCrumbData",                  0),
            R(13400,   "get_event_monthly_buy",             "GetMonthCardList",                0),
            R(13401,   "buy_event_monthly_buy_init",        "PayItemInit",                     BUSINESS),
            R(13402,   "claim_event_monthly_buy",           "FeedBackRewardData",              0),
            R(13403,   "buy_event_monthly_buy_confirm",     "FeedBackRewardData",              BUSINESS),
            R(13500,   "claim_event_good_feedback_reward",  "FeedBackRewardData",              0),
            R(13600,   "get_sponser_gift",                  "GetSponserData",                  0),
            R(13601,   "buy_sponser_gift",                  "BuySponserData",                  0),
            R(13700,   "get_first_charge_gift",             null,                              0),
            R(13701,   "claim_first_charge_gift",           "BuyShopItem",                     0),
            R(13800,   "event_recharge_gift",               "ChargeGiftList",                  0),
            R(13801,   "claim_recharge_gift",               "ClaimGiftList",                   0),
            R(13900,   "mobage_item_list",                  "ChargeDataList",                  0),
            R(13901,   "recharge_pay_item_init",            "PayItemInit",                     BUSINESS),
            R(13902,   "recharge_pay_item",                 "PayItem",                         BUSINESS),
            R(13903,   "recharge_pay_shopitem_init",        "PayItemInit",                     BUSINESS),
            R(13904,   "recharge_pay_shopitem",             "BuyShopItem",                     BUSINESS),
            R(13905,   "recharge_pay_draftitem_init",       "PayItemInit",                     BUSINESS),
            R(13906,   "recharge_pay_draftitem",            null,                              BUSINESS),
            R(13950,   "lanvovan_item_list",                "NewChargeDataList",               0),
            R(14000,   "get_cart_list",                     "DrinkCartList",                   0),
            R(14001,   "claim_cart_list",                   "ClaimCartList",                   0),
            R(14100,   "get_level_gift",                    "GetLevelGift",                    0),
            R(14101,   "claim_level_gift",                  "ClaimLevelGift",                  0),
            R(14200,   "view_shenxianjiejie",               "ViewShenXianJieJie",              0),
            R(14201,   "sign_shenxianjiejie",               null,                              0),
            R(14202,   "claim_shenxianjiejie",              null,                              0),
            R(14300,   "get_annoucement_list",              "AnnouncementDataList",            0),
            R(14310,   "get_news_list",                     "NewsInfoResult",                  0),
            R(14311,   "skip_mainpage_news",                null,                              0),
            R(14400,   "vip_data",                          "VipItem",                         0),
            R(14500,   "view_item_special",                 "ViewSpecialItem",                 0),
            R(14501,   "bug_item_special",                  "BuySpecialItem",                  0),
            R(14600,   "goldencup_data",                    "MatchTypeRewardList",             0),
            R(14601,   "goldencup_fighting",                "SummaryData",                     0),
            R(14602,   "refresh_goldencup_rivals",          "MatchDataList",                   0),
            R(14603,   "get_goldencup_rivals",              "MatchDataList",                   0),
            R(14700,   "buy_item_type1",                    "BuyShopItem",                     0),
            R(14701,   "buy_item_type1_qiupiao",            "BuyShopItem",                     0),
            R(14702,   "buy_item_type2",                    "BuyShopItem",                     0),
            R(14703,   "buy_item_type2_qiupiao",            "BuyShopItem",                     0),
            R(14704,   "buy_item_pack",                     "BuyShopItem",                     0),
            R(14705,   "buy_item_pack_qiupiao",             "BuyShopItem",                     0),
            R(14706,   "buy_item_list_by_money",            "ShoppingList",                    0),
            R(14707,   "buy_item_list_by_qiupiao",          "ShoppingList",                    0),
            R(14708,   "buy_item_count_list",               "GiftPackSet",                     0),
            R(14900,   "get_task_list",                     "TaskInfoList",                    0),
            R(14901,   "reset_task_list",                   "TaskInfoList",                    0),
            R(14902,   "accept_task",                       "TaskInfoList",                    0),
            R(14903,   "cancel_task",                       "TaskInfoList",                    0),
            R(14904,   "get_task_reward",                   "TaskRewardInfoList",              0),
            R(14905,   "claim_task_reward",                 "TaskRewardInfoList2",             0),
            R(14906,   "complete_task",                     "TaskInfoList",                    0),
            R(150000,  "get_train_info",                    "MsgTrainInfo",                    0),
            R(150001,  "train_card",                        "MsgTrainResultData",              0),
            R(150002,  "cancel_train",                      null,                              0),
            R(150003,  "get_train_award",                   "MsgTrainResultData",              0),
            R(150004,  "get_train_static_info",             null,                              0),
            R(150005,  "pro_train_card",                    "MsgProTrainResultData",           0),
            R(151000,  "upgrade_star",                      "StarUpdageCardResult",            0),
            R(151001,  "get_upgrade_star_info",             null,                              0),
            R(152000,  "wash_star",                         "WashResult",                      0),
            R(152001,  "wash_ok",                           null,                              0),
            R(152002,  "wash_check",                        "WashResult",                      0),
            R(152003,  "get_growth_status",                 null,                              0),
            R(153000,  "awake_play",                        null,                              0),
            R(153001,  "awake_get_info",                    null,                              0),
            R(153101,  "awake_cmd_common",                  null,                              0),
            R(153102,  "awake_cmd_get_status",              "EvolGetStatusResult",             0),
            R(153103,  "awake_cmd_set_xp_card",             "EvolSetXpCardResult",             0),
            R(153104,  "awake_cmd_evolve",                  "EvolSetXpCardResult",             0),
            R(154000,  "get_friend_list",                   "MsgFriendRoot",                   0),
            R(154001,  "apply_friend",                      "MsgFriendGuwuResult",             0),
            R(154002,  "get_freind_apply_list",             null,                              0),
            R(154003,  "search_frined",                     null,                              0),
            R(154004,  "get_friend_encourage_info",         "MsgFriendTimeRoot",               0),
            R(154005,  "encourage_friend",                  "MsgFriendGuwuResult",             0),
            R(154006,  "fighting_friend",                   "MsgReplayInfo",                   0),
            R(154007,  "del_friend",                        null,                              0),
            R(154008,  "send_friend_gift",                  null,                              0),
            R(154009,  "search_friend_by_name",             "MsgFriendNameRoot",               0),
            R(154010,  "claim_frend_encourage",             "MsgFriendGuwuResult",             0),
            R(154011,  "get_frend_recommend",               "MsgFriendRecommdRoot",            0),
            R(154101,  "get_friend_info",                   "MsgFriendInfo",                   0),
            R(154110,  "claim_all_friend_encourage",        "MsgFriendGuwuResult",             0),
            R(154111,  "encourage_all_friend",              "MsgFriendGuwuResult",             0),
            R(154112,  "get_friend_compare_info",           "MsgFriendCompareInfo",            0),
            R(155000,  "get_event_up",                      null,                              0),
            R(155001,  "get_event_down",                    "EventMsgData",                    0),
            R(155002,  "get_event",                         null,                              0),
            R(155003,  "view_replay",                       "MsgReplayInfo",                   0),
            R(155004,  "event_claim_reward",                "MsgBaseRewardRoot",               0),
            R(155101,  "get_integration_event_down",        "EventMsgData",                    0),
            R(155102,  "event_claim_all_reward",            "MsgBaseRewardRoot",               0),
            R(156000,  "get_ladder_info",                   "LadderMsgSeasonInfo",             0),
            R(156001,  "get_ladder_my_info",                "LadderMsgSelfInfoRoot",           0),
            R(156002,  "ladder_join",                       "LadderFightResult",               0),
            R(156003,  "ladder_get_exchange",               "MsgBaseRewardRoot",               0),
            R(156004,  "ladder_get_history",                "LadderHistroyRoot",               0),
            R(156005,  "ladder_cancel",                     null,                              0),
            R(156006,  "ladder_check",                      "MsgTrainIntResult",               0),
            R(156007,  "ladder_get_rank_top",               "LadderRankRoot",                  0),
            R(156008,  "ladder_get_rank_my",                null,                              0),
            R(156009,  "ladder_update_rank",                "LadderRankRoot",                  0),
            R(156080,  "ladder_last_rewards",               "LadderLastRewards",               0),
            R(157000,  "notice_get",                        "NoticeMsgRoot",                   0),
            R(158000,  "league_get_info",                   "LeagueMsgDataRoot",               0),
            R(158001,  "league_get_my_info",                "LeagueMyInfo",                    0),
            R(158002,  "league_claim_my_reward",            "MsgBaseRewardRoot",               0),
            R(158003,  "league_get_rank",                   "LeagueRankInfo",                  0),
            R(158004,  "league_get_fight",                  "LeagueGroupInfo",                 0),
            R(158005,  "newleague_get_info",                "LeagueNewInfo",                   0),
            R(158006,  "newleague_begin",                   "LeagueNewBegin",                  0),
            R(158007,  "newleague_quit",                    null,                              0),
            R(158008,  "newleague_player_exchange",         "LeaguePlayerData",                0),
            R(158009,  "newleague_gear_exchange",           "LeagueNewBegin",                  0),
            R(158010,  "newleague_get_main_state",          "LeagueMain",                      0),
            R(158011,  "newleague_search_fight",            "LeagueSearch",                    0),
            R(158012,  "newleague_fight_one",               "LeagueFightResult",               0),
            R(158013,  "newleague_fight_all",               "LeagueFightAllResult",            0),
            R(158014,  "newleague_get_fight_state",         "LeagueFightStateResult",          0),
            R(158015,  "newleague_get_team_info",           "NewLeagueTeamInfo",               0),
            R(158016,  "newleague_get_replay",              "LeagueFightResult",               0),
            R(158017,  "newleague_get_record",              "NewLeagueRecord",                 0),
            R(158018,  "newleague_get_record_replay",       "LeagueFightResult",               0),
            R(158019,  "newleague_get_reward_state",        "LeagueRewardState",               0),
            R(158020,  "newleague_get_reward",              "LeagueReward",                    0),
            R(158021,  "newleague_get_exchange",            null,                              0),
            R(158022,  "newleague_do_exchange",             "LeagueExchangeResult",            0),
            R(159000,  "pata_get_info",                     "MsgPataInfo",                     0),
            R(159001,  "pata_get_level_info",               null,                              0),
            R(159002,  "pata_play",                         "MsgPataResult",                   0),
            R(159003,  "pata_get_award_info",               "MsgPataAwardInfo",                0),
            R(159004,  "pata_get_award",                    "MsgBaseRewardRoot",               0),
            R(159005,  "pata_auto_play",                    "MsgPataAutoResult",               0),
            R(159006,  "pata_buy_double",                   "MsgPataBuyDoubleResult",          0),
            R(160000,  "guide_get_index",                   "MsgGuideIndexInfo",               0),
            R(160001,  "guide_set_index",                   null,                              0),
            R(160002,  "get_version",                       null,                              0),
            R(160003,  "get_guide_award",                   "MsgGuideAwardInfo",               0),
            R(161000,  "mgm_get_info",                      "MsgMgmInfo",                      0),
            R(161001,  "mgm_claim",                         "MsgMgmAwardResult",               0),
            R(161002,  "mgm_put",                           "MsgMgmAwardResult",               0),
            R(161003,  "mgm_check",                         "MsgMgmCheckResult",               0),
            R(162000,  "active_get_info",                   "MsgActiveInfoRoot",               0),
            R(162001,  "active_claim",                      "MsgMgmAwardResult",               0),
            R(162002,  "get_count_down_reward",             "MsgCountDownAwardInfo",           0),
            R(162003,  "claim_count_down_reward",           "MsgMgmAwardResult",               0),
            R(163000,  "inhirent",                          "MsgInhirent",                     0),
            R(163001,  "inhirent_return",                   "MsgInhirentPre",                  0),
            R(164000,  "boss_challange_play",               null,                              0),
            R(164001,  "boss_challange_get_info",           "MsgBossChallangeRoot",            0),
            R(165000,  "achievement_get",                   "MsgAchieveRoot",                  0),
            R(165001,  "achievement_claim",                 "MsgMgmAwardResult",               0),
            R(165100,  "achievement_simple_get",            null,                              0),
            R(166000,  "master_teach_get_info",             "MsgMasterTeachRoot",              0),
            R(166001,  "master_teach_claim",                "MsgMasterTeachResultRoot",        0),
            R(166002,  "master_teach_refresh",              "MsgMasterTeachRefreshResultRoot", 0),
            R(167000,  "dailyattend_get",                   "MonthlySigningWrapper",           0),
            R(167001,  "dailyattend_claim",                 "DailyRewardResult",               0),
            R(167600,  "seven_day_sign_in_get",             null,                              0),
            R(167601,  "seven_day_sign_in_claim",           null,                              0),
            R(168000,  "world_league_matches",              "WorldLeagueMatchesInfo",          0),
            R(168001,  "world_league_details",              "WorldLeaguePlayoffsInfo",         0),
            R(168002,  "my_world_league",                   "WorldLeaguePlayoffsInfo",         0),
            R(168003,  "world_league_join_get",             "WorldLeagueJoinInfo",             0),
            R(168004,  "world_league_join_claim",           null,                              0),
            R(168007,  "world_league_replay",               "MsgReplayInfo",                   0),
            R(169000,  "get_my_union",                      "MsgUnionMyInfo",                  0),
            R(169001,  "create_union",                      null,                              0),
            R(169002,  "get_union_list",                    "MsgUnionList",                    0),
            R(169003,  "apply_union_member",                null,                              0),
            R(169004,  "cancel_apply_union_member",         null,                              0),
            R(169005,  "get_union_memeber_list",            "MsgUnionMemeberList",             0),
            R(169006,  "get_union_apply_list",              "MsgUnionMemeberList",             0),
            R(169007,  "get_union_stream",                  "BroadCastInfo",                   NO_BLOCK),
            R(169008,  "put_union_stream",                  "BroadCastPut",                    0),
            R(169009,  "checkout_union_apply",              "MsgUnionSimpleInfo",              0),
            R(169010,  "search_union",                      "MsgUnionSearchList",              0),
            R(169011,  "union_fire_member",                 null,                              0),
            R(169012,  "cancel_fire",                       null,                              0),
            R(169013,  "union_resign",                      null,                              0),
            R(169014,  "union_quit",                        null,                              0),
            R(169015,  "cancel_quit",                       null,                              0),
            R(169016,  "union_all_reject",                  null,                              0),
            R(169017,  "union_do_text",                     null,                              0),
            R(169018,  "union_get_donate",                  "MsgUnionDenoteInfo",              0),
            R(169019,  "union_do_donate",                   "MsgUnionSimpleInfo",              0),
            R(169020,  "union_daily_task",                  "UnionTaskInfo",                   0),
            R(169021,  "union_get_shoplist",                "UnionShopItemListInfo",           0),
            R(169022,  "union_refresh_shoplist",            "UnionShopItemListInfo",           0),
            R(169023,  "union_exchange_item",               "MsgMgmAwardResult",               0),
            R(169024,  "union_get_train",                   "MsgUnionTrainInfo",               0),
            R(169025,  "union_upgrade_train",               "MsgUnionTrainInfo",               0),
            R(169026,  "union_pve_get_stage",               "MsgUnionPveStageInfo",            0),
            R(169027,  "union_pve_set_stage",               "MessageResult",                   0),
            R(169028,  "union_pve_fight",                   "MsgUnionPveFightInfo",            0),
            R(169029,  "union_pve_get_bet",                 "MsgUnionBetListInfo",             0),
            R(169030,  "union_pve_set_bet",                 "AttElements",                     0),
            R(169031,  "union_pvp_index",                   "UnionPVPInfo",                    0),
            R(169032,  "union_pvp_ranking",                 "UnionPVPRanking",                 0),
            R(169033,  "union_pvp_redeem",                  "UnionPVPRedeem",                  0),
            R(169034,  "union_pvp_reset_cd",                "UnionPVPResetCD",                 0),
            R(169035,  "union_get_rank",                    "MsgUnionRank",                    0),
            R(169036,  "union_pvp_fighting",                "UnionPVPFighting",                0),
            R(169037,  "update_effect",                     "MsgUpdateEffectResult",           0),
            R(169038,  "uniont_invite_friends",             null,                              0),
            R(169039,  "pve_rank",                          "PVERankInfoList",                 0),
            R(169080,  "change_union_logo",                 "ChangeUnionLogoData",             0),
            R(195001,  "guanqia_xuanxiu_secondclick",       "LegendSelectItemInfo",            0),
            R(195002,  "guanqia_xuanxiu_firstclick",        "LegendSelectItemInfo",            0),
            R(196001,  "advance_to_anjinka",                "AnjinKaResult",                   0),
            R(197001,  "get_super_star",                    "SuperStar",                       0),
            R(197002,  "set_super_star",                    "MessageData",                     0),
            R(197003,  "get_team_mate",                     "TeamMate",                        0),
            R(197005,  "get_start_team",                    "SuperTeam",                       0),
            R(197006,  "get_approach",                      "ApproachData",                    0),
            R(197007,  "upgrade_approach",                  "UpgradeApproachData",             0),
            R(197008,  "reset_super_star_fight",            "ResetSuperStarData",              0),
            R(197009,  "get_fans",                          "GetFansData",                     0),
            R(197010,  "claim_fans",                        "ClaimFansData",                   0),
            R(197011,  "do_super_star_fight",               "SuperFightData",                  0),
            R(197012,  "get_random_team",                   "SuperTeam",                       0),
            R(197013,  "reset_approach",                    "ApproachReset",                   0),
            R(198000,  "common_shop_get_market_info",       "CommonShopMarketResult",          0),
            R(198001,  "common_shop_refresh_market_info",   "CommonShopRefreshResult",         0),
            R(198002,  "common_shop_buy_item",              "CommonShopAwardResult",           0),
            R(199000,  "player_record_get_one_info",        "PlayerRecordOneInfo",             0),
            R(199001,  "player_record_get_point",           null,                              0),
            R(199002,  "player_record_exchange_point",      "ExchangePointResult",             0),
            R(199003,  "player_record_get_all_info",        "PlayerRecordAllInfo",             0),
            R(199004,  "player_record_get_main_info",       "PlayerRecordMainInfo",            0),
            R(199005,  "player_record_get_trend_rank",      "PlayerTrendRankInfo",             0),
            R(200000,  "facebook_build_match_texture",      null,                              0),
            R(200001,  "facebook_share_success_bonus",      "FacebookShareBonusResult",        0),
            R(1970004, "pick_team_mate",                    "InventionSuper",                  0),
        };

        /// <summary>
        /// Start of the run-time id range. 1,000,000,000 is more than 500 times the largest fixed
        /// id (1970004), so ids from GetDynamicID do not meet a table id. A uint leaves
        /// 3,294,967,296 values from here up to uint.MaxValue.
        /// </summary>
        private const uint FIRST_DYNAMIC_ID = 1000000000;
        /// <summary>
        /// The next id GetDynamicID will return. Being static, it is shared by every caller for the
        /// life of the process and is never moved back.
        /// </summary>
        private static uint sNextDynamicId = FIRST_DYNAMIC_ID;
        /// <summary>
        /// Stays empty until the GameURL setter runs, so reading GameURL earlier gives "" rather
        /// than null.
        /// </summary>
        private static string sGameURL = string.Empty;

        /// <summary>
        /// Walks Table in array order and builds a fresh NetworkCommand for each row. The commands
        /// exist in the handler only after this has run, and each further call builds new command
        /// objects and registers them again under the same ids.
        /// </summary>
        public static void Initialize()
        {
            // Read once before the loop, so every row is registered with the same handler
            // instance.
            NetworkHandler handler = NetworkHandler.Instance;
            // The loop bound is Table.Length, so adding a row to the table is all Initialize needs
            // to register a new command.
            for (int i = 0; i < Table.Length; i++)
            {
                Row row = Table[i];
                // A new object for each row, so no two ids share one command, and changing one
                // command's fields later leaves the others as they were.
                NetworkCommand cmd = new NetworkCommand();
                cmd.mId = row.id;
                cmd.mUrl = row.url;
                // The reply class name is passed on as text; a null entry (for example the rows
                // for "test" or "register") stays null on the command.
                cmd.mRuntimeClass = row.reply;
                // Each flag is tested by its own bit. For a BUSINESS row (flags 4): 4 & 1 = 0
                // gives loginServer false, 4 & 2 = 0 gives isBlock true, 4 & 4 = 4 gives
                // isBusiness true, and 4 & 8 = 0 gives isForceRelogin false.
                cmd.loginServer = (row.flags & LOGIN) != 0;
                // Note the == 0: blocking is the default, and only the presence of the NO_BLOCK
                // bit makes it false. For example, get_union_stream has flags 2, so 2 & 2 = 2 and
                // isBlock is false.
                cmd.isBlock = (row.flags & NO_BLOCK) == 0;
                cmd.isBusiness = (row.flags & BUSINESS) != 0;
                cmd.isForceRelogin = (row.flags & FORCE_RELOGIN) != 0;
                // Registered under row.id, the same value just stored in cmd.mId, so the key and
                // the command's own id agree for every table row.
                handler.RegisterCommand(row.id, cmd);
            }
        }

        /// <summary>
        /// Ids for commands registered at run time (NetworkHandler.RegisterCommand(cmd)); they start
        /// far above every fixed id.
        /// </summary>
        public static uint GetDynamicID()
        {
            // A post-increment returns the current value and then advances the counter, so the
            // first call gives 1000000000, the second 1000000001, and so on.
            return sNextDynamicId++;
        }

        /// <summary>
        /// Base URL of the chosen game server, set by the server page as "http://host:port"; kept
        /// with a trailing "/" so command paths append to it.
        /// </summary>
        public static string GameURL
        {
            // Returns the stored form, already trimmed and ended with "/" by the setter, so
            // callers never see the raw string that was assigned.
            get { return sGameURL; }
            set { sGameURL = WithSlash(value); }
        }

        /// <summary>
        /// Base URL of the login server: PlayerPrefs "LoginServer", else the environment variable
        /// GAME_LOGIN_SERVER, else DEFAULT_LOGIN_SERVER. The "Mode8100" cheat moves port 8200 to 8100.
        /// </summary>
        public static string LoginURL
        {
            // Recomputed on every read with no caching, so a changed "LoginServer" or "Mode8100"
            // preference takes effect the next time the property is read, without restarting.
            get
            {
                // Unity's PlayerPrefs.GetString returns the given default "" when the key is
                // missing, so a missing preference and an empty one are treated alike and fall
                // through to the environment variable.
                string url = PlayerPrefs.GetString("LoginServer", string.Empty);
                if (string.IsNullOrEmpty(url))
                {
                    // GetEnvironmentVariable returns null when the variable is not set. The check
                    // below treats null and a set-but-empty variable the same way.
                    url = Environment.GetEnvironmentVariable("GAME_LOGIN_SERVER");
                }
                // Checked again because the environment step may have left url null or empty;
                // after the fallback, LoginURL is never empty.
                if (string.IsNullOrEmpty(url))
                {
                    url = DEFAULT_LOGIN_SERVER;
                }
                url = WithSlash(url);
                // Only the exact value 1 turns the switch on. 0, a missing key (default 0) or any
                // other number leave the URL unchanged.
                if (PlayerPrefs.GetInt("Mode8100", 0) == 1)
                {
                    url = url.Replace(":8200/", ":8100/");
                }
                return url;
            }
        }

        /// <summary>
        /// Shared normaliser for both base URLs. It adds at most one "/", so a value already ending
        /// in "/" or "//" keeps its ending as it is.
        /// </summary>
        private static string WithSlash(string url)
        {
            // Null and "" both map to "", which is what lets the GameURL setter keep sGameURL from
            // ever becoming null.
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            url = url.Trim();
            return url.EndsWith("/") ? url : url + "/";
        }
    }
}
