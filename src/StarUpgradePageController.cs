/*
 * Drives a star-upgrade page for one card, working with a separate upgrader object that holds the
 * chosen card, its level and its costs. Button handlers send request 151000 with a "type"
 * parameter: 1 on enable, 2 to start, 3 to speed up, 4 to finish and 5 to cancel. Each response
 * handler switches the Panel2 buttons and the info, data and progress boxes. Update shows the
 * countdown from the server start time plus a cooldown from the static tables, then plays a 3.2
 * second result animation after a finish. m_card, m_begin_time, m_change_enable and can_quick are
 * shared between handlers and are reset on enable, cancel and finish.
 */
using UnityEngine;
using System;
using GameCore;
using NetworkFrame;
using System.Collections.Generic;

public class StarUpgradePageController : Page
{
    #region singleton
    static StarUpgradePageController instance = null;
    /// <summary>
    /// Resolved lazily with FindObjectOfType the first time it is needed. Every later call returns
    /// the cached instance; if no object is found, it logs an error and returns null.
    /// </summary>
    public static StarUpgradePageController get_single()
    {
        if (!instance)
        {
            //get the singleton instance
            instance = FindObjectOfType(typeof(StarUpgradePageController)) as StarUpgradePageController;

            if (!instance)
                Debug.LogError("There needs to be one active test script on a StarUpgradePageController in your scene.");
        }

        return instance;
    }
    #endregion

    /// <summary>
    /// Star level the upgrader must reach before the guide panel is shown by refresh_guide.
    /// </summary>
    private const int mc_guide_begin_level = 5;
    /// <summary>
    /// Built in Awake on the "Offset/Home" child. It is the source of truth for the raw card, its
    /// level, the upgrade costs and the change/upgrade permissions.
    /// </summary>
    private meltania.StarUpgrader m_star_upgrader;

    public GameObject star_pref;

    /// <summary>
    /// Card currently on the page. ok_del replaces it with the server's card when the star changed,
    /// and cancel_del, OnDisable and set_upgrade_player(null) clear it.
    /// </summary>
    private Card m_card;

    public GameObject Infoer;
    public GameObject Infoer_btn;
    private UILabel m_infoerLabel;
    public UILabel AddTiper;
    public bool skill_open;
    public bool skill_up;
    public string att_str;
    private UILabel m_coin_label;
    public GameObject HeadPref;
    public GameObject Header;
    public GameObject Masker;
    public GameObject DataBox;
    public GameObject RankUpProgress;
    public GameObject EvolButton;
    public SpriteAnim EvolButtonVfx;
    /// <summary>
    /// Whether right 10 is held, read on each enable. Most button handlers return at once while it
    /// is false.
    /// </summary>
    private bool m_open;
    public PriceUnitController price_controller;
    public NumFlyer num_flyer;
    public StarUpGuider m_guider;

    /// <summary>
    /// Seconds left in the post-finish result animation. Values of zero or below, normally -1, mean
    /// no animation is running.
    /// </summary>
    private float m_tick = -1;

    /// <summary>
    /// Cleared for one second after a timed upgrade starts, so finish_b and quick_b ignore clicks
    /// until the timer resets it.
    /// </summary>
    private bool can_quick = true;
    /// <summary>
    /// Set false when an upgrade request is sent, which blocks both a second request and choose_b.
    /// It is restored by fail_del, cancel_del, ok_del and OnEnable.
    /// </summary>
    private bool m_change_enable = true;
    /// <summary>
    /// Server start time in seconds of a running timed upgrade, or -1 when none runs. Update only
    /// drives the countdown while it is not -1.
    /// </summary>
    private int m_begin_time = -1;

    void Awake()
    {
        // Registers this object as the singleton before anything else can call get_single.
        get_single();

        m_star_upgrader = new meltania.StarUpgrader(this.gameObject.transform.FindChild("Offset").FindChild("Home").gameObject);
        m_coin_label = this.transform.FindChild("Offset").FindChild("MoneyLine").FindChild("Value").GetComponent<UILabel>();

        // The mask text is a localized format string filled with the level of right 10, which is
        // the level at which the page unlocks.
        Masker.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(30006), RightsMgr.GetRight(10).lv);
        m_infoerLabel = Infoer.transform.FindChild("Label").GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // Refreshes the coin label, which shows yb, because the balance may have changed while the
        // page was hidden.
        refresh_money();

        UIManager.UIHandler.Instance.SwitchBG("active-bg", isAnim);

        m_star_upgrader.switch_active(true);

        m_open = RightsMgr.HasRight(10);

        // Without the right, the top bar's right-side widgets are hidden; OnDisable turns them
        // back on.
        if (!m_open)
        {
            TopTitleController.Instance.ShowRightWidgets(false);
        }

        Masker.SetActive(!m_open);
        // Disabling the collider stops ChangeB clicks while the page is locked; the mask covers
        // the rest of the panel.
        transform.Find("Offset/Home/Offset/Panel2/ChangeB").GetComponent<BoxCollider>().enabled = m_open;
        if (m_open)
        {
            transform.Find("Offset/Home/Offset/Panel2/ChangeB/Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(200);
        }
        else
        {
            transform.Find("Offset/Home/Offset/Panel2/ChangeB/Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(200);
        }

        EvolButton.SetActive(false);
        Infoer.SetActive(false);
        Infoer_btn.SetActive(true);
        Infoer_btn.GetComponent<BoxCollider>().enabled = m_open;

        // Per-visit state is reset here before the query, so that start_del starts from "no
        // upgrade running".
        m_begin_time = -1;
        m_change_enable = true;
        can_quick = true;

        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("type", "1");
        // Type 1 asks the server for any upgrade already in progress. start_del applies the reply
        // and restores the countdown.
        NetworkHandler.Instance.Request(151000u, arg, start_del, fail_del);

        SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
    }

    private bool m_init = false;
    void Start()
    {
        // Start may run again on the same object, so the agent removal happens only once.
        if (m_init)
        {
            return;
        }

        m_init = true;

        // Removes every NLocalizeAgent component from the header prefab's children; the header
        // label texts are not re-localized by those agents afterwards.
        NLocalizeAgent[] agents = HeadPref.GetComponentsInChildren<NLocalizeAgent>();
        foreach (NLocalizeAgent agent in agents)
        {
            Destroy(agent);
        }
    }

    public void SetInfo(Card card)
    {
        // A card is accepted only when its star is below the card's maximum, so a card already at
        // max opens the page as if no card was chosen. Both branches go through the singleton
        // rather than this object.
        if (card != null && card.s < GameInfo.get_card_max_star(card))
        {
            get_single().set_upgrade_player(card, false);
            get_single().enter_root();
        }

        else
        {
            get_single().set_upgrade_player(null, false);
            get_single().enter_root();
        }
    }

    void OnDisable()
    {
        // Undoes the widget hiding done in OnEnable for a locked page.
        TopTitleController.Instance.ShowRightWidgets(true);

        // Stops the upgrader and clears the page state. A later enable then starts empty until
        // start_del or SetInfo sets a card.
        m_star_upgrader.stop();
        m_card = null;
        Infoer.SetActive(false);
        DataBox.SetActive(false);
        RankUpProgress.SetActive(false);
        AddTiper.enabled = true;
        price_controller.gameObject.SetActive(false);
        m_guider.switch_active(false);

        m_star_upgrader.page_leave();

        // Cancels any result animation still pending, so its completion step cannot run when the
        // page is next shown.
        m_tick = -1;
    }

    void Update()
    {
        m_star_upgrader.update();

        // The cooldown is looked up by card quality and the next star (s + 1), in minutes. It is
        // added to the server start time and compared with the current server time.
        if (m_begin_time != -1 && m_card != null)
        {
            DateTime endTime = MonoTimer.ServerTimeToClientTimeBySecond(m_begin_time);
            endTime = endTime.AddMinutes(NewStaticData.Instance.UpdateStareList.data[m_card.card.q][m_card.s + 1].coldt);
            TimeSpan time = endTime - MonoTimer.CurServerTime;
            float alpha = 1;

            // Once the end time has passed, the remaining time is clamped to zero. Cancel and
            // speed-up are replaced by FinishB, and finishing is done by finish_b.
            if (endTime < MonoTimer.CurServerTime)
            {
                time = TimeSpan.FromSeconds(0);
                transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/FinishB").gameObject.SetActive(true);
            }
            else
            {
                // Speed-up cost is zero while the remaining time is at or below
                // meltania_upgrade_level_time. Above that, the whole periods left are charged at
                // meltania_upgrade_star_jb each. The division truncates before the multiply, so with a
                // period of 600, a price of 10 and 1500 seconds left, the cost is 1500/600 = 2,
                // times 10 = 20.
                int cost = 0;
                int seconds = (int)time.TotalSeconds;
                // The bar fills as time runs out. With a 10-minute cooldown (600 s) and 150 s
                // left, alpha is 1 - 150/600 = 0.75, so the bar is 150 of 200 units wide. The 60f
                // makes this a float division.
                alpha -= seconds / (NewStaticData.Instance.UpdateStareList.data[m_card.card.q][m_card.s + 1].coldt * 60f);
                if (seconds > NewStaticData.Instance.SystemConfig.data.meltania_upgrade_level_time)
                {
                    cost = seconds / NewStaticData.Instance.SystemConfig.data.meltania_upgrade_level_time * NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb;
                    if (cost < NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb)
                    {
                        cost = NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb;
                    }

                }
                transform.Find("Offset/Home/Offset/Panel2/QuickB/num").GetComponent<UILabel>().text = cost.ToString();
            }

            // Days are folded into hours, so 1 day 2 hours shows as "26" rather than wrapping.
            // Each field is padded to two digits.
            string hour = (time.Hours + (time.Days * 24)).ToString();
            if ((time.Hours + (time.Days * 24)) < 10)
            {
                hour = "0" + hour;
            }
            string minute = time.Minutes.ToString();
            if (time.Minutes < 10)
            {
                minute = "0" + minute;
            }
            string second = time.Seconds.ToString();
            if (time.Seconds < 10)
            {
                second = "0" + second;
            }

            ((UILabel)RankUpProgress.transform.Find("Offset/progress/time_label").GetComponent(typeof(UILabel))).text = NLocalizer.get_single().get_info(9000352) + hour + ":" + minute + ":" + second;
            RankUpProgress.transform.Find("Offset/progress/progress_bar").gameObject.transform.localScale = new Vector3(200f * alpha, 16f, 1);
        }

        // Runs the post-finish result animation. While m_tick counts down, the bar grows 5 units
        // per frame up to the full 200.
        if (m_tick > 0)
        {

            float scale_x = RankUpProgress.transform.Find("Offset/progress/progress_bar").gameObject.transform.localScale.x;

            if (scale_x < 200)
            {
                scale_x += 5;
                if (scale_x > 200)
                {
                    scale_x = 200;
                }
            }

            RankUpProgress.transform.Find("Offset/progress/progress_bar").gameObject.transform.localScale = new Vector3(scale_x, 16, 1);

            m_tick -= Time.deltaTime;
            // When the animation ends, the data box replaces the progress box. The upgrader is
            // given the card chosen in ok_del, then the price, guide and evolution hint are
            // refreshed for it.
            if (m_tick <= 0)
            {
                DataBox.SetActive(true);
                RankUpProgress.SetActive(false);
                m_tick = -1;

                m_star_upgrader.set_player(m_card);
                price_controller.SetInfo(m_card.GetPrice(), true);
                refresh_guide();

                handleEvol();
            }
        }
    }

    #region button
    private void data_click(int index)
    {
        if (!m_open)
        {
            return;
        }

        // Forwarded to the upgrader only when the page is unlocked.
        m_star_upgrader.data_click(index);

    }

    /// <summary>
    /// Type 4 asks the server to settle a finished timer; ok_del handles the reply. Clicks during
    /// the one second after a timed start are ignored.
    /// </summary>
    private void finish_b()
    {
        if (!can_quick)
        {
            return;
        }

        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("type", "4");
        NetworkHandler.Instance.Request(151000u, arg, ok_del, fail_del);

        SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
    }

    private void choose_b_card()
    {
        // The card can be changed only while no timed upgrade is running.
        if (m_begin_time == -1)
        {
            choose_b();
        }
    }

    private void quick_b()
    {
        if (!can_quick)
        {
            return;
        }

        // Recomputes the speed-up cost the same way Update does. Below or at
        // meltania_upgrade_level_time seconds left, the cost is zero and the request is sent for
        // free.
        DateTime endTime = MonoTimer.ServerTimeToClientTimeBySecond(m_begin_time);
        endTime = endTime.AddMinutes(NewStaticData.Instance.UpdateStareList.data[m_card.card.q][m_card.s + 1].coldt);
        TimeSpan time = endTime - MonoTimer.CurServerTime;
        int cost = 0;
        int seconds = (int)time.TotalSeconds;
        if (seconds > NewStaticData.Instance.SystemConfig.data.meltania_upgrade_level_time)
        {
            cost = seconds / NewStaticData.Instance.SystemConfig.data.meltania_upgrade_level_time * NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb;
            if (cost < NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb)
            {
                cost = NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb;
            }
        }

        // Only sends the type 3 request when the jb balance covers the cost. Otherwise it opens a
        // recharge dialog and nothing is sent.
        if (GameInfo.Bank.jb >= cost)
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("type", "3");
            NetworkHandler.Instance.Request(151000u, arg, quick_del, fail_del);

            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
        }
        else
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, 220, NLocalizer.get_single().get_element(615).get_info(), false);
        }
    }

    private void choose_b()
    {
        if (!m_open)
        {
            return;
        }

        // The player list opens in select mode with the current card's id (0 if none), so it can
        // mark the current choice. It only opens when the upgrader allows a change and no upgrade
        // request is waiting.
        if (m_star_upgrader.can_change() && m_change_enable)
        {
            int index = 0;
            if (m_star_upgrader.get_raw_card() != null)
            {
                index = m_star_upgrader.get_raw_card()._id;
            }
            UIManager.UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page)
            {
                page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 2, index, 0, false);
            });
        }
    }

    private void cancel_b()
    {
        if (!m_open)
        {
            return;
        }

        // Type 5 is sent only after the player answers "confirm"; any other answer closes the
        // dialog with no request.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(220), NLocalizer.get_single().get_info(9000354), delegate(string msg)
        {
            if (msg == "confirm")
            {
                NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                arg.AddParam("type", "5");
                NetworkHandler.Instance.Request(151000u, arg, cancel_del, fail_del);

                SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
            }
        });
    }

    private void guide_b()
    {
        if (!m_open)
        {
            return;
        }

        // Toggles the guide choice only when the upgrader reports the upgrade can be done.
        if (m_star_upgrader.can_do())
        {
            m_guider.switch_choose();
        }
    }

    private void upgrade_b()
    {
        if (!m_open)
        {
            return;
        }

        // Clearing m_change_enable before the request keeps a second click from sending another
        // type 2 request before upgrade_del or fail_del runs. The request carries the upgrader's
        // card id as ucid.
        if (m_star_upgrader.can_do() && m_change_enable)
        {
            m_change_enable = false;

            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("ucid", m_star_upgrader.get_raw_card()._id.ToString());
            arg.AddParam("type", "2");
            NetworkHandler.Instance.Request(151000u, arg, upgrade_del, fail_del);

            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
        }

        // The STAR_UPGRADE event is sent on every unlocked click, whether or not a request went
        // out.
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.STAR_UPGRADE);
    }
    #endregion

    /// <summary>
    /// Only hides the boxes when no card is set. With a card, the boxes chosen by
    /// set_upgrade_player stay as they are.
    /// </summary>
    public void enter_root()
    {
        if (m_card == null)
        {
            Infoer.SetActive(false);
            DataBox.SetActive(false);
            RankUpProgress.SetActive(false);
        }

        m_star_upgrader.switch_active(true);
        m_coin_label.enabled = true;
    }

    /// <summary>
    /// Three layouts: with no card, everything card-related is hidden along with the guide; with
    /// isFirst, used for an upgrade already running, the progress box is shown; otherwise the data
    /// box is shown. The price is set whenever a card is given.
    /// </summary>
    public void set_upgrade_player(Card _card, bool isFirst = false)
    {
        m_card = _card;

        m_star_upgrader.set_player(_card);

        if (m_card == null)
        {
            Infoer.SetActive(false);
            DataBox.SetActive(false);
            RankUpProgress.SetActive(false);
            AddTiper.enabled = true;
            price_controller.gameObject.SetActive(false);
            m_guider.switch_active(false);
        }
        else if (isFirst)
        {
            Infoer.SetActive(false);
            DataBox.SetActive(false);
            RankUpProgress.SetActive(true);
            AddTiper.enabled = false;
            price_controller.SetInfo(_card.GetPrice(), false);
            price_controller.gameObject.SetActive(true);
        }
        else
        {
            Infoer.SetActive(false);
            DataBox.SetActive(true);
            RankUpProgress.SetActive(false);
            AddTiper.enabled = false;
            price_controller.SetInfo(_card.GetPrice(), false);
            price_controller.gameObject.SetActive(true);
        }
    }

    private void refresh_guide()
    {
        // The guide is shown only from level mc_guide_begin_level up to just below max. With 5, a
        // card at level 4 or at max level hides it, and level 5 shows it with cost and level from
        // the upgrader.
        if (m_star_upgrader.lv_max() || m_star_upgrader.get_lv() < mc_guide_begin_level)
        {
            m_guider.switch_active(false);
        }
        else
        {
            m_guider.choose(false);
            m_guider.set_cost(m_star_upgrader.get_guide_cost(), m_star_upgrader.get_guide_level());
            m_guider.switch_active(true);
        }
    }

    #region network
    private void start_del(uint msgId, object msg)
    {


            StarUpdageCardResult str = (StarUpdageCardResult)msg;

            // The change and upgrade buttons appear only if the upgrader already holds a card;
            // otherwise every Panel2 button is hidden.
            if (m_star_upgrader.get_raw_card() != null)
            {
                transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/FinishB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/ChangeB").gameObject.SetActive(true);
                transform.Find("Offset/Home/Offset/Panel2/UpgradeB").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/FinishB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/ChangeB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/UpgradeB").gameObject.SetActive(false);
            }

            // A non-zero ucid means the server has an upgrade running. The matching owned card is
            // loaded in its in-progress layout and the countdown resumes from begint. If no owned
            // card matches the id, nothing further changes.
            if (str.data.ucid != 0)
            {
                PlayerTrainDatar.m_starup = str.data.ucid;
                foreach (Card _card in GameInfo.Cards)
                {
                    if (_card._id == str.data.ucid)
                    {
                        set_upgrade_player(_card, true);
                        m_begin_time = str.data.begint;
                        // A negative start time is normalized to -1, so Update treats it as "no
                        // countdown".
                        if (m_begin_time < 0)
                        {
                            m_begin_time = -1;
                        }

                        ((UILabel)RankUpProgress.transform.Find("Offset/progress/rank_label").GetComponent(typeof(UILabel))).text = NLocalizer.get_single().get_info(9000353) + (_card.s + 1).ToString();
                        transform.Find("Offset/Home/Offset/Panel2/ChangeB").gameObject.SetActive(false);
                        transform.Find("Offset/Home/Offset/Panel2/UpgradeB").gameObject.SetActive(false);
                        transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(true);
                        transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(true);
                        break;
                    }
                }
            }
        
    }

    private void cancel_del(uint msgId, object msg)
    {

            // The analytics event reads m_card before it is cleared below. This order keeps
            // quality and next star available.
            Dictionary<string, object> attributeTable = new Dictionary<string, object>();
            attributeTable.Add("type", "cancel");
            attributeTable.Add("quality", m_card.card.q);
            attributeTable.Add("nextStar", m_card.s + 1);
            Single<TalkingDataMgr>.Instance.EventOnEvent("RankUpFinish", attributeTable);

            PlayerTrainDatar.m_starup = -1;
            m_card = null;
            m_begin_time = -1;
            m_change_enable = true;
            set_upgrade_player(null, false);
            transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/FinishB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/ChangeB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/UpgradeB").gameObject.SetActive(false);
       
    }

    private void upgrade_del(uint msgId, object msg)
    {
            StarUpdageCardResult str = (StarUpdageCardResult)msg;
            // The upgrader deducts its cost locally and the coin label is refreshed, without
            // waiting for a bank update from the server.
            m_star_upgrader.take_cost();
            refresh_money();
            m_star_upgrader.update_state();

            // A begint of 0 means no countdown is needed. After a one-second wait the finish
            // request (type 4) is sent automatically and handled by ok_del.
            if (str.data.begint == 0)
            {
                Single<TimerMgr>.Instance.Wait(1.0f, delegate()
                {
                    NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
                    arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    arg.AddParam("type", "4");
                    NetworkHandler.Instance.Request(151000u, arg, ok_del, fail_del);

                    SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
                });
            }
            else
            {
                // Otherwise a timed upgrade starts. The start time and card id are recorded,
                // cancel and speed-up replace change and upgrade, and speed-up is blocked for one
                // second.
                m_begin_time = str.data.begint;
                PlayerTrainDatar.m_starup = m_card._id;
                ((UILabel)RankUpProgress.transform.Find("Offset/progress/rank_label").GetComponent(typeof(UILabel))).text = NLocalizer.get_single().get_info(9000353) + (m_card.s + 1).ToString();
                transform.Find("Offset/Home/Offset/Panel2/ChangeB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/UpgradeB").gameObject.SetActive(false);
                transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(true);
                transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(true);
                can_quick = false;
                Single<TimerMgr>.Instance.Wait(1.0f, delegate()
                {
                    can_quick = true;
                });
                DataBox.SetActive(false);
                RankUpProgress.SetActive(true);
            }

    }

    private void ok_del(uint msgId, object msg)
    {

            StarUpdageCardResult str = (StarUpdageCardResult)msg;

            transform.Find("Offset/Home/Offset/Panel2/CancelB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/QuickB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/FinishB").gameObject.SetActive(false);
            transform.Find("Offset/Home/Offset/Panel2/ChangeB").gameObject.SetActive(true);
            transform.Find("Offset/Home/Offset/Panel2/UpgradeB").gameObject.SetActive(true);

            // The event is logged before m_card may be replaced below, so nextStar is one above
            // the star before the result.
            Dictionary<string, object> attributeTable = new Dictionary<string, object>();
            attributeTable.Add("type", "success");
            attributeTable.Add("quality", m_card.card.q);
            attributeTable.Add("nextStar", m_card.s + 1);
            Single<TalkingDataMgr>.Instance.EventOnEvent("RankUpFinish", attributeTable);

            m_guider.take_cost();
            m_begin_time = -1;
            PlayerTrainDatar.m_starup = -1;
            m_change_enable = true;
            // The result is chosen by comparing the upgrader's card star with the server's.
            // Higher: success, and the before and after cards are kept for ShowCardAttrChanges.
            // Equal: failure with no change, and m_card is kept. Lower: the star dropped and
            // m_card takes the server card. Each case starts the 3.2 second animation in Update.
            if (m_star_upgrader.get_raw_card().s < str.data.s)
            {
                m_card_before = m_card;
                m_card_after = str.data;
                SoundMgr.get_single().play_se(SeType.UI_SUC, 3);
                m_star_upgrader.flash(1);
                m_card = str.data;
                m_tick = 3.2f;
            }
            else if (m_star_upgrader.get_raw_card().s == str.data.s)
            {
                skill_open = false;
                SoundMgr.get_single().play_se(SeType.UI_FAIL, 3);
                m_star_upgrader.flash(0);
                m_tick = 3.2f;
            }
            else
            {
                skill_open = false;
                SoundMgr.get_single().play_se(SeType.UI_FAIL, 3);
                m_star_upgrader.flash(-1);
                m_card = str.data;
                m_tick = 3.2f;
            }

            // The stored card list is updated last, after the comparison above has read the
            // upgrader's old star.
            GameInfo.UpdateCard(str.data);

    }

    private void quick_del(uint msgId, object msg)
    {
        // The cost is recomputed from the time left when the reply arrives and deducted from the
        // local jb balance. Bank listeners are then notified, and the rest is handled exactly like
        // a normal finish.
        DateTime endTime = MonoTimer.ServerTimeToClientTimeBySecond(m_begin_time);
        endTime = endTime.AddMinutes(NewStaticData.Instance.UpdateStareList.data[m_card.card.q][m_card.s + 1].coldt);
        TimeSpan time = endTime - MonoTimer.CurServerTime;
        int cost = 0;
        int seconds = (int)time.TotalSeconds;
        if (seconds > NewStaticData.Instance.SystemConfig.data.meltania_upgrade_level_time)
        {
            cost = seconds / NewStaticData.Instance.SystemConfig.data.meltania_upgrade_level_time * NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb;
            if (cost < NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb)
            {
                cost = NewStaticData.Instance.SystemConfig.data.meltania_upgrade_star_jb;
            }
        }

        Dictionary<string, object> attributeTable = new Dictionary<string, object>();
        attributeTable.Add("quality", m_card.card.q);
        attributeTable.Add("nextStar", m_card.s + 1);
        Single<TalkingDataMgr>.Instance.EventOnEvent("RankUpAccelate", attributeTable);
        GameInfo.Bank.jb -= cost;
        GameInfo.InvokeBankInfoUpdate();
        ok_del(msgId, msg);
    }

    private void fail_del(uint msgId, object err)
    {
        // Re-enables card change and upgrade after any failed request, then shows the server's
        // error text in a confirm-only dialog.
        m_change_enable = true;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);

    }
    #endregion

    public Card get_current_card()
    {
        return m_card;
    }

    #region for external
    public void switch_yangc(int _index)
    {
        // Index 1 returns before the switch, so selecting this page's own entry never reloads it.
        if (_index == 1)
        {
            return;
        }

        switch (_index)
        {
            case 0:
                UIManager.UIHandler.Instance.ShowPage("PlayerTrainPage", false);
                break;
            case 1:
                UIManager.UIHandler.Instance.ShowPage("StarUpPage", false);
                break;
            case 2:
                UIManager.UIHandler.Instance.ShowPage("WashPage", false);
                break;
            case 3:
                UIManager.UIHandler.Instance.ShowPage("AwakePage", false);
                break;
            case 4:
                UIManager.UIHandler.Instance.ShowPage("InheritPage", false);
                break;
            case 5:
                UIManager.UIHandler.Instance.ShowPage("SynthesisPage", false);
                break;
        }
    }

    public void GoToEvolutionPage()
    {
        // The help parameter and card are set before AwakePage is shown.
        UIManager.UIHandler.Instance.HelpParam = 1;
        UIManager.UIHandler.Instance.HelpCard = m_card;
        UIManager.UIHandler.Instance.ShowPage("AwakePage", false);
    }

    public void handleEvol()
    {
        // When the upgrader reports the card at its max rank, both the data and progress boxes are
        // replaced by the info box with its localized message.
        if (m_star_upgrader.isReachMaxRank())
        {
            Infoer.SetActive(true);
            DataBox.SetActive(false);
            RankUpProgress.SetActive(false);
            showInfoerMsg(9000019);
        }
    }

    public void showInfoerMsg(int msgId)
    {
        m_infoerLabel.text = NLocalizer.get_single().get_info(msgId);
    }

    public void showEvolButton(bool b)
    {
        if (!b)
        {
            EvolButton.SetActive(false);
        }
        else
        {
            EvolButton.SetActive(true);
            flashEvolVfx();
        }
    }

    private void flashEvolVfx()
    {
        // Plays the button effect once. On each completion callback it waits 2 seconds and sets
        // Active again.
        EvolButtonVfx.SetInfo("BtnStrengthenEffectAtlas", EvolButtonVfx.mSpritePreName, EvolButtonVfx.mBeginIndex, EvolButtonVfx.mEndIndex, false, 10, 1,
            (string a) => {
                Single<TimerMgr>.Instance.Wait(2.0f, delegate()
                {
                    EvolButtonVfx.Active = true;
                });
            }
            );
        EvolButtonVfx.Active = true;
    }

    private void aboutTraining()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000334), NLocalizer.get_single().get_info(224), null, false, true, null, true);
    }

    public void refresh_money()
    {
        // Shows the yb balance; speed-up costs are checked against and taken from jb.
        m_coin_label.text = GameInfo.Bank.yb.ToString();
    }
    #endregion

    #region 数值变化

    /// <summary>
    /// Cards from the most recent successful upgrade in ok_del. Failed or dropped results leave
    /// them unchanged.
    /// </summary>
    private NetworkFrame.Card m_card_before;
    private NetworkFrame.Card m_card_after;
    private CardAttrChangeController m_cardAttrChangeController;

    public void ShowCardAttrChanges()
    {
        // Opens the change panel for a star-up, passing the new star, the new card, and the
        // attribute lists from get_all_att_new of the before and after cards.
        UIManager.UIHandler.Instance.ShowControl("CardAttrChangeControl", go =>
            {
                int new_card_star = m_card_after.s;
                NetworkFrame.Card cardProto = m_card_after;
                List<double> oldCardAttr =  m_card_before.get_all_att();
                            oldCardAttr = m_card_before.get_all_att_new();
                List<double> currCardAttr = m_card_after.get_all_att();
                            currCardAttr = m_card_after.get_all_att_new();

				m_cardAttrChangeController = go.transform.GetComponent<CardAttrChangeController>();
				m_cardAttrChangeController.SetInfo(CardAttrChangeController.CardAttrChangeType.STAR_UP, new_card_star, cardProto, oldCardAttr, currCardAttr);
				m_cardAttrChangeController.Show();
            }
        );

    }

    /// <summary>
    /// Returns the post-upgrade card of the most recent success, or null if none has happened.
    /// </summary>
    public NetworkFrame.Card GetCardAfter()
    {
        return m_card_after;
    }
    #endregion
}
