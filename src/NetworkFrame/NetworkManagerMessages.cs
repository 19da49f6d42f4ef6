/*
 * Declares numeric command identifiers grouped by feature into numeric ranges, plus two callback
 * signatures that receive a message id with an untyped payload or error. It also holds small enums
 * for shop kinds, a routine's state, and news display and button actions. The code here is
 * declarations only. Many identifier runs set one explicit value and let the following members
 * count up by one, so those members' numbers depend on their position.
 */
namespace NetworkFrame
{
    /// <summary>
    /// No member equals 0, so default(CommonShopType) and any unset field hold a value with no
    /// name. UNKNOWN is -1, not the default.
    /// </summary>
    public enum CommonShopType
    {
        UNKNOWN = -1,
        RANKED_MATCH = 1,
        LEAGUE_S = 2,
        LEAGUE_A = 3,
        ROAD_TO_GLORY = 4,
        UNION = 5,
    }

    public enum ROUTINE_STATE
    {
        PROCESSING = 0,
        /// <summary>
        /// Implicit counting makes WAITING 1 and IDLE 2, after PROCESSING at 0.
        /// </summary>
        WAITING,
        IDLE,
        /// <summary>
        /// APPLYING is an alias of PROCESSING, both 0. Nothing at run time tells them apart,
        /// ToString may return either name, and a switch cannot carry a separate case for each.
        /// </summary>
        APPLYING = PROCESSING,
    }

    /// <summary>
    /// msgId is uint while NetworkCmd is int-backed, so comparing them needs an explicit cast.
    /// Every NetworkCmd value is non-negative, so that cast keeps the number.
    /// </summary>
    public delegate void NetworkCallback(uint msgId, object msg);
    /// <summary>
    /// Has the same shape as NetworkCallback, but the two are distinct delegate types. A method
    /// group converts to either, yet an instance of one cannot be assigned to a variable of the
    /// other.
    /// </summary>
    public delegate void NetworkErrorCallback(uint msgId, object err);

    /// <summary>
    /// Int-backed. A member without an initializer takes the previous member's value plus one, so
    /// adding or removing a member inside an implicit run renumbers every later member of that run.
    /// The next explicit initializer stops the shift.
    /// </summary>
    public enum NetworkCmd
    {
        /// <summary>
        /// As the zero value, this is also what default(NetworkCmd) and an unassigned field yield.
        /// </summary>
        NC_MSG_TEST = 0x0000,   //lua测试

        // 系统消息 10000 - 10099
        NC_MSG_SERVICES = 10000,    
        /// <summary>
        /// Counts up from NC_MSG_SERVICES at 10000: LOG is 10001, CHECK_IN 10002, and so on up to
        /// LOGIN at 10007.
        /// </summary>
        NC_MSG_LOG,                 //log接口
        NC_MSG_CHECK_IN,            //check in 接口
        NC_MSG_CREATE_TEAM,         //create team接口
        NC_MSG_CHECK_NAME,          //check name接口
        NC_MSG_CHECK_IN_WUID,       //check in wuid接口
        NC_MSG_REGISTER,            //register接口
        NC_MSG_LOGIN,               //login接口

        /// <summary>
        /// The explicit 10080 jumps ahead, so no member in this enum holds 10008 through 10079.
        /// </summary>
        NC_MSG_CHANGE_TEAM_LOGO = 10080,
        // 抽卡 10100
        NC_MSG_PICK_WND = 10100,    //抽卡配置信息请求
        /// <summary>
        /// By implicit counting PICK_CARD is 10101 and PICK_DATA is 10102.
        /// </summary>
        NC_MSG_PICK_CARD,           //单抽，5连抽，10连抽
        NC_MSG_PICK_DATA,           //返回收到卡牌的数据
        // ender 抽卡
        // 选秀 10111
        NC_MSG_DRAFT_CARD = 10111,         // 选秀 
        /// <summary>
        /// Counting from 10111 gives CONFIRM 10112, CHECK_LAST 10113 and DETAIL 10114.
        /// </summary>
        NC_MSG_DRAFT_CARD_CONFIRM,         // 确认 
        NC_MSG_DRAFT_CARD_CHECK_LAST,      // 再次检查最高级别的卡牌
        NC_MSG_DRAFT_CARD_DETAIL,          // 请求单张卡牌的详细信息
        // 卡牌 10200
        NC_MSG_GET_CARDS = 10200,   //请求得到卡牌信息
        /// <summary>
        /// Counting from 10200, this run ends with PREVIEW at 10206.
        /// </summary>
        NC_MSG_GET_MAIN_CARDS,      //得到主界面的卡牌信息
        NC_MSG_GET_CARD_SWITCH,     //卡牌转换
        NC_MSG_GET_CARD_SALE,       //贩卖卡牌
        NC_MSG_GET_CARD_VIEWED,     //设置卡牌第一次查看
        NC_MSG_GET_CARD_DETAIL, //卡牌详细信息
        NC_MSG_GET_CARD_PREVIEW,    //卡牌预览
        // ender 卡牌

        // 布告板 10300
        NC_MSG_BROAD_CAST_PUT = 10300,      //client放布告信息
        /// <summary>
        /// Counting from 10300 gives GET 10301, SYSTEM_BROAD_CAST_GET 10302 and MESSAGE_SYNC 10303.
        /// </summary>
        NC_MSG_BROAD_CAST_GET,              //client获取布告信息
        NC_MSG_SYSTEM_BROAD_CAST_GET,       //system broad cast
        NC_MSG_MESSAGE_SYNC,                //安全区消息同步
        /// <summary>
        /// The explicit 10310 leaves 10304 to 10309 without a member.
        /// </summary>
        NC_MSG_BROAD_CAST_SWITCH_PUT = 10310,               //client放卡牌转换布告信息
        // ender 布告板

        // 设备列表 10400
        NC_MSG_GET_EQUIPS_DOWN = 10400,     //请求得到默认装备
        /// <summary>
        /// Counting from 10400, GET_EQUIPS_UP is 10401 and AUTOPLAY_EQUIP, five lines below, is
        /// 10406.
        /// </summary>
        NC_MSG_GET_EQUIPS_UP,               //请求得到已有装备
        NC_MSG_SWITCH_EQUIP,                //装备转换
        NC_MSG_SALE_EQUIP,                  //出售装备
        NC_MSG_PRE_EQUIP,                   //查看装备培养的属性
        NC_MSG_PLAY_EQUIP,                  //装备培养的属性
        NC_MSG_AUTOPLAY_EQUIP,              //装备自动培养

        // 壶饼
        NC_MSG_SWITCH_HUBI,                 // 壶饼系统的装备
        NC_MSG_HUBI_QIANGHUA,               // 壶饼强化
        NC_MSG_GET_HUBI_WASH_NUM,           // 获取壶饼洗练的个数
        NC_MSG_WASH_HUBI,                   // 壶饼洗练
        NC_MSG_JINJIE_HUBI,                 // 壶饼进阶
        // ender 设备列表

        // 传奇之路 10500
        NC_MSG_GET_LEGEND_CHAPTER = 10500,          //传奇之路章节信息
        /// <summary>
        /// This is 10501. The next member restarts at 10504, so 10502 and 10503 have no member.
        /// </summary>
        NC_MSG_GET_LEGEND_SECTIONS,                 //传奇之路节的信息
        NC_MSG_GET_LEGEND_SECTION_RESET = 10504,    
        /// <summary>
        /// Counting on from 10504 gives 10505, 10506, and 10507 for QUICK_PLAY.
        /// </summary>
        NC_MSG_GET_LEGEND_CHALLENGE_INFO,
        NC_MSG_GET_LEGEND_REWARD_ZHANGJIE,
        NC_MSG_GET_LEGEND_QUICK_PLAY,

        NC_MSG_GET_LEGEND_UNLOCK_RETIRED_CHAPTER = 10531,   // 解除退役章节
        // ender 传奇之路

        // 战队数据 10600
        NC_MSG_GET_TEAM_SKILL = 10600,  //得到球队技能信息
        /// <summary>
        /// This is 10601, and 10602 and 10603 have no member.
        /// </summary>
        NC_MSG_UP_TEAM_SKILL,           //升级球队技能

        NC_MSG_GET_TEAM_TALENT_DATA = 10604, //得到球队天赋数据
        /// <summary>
        /// This is 10605, one past TALENT_DATA. 10606 has no member.
        /// </summary>
        NC_MSG_GET_TEAM_TALENT,             //得到球队天赋信息

        NC_MSG_GET_TEAM_COACH = 10607,      //得到球队教练信息
        /// <summary>
        /// Counting from 10607 gives PLAY_TEAM_COACH 10608, SWITCH_TEAM_SKILL 10609 and SYNTHESIS
        /// 10610.
        /// </summary>
        NC_MSG_PLAY_TEAM_COACH,             //培养球队的战术
        NC_MSG_SWITCH_TEAM_SKILL,           //转换球队技能
        NC_MSG_SYNTHESIS,                   //合成

        NC_MSG_FUSION_INIT = 10660,         //融卡
        /// <summary>
        /// This is 10661, one past FUSION_INIT.
        /// </summary>
        NC_MSG_FUSION,                      //融卡
        // ender 战队数据

        // 赛程 10700
        NC_MSG_PLUGIN_SCHEDULE = 10700,     //得到赛程表
        /// <summary>
        /// These explicit values equal what counting from 10700 would give. Writing them out means
        /// reordering the two lines leaves their numbers unchanged.
        /// </summary>
        NC_MSG_PLUGIN_RANK_REGULAR = 10701,   //得到常规赛排名
        NC_MSG_PLUGIN_RANK_PLAYOFF = 10702,   //得到季后赛排名
        // ender 赛程

        NC_MSG_GET_MATCH_LIST = 10800,      //得到比赛场次
        NC_MSG_BET_CREATE_BET = 10801,      //创建竞猜
        NC_MSG_BET_RESULT_LIST = 10802,     //竞猜结果列表
        NC_MSG_BET_REDEEM_RESULT = 10803,   //兑换竞猜
        NC_MSG_BET_DELETE_RESULT = 10804,   //删除竞猜
        NC_MSG_BET_COIN_BACK = 10805,       //赛季竞猜金币返还
        NC_MSG_GET_MY_MATCH_LIST = 10806,

        // 令牌 10900
        NC_MSG_GET_TEMP_TOKEN = 10900,      //递交H-Token,返回T-Token
        NC_MSG_GET_ACCESS_TOKEN = 10901,    //递交T-Token,返回AccessToken

        // 天赋 11000
        NC_MSG_TALENT_SETTINGS = 11000,     //天赋信息查询
        NC_MSG_INIT_TALENT_TYPE = 11001,    //初始化天赋类型
        NC_MSG_ACTIVE_TALENT = 11002,       //激活天赋模块
        NC_MSG_GET_TALENT_ADD_POINT = 11003,//添加天赋属性点
        NC_MSG_GET_TALENT_RESET = 11004,    //天赋重新设置

        /// <summary>
        /// These single commands at 11100, 11200 and 11201 stand alone with explicit values.
        /// </summary>
        NC_MSG_INVITATION_CODE = 11100,     //邀請碼

        NC_MSG_TEAM_PRICE = 11200,          //战队价格
        NC_MSG_GET_EVENT_STATE = 11201,     //是否要痛三七

        /// <summary>
        /// The DKS commands are consecutive from 13000 to 13004, each written out.
        /// </summary>
        NC_MSG_DKS_INDEX = 13000,  // 砍九
        NC_MSG_DKS_INITSIDE = 13001,
        NC_MSG_DKS_BUYAM = 13002,
        NC_MSG_DKS_FIGHT = 13003,
        NC_MSG_DKS_REDEEM = 13004,

        NC_MSG_RECHARGE_RANK = 13100,   // 充值排名

        NC_MSG_RING_SELECT_LIST = 13200, // 任意球选择信息
        NC_MSG_RING_REFRESH = 13201,     // 任意球选择信息
        NC_MSG_RING_DRAW = 13202,        // 任意球抽奖



        NC_MSG_PLAY_CARD_CRUB_FUSION = 13300, // 卡牌进化
        NC_MSG_PLAY_EQUIP_CRUB_FUSION = 13301, // 装备进化

        NC_MSG_GET_EVENT_MONTHLY_BUY = 13400,        // 得到月购买倍率活动花费元宝数
        NC_MSG_BUY_EVENT_MONTHLY_BUY_INIT = 13401,   // 购买月购买倍率活动
        NC_MSG_CLAIM_EVENT_MONTHLY_BUY = 13402,      // 领取月购买倍率活动
        NC_MSG_BUY_EVENT_MONTHLY_BUY_CONFIRM = 13403,   // 购买月购买倍率活动,另起一个结构方便流水记录

        NC_MSG_CLAIM_EVENT_GOOD_FEEDBACK_REWARD = 13500, // 领取游戏反馈活动礼品

        NC_MSG_GET_SPONSER_GIFT = 13600, // 获得赞助礼品
        NC_MSG_BUY_SPONSER_GIFT = 13601, // 购买赞助礼品

        NC_MSG_Get_FIRST_CHARGE_GIFT = 13700, // 获得首次充值礼品
        NC_MSG_CLAIM_FIRST_CHARGE_GIFT = 13701,  // 领取首次充值礼品

        NC_MSG_EVENT_RECHARGE_GIFT = 13800, // 活动充值礼品
        NC_MSG_CLAIM_RECHARGE_GIFT = 13801,  // 领取活动充值礼品

        /// <summary>
        /// The recharge flow uses start and result pairs at 13901 and 13902, 13903 and 13904, and
        /// 13905 and 13906.
        /// </summary>
        NC_MSG_MOBAGE_ITEM_LIST = 13900,  // 充值物品列表
        NC_MSG_RECHARGE_PAY_ITEM_INIT = 13901,   // 充值流程，说明充值开始
        NC_MSG_RECHARGE_PAY_ITEM = 13902,         // 支付结果

        NC_MSG_RECHARGE_PAY_SHOPITEM_INIT = 13903,    // 物品商店充值流程，说明充值开始
        NC_MSG_RECHARGE_PAY_SHOPITEM = 13904,          // 物品商店支付结果

        NC_MSG_RECHARGE_PAY_DRAFTITEM_INIT = 13905,    // 选秀购买物品流程，说明充值开始
        NC_MSG_RECHARGE_PAY_DRAFTITEM = 13906,          // 选秀支付结果

        NC_MSG_LANVOVAN_ITEM_LIST = 13950,  // 砍九充值物品列表

        NC_MSG_GET_CART_LIST = 14000, // 回归列表
        NC_MSG_CLAIM_CART_LIST = 14001, // 领取礼包

        NC_MSG_GET_LEVEL_GIFT = 14100, // 获取礼包信息
        NC_MSG_CLAIM_LEVEL_GIFT = 14101, // 领取奖励

        NC_MSG_VIEW_SHENXIANJIEJIE = 14200, // 神仙解解
        NC_MSG_SIGN_SHENXIANJIEJIE = 14201, // 签到
        NC_MSG_CLAIM_SHENXIANJIEJIE = 14202, //  领取

        NC_MSG_GET_ANNOUCEMENT_LIST = 14300, // 獲得一般公告列表
        NC_MSG_GET_NEWS_LIST = 14310, //拉取游戏内容单
        NC_MSG_SKIP_MAINPAGE_NEWS = 14311, //提交

        NC_MSG_VIP_DATA = 14400, //vip数据

        NC_MSG_VIEW_ITEM_SPECIAL = 14500, // 查看商品专属商品
        NC_MSG_BUG_ITEM_SPECIAL = 14501, // 購買商品专属商品

        NC_MSG_GOLDENCUP_DATA                       = 14600,    //冠軍杯数据
        NC_MSG_GOLDENCUP_FIGHTING                   = 14601,    //冠軍杯战斗
        NC_MSG_REFRESH_GOLDENCUP_RIVALS             = 14602,    //冠軍杯刷新对手
        NC_MSG_GET_GOLDENCUP_RIVALS                 = 14603,

        /// <summary>
        /// Each purchase kind has a plain member and a QIUPIAO member on the next number: 14700 and
        /// 14701, 14702 and 14703, 14704 and 14705.
        /// </summary>
        NC_MSG_BUY_ITEM_TYPE1 = 14700, // 购买卡牌数量
        NC_MSG_BUY_ITEM_TYPE1_QIUPIAO = 14701, // 购买卡牌数量
        NC_MSG_BUY_ITEM_TYPE2 = 14702, // 购买装备数量
        NC_MSG_BUY_ITEM_TYPE2_QIUPIAO = 14703, // 购买装备数量
        NC_MSG_BUY_ITEM_PACK = 14704, // 购买物品数量
        NC_MSG_BUY_ITEM_PACK_QIUPIAO = 14705, // 购买物品数量
        NC_MSG_BUY_ITEM_LIST_BY_MONEY = 14706, // 设置折扣列表（对应金币或者元宝）
        NC_MSG_BUY_ITEM_LIST_BY_QIUPIAO = 14707, // 设置折扣列表（球票）
        NC_MSG_BUY_ITEM_COUNT_LIST = 14708, // 物品最大购买量列表

        NC_MSG_GET_TASK_LIST = 14900, // 每日任务列表
        NC_MSG_RESET_TASK_LIST = 14901, // 多余的任务
        NC_MSG_ACCEPT_TASK = 14902, // 接受任务
        NC_MSG_CANCEL_TASK = 14903, // 取消任务
        NC_MSG_Get_TASK_REWARD = 14904, // 获得任务奖励
        NC_MSG_CLAIM_TASK_REWARD = 14905, // 领取任务奖励
        NC_MSG_COMPLETE_TASK = 14906, // 完成任务

        #region 湊合訓練中心 150000
        /// <summary>
        /// From here group bases step by 1000 with six digits. Every member up to
        /// NC_MSG_CHANGE_UNION_LOGO carries an explicit value, so position no longer decides
        /// numbers.
        /// </summary>
        NC_MSG_GET_TRAIN_INFO = 150000,             //获取訓練信息
        NC_MSG_TRAIN_CARD = 150001,                 //卡牌進入訓練
        NC_MSG_CANCEL_TRAIN = 150002,               //取消訓練
        NC_MSG_GET_TRAIN_AWARD = 150003,            //获取訓練經驗
        NC_MSG_GET_TRAIN_STATIC_INFO = 150004,      //获取訓練静态信息
        NC_MSG_PRO_TRAIN_CARD = 150005,             //Pro訓練
        #endregion
        #region 上星訓練中心 151000
        NC_MSG_UPGRADE_STAR = 151000,               //上星操作
        NC_MSG_GET_UPGRADE_STAR_INFO = 151001,      //获取上星信息
        #endregion
        #region 洗練成長屬性 152000
        NC_MSG_WASH_STAR = 152000,                  //洗練
        NC_MSG_WASH_OK = 152001,                    //確定洗練
        NC_MSG_WASH_CHECK = 152002,                 //驗證成長屬性資料
        NC_MSG_GET_GROWTH_STATUS = 152003,          //查看成長狀態
        #endregion
        #region 覺醒 153000
        NC_MSG_AWAKE_PLAY = 153000,             //覺醒事件消息
        NC_MSG_AWAKE_GET_INFO = 153001,         //獲取覺醒中心信息

        /// <summary>
        /// These awake operations start at 153101, a hundred above the 153000 pair.
        /// </summary>
        NC_MSG_AWAKE_CMD_COMMON = 153101,       //覺醒中心操作
        NC_MSG_AWAKE_CMD_GET_STATUS = 153102,   //覺醒狀態
        NC_MSG_AWAKE_CMD_SET_XP_CARD = 153103,  //設置xp卡牌
        NC_MSG_AWAKE_CMD_EVOLVE = 153104,       //進化
        #endregion

        NC_MSG_GET_FRIEND_LIST = 154000,        //获取好友列表
        NC_MSG_APPLY_FRIEND = 154001,           //申请好友
        NC_MSG_GET_FREIND_APPLY_LIST = 154002,  //获取加好友的请求列表
        NC_MSG_SEARCH_FRINED = 154003,          //搜索好友
        NC_MSG_GET_FRIEND_ENCOURAGE_INFO = 154004, // 获取好友的请求信息
        NC_MSG_ENCOURAGE_FRIEND = 154005,       // 送好友礼物
        NC_MSG_FIGHTING_FRIEND = 154006,        // 用来切磋的，防止前端请求到自己的
        NC_MSG_DEL_FRIEND = 154007,             //删除好友
        NC_MSG_SEND_FRIEND_GIFT = 154008,       //给好友赠送礼物
        NC_MSG_SEARCH_FRIEND_BY_NAME = 154009,  //搜索好友
        NC_MSG_CLAIM_FREND_ENCOURAGE = 154010, // 领取好友的请求信息
        NC_MSG_GET_FREND_RECOMMEND = 154011, // 获取好友推荐信息

        /// <summary>
        /// These friend commands use 154101 and 154110 to 154112, above the 154000 to 154011 run.
        /// </summary>
        NC_MSG_GET_FRIEND_INFO = 154101, // 获取好友信息
        NC_MSG_CLAIM_ALL_FRIEND_ENCOURAGE = 154110, //一键领取礼品
        NC_MSG_ENCOURAGE_ALL_FRIEND = 154111, // 一键赠送礼品
        NC_MSG_GET_FRIEND_COMPARE_INFO = 154112, // 查看好友比较信息

        NC_MSG_GET_EVENT_UP = 155000, //三十七活动上半部信息
        NC_MSG_GET_EVENT_DOWN = 155001, //三十七活动下半部信息
        NC_MSG_GET_EVENT = 155002, //三十七活动下半部信息
        NC_MSG_VIEW_REPLAY = 155003, //观看回放
        NC_MSG_EVENT_CLAIM_REWARD = 155004, //三十七活动领取

        NC_MSG_GET_INTEGRATION_EVENT_DOWN = 155101, //全周活动领取/(ㄒoㄒ)/~~
        NC_MSG_EVENT_CLAIM_ALL_REWARD = 155102, //三十七活动一键领取

        NC_MSG_GET_LADDER_INFO = 156000,        // 天梯信息
        NC_MSG_GET_LADDER_MY_INFO = 156001,     // 我的天梯信息
        NC_MSG_LADDER_JOIN = 156002,            // 天梯匹配开始
        NC_MSG_LADDER_GET_EXCHANGE = 156003,    // 天梯兑换列表
        NC_MSG_LADDER_GET_HISTORY = 156004,     // 天梯历史获得
        NC_MSG_LADDER_CANCEL = 156005,          // 天梯匹配取消
        NC_MSG_LADDER_CHECK = 156006,           // 检测匹配
        NC_MSG_LADDER_GET_RANK_TOP = 156007,    // 得到天梯TOP20排名
        NC_MSG_LADDER_GET_RANK_MY = 156008,     // 得到天梯上周排名
        NC_MSG_LADDER_UPDATE_RANK = 156009,     // 更新天梯排名
        /// <summary>
        /// 156080 stands apart from the consecutive 156000 to 156009 run.
        /// </summary>
        NC_MSG_LADDER_LAST_REWARDS = 156080,     // 得到天梯上个赛季的奖励

        NC_MSG_NOTICE_GET = 157000, // 登录的时候得到的公告

        NC_MSG_LEAGUE_GET_INFO = 158000, //全国联赛信息
        NC_MSG_LEAGUE_GET_MY_INFO = 158001, // 我的全国联赛信息
        NC_MSG_LEAGUE_CLAIM_MY_REWARD = 158002, // 领取全国联赛赛季奖励
        NC_MSG_LEAGUE_GET_RANK = 158003, // 获得全国联赛排名
        NC_MSG_LEAGUE_GET_FIGHT = 158004, // 获得全国联赛的比赛数据

        NC_MSG_NEWLEAGUE_GET_INFO = 158005, // 世界杯信息
        NC_MSG_NEWLEAGUE_BEGIN = 158006, // 世界杯报名
        NC_MSG_NEWLEAGUE_QUIT = 158007, // 世界杯退出
        NC_MSG_NEWLEAGUE_PLAYER_EXCHANGE = 158008, // 世界杯球员交换
        NC_MSG_NEWLEAGUE_GEAR_EXCHANGE = 158009, // 世界杯装备交换
        NC_MSG_NEWLEAGUE_GET_MAIN_STATE = 158010, // 世界杯主页面的状态
        NC_MSG_NEWLEAGUE_SEARCH_FIGHT = 158011, // 世界杯匹配
        NC_MSG_NEWLEAGUE_FIGHT_ONE = 158012, // 世界杯挑战单次
        NC_MSG_NEWLEAGUE_FIGHT_ALL = 158013, // 世界杯挑战循环
        NC_MSG_NEWLEAGUE_GET_FIGHT_STATE = 158014, // 世界杯匹配状态，是否有退出按钮
        NC_MSG_NEWLEAGUE_GET_TEAM_INFO = 158015, // 世界杯查看战队信息
        NC_MSG_NEWLEAGUE_GET_REPLAY = 158016, // 世界杯看回放
        NC_MSG_NEWLEAGUE_GET_RECORD = 158017, // 世界杯战斗记录
        NC_MSG_NEWLEAGUE_GET_RECORD_REPLAY = 158018, // 世界杯战斗记录查看回放
        NC_MSG_NEWLEAGUE_GET_REWARD_STATE = 158019, // 获得季奖励状态
        NC_MSG_NEWLEAGUE_GET_REWARD = 158020, // 领取季奖励
        NC_MSG_NEWLEAGUE_GET_EXCHANGE = 158021, // 获得世界杯兑换信息
        NC_MSG_NEWLEAGUE_DO_EXCHANGE = 158022, // 兑换

        NC_MSG_PATA_GET_INFO = 159000, // 无限模式获得当前状态
        NC_MSG_PATA_GET_LEVEL_INFO = 159001, // 无限模式获得比赛信息
        NC_MSG_PATA_PLAY = 159002, // 玩无限模式
        NC_MSG_PATA_GET_AWARD_INFO = 159003, // 获得无限模式排行榜
        NC_MSG_PATA_GET_AWARD = 159004, // 获得奖励
        NC_MSG_PATA_AUTO_PLAY = 159005, // 玩无限模式
        NC_MSG_PATA_BUY_DOUBLE = 159006, // 购买奖励加倍

        NC_MSG_GUIDE_GET_INDEX = 160000, // 获得新手引导状态
        NC_MSG_GUIDE_SET_INDEX = 160001, // 设置新手引导状态
        NC_MSG_GET_VERSION = 160002, // 获得新手状态的时候顺带看看版本
        NC_MSG_GET_GUIDE_AWARD = 160003, // 通过客户端状态来领奖

        NC_MSG_MGM_GET_INFO = 161000, // 获得绑账号信息
        NC_MSG_MGM_CLAIM = 161001,  // 绑账号领取奖励
        NC_MSG_MGM_PUT = 161002,  // 绑账号邀请奖励
        NC_MSG_MGM_CHECK = 161003, // 绑账号领奖验证

        NC_MSG_ACTIVE_GET_INFO = 162000, // 活动主界面
        NC_MSG_ACTIVE_CLAIM = 162001, // 活动领取奖励

        NC_MSG_GET_COUNT_DOWN_REWARD = 162002, // 倒数礼物领取状态
        NC_MSG_CLAIM_COUNT_DOWN_REWARD = 162003, // 倒数礼物领取奖励

        NC_MSG_INHIRENT = 163000, // 继承
        NC_MSG_INHIRENT_RETURN = 163001, // 继承返还

        NC_MSG_BOSS_CHALLANGE_PLAY = 164000, // BossChallage
        NC_MSG_BOSS_CHALLANGE_GET_INFO = 164001, // BossChallage

        NC_MSG_ACHIEVEMENT_GET = 165000, // 成就列表
        NC_MSG_ACHIEVEMENT_CLAIM = 165001, // 成就领取
        NC_MSG_ACHIEVEMENT_SIMPLE_GET = 165100, // 成就列表的简易版

        NC_MSG_MASTER_TEACH_GET_INFO = 166000, // 师徒列表
        NC_MSG_MASTER_TEACH_CLAIM = 166001, // 师徒领取
        NC_MSG_MASTER_TEACH_REFRESH = 166002, // 师徒刷新

        NC_MSG_DAILYATTEND_GET = 167000, // 获得签到
        NC_MSG_DAILYATTEND_CLAIM = 167001, // 领取签到
        /// <summary>
        /// The seven-day sign-in pair sits at 167600 and 167601, inside the 167000 block.
        /// </summary>
        NC_MSG_SEVEN_DAY_SIGN_IN_GET = 167600, // 获得七天登入
        NC_MSG_SEVEN_DAY_SIGN_IN_CLAIM = 167601, // 领取七天登入

        NC_MSG_WORLD_LEAGUE_MATCHES = 168000, // 各組信息通用
        NC_MSG_WORLD_LEAGUE_DETAILS = 168001, // 各組信息通用
        NC_MSG_MY_WORLD_LEAGUE = 168002, // 我的总冠军杯
        NC_MSG_WORLD_LEAGUE_JOIN_GET = 168003, // 总冠军杯报名
        NC_MSG_WORLD_LEAGUE_JOIN_CLAIM = 168004, // 总冠军杯报名潘
        /// <summary>
        /// No member holds 168005 or 168006, so REPLAY takes 168007.
        /// </summary>
        NC_MSG_WORLD_LEAGUE_REPLAY = 168007, // PVP回放
        
        NC_MSG_GET_MY_UNION = 169000,// 获取我的公会信息
        NC_MSG_CREATE_UNION = 169001,// 创建公会
        NC_MSG_GET_UNION_LIST = 169002, // 获取公会列表
        NC_MSG_APPLY_UNION_MEMBER = 169003, // 申请加入公会
        NC_MSG_CANCEL_APPLY_UNION_MEMBER = 169004, // 取消申请公会
        NC_MSG_GET_UNION_MEMEBER_LIST = 169005, // 获取公会成员列表
        NC_MSG_GET_UNION_APPLY_LIST = 169006, // 获取申请公会玩家列表
        NC_MSG_GET_UNION_STREAM = 169007, // 获取公会动态
        NC_MSG_PUT_UNION_STREAM = 169008, // 公会用户发动态
        NC_MSG_CHECKOUT_UNION_APPLY = 169009, // 同意/拒绝 申请列表中的用户
        NC_MSG_SEARCH_UNION = 169010, // 搜索公会
        NC_MSG_UNION_FIRE_MEMBER = 169011, // 踢出公会成员
        NC_MSG_CANCEL_FIRE = 169012, // 取消踢人
        NC_MSG_UNION_RESIGN = 169013, // 退位
        NC_MSG_UNION_QUIT = 169014, // 退出公会
        NC_MSG_CANCEL_QUIT = 169015, // 取消退出公会
        NC_MSG_UNION_ALL_REJECT = 169016, // 拒绝所有申请
        NC_MSG_UNION_DO_TEXT = 169017, // 公会践宣
        NC_MSG_UNION_GET_DONATE = 169018, // 得到捐献信息
        NC_MSG_UNION_DO_DONATE = 169019, // 可以捐献了
        NC_MSG_UNION_DAILY_TASK = 169020, // 公会的每日任务
        NC_MSG_UNION_GET_SHOPLIST = 169021, // 公会商店
        NC_MSG_UNION_REFRESH_SHOPLIST = 169022, // 刷新公会商店
        NC_MSG_UNION_EXCHANGE_ITEM = 169023, // 兑换公会商店物品
        NC_MSG_UNION_GET_TRAIN = 169024, // 获得公会修炼场的东西
        NC_MSG_UNION_UPGRADE_TRAIN = 169025, // 升级公会修炼
        NC_MSG_UNION_PVE_GET_STAGE = 169026, // 获得PVE的关卡信息
        NC_MSG_UNION_PVE_SET_STAGE = 169027, // 设置PVE的上阵阵容
        NC_MSG_UNION_PVE_FIGHT = 169028,
        NC_MSG_UNION_PVE_GET_BET = 169029,
        NC_MSG_UNION_PVE_SET_BET = 169030,
        NC_MSG_UNION_PVP_INDEX = 169031,
        NC_MSG_UNION_PVP_RANKING = 169032,
        NC_MSG_UNION_PVP_REDEEM = 169033,
        NC_MSG_UNION_PVP_RESET_CD = 169034,
        NC_MSG_UNION_GET_RANK = 169035,
        NC_MSG_UNION_PVP_FIGHTING = 169036,
        NC_MSG_UPDATE_EFFECT = 169037,//公会PVE加成
        NC_MSG_UNIONT_INVITE_FRIENDS = 169038,    // 公会邀请好友
        NC_MSG_PVE_RANK = 169039,    // 公会PVE排行榜
        /// <summary>
        /// The explicit 169080 leaves 169040 to 169079 without a member.
        /// </summary>
        NC_MSG_CHANGE_UNION_LOGO = 169080,

        /// <summary>
        /// 20150731对应后端接口文档
        ///  </summary>
        NC_MSG_GUANQIA_XUANXIU_SECONDCLICK      = 195001,   //xx卡的事件
        NC_MSG_GUANQIA_XUANXIU_FIRSTCLICK       = 195002,   //xx卡第一次点击事件

        /// <summary>
        /// 20150804对应后端接口文档
        /// </summary>
        NC_MSG_ADVANCE_TO_ANJINKA = 196001,

        /// <summary>
        /// 20150812对应后端接口文档
        /// </summary>
        NC_MSG_GET_SUPER_STAR = 197001,  // 获取球星信息
        /// <summary>
        /// This is 197002 by implicit counting from GET_SUPER_STAR at 197001.
        /// </summary>
        NC_MSG_SET_SUPER_STAR,           // 设置球星的阵型为1 3 4 4 2


        /// <summary>
        /// Counting gives 197003. The explicit value on the next line does not affect this member.
        /// </summary>
        NC_MSG_GET_TEAM_MATE,             // 获取队友信息
        NC_MSG_PICK_TEAM_MATE = 1970004,  // 为阵型选择队员
        /// <summary>
        /// The explicit 197005 restarts counting, so the members below run from GET_APPROACH at
        /// 197006 to RESET_APPROACH at 197013.
        /// </summary>
        NC_MSG_GET_START_TEAM = 197005,   // 获取自己的队员信息

        NC_MSG_GET_APPROACH,              // 获取训练场的信息
        NC_MSG_UPGRADE_APPROACH,          // 升级训练场
        NC_MSG_RESET_SUPER_STAR_FIGHT,    // 重置战斗
        NC_MSG_GET_FANS,                  // 获取粉丝
        NC_MSG_CLAIM_FANS,                // 领取粉丝奖励

        /// <summary>
        /// Counting continues across the blank line: 197011, 197012, then 197013.
        /// </summary>
        NC_MSG_DO_SUPER_STAR_FIGHT,       // 开始战斗
        NC_MSG_GET_RANDOM_TEAM,           // 得到随机战队
        NC_MSG_RESET_APPROACH,            // 重置修炼阶段

        // 20150907 基础商店
        NC_MSG_COMMON_SHOP_GET_MARKET_INFO = 198000,    // 得到基础商店信息，以后类似类型每次进入界面都会调用，具体调用时机参考策划安排
        NC_MSG_COMMON_SHOP_REFRESH_MARKET_INFO = 198001,// 刷新商店信息，不同于上面进入界面调，这个是手动点了刷新调用的，具体类型参考CommonShopType
        NC_MSG_COMMON_SHOP_BUY_ITEM = 198002,           // 请求购买某商品,具体倍率什么的已经在GetMarketInfo命令回包中

        NC_MSG_PLAYER_RECORD_GET_ONE_INFO = 199000,     // 查询记录本，返回任意单条记录结果
        NC_MSG_PLAYER_RECORD_GET_POINT = 199001,        // 领取积分
        NC_MSG_PLAYER_RECORD_EXCHANGE_POINT = 199002,   // 积分兑换
        /// <summary>
        /// The next entries put the separating comma at the line start, which enum syntax allows.
        /// Their values stay explicit: 199004 and 199005, then 200000 and 200001 inside the region.
        /// </summary>
        NC_MSG_PLAYER_RECORD_GET_ALL_INFO = 199003      //摁了记录本，返回总记录结果
        ,NC_MSG_PLAYER_RECORD_GET_MAIN_INFO = 199004     //主界面得到的记录本
        ,NC_MSG_PLAYER_RECORD_GET_TREND_RANK = 199005     //获取进球排行榜

        #region Facebook相关
        , NC_MSG_FACEBOOK_BUILD_MATCH_TEXTURE = 200000  //统计数据返回自己生成完毕Texture截图
        , NC_MSG_FACEBOOK_SHARE_SUCCESS_BONUS = 200001  //向后台返回分享成功，以获取后台的 奖励数据
        #endregion
    }

    public enum NewsShowPageType
    {
        /// <summary>
        /// The SHOW_ members count from 0 to 3.
        /// </summary>
        SHOW_IN_MAINPAGE,
        SHOW_IN_DRAFT,
        SHOW_IN_SHOP,
        SHOW_IN_PURCHASE,
        /// <summary>
        /// The ICON_ values restart at 20, so ICON_FACEBOOK is 21 and ICON_UPDATE is 25. Values 4
        /// to 19 have no name.
        /// </summary>
        ICON_SALE = 20,
        ICON_FACEBOOK,
        ICON_FORUM,
        ICON_DRAFT,
        ICON_EVENT,
        ICON_UPDATE,
    }

    /// <summary>
    /// Counts from GO_TO_CLOSE at 0, the default value, to GO_TO_DETAIL at 3.
    /// </summary>
    public enum NewsBtnType
    {
        GO_TO_CLOSE,
        GO_TO_PAGE,
        GO_TO_WEBSITE,
        GO_TO_DETAIL,
    }
} // namespace NetworkFrame
