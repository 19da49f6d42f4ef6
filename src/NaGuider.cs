/*
 * Drives the new-player tutorial: it spawns the guide UI under its own transform, builds a queue
 * of guide scripts, and starts the guide matching the step index the server reports. refresh_info
 * asks the server for progress, and guide_info_del passes the index to check, which releases the
 * guides already passed and starts the next; finish then advances one guide at a time. Update
 * pauses all guide work while the level-up dialog is open, and otherwise ticks the current guide,
 * the board, arrow, table, masker and optional guides. Progress, skips and awards are posted back
 * to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCore;
using meltania;

/// <summary>
///  新手引导控制类
/// </summary>
public class NaGuider : MonoBehaviour {
    // 主步骤标号
    public enum GuideStep {
        NgWelcome = 0, // 欢迎界面
        NgLegend,
		NgTrain, // 训练
		NgLegend2,
		NgPicker,
		NgLineUp, // 阵型
		NgLegend3,
		NgGift, // 宝箱
        NgEquip, // 装备
        
        NgCup, // 锦标赛
        NgPata, // 罚点
        NgLadder, // 天梯
        NgStarUp, // 升星
        NgWash, // 洗练
        NgCoach, // 教练
        NgTeamSkill,
        NgTalent, // 天赋
        NgAwake, // 觉醒
        NgHechen, // 合成
    }

    // 总脚本数
    private const int mc_max_steps = 50;

    // 是否初始化
    private bool m_init = false;

    // 当前步骤 id
    private int m_steps = -1;

    // 脚本队列
    private Queue<NaGuide> m_main_queue = new Queue<NaGuide>();

    // 当前引导脚本
    private NaGuide m_current_guide = null;

    // 引导面板
    private NaGuideBoard m_guide_board;

    // 引导遮罩
    private NaGuideMasker m_guide_masker;

    // 引导箭头
    private NaGuideArrower m_guide_arrower;

    // 条件列表
    private List<NaGuide> m_option_list = new List<NaGuide>();
    /// <summary>
    /// Optional guides waiting for removal; Update removes them after iterating m_option_list,
    /// because removing during the foreach would throw.
    /// </summary>
    private List<NaGuide> m_remove_option_list = new List<NaGuide>();

    // 引导桌子
    private NaGuideTable m_guide_table;

    // 队名
    private string m_team_name;

    // logo名
    private string m_logo_name;

    // 最大步骤数
    private int mc_main_steps = 8;

    /// <summary>
    /// Callback run after refresh_info finishes, whether the server replied, failed, or was skipped
    /// in registration mode.
    /// </summary>
    private guide_check_finish m_guide_finish_del;
    // 是否领取过奖励
    private bool m_award_get = true;
    // 是否可跳过引导
    private bool m_can_skip = true;

    /// <summary>
    /// Set once a team is created; refresh_info then runs the callback at once instead of asking
    /// the server.
    /// </summary>
    private bool m_reg_mode = false;

    /// <summary>
    /// Prefabs spawned under this object by init; null entries are skipped.
    /// </summary>
    public GameObject[] game_list;

    /// <summary>
    /// Last progress record from the server: data[0] is the step index, data[3] equal to 1 marks
    /// the award as taken, and a nonzero data[4] marks the judge dialog as done.
    /// </summary>
    NetworkFrame.MsgGuideIndexInfo m_index_info;

    private static NaGuider instance = null;

    #region instance
    /// <summary>
    /// Finds the scene's NaGuider on first use and caches it; if none is active, it logs an error
    /// and returns null.
    /// </summary>
    public static NaGuider get_single() {
        if(!instance) {
            instance = FindObjectOfType(typeof(NaGuider)) as NaGuider;
            if (!instance) {
                Debug.LogError("There needs to be one active test script on a NaGuider in your scene.");
            }
        }
        return instance;
    }
    #endregion

    /// <summary>
    /// Runs from the first check; Reset clears m_init, so the next check runs it again.
    /// </summary>
    private void init() {

        // Starts the level-up baseline at the current level, at least 1, so Update reacts only to
        // later gains.
        m_level_up = GameCore.GameInfo.Bank.lv;
        if (m_level_up < 1) {
            m_level_up = 1;
        }

        foreach (GameObject go in game_list) {
            if (go == null)
                continue;
            GameObject game_go = Instantiate(go) as GameObject;
            game_go.transform.parent = this.transform;
            game_go.transform.localScale = Vector3.one;
            game_go.transform.localPosition = Vector3.zero;
            // Keeping the prefab name drops the "(Clone)" suffix Unity adds, so children can be
            // looked up by name, as FindChild("GuideMasker") does below.
            game_go.transform.name = go.name;

            game_go.SetActive(true);
        }

        // 初始化引导信息
        m_guide_board = new NaGuideBoard(this.transform);

        m_guide_masker = new NaGuideMasker(this.transform.FindChild("GuideMasker").gameObject);

        m_guide_arrower = new NaGuideArrower(this.transform);

        m_guide_table = new NaGuideTable(this.transform);

        init_steps();

        ClientEventSys.get_single().reg(new ClientEventDel(client_event_del));

        m_init = true;
    }

    /// <summary>
    /// Player level last acknowledged; Update opens the level-up dialog when the bank level rises
    /// above it.
    /// </summary>
    int m_level_up = 1; // 记录服务器当前等级
    bool m_is_level_up_open = false; // 记录是否已弹出

    /// <summary>
    /// 初始化引导序列
    /// </summary>
    private void init_steps() {
        
        // The first nine guides, NgWelcome through NgEquip, form the main tutorial; their count
        // becomes mc_main_steps, which skip, is_in_guide and get_remain_steps measure against.
        List<NaGuide> main_list = new List<NaGuide>();
        // step - 0 
        main_list.Add(new NgWelcome()); // 欢迎界面
        // step - 1
        main_list.Add(new NgLegend());
		// step - 2
		main_list.Add(new NgTrain());
        main_list.Add(new NgLegend2());
		// step - 4
		main_list.Add(new NgPicker());
		// step - 5
		main_list.Add(new NgLineUp());
        main_list.Add(new NgLegend3());
		// step - 7
		main_list.Add(new NgGift());

        main_list.Add(new NgEquip());

        mc_main_steps = main_list.Count;

        // Gives the main guides levels -100 through -92 in list order before the sort below.
        int test_args = -100;
        foreach (NaGuide ni in main_list) {
            ni.set_level(test_args);
            test_args++;
        }

        main_list.Add(new NgCup()); // 锦标赛
        main_list.Add(new NgLadder()); // 天梯
        
        main_list.Add(new NgStarUp());

        main_list.Add(new NgWash()); // 洗练

        main_list.Add(new NgCoach()); // 教练

        main_list.Add(new NgTeamSkill()); // 队伍技能

        main_list.Add(new NgTalent()); // 天赋

        main_list.Add(new NgAwake()); // 觉醒

        // Queue order comes from NaGuide._compass, not from insertion order; indexes are then
        // assigned in sorted order.
        main_list.Sort(NaGuide._compass);


        int index = 0;
        foreach (NaGuide guide in main_list) {
            guide.set_index(index++);
            // The queue position is what check and finish use as the step number.
            m_main_queue.Enqueue(guide);
        }

        // 针对首冲工会战做特殊处理
        if (m_index_info == null || m_index_info.data[1] == 0) {
            NgFirstPay first_guide = new NgFirstPay();
            first_guide.set_index(1);
        }
    }

    public int get_steps() {
        return this.m_steps;
    }

    /// <summary>
    /// Compares the current guide's class name with the enum name, so a member matches only a guide
    /// class of exactly that name, for example GuideStep.NgTrain and NgTrain.
    /// </summary>
    public bool isInStep(GuideStep _step)
    {
        return this.m_current_guide != null && this.m_current_guide.GetType().Name == _step.ToString();
    }

    public int get_remain_steps() {
        // With 9 main guides and m_steps at 3, this gives 6; it goes negative once the main
        // tutorial is passed.
        return mc_main_steps - m_steps;
    }

    /// <summary>
    /// 检查并直接跳转到步骤
    /// </summary>
    /// <param name="_step"></param>
    public void check(int _step) {

        // A repeated index is ignored; back_up sets m_steps to -1 first so its own call is not.
        if (_step == m_steps)
            return;

        m_steps = _step;

        if (!m_init) {
            init();
        }

        // From step 50 on, with no optional guides, nothing is started, though init has already
        // run.
        if (m_steps >= mc_max_steps &&
            m_option_list.Count == 0) {
            return;
        }

        if (m_steps >= 0) {
            // Drops the first m_steps queued guides, which are already done; for example, check(3)
            // on a fresh queue releases three and starts the fourth. The guide table is released
            // along with the first one.
            for (int i = 0; i < m_steps; i++) {
                if (m_main_queue.Count > 0) {
                    NaGuide guide = m_main_queue.Dequeue();
                    guide.release();
                    if (i == 0 && m_guide_table != null) {
                        m_guide_table.release();
                        m_guide_table = null;
                    }
                }
            }
            if (m_main_queue.Count > 0) {
                m_current_guide = m_main_queue.Dequeue();
                m_current_guide.start();
            }
        }
    }

    public void refresh_info(guide_check_finish _del ) {
        m_guide_finish_del = _del;
        
        if (m_reg_mode) {
            if (m_guide_finish_del != null) {
                m_guide_finish_del();
            }
        } else {
            NetworkFrame.NetworkArgument arguments = new NetworkFrame.NetworkArgument();
            arguments.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

            // Progress request; both guide_info_del and check_error_del end by running the stored
            // callback.
            NetworkFrame.NetworkHandler.Instance.Request(160000, arguments, guide_info_del, check_error_del);   
        }
    }

    public void get_award() {
        MonoSingle<PlatformMgr.PlatformHandler>.Instance.TapJoy("TAPJOY_EVENT_ID_GUIDE_AWARD");

        NetworkFrame.NetworkArgument arguments = new NetworkFrame.NetworkArgument();
        arguments.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

        // On success, guide_award_del marks the award as taken and adds the returned items.
        NetworkFrame.NetworkHandler.Instance.Request(160003, arguments, guide_award_del, error_del);

    }

    void guide_award_del( uint msgId, object msg ) {
        m_award_get = true;

        NetworkFrame.MsgGuideAwardInfo info = (NetworkFrame.MsgGuideAwardInfo)msg;
        GameInfo.AddItems(info.i1, info.i2, info.cards);
    }

    void guide_info_del(uint msgId, object msg) {

        m_index_info = (NetworkFrame.MsgGuideIndexInfo)msg;

        // A shorter data list counts as award not taken and no judge done.
        m_award_get = m_index_info.data.Count >= 4 && m_index_info.data[3] == 1;

        GameInfo.mHasJudge = (m_index_info.data.Count >= 5 && m_index_info.data[4] != 0);

        GameObject main_page = UIManager.UIHandler.Instance.GetPage("MainPage");
        if (main_page != null) {
            MainPageController main_ctrl = main_page.GetComponent<MainPageController>();
            if (main_ctrl != null) {
                // 隐藏 VIP福利按钮
                main_ctrl.button_c.SetActive(false); // VIP福利
            }
        }

        // A player past the main tutorial without the award has it requested now, before check
        // runs.
        if ( !m_award_get && m_index_info.data[0] >= mc_main_steps) {
            get_award();
        }

        // data[0] must exist; it is the step index handed to check.
        check( m_index_info.data[0] );

        if (m_guide_finish_del != null) {
            m_guide_finish_del();
        }
    }

    void check_error_del( uint msgId, object err ) {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg);

        if (m_guide_finish_del != null) {
            m_guide_finish_del();
        }
    }

    void error_del( uint msgId, object err ) {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg);
    }

    void dummy_del( uint msgId, object err ) { 
    // 啥子都不做
    }

    // 主界面按钮领取状态记录
    void UpdateMainBtnState(int preLevel, int curLevel, int index, int offset, ref int flag)
    {
        int needLevel = GameCore.NewStaticData.Instance.FeatureList.GetElement(index).lv;
        // Sets the bit when this level-up crossed the feature's required level: with preLevel 5,
        // curLevel 8 and needLevel 7, the bit is set, while needLevel 5 or 9 leaves it unchanged.
        if (needLevel > 0 && needLevel > preLevel && needLevel <= curLevel) // 升级升到相应等级
        {
            flag |= (1 << offset);
        }
    }
    void UpdateMainBtnsState(int preLevel, int curLevel)
    {
        // Bits are kept per team tag in PlayerPrefs; this code only sets them, and writes back
        // only when one changed.
        int key = PlayerPrefs.GetInt("MainPageBtnsState" + Utility.TeamTag, 0);
        int pre = key;

        UpdateMainBtnState(preLevel, curLevel, 9, 0, ref key);  //锦标赛
        UpdateMainBtnState(preLevel, curLevel, 10, 1, ref key); //天梯挑战赛
        UpdateMainBtnState(preLevel, curLevel, 12, 2, ref key); //友人合作
        UpdateMainBtnState(preLevel, curLevel, 11, 3, ref key); //日常任务
        UpdateMainBtnState(preLevel, curLevel, 13, 4, ref key); //赛季活动
        UpdateMainBtnState(preLevel, curLevel, 15, 5, ref key); //每日登录
        UpdateMainBtnState(preLevel, curLevel, 14, 6, ref key); //特卖新礼包
        UpdateMainBtnState(preLevel, curLevel, 46, 7, ref key); //周七转盘
        
        if (key != pre)
            PlayerPrefs.SetInt("MainPageBtnsState" + Utility.TeamTag, key);
    }

    public int LevelUp
    {
        get { return m_level_up; }
        set { m_level_up = value; }
    }

	void Update ()
    {
        if (m_init)
        {
            // 玩家升级
            if (!m_is_level_up_open && m_level_up < GameCore.GameInfo.Bank.lv && GameCore.GameInfo.mReplayInfo == null)
            {
                // Opens once per rise in level and never during a replay. Until close_level_up_cb
                // clears the flag and catches m_level_up up, the branch below returns and every
                // guide update is paused.
                m_is_level_up_open = true;

                LevelUpController.SetCloseCb(this.close_level_up_cb);
                UIManager.UIHandler.Instance.ShowControl("LevelUpControl", true);

                UpdateMainBtnsState(m_level_up, GameCore.GameInfo.Bank.lv);

                return;
            }
            else if (m_is_level_up_open)
            {
                return;
            }


            // 检查已激活引导
            if (m_current_guide != null) {
                m_current_guide.update();
            }

            m_guide_board.update();

            m_guide_arrower.update();

            if (m_guide_table != null) {
                m_guide_table.update();
            }

            if (m_guide_masker != null) {
                m_guide_masker.update();
            }
            
            foreach (NaGuide guide in m_option_list) {
                guide.update();
            }

            // Removal happens after the loops, so guides may call save_option while being updated.
            if (m_remove_option_list.Count > 0) {
                foreach (NaGuide guide in m_remove_option_list) {
                    m_option_list.Remove(guide);
                }
                m_remove_option_list.Clear();
            }
        }
	}

    // #UIMsg
    private void girl_click() {

    }
    // #UIMsg
    private void skip_b() {
        // Skipping is offered only after step 0 and below step 50, when allowed and not in a
        // replay, and it goes through a confirm dialog.
        if (m_steps > 0 && m_steps < mc_max_steps) {
            //跳过时机：游戏中和演示时禁用
            if (m_can_skip == false)
                return;

            // 回放模式下禁止引导跳过按钮响应
            if (GameCore.GameInfo.mReplayInfo != null){
                return;
            }

            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel,
                51024,
                51025,
                skip_guide_del,
                false);

        }
    }

    private void skip_guide_del(string _info) {
        // Only the "confirm" answer skips; any other reply does nothing.
        if (_info == "confirm") {
            skip();
            show_judge_gift();
			if(UIManager.UIHandler.Instance.GetPage("MainPage") != null)
			{
				if( UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>() != null)
				{
					UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(true);
				}
			}
        }


    }
    //#UIMsg
    private void skip() {

        // Example with 9 main steps at step 3, whose guide check already took from the queue: the
        // loop drops five guides so m_steps becomes 8, the server receives 9, and finish starts
        // the guide at queue position 9 and makes m_steps 9.
        if (m_steps > 0) {
            if (m_steps < mc_main_steps) {
                Dictionary<string, object> dataMap = new Dictionary<string, object>();
                dataMap.Add("id", "99");
                Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", dataMap);

                while (m_steps < mc_main_steps - 1) {
                    m_main_queue.Dequeue();
                    m_steps++;
                }

                // The award request waits until the main page is loaded.
                UIManager.UIHandler.Instance.ShowPage("MainPage", (GameObject go) => { get_award(); });

                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
            }

            NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
            args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            args.AddParam("ind", "0");
            // Records the step after the current one under index 0, matching the m_steps that
            // finish leaves.
            args.AddParam("value", (m_steps + 1).ToString());

            NetworkFrame.NetworkHandler.Instance.Request(160001, args, dummy_del, error_del);
            
            m_guide_board.close();
            m_guide_masker.close();
            m_guide_arrower.close();

            finish();
        }
    }

    private void choose_ok() {
        m_guide_table.card_ok_b();
    }

    public NaGuideBoard get_board() { return m_guide_board; }
    public NaGuideMasker get_masker() { return m_guide_masker; }
    public NaGuideArrower get_arrower() { return m_guide_arrower; }

    // 客户端事件统一调度
    private void client_event_del( ClientEventType _type ) {
        if (m_current_guide != null) {
            m_current_guide.event_del(_type);
        }

        foreach (NaGuide guide in m_option_list) {
            guide.event_del(_type);
        }
    }

    /// <summary>
    /// Advances to the next queued guide, or closes the masker and arrow when the queue is empty;
    /// m_steps rises in both cases.
    /// </summary>
    public void finish() {
        m_current_guide = null;

        if (m_main_queue.Count > 0) {
            m_current_guide = m_main_queue.Dequeue();
            m_current_guide.start();
        } else {
            m_guide_masker.close();
            m_guide_arrower.close();
        }

        m_steps++;
    }

    /// <summary>
    /// 保存服务器数据
    /// </summary>
    /// <param name="_index"> 索引</param>
    public void save_option( int _index ) {
        // Only the first guide with this index is queued for removal; the server update is sent
        // even if none matches.
        foreach (NaGuide guide in m_option_list) {
            if (guide.get_index() == _index) {
                m_remove_option_list.Add(guide);
                break;
            }
        }

        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        args.AddParam("ind", _index.ToString());
        args.AddParam("value", "1");
    
        NetworkFrame.NetworkHandler.Instance.Request(160001, args, dummy_del, error_del);
    }

    public NaGuideTable get_table() { 
        return m_guide_table; 
    }

    /// <summary>
    /// m_team_name and m_logo_name come from set_team_info, which must run first; the request is
    /// sent with the old user id.
    /// </summary>
    public void create( int _main_id, int _tindex ) {

        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mOldUserID.ToString()); // 需要发旧的user id
        args.AddParam("world", GameCore.GameInfo.mWorldID.ToString());
        args.AddParam("leader", _main_id.ToString());
        args.AddParam("tind", _tindex.ToString());
        args.AddParam("icon", m_logo_name);
        args.AddParam("nick", m_team_name);

        NetworkFrame.NetworkHandler.Instance.Request(10003, args, CreateSuccess, CreateError);   
    }

    private void CreateError(uint msgId, object err)
    {
        // 创建战队呼唤清理数据
        m_guide_table.clear();

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_element(588).get_info(), (err as NetworkFrame.ErrMessage).msg);
    }

    private void CreateSuccess(uint msgId, object msg)
    {
        // From here on, refresh_info no longer asks the server, and the award counts as not taken.
        m_reg_mode = true;
        m_award_get = false;

        m_guide_table.release();

        NetworkFrame.LoginInfo login_info = msg as NetworkFrame.LoginInfo;
        // Takes the first user entry in the reply as the player.
        GameInfo.mPlayerID = login_info.data.u[0]._id;
        GameInfo.mPlayerName = login_info.data.u[0].n; // 昵称
        GameInfo.mToken = login_info.data.token;
        GameInfo.mOldUserID = login_info.data.uid;  // 老账号
        MonoSingle<PlatformMgr.PlatformHandler>.Instance.TapJoy("TAPJOY_EVENT_ID_CREATE_TEAM");

        UIManager.UIHandler.Instance.ShowControl("GameLoaderControl");

        MainMgr.Instance.check_in(false);

    
    }


    /// <summary>
    /// 设置 队名、队徽
    /// </summary>
    /// <param name="_team_name"></param>
    /// <param name="_logo_name"></param>
    public void set_team_info( string _team_name, string _logo_name ) {
        m_team_name = _team_name;
        m_logo_name = _logo_name;

        // int.Parse throws on a logo name that is not a number.
        GameCore.GameInfo.mPlayerLogoID = int.Parse(m_logo_name);
    }

    // #UIMsg
    private void card_select_b( int _index ) {
        m_guide_table.card_select_b(_index);
    }

    /// <summary>
    /// 检查是否处于引导
    /// </summary>
    /// <returns></returns>
    public bool is_in_guide() {
        // After the main tutorial, a current guide counts only once its own step has passed 0.
        if (m_steps < mc_main_steps) {
            return m_current_guide != null;
        } else {
            return m_current_guide != null && m_current_guide.get_step() > 0;
        }
    }

    /// <summary>
    /// 在引导中才需打开联网传Model，
    /// 并且只有目前前两步允许打开传Model，其他均不允许。
    /// </summary>
    /// <returns></returns>
    public bool guide_legend_open() {
        // True for m_steps 0 through 6, the value of NgLegend3; the -1 before any check gives
        // false.
        return m_steps >= 0 && !(m_steps > (int)GuideStep.NgLegend3);
    }

    /// <summary>
    /// 检查是否领取奖励
    /// </summary>
    /// <returns></returns>
    public bool award_is_get() {
        return m_award_get;
    }

    /// <summary>
    ///  随机挑战关闭的回退
    /// </summary>
    public void back_up() {
        UIManager.UIHandler.Instance.ShowPage("MainPage");

        UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
        UIManager.UIHandler.Instance.ShowControl("BroadcastControl");

        // Rebuilds the queue from scratch and replays check with the same step, which releases the
        // passed guides again.
        m_main_queue.Clear();

        m_guide_board.close();
        m_guide_arrower.close();
        m_guide_masker.close();

        init_steps();

        int _step = m_steps;
        m_steps = -1;
        check(_step);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset() {
        m_main_queue.Clear();
        if (m_guide_board != null) { m_guide_board.close(); }
        if (m_guide_arrower != null) { m_guide_arrower.close(); }
        if (m_guide_masker != null) { m_guide_masker.close(); }

        // With m_init false, the next check runs init again and rebuilds everything.
        m_steps = -1;
        m_current_guide = null;
        m_index_info = null;

        m_init = false;
        if (m_guide_board != null) { 
            m_guide_board.release();
            m_guide_board = null; 
        }

        if (m_guide_masker != null) { 
            m_guide_masker.release();
            m_guide_masker = null; 
        }

        if (m_guide_table != null) { 
            m_guide_table.release();
            m_guide_table = null; 
        }

        if (m_guide_arrower != null) { 
            m_guide_arrower.release();
            m_guide_arrower = null; 
        }

        // Level tracking returns to its defaults; init sets it from the bank level again.
        m_level_up = 1;
        m_is_level_up_open = false;
    }

    public int get_main_steps() {
        return mc_main_steps;
    }

    public void set_can_skip( bool _skip ) {
        m_can_skip = _skip;

        // Also calls the board's set_skip_dis, so the board must exist, which it does only after
        // init.
        if (!m_can_skip) {
            m_guide_board.set_skip_dis();
        }
    }

    public void try_release_res() {
        if (m_guide_table != null) {
            m_guide_table.release();
        }

        // Board and arrow are released only once the main tutorial is over; the table is released
        // but its field is kept.
        if (m_steps >= mc_main_steps) {
            m_guide_board.release();
            m_guide_arrower.release();
        }
    }

    // 新手引导完成，调起评价框
    public void show_judge_gift() {
        // Shown at most once: it needs no earlier judge and a conf list of three or more entries
        // with conf[2] nonzero. When KNIsAmazonMarket() is true, it is only marked as done.
        if ((!GameInfo.mHasJudge) && GameInfo.conf.Count>=3 && 0 != GameInfo.conf[2])
        {
            if (KNPlatform.KNIsAmazonMarket())
            {
                GameInfo.mHasJudge = true;
                return;
            }

            UIManager.UIHandler.Instance.ShowControl("JudgeGiftControl");
            GameInfo.mHasJudge = true;
        }
    }

    public void close_level_up_cb()
    {
        // Lets Update resume the guides; a later rise above this level opens the dialog again.
        m_level_up = GameInfo.Bank.lv;
        m_is_level_up_open = false;
    }
}
