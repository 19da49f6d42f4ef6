/*
 * Runs the end-of-match result screen for a replayed east/west match. Each time the page is
 * enabled, it fills the red and blue panels with names, scores and win markers, plus percentage
 * bonus and penalty badges. It then picks the win or lose banner and sound and lays out the reward
 * icons. Awake caches every widget once by its hierarchy path, and begin_logic, Update and the
 * press handlers reuse those references, so the child names must match the prefab. Update ticks
 * the two info panels and the exp and reward animators that begin_logic started. The button
 * handlers leave the page by destroying the match object and showing another page.
 */
using UnityEngine;

using System.Collections.Generic;
using meltania;

public class EastWestResultPageController : Page
{
    #region val
    const float mc_speed = 120;
    const float mc_time = 2;
    /// <summary>
    /// Set from outside the class. begin_logic turns the detail object on for both outcomes and the
    /// analysis object on only after a loss.
    /// </summary>
    public GameObject detal_go;
    public GameObject analy_go;

    GameObject m_root;

    GameObject m_win_root;
    GameObject m_lose_root;

    GuiMatchInfo m_red_info;
    GameObject m_red_win;

    /// <summary>
    /// Each add or dec group has a badge, a background and two labels. The first label holds a
    /// count in config units. The second holds the percentage, which stays hidden until PressIcon
    /// shows it.
    /// </summary>
    GameObject m_red_add;
    GameObject m_red_addBg;
    UILabel m_red_add_count;
    UILabel m_red_add_count1;
    GameObject m_red_dec;
    GameObject m_red_decBg;
    UILabel m_red_dec_count;
    UILabel m_red_dec_count1;

    GuiMatchInfo m_blue_info;
    GameObject m_blue_win;

    GameObject m_blue_add;
    GameObject m_blue_addBg;
    UILabel m_blue_add_count;
    UILabel m_blue_add_count1;
    GameObject m_blue_dec;
    GameObject m_blue_decBg;
    UILabel m_blue_dec_count;
    UILabel m_blue_dec_count1;

    /// <summary>
    /// Filled in Awake with the five slots Award1 to Award5. begin_logic fills equipment rewards
    /// first and attribute rewards after them.
    /// </summary>
    List<GuiPropShower> m_prop_list = new List<GuiPropShower>();


    /// <summary>
    /// Within this class it is only read, when OnNewPoint passes it to
    /// PlayerRecordPageController.Init.
    /// </summary>
    int recordPlayerId;

    MatchResultExper m_exper;
    MatchResultInfoer m_infoer;
    #endregion
    #region base

    /// <summary>
    /// Runs once, before OnEnable, so every cached reference exists by the time begin_logic reads
    /// it. A renamed child makes FindChild return null and the following member access throw.
    /// </summary>
    void Awake()
    {
        m_red_info= new GuiMatchInfo(this.transform.FindChild("Panel2").FindChild("RedInfo").gameObject);
        m_blue_info = new GuiMatchInfo(this.transform.FindChild("Panel2").FindChild("BlueInfo").gameObject);

        m_win_root = this.transform.FindChild("Panel3").FindChild("WinRoot").gameObject;
        m_lose_root = this.transform.FindChild("Panel3").FindChild("LoseRoot").gameObject;

        m_red_add = this.transform.FindChild("Panel2").FindChild("RedInfo").FindChild("Add").gameObject;
        m_red_addBg = m_red_add.transform.FindChild("CountBg").gameObject;
        m_red_add_count = m_red_add.transform.FindChild("AddCount").GetComponent<UILabel>();
        m_red_add_count1 = m_red_add.transform.FindChild("AddCount1").GetComponent<UILabel>();
        m_red_dec = this.transform.FindChild("Panel2").FindChild("RedInfo").FindChild("Dec").gameObject;
        m_red_decBg = m_red_dec.transform.FindChild("CountBg").gameObject;
        m_red_dec_count = m_red_dec.transform.FindChild("DecCount").GetComponent<UILabel>();
        m_red_dec_count1 = m_red_dec.transform.FindChild("DecCount1").GetComponent<UILabel>();

        m_blue_add = this.transform.FindChild("Panel2").FindChild("BlueInfo").FindChild("Add").gameObject;
        m_blue_addBg = m_blue_add.transform.FindChild("CountBg").gameObject;
        m_blue_add_count = m_blue_add.transform.FindChild("AddCount").GetComponent<UILabel>();
        m_blue_add_count1 = m_blue_add.transform.FindChild("AddCount1").GetComponent<UILabel>();
        m_blue_dec = this.transform.FindChild("Panel2").FindChild("BlueInfo").FindChild("Dec").gameObject;
        m_blue_decBg = m_blue_dec.transform.FindChild("CountBg").gameObject;
        m_blue_dec_count = m_blue_dec.transform.FindChild("DecCount").GetComponent<UILabel>();
        m_blue_dec_count1 = m_blue_dec.transform.FindChild("DecCount1").GetComponent<UILabel>();

        // The slot count here caps how many reward icons begin_logic can place.
        for (int i = 0; i < 5; i++)
        {
            m_prop_list.Add(this.transform.FindChild("Panel2").FindChild("AwardRoot").FindChild("Award" + (i + 1).ToString()).GetComponent<GuiPropShower>());
        }

        m_exper = new MatchResultExper(this.transform.FindChild("Panel2").FindChild("TeamInfo").FindChild("Exp").GetComponent<UISprite>(), this.transform.FindChild("Panel2").FindChild("TeamInfo").FindChild("Lv").GetComponent<UILabel>());
        m_infoer = new MatchResultInfoer(this.transform.FindChild("Panel2").FindChild("AwardRoot").gameObject, false, false);

        m_red_win = this.transform.FindChild("Panel2").FindChild("RedInfo").FindChild("Win").gameObject;
        m_blue_win = this.transform.FindChild("Panel2").FindChild("BlueInfo").FindChild("Win").gameObject;
    }
    /// <summary>
    /// Called from OnEnable, so the screen is rebuilt from GameCore.GameInfo on every activation
    /// rather than once.
    /// </summary>
    void begin_logic()
    {
        MatchInitInfo mmi = MatchMain.get_single().get_match().get_match_info();

        // red_info
        bool selfIsBSide = mmi.red_team.get_name() == GameCore.GameInfo.mPlayerName; 
        bool viewerIsLsSide = GameCore.GameInfo.mReplaySelftSideId == 1;

        // True when both flags agree. For example, the player owns the red team and the side id is
        // 1, or the player does not own red and the id is not 1. The red panel then shows the east
        // values and the blue panel the west values; otherwise they swap.
        bool isSelfTurn = (selfIsBSide && viewerIsLsSide) || (!selfIsBSide && !viewerIsLsSide);

        m_red_info.set_info(MatchMain.get_single().get_match().get_match_info().red_team.get_name(), mmi.red_score.ToString(), mmi.red_score > mmi.blue_score);
        m_red_info.fade(NFadeDir.LEFT, 0.3f, 0.5f);
        // The red marker follows the match info win flag directly, and the blue marker at the
        // matching step uses its negation.
        m_red_win.gameObject.SetActive(MatchMain.get_single().get_match().get_match_info().win);
        
        double tempCount = isSelfTurn ? GameCore.GameInfo.mReplayEastAddCount : GameCore.GameInfo.mReplayWestAddCount;
        // Turns a fraction into a whole percent. Adding 0.5 before the int cast rounds positive
        // values: 0.156 gives 15.6 + 0.5 = 16.1, which becomes 16.
        int d_count = (int)(tempCount * 100 + 0.5f);

        m_red_add.SetActive(d_count > 0);
        // Integer division by the config unit. With a unit of 5, 16% shows as a count of 3.
        m_red_add_count.text = (d_count / GameCore.NewStaticData.Instance.DksSystemConfig.am_bonus_per_buy).ToString();
        // The percentage text goes through the localizer element bound to the label's ID, for
        // example "+16%".
        NLocalizeElement ele = NLocalizer.get_single().get_element(m_red_add_count1.ID);
        ele.SetText(m_red_add_count1, "+" + d_count + "%");
        // Both the detail label and its background start hidden; PressIcon and ReleaseIcon toggle
        // them.
        m_red_add_count1.gameObject.SetActive(false);
        m_red_addBg.SetActive(false);

        tempCount = isSelfTurn ? GameCore.GameInfo.mReplayEastDecCount : GameCore.GameInfo.mReplayWestDecCount;
        // Decrease values are negative, so subtracting 0.5 before the cast, which truncates toward
        // zero, rounds to the nearest. For example, -0.126 gives -12.6 - 0.5 = -13.1, which
        // becomes -13.
        d_count = (int)(tempCount * 100 - 0.5f);

        m_red_dec.SetActive(d_count < 0);
        // Negated so the shown count is positive, then divided by the decrease unit from config.
        m_red_dec_count.text = (-d_count / GameCore.NewStaticData.Instance.DksSystemConfig.b2b_am_decrease).ToString();
        ele = NLocalizer.get_single().get_element(m_red_dec_count1.ID);
        // No sign is prepended because d_count already carries the minus, giving text such as
        // "-13%".
        ele.SetText(m_red_dec_count1, d_count.ToString() + "%");
        m_red_dec_count1.gameObject.SetActive(false);
        m_red_decBg.SetActive(false);


        // blue_info
        m_blue_info.set_info(MatchMain.get_single().get_match().get_match_info().blue_team.get_name(), mmi.blue_score.ToString(), mmi.blue_score > mmi.red_score);
        // Mirrors the red panel but fades in from the right.
        m_blue_info.fade(NFadeDir.RIGHT, 0.3f, 0.5f);
        m_blue_win.gameObject.SetActive(!MatchMain.get_single().get_match().get_match_info().win);

        // Blue takes the opposite side's values from red, so the two panels show different sides.
        tempCount = isSelfTurn ? GameCore.GameInfo.mReplayWestAddCount : GameCore.GameInfo.mReplayEastAddCount;
        d_count = (int)(tempCount * 100 + 0.5f);

        m_blue_add.SetActive(d_count > 0);
        m_blue_add_count.text = (d_count / GameCore.NewStaticData.Instance.DksSystemConfig.am_bonus_per_buy).ToString();
        ele = NLocalizer.get_single().get_element(m_blue_add_count1.ID);
        ele.SetText(m_blue_add_count1, "+" + d_count + "%");
        m_blue_add_count1.gameObject.SetActive(false);
        m_blue_addBg.SetActive(false);

        tempCount = isSelfTurn ? GameCore.GameInfo.mReplayWestDecCount : GameCore.GameInfo.mReplayEastDecCount;
        d_count = (int)(tempCount * 100 - 0.5f);

        m_blue_dec.SetActive(d_count < 0);
        m_blue_dec_count.text = (-d_count / GameCore.NewStaticData.Instance.DksSystemConfig.b2b_am_decrease).ToString();
        ele = NLocalizer.get_single().get_element(m_blue_dec_count1.ID);
        ele.SetText(m_blue_dec_count1, d_count.ToString() + "%");
        m_blue_dec_count1.gameObject.SetActive(false);
        m_blue_decBg.SetActive(false);



        // The player won when the match flag is set and the player owns red, or when it is clear
        // and they do not. A loss additionally shows the analysis button.
        if ((mmi.win && selfIsBSide) || (!mmi.win && !selfIsBSide))
        {
            SoundMgr.get_single().play_se(SeType.UI_WIN);

            m_win_root.SetActive(true);
            m_lose_root.SetActive(false);

            detal_go.SetActive(true);
            analy_go.SetActive(false);
            
        }
        else {
            SoundMgr.get_single().play_se(SeType.UI_LOSE);
            m_win_root.SetActive(false);
            m_lose_root.SetActive(true);

            detal_go.SetActive(true);
            analy_go.SetActive(true);
        }


        // Both animators start from the same reward info with a 0.5 delay, and Update drives them
        // afterwards.
        m_exper.begin(GameCore.GameInfo.mRewardInfo , 0.5f);
        m_infoer.begin(GameCore.GameInfo.mRewardInfo, 0.5f);


        // Hides every slot first, so icons left over from an earlier activation do not stay
        // visible.
        foreach (GuiPropShower G in m_prop_list)
        {
            G.set_render(false);
        }

        // index is shared by both loops, so attribute rewards take the slots after the equipment
        // rewards.
        int index = 0;
        if (GameCore.GameInfo.mRewardInfo.i2 != null)
        {
            foreach (NetworkFrame.Equip Q in GameCore.GameInfo.mRewardInfo.i2)
            {
                // An equipment slot uses the first element of data.i as its id, shows data.n as
                // the name and a count of 1, and passes data.q.
                m_prop_list[index].set_info(Q.data.i[0], Q.data.n, 1, Q.data.q);
                m_prop_list[index].set_render(true);
                index++;
            }
        }
        
		if (GameCore.GameInfo.mRewardInfo.i1 != null)
		{
			
			foreach (NetworkFrame.AttElement w in GameCore.GameInfo.mRewardInfo.i1)
			{
                // Attribute rewards with ids 30003 and 30002 get no icon, and neither do those
                // that UnionMgr reports should not be shown.
                if (w.i != 30003 && w.i != 30002 && Single<UnionMgr>.Instance.NeedShowIconInResult(w.i))
                {
                    m_prop_list[index].set_info(w.i, GameCore.NewStaticData.Instance.GetName(w.i), w.a);
                    m_prop_list[index].set_render(true);

                    index++;
                }
			}
			
		}
		

        GameObject new_point = this.transform.Find("Panel2/AwardRoot/NewPoint").gameObject;
        new_point.SetActive(false);


      
        // Paired with the LEAVE_RESULT event that OnNewPoint sends.
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_RESULT);
    }
    /// <summary>
    /// Switches the background and cross-fades the music before filling the widgets. The current
    /// track stops over 2 seconds and the lobby track starts over 1 second.
    /// </summary>
    void OnEnable()
    {

        UIManager.UIHandler.Instance.SwitchBG("Bg20", this.isAnim);

        SoundMgr.get_single().stop_bgm(2f);
        SoundMgr.get_single().play_bgm(BgmType.LOBBY, 1f);

        begin_logic();
    }
    public void leave()
    {

    }
    /// <summary>
    /// Per-frame forwarding. Without it, the fades and the exp and reward animations would freeze.
    /// </summary>
    public void Update()
    {
        m_red_info.update();
        m_blue_info.update();
        m_exper.update();
        m_infoer.update();

    }
    public void render()
    {

    }
    /// <summary>
    /// Empties the match return list, if one exists, before handing control to the lobby.
    /// </summary>
    void close_b()
    {
        if (GameCore.GameInfo.match_return_one != null)
        {
            GameCore.GameInfo.match_return_one.Clear();
        }
        MatchMain.get_single().back_to_lobby();
    }
    /// <summary>
    /// Destroys the match object and reopens MatchReadyPage, the same steps as replay_b.
    /// </summary>
    void highlight_b()
    {
        Destroy(MatchMain.get_single().gameObject);
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
    }

    void detail_b()
    {
        UIManager.UIHandler.Instance.ShowPage("MatchOverPage");
    }

    /// <summary>
    /// Opens the analysis as a control over this page, whereas detail_b opens MatchOverPage as a
    /// page.
    /// </summary>
    void analyse_b()
    {
        UIManager.UIHandler.Instance.ShowControl("MatchAnalysePage");
    }
   
    void replay_b()
    {
        Destroy(MatchMain.get_single().gameObject);
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
    }
    #endregion
    #region event
    /// <summary>
    /// Key 0 is red add, 1 is red dec and 2 is blue add; any other value is blue dec. ReleaseIcon
    /// uses the same mapping to hide them again.
    /// </summary>
    void PressIcon(int key)
    {
        switch (key)
        {
            case 0:
                m_red_add_count1.gameObject.SetActive(true);
                m_red_addBg.SetActive(true);
                break;
            case 1:
                m_red_dec_count1.gameObject.SetActive(true);
                m_red_decBg.SetActive(true);
                break;
            case 2:
                m_blue_add_count1.gameObject.SetActive(true);
                m_blue_addBg.SetActive(true);
                break;
            default:
                m_blue_dec_count1.gameObject.SetActive(true);
                m_blue_decBg.SetActive(true);
                break;
        }
    }

    void ReleaseIcon(int key)
    {
        switch (key)
        {
            case 0:
                m_red_add_count1.gameObject.SetActive(false);
                m_red_addBg.SetActive(false);
                break;
            case 1:
                m_red_dec_count1.gameObject.SetActive(false);
                m_red_decBg.SetActive(false);
                break;
            case 2:
                m_blue_add_count1.gameObject.SetActive(false);
                m_blue_addBg.SetActive(false);
                break;
            default:
                m_blue_dec_count1.gameObject.SetActive(false);
                m_blue_decBg.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Tears the result flow down in order. It destroys the ready and over pages, clears the stored
    /// replay, destroys the match, announces the leave and empties the return list. After a 0.5
    /// second wait it opens the player record page for recordPlayerId and then shows the menu bar.
    /// </summary>
    public void OnNewPoint()
    {
        
        UIManager.UIHandler.Instance.DestroyPage("MatchReadyPage");
        UIManager.UIHandler.Instance.DestroyPage("MatchOverPage");

        // pop replay
        NetworkFrame.MsgReplay mr = GameCore.GameInfo.mReplayInfo;
        GameCore.GameInfo.mReplayInfo = null;

        Destroy(MatchMain.get_single().gameObject);

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.LEAVE_RESULT);
        if (GameCore.GameInfo.match_return_one != null)
        {
            GameCore.GameInfo.match_return_one.Clear();
        }

        Single<GameCore.TimerMgr>.Instance.Wait(0.5f, delegate()
        {
            UIManager.UIHandler.Instance.ShowPage("PlayerRecordPage", delegate(GameObject page)
            {
                page.GetComponent<PlayerRecordPageController>().Init(recordPlayerId);
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl");
            });
        });
    }
    #endregion
}
