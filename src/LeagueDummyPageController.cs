/*
 * Shows a countdown on a page used while the league is not running. In `DUMMY` mode it counts down
 * to the league start held in `LeagueDatar.base_info`; in `IDLE` mode it counts down to 8:00 of
 * the current server day. Opening the page or calling `set_mode` computes the target time once,
 * and each `MonoTimer.TimeUpdate` tick redraws the label from it. When the `IDLE` countdown
 * reaches zero, the league page is opened.
 */
using UnityEngine;
using NetworkFrame;
using System;

public class LeagueDummyPageController : MonoBehaviour
{
    public enum Mode
    {
        DUMMY,      //联赛未开启
        IDLE,       //联盟赛小休时间
    }

    Mode m_mode = Mode.DUMMY;

    //--------------------------
    public UILabel label;
    //--------------------------

    string base_info;

    DateTime m_btime;
    DateTime m_otime;

    //static
    static LeagueDummyPageController instance = null;

    public static LeagueDummyPageController get_single()
    {
        if (instance == null)
        {
            // The first call looks up the scene instance and caches it; later calls return the
            // cached one.
            instance = FindObjectOfType(typeof(LeagueDummyPageController)) as LeagueDummyPageController;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a LeagueDummyPageController in your scene.");
            }
        }

        return instance;
    }

    void Awake()
    {
        LeagueDummyPageController.get_single();

        // Subscribed here and removed in `OnDestroy`, so the timer does not keep calling back into
        // a destroyed page.
        MonoTimer.TimeUpdate += time_update;

        base_info = NLocalizer.get_single().get_info(51044);
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= time_update;
    }

    void OnEnable()
    {
        refresh();
    }

    void refresh()
    {
        switch (m_mode)
        {
            case Mode.DUMMY:
                // This reads `LeagueDatar.base_info`, which must be set before the page is enabled
                // in this mode.
                m_btime = MonoTimer.ServerTimeToClientTimeBySecond(LeagueDatar.base_info.start);

                TimeSpan ts = new TimeSpan(m_btime.Ticks - MonoTimer.CurServerTime.Ticks);

                // For example, a start 2 days, 3 hours and 10 minutes away fills the template with
                // 2, 3 and 10.
                label.text = string.Format(base_info, ts.Days, ts.Hours, ts.Minutes);
                break;
            case Mode.IDLE:
                // The target is 8:00:00 of the current server date. At 06:30:15 the label shows
                // the hours, minutes and seconds 1, 29 and 45.
                m_otime = new DateTime(MonoTimer.CurServerTime.Year, MonoTimer.CurServerTime.Month, MonoTimer.CurServerTime.Day, 8, 0, 0);
                TimeSpan ots = new TimeSpan(m_otime.Ticks - MonoTimer.CurServerTime.Ticks);
                label.text = string.Format(NLocalizer.get_single().get_info(53205), Utility.FormatIndex2(ots.Hours)+":"+Utility.FormatIndex2(ots.Minutes)+":"+Utility.FormatIndex2(ots.Seconds));

                break;
        }
    }

    void time_update(DateTime _dt)
    {
        // Unity's `==` reports a destroyed component as null, so these checks stop ticks that
        // arrive after destruction or while the page is hidden.
        if (this == null)
        {
            return;
        }

        if (gameObject == null)
        {
            return;
        }

            if(!gameObject.activeInHierarchy)
        {
            return;
        }

        switch (m_mode)
        {
            case Mode.DUMMY:
                // This uses the start time computed in `refresh`, so `refresh` must have run first
                // (`OnEnable` does this).
                TimeSpan ts = new TimeSpan(m_btime.Ticks - _dt.Ticks);

                label.text = string.Format(base_info, ts.Days, ts.Hours, ts.Minutes);
                break;
            case Mode.IDLE:
                     long dt = (m_otime.Ticks - MonoTimer.CurServerTime.Ticks);
                TimeSpan ots = new TimeSpan(dt);
                label.text = string.Format(NLocalizer.get_single().get_info(53205), Utility.FormatIndex2(ots.Hours) + ":" + Utility.FormatIndex2(ots.Minutes) + ":" + Utility.FormatIndex2(ots.Seconds));
                // If the server time is already past 8:00, `dt` is negative on the first tick and
                // the league page opens at once.
                if (dt <= 0)
                {
                    //时间取到
                    UIManager.UIHandler.Instance.ShowPage("LeaguePage");
                }
                break;
                
        }
        

    }

    void info_b()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(316), NLocalizer.get_single().get_info(317), info_del,false,true);
        // The opening event is sent here, and the matching close event is sent from the dialog's
        // callback `info_del`.
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LEAGUE_INFO);
    }

    void info_del(string _op)
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CLOSE_LEAGUE_INFO);
    }

    public void set_mode(Mode _m)
    {
        m_mode = _m;
        refresh();
    }
}
