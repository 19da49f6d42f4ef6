using GameCore;
using meltania;
using UIManager;
using UnityEngine;

/// <summary>
/// The main page, shown after check-in and whenever the player goes home. It brings up the top bar
/// and the broadcast bar with it. On the first visit of a session it opens the announcement board;
/// when the board is done (AnnouncementFinish) the session counts as started, the guide state is
/// fetched, and outside the guide the login sequence runs (monthly sign-in, seven-day sign-in, news).
/// The bottom buttons switch the menus the guides point into: 0 the matches, 1 card growth
/// (ENTER_MAIN_PAGE_SLIDER_TWO), 2 team management (ENTER_MAIN_PAGE_SLIDER_THREE), 3 more.
/// </summary>
public class MainPageController : Page
{
    public const int BOTTOM_MATCH = 0;
    public const int BOTTOM_GROWTH = 1;
    public const int BOTTOM_MANAGE = 2;
    public const int BOTTOM_MORE = 3;

    /// <summary>
    /// The VIP welfare entry (the rating reward), hidden once its reward is no longer on offer.
    /// </summary>
    public GameObject button_c;

    /// <summary>
    /// The legend entry of the match menu; the equipment guide makes it flash.
    /// </summary>
    public LengueController lengue_controller;

    /// <summary>
    /// The panel the player slides the main page with; the guide locks it.
    /// </summary>
    public UIDraggablePanel slide_panel;

    /// <summary>
    /// The menus the bottom buttons switch between, by the BOTTOM_ indexes.
    /// </summary>
    public GameObject[] bottom_views;

    /// <summary>
    /// The mark on the sign-in entry while today's sign-in can be claimed.
    /// </summary>
    public GameObject active_tip;

    /// <summary>
    /// The online-time gift of the home view.
    /// </summary>
    public OnlineGift online_gift;

    private bool m_slide_enabled = true;
    private int m_bottom_index = BOTTOM_MATCH;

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

        // The same controls the guide's skip brings up with the page.
        UIHandler.Instance.ShowControl("BroadcastControl");
        UIHandler.Instance.ShowControl("TopTitleControl", true);

        if (button_c != null)
        {
            button_c.SetActive(!GameInfo.mHasJudge);
        }
        show_bottom_view(m_bottom_index);
        refresh_active_info();

        // The VIP window shown as a control (Market, draft) draws from the last GetVIP reply.
        NetworkFrame.NetworkArgument vipArg = new NetworkFrame.NetworkArgument();
        vipArg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request((uint)CommonCmd.GetVIP, vipArg, null);

        if (!GameInfo.init)
        {
            UIHandler.Instance.ShowControl("AnnouncementControl");
        }
        else
        {
            refresh_online_gift();
        }
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_MAIN_PAGE);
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
        refresh_online_gift();
        if (!NaGuider.get_single().is_in_guide())
        {
            Single<LoginHelper>.Instance.LoginStart(login_finish_del);
        }
    }

    void login_finish_del()
    {
        refresh_active_info();
    }

    void refresh_online_gift()
    {
        if (online_gift != null)
        {
            online_gift.refresh_data();
        }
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
    /// Shows the menu of that bottom button and tells the guides which one opened.
    /// </summary>
    public void OnPressBottomBtn(int index)
    {
        show_bottom_view(index);
        switch (index)
        {
            case BOTTOM_MATCH:
                ClientEventSys.get_single().send_event(ClientEventType.ENTER_MATCH_MENU);
                break;
            case BOTTOM_GROWTH:
                ClientEventSys.get_single().send_event(ClientEventType.ENTER_MAIN_PAGE_SLIDER_TWO);
                break;
            case BOTTOM_MANAGE:
                ClientEventSys.get_single().send_event(ClientEventType.ENTER_MAIN_PAGE_SLIDER_THREE);
                break;
            case BOTTOM_MORE:
                ClientEventSys.get_single().send_event(ClientEventType.OPEN_MENU);
                break;
        }
    }

    void show_bottom_view(int index)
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

    // The match menu.
    public void OnPressLegend()
    {
        if (lengue_controller != null)
        {
            lengue_controller.LengueFlashEnd();
        }
        UIHandler.Instance.ShowPage("LegendPage");
    }

    public void OnPressLadder()
    {
        UIHandler.Instance.ShowPage("LadderPage");
    }

    public void OnPressPata()
    {
        UIHandler.Instance.ShowPage("PataPage");
    }

    public void OnPressCup()
    {
        UIHandler.Instance.ShowPage("GoldCupPage");
    }

    public void OnPressLeague()
    {
        UIHandler.Instance.ShowPage("LeaguePage_New");
    }

    public void OnPressNationalLeague()
    {
        UIHandler.Instance.ShowPage("LeaguePage");
    }

    public void OnPressEastWest()
    {
        UIHandler.Instance.ShowPage("EastWestFightPage");
    }

    public void OnPressWorldLeague()
    {
        WorldLeagueController.Instance.ShowLeague();
    }

    // Card growth.
    public void OnPressTrain()
    {
        UIHandler.Instance.ShowPage("PlayerTrainPage");
    }

    public void OnPressStarUp()
    {
        UIHandler.Instance.ShowPage("StarUpPage");
    }

    public void OnPressWash()
    {
        UIHandler.Instance.ShowPage("WashPage");
    }

    public void OnPressAwake()
    {
        UIHandler.Instance.ShowPage("AwakePage", false);
    }

    public void OnPressSynthesis()
    {
        UIHandler.Instance.ShowPage("SynthesisPage");
    }

    // Team management.
    public void OnPressLineUp()
    {
        UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page)
        {
            page.GetComponent<LineUpPageController>().Init();
        });
    }

    public void OnPressCoach()
    {
        UIHandler.Instance.ShowPage("CoachTrainPage");
    }

    public void OnPressTalent()
    {
        UIHandler.Instance.ShowPage("TalentPage", false);
    }

    public void OnPressTeamSkill()
    {
        UIHandler.Instance.ShowPage("TeamSkillPage");
    }

    public void OnPressTeam()
    {
        UIHandler.Instance.ShowPage("TeamPage");
    }

    // More.
    public void OnPressMarket()
    {
        UIHandler.Instance.ShowPage("MarketPage");
    }

    public void OnPressShop()
    {
        UIHandler.Instance.ShowControl("ShopSelectionPage");
    }

    public void OnPressUnion()
    {
        Single<UnionMgr>.Instance.OpenUnionPage();
    }

    public void OnPressFriend()
    {
        UIHandler.Instance.ShowPage("FriendPage");
    }

    public void OnPressSetting()
    {
        UIHandler.Instance.ShowPage("SettingPage");
    }

    public void OnPressEvents()
    {
        UIHandler.Instance.ShowPage("ActiveTaskPage");
    }

    public void OnPressNotice()
    {
        UIHandler.Instance.ShowControl("NoticeControl");
    }

    public void OnPressCardCollect()
    {
        UIHandler.Instance.ShowPage("CardCollectPage");
    }

    // Home entries.
    public void OnPressSign()
    {
        DailyAttendController.Instance.RequestMonthlySigningState(false);
    }

    public void OnPressVipWelfare()
    {
        UIHandler.Instance.ShowControl("JudgeGiftControl");
    }
}
