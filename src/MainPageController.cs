using GameCore;
using UIManager;
using UnityEngine;

/// <summary>
/// The main page, shown after check-in and whenever the player goes home. On the first visit of a
/// session it opens the announcement board; when the board is done (AnnouncementFinish) the session
/// counts as started, the guide state is fetched, and outside the guide the login sequence runs
/// (monthly sign-in, seven-day sign-in, news).
/// </summary>
public class MainPageController : Page
{
    /// <summary>
    /// The VIP welfare entry, hidden once its reward is no longer on offer.
    /// </summary>
    public GameObject button_c;

    public LengueController lengue_controller;

    /// <summary>
    /// The panel the player slides the main page with; the guide locks it.
    /// </summary>
    public UIDraggablePanel slide_panel;

    /// <summary>
    /// The views the bottom buttons switch between; 0 is the home view.
    /// </summary>
    public GameObject[] bottom_views;

    /// <summary>
    /// The mark on the sign-in entry while today's sign-in can be claimed.
    /// </summary>
    public GameObject active_tip;

    private bool m_slide_enabled = true;
    private int m_bottom_index = 0;

    public bool slide_enabled
    {
        get { return m_slide_enabled; }
    }

    public int bottom_index
    {
        get { return m_bottom_index; }
    }

    public override void PageStart()
    {
        SoundMgr.get_single().play_bgm(BgmType.LOBBY, 1);
        refresh_active_info();

        if (!GameInfo.init)
        {
            UIHandler.Instance.ShowControl("AnnouncementControl");
        }
    }

    /// <summary>
    /// Called by the announcement board when it has shown (or failed to fetch) the announcements
    /// of the first visit.
    /// </summary>
    public void AnnouncementFinish()
    {
        if (GameInfo.init)
        {
            return;
        }
        GameInfo.init = true;
        NaGuider.get_single().refresh_info(guide_check_finish_del);
    }

    void guide_check_finish_del()
    {
        if (!NaGuider.get_single().is_in_guide())
        {
            Single<LoginHelper>.Instance.LoginStart(login_finish_del);
        }
    }

    void login_finish_del()
    {
        refresh_active_info();
    }

    public void EnableSlide(bool enable)
    {
        m_slide_enabled = enable;
        if (slide_panel != null)
        {
            slide_panel.enabled = enable;
        }
    }

    /// <summary>
    /// Shows the bottom view of that index and hides the others.
    /// </summary>
    public void OnPressBottomBtn(int index)
    {
        m_bottom_index = index;
        if (bottom_views == null)
        {
            return;
        }
        for (int i = 0; i < bottom_views.Length; i++)
        {
            if (bottom_views[i] != null)
            {
                bottom_views[i].SetActive(i == index);
            }
        }
    }

    /// <summary>
    /// Updates the sign-in mark; called when the sign-in window closes.
    /// </summary>
    public void refresh_active_info()
    {
        if (active_tip != null)
        {
            active_tip.SetActive(DailyAttendController.Instance.CanSign);
        }
    }
}
