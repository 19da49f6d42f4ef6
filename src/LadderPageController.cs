/*
 * Drives the ranked ladder page. On PageStart it builds the LadderSys view once, then runs a chain
 * of server requests in which each callback sends the next one. Season info comes first; when
 * LadderDatar is dirty, own info, history and own rank follow; the chain ends with the top list
 * and a check of whether the player is queued. The season start, a two-hour guide window and a
 * configured closed period decide whether the masker blocks input. Queue state lives in the static
 * LadderDatar, where an m_dtime of -1 means not queued and 0 or more means waiting. Update shows
 * the wait and sends the join request again each time the m_ctime countdown expires, and a
 * successful join stores the replay in GameInfo and opens MatchReadyPage.
 */
using UnityEngine;
using System;
using GameCore;
using NetworkFrame;
using UIManager;

public class LadderPageController : Page {
    private const int mc_move_dis = 1200;
    private const float mc_move_time = 1f;
    private const float mc_y_dis = -24f;

    /// <summary>
    /// Seconds before the next join request while queued. m_ctime is reset to this after a positive
    /// check-in, after a join error with code 201, or when the page reopens while still queued.
    /// </summary>
    private const float mc_check_time = 5f;
    /// <summary>
    /// Hours after the season start during which the masker stays up with a countdown;
    /// m_rbegin_time is m_begin_time plus this.
    /// </summary>
    private const int mc_guide_hours = 2;

    /// <summary>
    /// Guards res_init so the LadderSys, the day-change subscription and the dirty flag are set up
    /// only once per page object.
    /// </summary>
    private bool m_res_init = false;
    public GameObject LadderRankPref;
    public GameObject LadderRecordPref;

    private GameObject m_last_go;

    private meltania.LadderSys m_ladder_sys;

    public UILabel m_time_label;

    public GameObject masker;

    /// <summary>
    /// True during the guide window after the season start. It is set in get_ladder_info_del and
    /// cleared by Update when the countdown reaches zero.
    /// </summary>
    private bool m_mask = false;
    /// <summary>
    /// True while the server time falls inside the closed period read from GameInfo.close_conf;
    /// recomputed by refresh_close_conf.
    /// </summary>
    private bool m_sleep = false;
    /// <summary>
    /// Start of the current season: the server's first start time moved forward by whole seasons.
    /// </summary>
    private DateTime m_begin_time;
    private DateTime m_rbegin_time;

    public UILabel m_label;

    /// <summary>
    /// Instance of the detail box prefab, created on first use by show_detail_box and reused
    /// afterwards.
    /// </summary>
    GameObject FriendDetailBoxObj;

    public FriendDetailBox _detailBox;

    void Awake()
    {
        get_single();
    }

    private static LadderPageController instance = null;
    /// <summary>
    /// Finds the scene's LadderPageController on first use and caches it, hiding the base
    /// Page.get_single. If none is active it logs an error and returns null.
    /// </summary>
    public static new LadderPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(LadderPageController)) as LadderPageController;
            if (!instance)
                Debug.LogError("There needs to be one active test script on a LadderPageController in your scene.");
        }
        return instance;
    }

    /// <summary>
    /// Runs once. It creates the LadderSys over the "Root" child, subscribes to day changes, clears
    /// the wait label and marks LadderDatar dirty so the first load fetches own info, history and
    /// rank.
    /// </summary>
    void res_init()
    {
        if (m_res_init)
        {
            return;
        }
        m_res_init = true;

        m_ladder_sys = new meltania.LadderSys(gameObject.transform.FindChild("Root").gameObject);

        MonoTimer.TimeUpdateByDay += TimeUpdateByDay;

        m_time_label.text = string.Empty;

        LadderDatar.m_dirty = true;
    }

    void OnDestroy()
    {
        // Drops the MonoTimer subscription so the day handler no longer fires for a destroyed
        // page.
        MonoTimer.TimeUpdateByDay -= TimeUpdateByDay;
    }

    /// <summary>
    /// Countdown in seconds until the next join request. -1 means nothing is pending, and Update
    /// only counts it down while it is above 0.
    /// </summary>
    float m_ctime = -1f;
    /// <summary>
    /// Id of the season last shown; a different id arriving marks the cached ladder data dirty.
    /// </summary>
    int m_season_id = 1;

    /// <summary>
    /// The handler is held by MonoTimer, not by this object, so it checks whether this page and its
    /// gameObject have already been destroyed. It only reapplies OnEnable's title bar and
    /// background, and skips that while the page is hidden.
    /// </summary>
    void TimeUpdateByDay(DateTime curServerTime)
    {
        if (this == null)
        {
            return;
        }

        if (gameObject == null)
        {
            return;
        }

        if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
        {
            //this page is not active, no refresh
            return;
        }

        OnEnable();
    }

    /// <summary>
    /// Starts the load chain, which continues in get_ladder_info_del. Every request here sends the
    /// user id as "uid".
    /// </summary>
    void refresh_ledder_info()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156000u, arg, get_ladder_info_del, error_del);
    }

    void refresh_my_info()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156001u, arg, get_ladder_my_info_del, error_del);
    }

    /// <summary>
    /// When join_b has set m_need_check, it asks the server whether the player is queued and clears
    /// the flag at once, so the question is sent only once. Otherwise, for example on reopening the
    /// page, it restores the locally kept wait state and rearms the countdown if the player is
    /// still waiting.
    /// </summary>
    void check_in_laddy()
    {
        if (LadderDatar.m_need_check)
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request(156006u, arg, check_in_del, error_del);
            LadderDatar.m_need_check = false;
        }
        else
        {
            m_ladder_sys.set_dtime(LadderDatar.m_dtime);
            m_ladder_sys.switch_active(true);
            if (LadderDatar.m_dtime >= 0)
            {
                m_ctime = mc_check_time;
            }
        }
    }

    void cancel_ladder()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156005u, arg, cancel_in_del, error_del);
    }

    void get_histroy_info()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156004u, arg, get_ladder_histroy_del, error_del);
    }

    /// <summary>
    /// Marks the player as not queued, stops the countdown and blanks the wait label.
    /// </summary>
    void cancel_in_del(uint msgId, object msg)
    {
        LadderDatar.m_dtime = -1;
        m_ladder_sys.set_dtime(LadderDatar.m_dtime);

        m_ctime = -1f;

        m_time_label.text = string.Empty;
    }

    /// <summary>
    /// A data value of 1 means the player is queued. If no wait was running locally, the wait timer
    /// starts from now, and in either case another join request is scheduled. Any other value
    /// clears the queued state. The LadderSys view is updated in both cases.
    /// </summary>
    void check_in_del(uint msgId, object msg)
    {
        MsgTrainIntResult res = (MsgTrainIntResult) msg;

        if (res.data == 1)
        {
            if (LadderDatar.m_dtime < 0)
            {
                LadderDatar.m_dtime = 0;
                LadderDatar.m_begin = MonoTimer.CurServerTime;
                m_time_label.enabled = true;
            }
            m_ctime = mc_check_time;
        }
        else
        {
            LadderDatar.m_dtime = -1;

            m_ctime = -1f;

            m_time_label.text = string.Empty;
        }

        m_ladder_sys.set_dtime(LadderDatar.m_dtime);
        m_ladder_sys.switch_active(true);
    }

    /// <summary>
    /// Stores the history and moves on to the own rank request.
    /// </summary>
    void get_ladder_histroy_del(uint msgId, object msg)
    {
        LadderHistroyRoot histroy = (LadderHistroyRoot) msg;
        m_ladder_sys.set_info(histroy);
        refresh_rank_info();
    }

    /// <summary>
    /// Caches the own info in LadderDatar and copies its p and r into the point and honor values
    /// that sub_honor later changes, then requests history.
    /// </summary>
    void get_ladder_my_info_del(uint msgId, object msg)
    {
        LadderMsgSelfInfoRoot info = (LadderMsgSelfInfoRoot) msg;
        LadderDatar.self_info = info;

        m_ladder_sys.set_info(info);

        LadderDatar.m_point = info.my.p;
        LadderDatar.m_honor = info.my.r;

        get_histroy_info();
    }

    /// <summary>
    /// data[0] is the first start time in seconds and data[1] the season length in days; l_drr_c is
    /// the negated GetDiffDayBySecond result. Example: data[1] = 7 and l_drr_c = 16 give 16 / 7 = 2
    /// whole seasons. r_drr_c is then 14, the start moves 14 days forward and the end falls 6 days
    /// after it. With three TianTiDic entries, ss_id = 2 % 3 = 2, so season entries repeat in a
    /// cycle.
    /// </summary>
    void get_ladder_info_del(uint msgId, object msg)
    {
        LadderMsgSeasonInfo info = (LadderMsgSeasonInfo) msg;

        m_begin_time = MonoTimer.ServerTimeToClientTimeBySecond(info.data[0]);
        int l_drr_c = -MonoTimer.GetDiffDayBySecond(info.data[0]);
        int ss_id = (l_drr_c / info.data[1]) % NewStaticData.Instance.TianTiDic.Count;
        int r_drr_c = (l_drr_c / info.data[1] * info.data[1]);
        m_begin_time = m_begin_time.AddDays(r_drr_c);
        // The end is the last day inside the season, hence the extra -1 day.
        DateTime l_end_time = m_begin_time.AddDays(info.data[1]).AddDays(-1);

        TimeSpan ts = MonoTimer.CurServerTime - m_begin_time;
        m_rbegin_time = m_begin_time.AddHours(mc_guide_hours);

        // Within the first mc_guide_hours of the season, the masker shows the time left, and
        // Update keeps this label counting down.
        if (ts.TotalHours < mc_guide_hours)
        {
            m_mask = true;
            masker.SetActive(true);
            TimeSpan ts_r = m_rbegin_time - MonoTimer.CurServerTime;

            m_label.text = string.Format(NLocalizer.get_single().get_info(53207),
                Utility.FormatIndex2(ts_r.Hours) + ":" + Utility.FormatIndex2(ts_r.Minutes) + ":" + Utility.FormatIndex2(ts_r.Seconds));
        }
        else
        {
            m_mask = false;
            masker.SetActive(false);
        }

        //sleep time
        refresh_close_conf();

        // A negative day count means the first season has not started. m_open is cleared, so later
        // PageStart calls show the same dialog without asking the server, and confirming returns
        // to MainPage.
        if (l_drr_c < 0)
        {
            m_open = false;
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(51004), back_to_main);
        }
        else
        {
            m_open = true;

            TianTiData season = NewStaticData.Instance.TianTiDic[ss_id];

            m_ladder_sys.set_info(season, m_begin_time, l_end_time);
            LadderDatar.season_info = season;

            // A new season id makes the cached own info stale, so the dirty path below reloads it.
            if (m_season_id != season._id)
            {
                LadderDatar.m_dirty = true;
            }
            m_season_id = season._id;

            m_ladder_info = NLocalizer.get_single().get_element(365).get_info();

            // When dirty, it does a full reload through own info, history and rank, ending in
            // refresh_top_bank. When clean, it reloads only the top list, subject to its
            // ten-second limit.
            if (LadderDatar.m_dirty)
            {
                refresh_my_info();
            }
            else
            {
                refresh_top_bank();
            }

            m_ladder_sys.refresh_info();
        }
    }

    /// <summary>
    /// Sets m_sleep while the server time is inside the closed period in GameInfo.close_conf, read
    /// as start year, month and day, then end year, month and day. The end day counts up to
    /// 23:59:59. Zero entries are replaced with 1 in the shared list itself so the DateTime
    /// constructor accepts them. With fewer than six entries, the page is never treated as closed.
    /// </summary>
    void refresh_close_conf()
    {
        m_sleep = false;

        if (GameInfo.close_conf != null && GameInfo.close_conf.Count >= 6)
        {
            for (int i = 0 ; i < GameInfo.close_conf.Count; i++)
            {
                if (GameInfo.close_conf[i] == 0)
                {
                    GameInfo.close_conf[i] = 1;
                }
            }

            DateTime b_time = new DateTime(GameInfo.close_conf[0], GameInfo.close_conf[1], GameInfo.close_conf[2], 0, 0, 0);
            DateTime e_time = new DateTime(GameInfo.close_conf[3], GameInfo.close_conf[4], GameInfo.close_conf[5], 23, 59, 59);

            if (MonoTimer.CurServerTime >= b_time && MonoTimer.CurServerTime <= e_time)
            {
                m_sleep = true;
                masker.SetActive(true);
                m_label.text = NLocalizer.get_single().get_info(3000162);
            }
        }

        // The masker is hidden only when neither the guide window nor the closed period needs it,
        // so one flag never removes the other's mask.
        if (!m_mask && !m_sleep)
        {
            masker.SetActive(false);
        }
    }

    /// <summary>
    /// Requests the top list at most once every ten seconds of Time.time; otherwise it goes
    /// straight to the page-entered event and the queue check. get_my_info_del sets the last time
    /// to -1000, so the request is always sent after a full reload.
    /// </summary>
    void refresh_top_bank()
    {
        if (Time.time - LadderDatar.m_top_refresh_time > 10f)
        {
            LadderDatar.m_top_refresh_time = (int)Time.time;
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request(156007u, arg, get_top_info_del, error_del);
        }
        else
        {
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_PAGE);
            check_in_laddy();
        }
       
    }

    /// <summary>
    /// Public so other code can reload the own rank; the reply then continues into the top list.
    /// </summary>
    public void refresh_rank_info()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156009u, arg, get_my_info_del, error_del);
    }

    void get_my_info_del(uint msgID, object msg)
    {
        LadderRankRoot info = (LadderRankRoot)msg;
        m_ladder_sys.get_my_info_del(info);

        // Marks the data as fresh, so reopening the page within the same season skips own info,
        // history and rank.
        LadderDatar.m_dirty = false;
        LadderDatar.m_top_refresh_time = -1000;
        refresh_top_bank();
    }

    void get_top_info_del(uint msgId, object msg)
    {
        LadderRankRoot info = (LadderRankRoot) msg;
        m_ladder_sys.get_top_info_del(info);
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_PAGE);
        check_in_laddy();
    }

    void back_to_main(string _msg)
    {
        UIHandler.Instance.ShowPage("MainPage");
    }

    /// <summary>
    /// Errors with code 201 are skipped silently; any other error text appears in a dialog.
    /// </summary>
    void error_del(uint msgId, object err)
    {
        ErrMessage errMsg = (ErrMessage)err;
        if (errMsg.code != 201)
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing to update before the first PageStart has built the LadderSys.
        if (!m_res_init)
            return;

        if (Input.GetKeyDown(KeyCode.U))
        {
            m_label.text = NLocalizer.get_single().get_info(3000162);
        }

        if (m_mask)
        {
            // Only the hours, minutes and seconds parts are shown. A value of ts.Ticks at or below
            // zero ends the guide window and lifts the mask.
            TimeSpan ts = m_rbegin_time - MonoTimer.CurServerTime;

            m_label.text = string.Format(NLocalizer.get_single().get_info(53207),
                Utility.FormatIndex2(ts.Hours) + ":" + Utility.FormatIndex2(ts.Minutes) + ":" + Utility.FormatIndex2(ts.Seconds));

            if (ts.Ticks <= 0f)
            {
                masker.SetActive(false);
                m_mask = false;
            }
        }
        else if (m_sleep)
        {
            // While closed, the window is checked again every frame, so the mask lifts as soon as
            // the end time passes.
            refresh_close_conf();
        }

        if (LadderDatar.m_dtime >= 0f)
        {
            LadderDatar.m_dtime += Time.deltaTime;
            // The label is taken from server time against LadderDatar.m_begin, separately from the
            // m_dtime counter advanced above.
            TimeSpan fight_time = MonoTimer.CurServerTime - LadderDatar.m_begin;
            string str_h = fight_time.Hours.ToString().PadLeft(2, '0');
            string str_m = fight_time.Minutes.ToString().PadLeft(2, '0');
            string str_s = fight_time.Seconds.ToString().PadLeft(2, '0');
            m_time_label.text = string.Format(NLocalizer.get_single().get_info(358), str_h, str_m, str_s);
        }
        
        if (m_ctime > 0)
        {
            m_ctime -= Time.deltaTime;
            if (m_ctime <= 0f)
            {
                // Disarmed before try_fight, so one expiry sends one request; the reply decides
                // whether to arm it again.
                m_ctime = -1f;
                try_fight();
            }
        }

        if (m_ladder_sys != null)
        {
            m_ladder_sys.update();
        }
    }

    /// <summary>
    /// Restores the title bar widgets, hides the ladder view and stops pending requests.
    /// LadderDatar keeps the queued state for check_in_laddy on return.
    /// </summary>
    void OnDisable()
    {
        TopTitleController.Instance.ShowRightWidgets(true);
        m_ladder_sys.switch_active(false);
        m_ctime = -1f;
    }

    private bool m_open = true;
    private string m_ladder_info = string.Empty;

    /// <summary>
    /// Called by the page system each time the page is shown.
    /// </summary>
    public override void PageStart()
    {
        res_init();
        if (m_open)
        {
            refresh_ledder_info();
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(51004), back_to_main);
        }
    }

    /// <summary>
    /// Hides the title bar's right widgets and switches the background. TimeUpdateByDay also calls
    /// this while the page is visible.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        TopTitleController.Instance.ShowRightWidgets(false);
        UIHandler.Instance.SwitchBG("BG03", isAnim);
    }

    /// <summary>
    /// Opens the ranked match shop. It is blocked by the mask or the closed period unless a guide
    /// is running, so a guide can still lead the player there.
    /// </summary>
    void award_b()
    {
        if (m_mask && !NaGuider.get_single().is_in_guide())
        {
            return;
        }

        if (m_sleep && !NaGuider.get_single().is_in_guide())
        {
            return;
        }

        UIManager.CommonShopViewParams viewParams = new UIManager.CommonShopViewParams(UIManager.UIType.UI_CONRTOL, "CommonShopDetailControl", CommonShopType.RANKED_MATCH);
        UIHandler.Instance.ShowPageWithUiHelper("LadderPage", "CommonShopViewPage", false, viewParams);

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_AWARD_INFO);
    }

    /// <summary>
    /// Shows the rules text cached in m_ladder_info, with the same guide exception; info_del sends
    /// the close event when the dialog is dismissed.
    /// </summary>
    void info_b()
    {
        if (m_mask && !NaGuider.get_single().is_in_guide())
        {
            return;
        }

        if (m_sleep && !NaGuider.get_single().is_in_guide())
        {
            return;
        }

        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 
                                      NLocalizer.get_single().get_element(364).get_info(),
                                      m_ladder_info,
                                      info_del, false, true,
                                      null,
                                      true);

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_INFO);
    }

    void info_del(string _del)
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CLOSE_LADDER_INFO);
    }

    /// <summary>
    /// Checks the closed period first, so a window that has just begun blocks joining. When not
    /// queued, it marks the queue start locally and sets m_need_check so the next check_in_laddy
    /// asks the server. It then sends the first join request. When already queued, it offers to
    /// cancel if LadderSys allows it.
    /// </summary>
    void join_b()
    {
        refresh_close_conf();

        if (m_mask)
        {
            return;
        }

        if (m_sleep)
        {
            return;
        }

        if (LadderDatar.m_dtime == -1)
        {
            LadderDatar.m_need_check = true;
            m_time_label.enabled = true;
            LadderDatar.m_dtime = 0;
            LadderDatar.m_begin = MonoTimer.CurServerTime;
            m_ladder_sys.set_dtime(LadderDatar.m_dtime);
            try_fight();
        }
        else
        {
            if (m_ladder_sys.can_cancel())
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, string.Empty, NLocalizer.get_single().get_info(53074), auto_play_check_del);
            }
        }
    }

    void auto_play_check_del(string _msg)
    {
        // Only the "confirm" result cancels the queue.
        if (_msg == "confirm")
        {
            cancel_ladder();
        }
    }

    /// <summary>
    /// Sends the award-close event and shows the ladder view again.
    /// </summary>
    public void enter_root()
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CLOSE_LADDER_AWARD_INFO);
        m_ladder_sys.switch_active(true);
    }

    /// <summary>
    /// Opens the season award page and saves LadderPage as the page to return to.
    /// </summary>
    void season_award()
    {
        if (m_mask && !NaGuider.get_single().is_in_guide())
        {
            return;
        }

        if (m_sleep && !NaGuider.get_single().is_in_guide())
        {
            return;
        }

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_SEASON_AWARD_INFO);

        UIHandler.Instance.ShowPage("LadderSeasonAwardPage");
        Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "LadderPage"), null);
    }

    void histroy_click(int _index)
    {
        if (m_mask)
        {
            return;
        }

        if (m_sleep)
        {
            return;
        }

        m_ladder_sys.history_click(_index);
    }

    /// <summary>
    /// join_del handles a found match, and join_error_del decides between waiting again and leaving
    /// the queue.
    /// </summary>
    void try_fight()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156002u, arg, join_del, join_error_del);
    }

    /// <summary>
    /// Sends the same join request as try_fight but passes errors to dummy, so a failure leaves the
    /// queue state untouched.
    /// </summary>
    void try_first()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(156002u, arg, join_del, dummy);
    }

    /// <summary>
    /// A match was found. Cached ladder data is marked dirty, the wait and countdown stop, and
    /// GameInfo receives the replay, replay and field types and the reward magic number before the
    /// match ready page opens.
    /// </summary>
    void join_del(uint msgId, object msg)
    {
        LadderDatar.m_dirty = true;

        //统计天梯比赛流程
        System.Collections.Generic.Dictionary<string, object> eventDic = new System.Collections.Generic.Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("EnterRankMatch", eventDic);

        m_time_label.enabled = false;

        LadderDatar.m_dtime = -1;
        m_ctime = -1f;

        m_ladder_sys.set_dtime(LadderDatar.m_dtime);

        LadderFightResult result = (LadderFightResult)msg;
        GameInfo.mReplayInfo = result.replay;
        GameInfo.mReplayType = REPLAY_TYPE.LADDER;
        GameInfo.mFieldType = FIELD_TYPE.ALL_STAR;

        GameInfo.mRewardInfo.magic_num = result.p;

        //队长详情信息  
        if (result.replay.teams[0].n == GameInfo.mPlayerName )
        {
            // ret1 is used when the first team's name equals the player's name; ret2 is used
            // otherwise.
            GameInfo.match_return_one = result.ret1;
        }
        else
        {
            GameInfo.match_return_one = result.ret2;
        }

        // Ids are added to Break_Player_Id only if they are absent, so the list holds no
        // duplicates. If the reply has no id list, the ids are fetched with a separate request
        // before the page opens.
        if(GameInfo.match_return_one != null)
        {
            foreach(int playerid in GameInfo.match_return_one)
            {
                if (!PlayerRecordPageController.Break_Player_Id.Contains(playerid))
                {
                    PlayerRecordPageController.Break_Player_Id.Add(playerid);
                }
            }	
			UIHandler.Instance.ShowPage("MatchReadyPage");
        }
        else
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
			NetworkHandler.Instance.Request(199004u, arg, player_get_maininfo_success, player_get_maininfo_failure);
        }
    }

    /// <summary>
    /// 获取匹配玩家队长详情信息 成功
    /// </summary>
    void player_get_maininfo_success(uint msgId,object msg)
    {
	    // Merges the ids without duplicates, as join_del does, then opens the match ready page. A
	    // null players list opens the page without adding any ids.
	    PlayerRecordMainInfo info = (PlayerRecordMainInfo) msg;
	
		if(info.data.players != null)
        {
			foreach(int playerid in info.data.players)
            {
				if(!PlayerRecordPageController.Break_Player_Id.Contains(playerid))
					PlayerRecordPageController.Break_Player_Id.Add(playerid);
			}
		}
		UIHandler.Instance.ShowPage("MatchReadyPage");
    }
	
	void player_get_maininfo_failure(uint msgId,object err)
    {
      // On failure the error text is shown and the match ready page is not opened.
      UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    /// <summary>
    /// Code 201 keeps the player queued and sends the request again after mc_check_time. Any other
    /// code leaves the queue locally and reports the error.
    /// </summary>
    void join_error_del(uint msgId, object err)
    {
        ErrMessage errMsg = (ErrMessage)err;

        if (errMsg.code == 201)
        {
            m_ctime = mc_check_time;
        }
        else
        {
            LadderDatar.m_dtime = -1;

            m_ctime = -1f;

            m_ladder_sys.set_dtime(LadderDatar.m_dtime);

            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000331, errMsg.msg, false);
        }
    }

    void on_click_ranker(int key)
    {
        // Rank clicks are ignored while masked or closed, with no guide exception.
        if (m_mask || m_sleep)
        {
            return;
        }

        m_ladder_sys.on_click_ranker(key);
    }

    void close_friend_detail_box()
    {
        FriendDetailBoxObj.SetActive(false);
    }

    /// <summary>
    /// Creates the detail box on the first call. It loads the prefab, points every UIButtonMessage
    /// in it at this page so button messages arrive here, and places the box under the page at z
    /// -150. If the prefab fails to load, _detailBox stays null, and callers check for that.
    /// </summary>
    public void show_detail_box()
    {

        if (_detailBox == null)
        {
            GameObject tmpGo = FriendDetailBoxObj;
            if (tmpGo == null)
            {
                GameObject go = Resources.Load("Prefabs/Others/FriendDetailBox") as GameObject;
                if (go != null)
                {
                    GameObject obj = Instantiate(go) as GameObject;

                    UIButtonMessage[] msgBtns = obj.GetComponentsInChildren<UIButtonMessage>();
                    foreach (UIButtonMessage msg in msgBtns)
                    {
                        msg.target = this.gameObject;
                    }

                    obj.transform.parent = transform;
                    obj.transform.localPosition = new Vector3(0f, 0f, -150f);
                    obj.transform.localScale = Vector3.one;

                    _detailBox = new FriendDetailBox(obj);
                    FriendDetailBoxObj = obj;
                }

            }
            else
            {
                _detailBox = new FriendDetailBox(FriendDetailBoxObj);
            }
        }
    }

    void analyse_b()
    {
        // Does nothing until show_detail_box has created the box.
        if (_detailBox == null)
        {
            return;
        }

        _detailBox.analyse_b();
    }

    void dummy(uint msgId, object err)
    {
    }

    /// <summary>
    /// Subtracts from the cached honor and sends the new value to the view; the result is not
    /// clamped.
    /// </summary>
    public void sub_honor(int _h)
    {
        LadderDatar.m_honor -= _h;
        m_ladder_sys.update_honor(LadderDatar.m_honor);
    }

    /// <summary>
    /// Returns 1 until the first season info reply has been handled.
    /// </summary>
    public int get_season_id()
    {
        return m_season_id;
    }


    /// <summary>
    /// Opens the trend player page with 0 passed to SetInfo once it is loaded, and records
    /// LadderPage as the page to return to.
    /// </summary>
    void OnPressTrendPlayerBtn() {
        UIHandler.Instance.ShowPage("TrendPlayerPage", page => { 
            page.GetComponent<TrendPlayerPageController>().SetInfo(0);
        });
        Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "LadderPage"), null);
    }

}
