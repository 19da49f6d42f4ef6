namespace meltania
{
    /// <summary>
    /// Only ENTER_MAIN_PAGE has an explicit value; every later member takes the previous value plus
    /// one, so inserting or reordering members shifts every code after that point.
    /// </summary>
    public enum ClientEventType
    {
        ENTER_MAIN_PAGE=0,          //<!首页							
        ENTER_CREATE_TEAM,          //<!进入创建界面
        CREATE_TEAM,
        /// <summary>
        /// Sent when the finish button on the create screen is pressed; the team name has already
        /// been generated on the client by then.
        /// </summary>
        CREATE_TEAM_FINISH,         //<!创建角色页面按完成按钮(名字前台已经生成)
        ENTER_LEGEND,
        ENTER_LEGEND_CHAPTER_B,     //<!进入对战模式

        ENTER_LEGEND_CHAPTER,
        OPEN_LEGEND_DETAIL,     //<!显示备战介绍界面
        ENTER_LEGEND_LEVEL,     //<!点击备战界面的其它战斗按钮

        MATCH_LOADING,
        MATCH_BEGIN,
        MATCH_SPEED,
        MATCH_OVER,

        ENTER_RESULT,
        LEAVE_RESULT,			//<! 切换到其它页面，统一处理

        ENTER_DETAIL_RESULT,    //<!点击详细战报
        OPEN_MENU,				//<!打开菜单界面，点【更多】

        ENTER_TRAIN,
        ENTER_TRAIN_CHOOSE,     //<!进入选择培养界面
        FOCUS_TRIAN_CARD,       //<! focus 球员		
        CHOOSE_TRAINER,         //<!点击选择培养师
		
		TRAIN_A_CARD,
        CARD_TRAIN_FINISH,      //<!获得一个被培养的球员
        CLAIM_TRAIN_RESULT,     //<!领取结束
        FOCUS_FINISH_CARD,      //<!聚焦一张被培养的卡牌

		ENTER_STAR_UP,
        ENTER_STAR_CHOOSE,      //<!进入选择培养界面
        /// <summary>
        /// Starts a star upgrade on one card; a transformation animation plays after it only if the
        /// upgrade turns out to cause one.
        /// </summary>
        STAR_UPGRADE,           //<!开始升级一张卡牌,r如果升级发现变身再进行播放MSG_CALLBACL_STAR_CHACE

        ENTER_WASH,
        ENTER_WASH_CHOOSE,      //<!进入选择洗练的卡牌  
        WASH_CARD,              //<!选择一张卡牌开始洗练

        SAVE_WASH_RESULT,       //<!确认保存结果

        ENTER_AWAKE,          //<!领取觉醒礼包
        ENTER_FIRST_PAY_TASK, //<!领取首充礼包
        ENTER_ACTIVE_TASK,    //<!领取礼包
		GET_LEVEL_GIFT,       //<!领取升级礼包
		ITEM_DIALOG_CONFIM,   //<!获得卡牌确认按钮
		
 	    /// <summary>
 	    /// The members from here down have no explicit values either, so any stored or transmitted
 	    /// codes depend on this exact order.
 	    /// </summary>
 	    ENTER_LINE_UP_PAGE,   //进入阵容管理页面
		ENTER_EQUIP_LIST,	  //进入装备穿戴界面
		ENTER_EQUIP_INFO,     //进入装备了界面
	    ENTER_EQUIP_STRENGHTEN, //进入装备强化界面
		EQUIP_STRENGHTEN,       //进行装备强化
		ENTER_PICKER,           //进入选球员界面
		PICK_A_CARD,            //选择一张卡牌
		ENTER_CARD_INFO,        //进入卡牌详细信息
   
        ENTER_PLAYER_LIST,          //!进入选球员列表界面
        SELECT_POSITION,            //!点选一个位置
        //!联赛系统事件
        ENTER_MATCH_MENU,           //! 进入比赛主题界面 
        ENTER_PATA_PAGE,            //! 精英比赛主菜单
        ENTER_PATA_CHOOSE,          //! 精英比赛选择
        ENTER_PATA_AWARD_PAGE,      //! 精英比赛奖励
        ENTER_PATA_TOWER,		        //! 精英比赛战斗
        ENTER_LEAGUE_PAGE,          //! 联赛
        LEAGUE_UNOPEN,              //! 联赛未开放
        ENTER_LEAGUE_INFO,          //! 联赛规则界面
        CLOSE_LEAGUE_INFO,          //! 联赛规则关闭界面
        ENTER_LEAGUE_AWARD_INFO,    //! 联赛奖励界面
        CLOSE_LEAGUE_AWARD_INFO,    //! 联赛奖励关闭界面
        ENTER_LADDER_PAGE,          //! 天梯
        ENTER_LADDER_INFO,          //! 天梯规则界面
        CLOSE_LADDER_INFO,          //! 天梯规则关闭界面
        ENTER_LADDER_AWARD_INFO,    //! 天梯奖励界面
        CLOSE_LADDER_AWARD_INFO,    //! 天梯奖励关闭界面
        ENTER_LADDER_SEASON_AWARD_INFO,   //! 天梯现实奖励界面
        CLOSE_LADDER_SEASON_AWARD_INFO,   //! 天梯现实奖励关闭界面
        ENTER_CUP_PAGE,                   //进入冠军赛界面
        ENTER_MANAGE_PAGE,                //进入管理界面
        ENTER_MANAGE_PAGE_OK,             //确定管理界面
        ENTER_TEAM_SKILL_SET,             //点击队技按钮
        ENTER_TEAM_SKILL_SET_OK,          //进入队技界面后，点了确认按钮
        ENTER_TEAM_SKILL_CHOOSE,          //进队队技选择界面
        TEAM_SKILL_CHOOSE,                //队技界面选择
        /// <summary>
        /// Raised when a match cannot start, for example when there is not enough money.
        /// </summary>
        LEAGUE_FAIL,        //比赛失败,金钱不够或者其他原因
        
        GUIDE_SAVE_FINISH,  
        ENTER_HE_CHENG,     //进入和成界面
        CHOOSE_PICKER,      //选择和成的人
        ENTER_MAIN_PAGE_SLIDER_ONE, //播放gif 1
        ENTER_MAIN_PAGE_SLIDER_TWO, //播放gif 2
        ENTER_MAIN_PAGE_SLIDER_THREE, //播放gif 3

        ENTER_WASH_PAGE,    //进入洗练24h界面
        SELECT_PLAYER,
        SELECT_PLAYER_CONFIRM,
        OPEN_MENU_BAR_FINISHED,

        ENTER_ACHIVEMENT_PAGE,     //成就页面
        ACHIEVE_SELECT_CATA,       //成就类型选择
        ACHIEVE_SELECT_ITEM,       //成就item选择
        ACHIEVE_CLAIM,             //成就点领取按钮

        ENTER_SHOP_SELECTION,   //点击购买-中间的选项

        ENTER_DRAFT_DETAIL_PAGE,  //点击选择球员(中间白框的小图)

        /// <summary>
        /// New events belong at the end so that existing numeric codes keep their values.
        /// </summary>
        ASSIGN_TEAM_SKILL,          //点击确定分配队技技能
        
    }
}
