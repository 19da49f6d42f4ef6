/*
 * Drives one match replay scene. OnEnable builds a fresh NMatch and places the playing field,
 * begin reveals the match UI and starts the skip-button countdown, and Update advances the match
 * by scaled frame time while handling debug keys. Buttons and guide hooks change speed, skip or UI
 * visibility under flags that Update also reads. Ending goes through set_game_over; after a one
 * second delay Update calls release_res and back_to_result. back_to_lobby later destroys the scene
 * object and routes to a page chosen by the replay type held in GameCore.GameInfo.
 */
using System;
using System.Linq;
using NetworkFrame;
using meltania;
using ResourceLoad;
using UnityEngine;
using UIManager;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MatchMain : MonoBehaviour
{
    /// <summary>
    /// Prefab path loaded when no field prefab is set in GameCore.GameInfo, or when the set one
    /// fails to instantiate.
    /// </summary>
    private const string m_default_plant_res = "Prefabs/Prefab/PlantRes1";

	/// <summary>
	/// Cached scene instance, filled lazily by get_single.
	/// </summary>
	private static MatchMain instance = null;

	/// <summary>
	/// Seconds the skip button stays locked for players below VIP level 1; Update counts it down at
	/// m_skip_speed.
	/// </summary>
	private const float mc_skip_time = 0.1f;
	/// <summary>
	/// Full-screen skill overlay, created on first use by show_full_fx and released in release_res.
	/// </summary>
	private FullSkiller m_full_skiller;
	/// <summary>
	/// Set once the skip countdown ends, or at once for VIP players; hide_b needs both this and
	/// m_ui_can_switch_forhelp to be true before toggling the UI.
	/// </summary>
	private bool m_ui_can_switch = false;
	private bool m_ui_can_switch_forhelp = true;
	/// <summary>
	/// Toggled by the H key; help_show draws the key guide while it is true.
	/// </summary>
	private bool m_help_show = false;
	private bool m_show_ui = true;
    public GameObject RecordingObject;
    public GameObject button_record;

	public GameObject button_go;
	public GameObject speed_go;
    public GameObject global_fx_root;
    public GameObject gloabl_field_root;

    public GameObject pdark_pref;
    public GameObject rdark_pref;

	public float g_x1;
	public float g_y1;
	public float g_x2;
	public float g_y2;
	public float g_x3;
	public float g_y3;
	public float g_x4;
	public float g_y4;

	/// <summary>
	/// Remaining skip lock time; -1 means no countdown is running.
	/// </summary>
	private float m_skip_tick = -1;
	/// <summary>
	/// Rate of the skip countdown: 1.5 in fast mode, so the lock ends sooner, otherwise 1.
	/// </summary>
	private float m_skip_speed = 1f;

	/// <summary>
	/// Multiplier applied to frame time before it reaches m_match.update; begin sets 1.1 and
	/// speed_b toggles it between 1.1 and 2.1.
	/// </summary>
	public float m_game_speed = 1f;


    public Transform[] avatar_plane_coll;
    public Transform[] filed_trans_coll;

    private NMatch m_match;


    public GameObject left_bas_root;
    public GameObject right_bas_root;

    public GameObject match_board_root;
    public GameObject match_mini_root;

    public GameObject left_player_ui_root;
    public GameObject right_player_ui_root;

    public GameObject match_ui_root;

    public GameObject match_talent_unit_pref;

    public GameObject field_root;

    public GameObject lplayer_board_pref;
    public GameObject rplayer_board_pref;

    /// <summary>
    /// Once true, Update stops advancing the match and runs the game over countdown instead.
    /// </summary>
    private bool m_game_over = false;

    /// <summary>
    /// Countdown to teardown after set_game_over; -1 means idle.
    /// </summary>
    private float m_game_over_tick = -1f;
    private const float mc_game_over_time = 1f;

    public GameObject Rater;
    public GameObject BasNumer;
    public GameObject LandTiper;
    public GameObject EnvRoot;
    public UITexture logo_tex;
    public GameObject[] match_altas_list;

    /// <summary>
    /// Finds the MatchMain in the scene on the first call and caches it. Returns null, with a log
    /// message, when none is active, so callers such as MatchTalenter depend on the scene holding
    /// one.
    /// </summary>
    public static MatchMain get_single()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(MatchMain)) as MatchMain;
			if (!instance)
				Debug.Log("There needs to be one active test script on a MatchMain in your scene.");
		}
		return instance;
	}

	private void Awake()
	{
        
	}

    /// <summary>
    /// Callback named by the iTween ValueTo in OnEnable; sets the recording indicator's alpha on
    /// each tween step.
    /// </summary>
    void updateAlpha(float newAlpha)
    {
        RecordingObject.GetComponent<UISprite>().alpha = newAlpha;
    }
	
	/// <summary>
	/// Fast speed toggle state flipped by speed_b; false means normal speed.
	/// </summary>
	private bool m_speed;

	/// <summary>
	/// Resets per-match state each time the component is enabled. It hides the recording controls,
	/// records whether a Kamcord recording is running, locks the skip button and creates a new
	/// NMatch, so any earlier match this object held is dropped.
	/// </summary>
	private void OnEnable()
	{

        button_record.SetActive(false);
        RecordingObject.SetActive(false);
        if(RecordingObject.activeSelf)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.7f, "easetype", "linear", "looptype", iTween.LoopType.pingPong, "onupdate", "updateAlpha"));
        }
        
         if(Kamcord.IsRecording()){
             KamcordController.Instance.IsMatchRecorded = true;
         }
         else{
             KamcordController.Instance.IsMatchRecorded = false;

         }

		button_go.GetComponent<UIButtonSwitch>().set_active(false);

        // Seeding with 0 makes the Random.value draws used here, such as those in get_point, begin
        // from the same sequence every time the scene is enabled.
        UnityEngine.Random.seed = 0;

        m_game_over = false;

        m_ui_can_switch = false ;
        m_ui_can_switch_forhelp = true;

        m_match = new NMatch();


        // Falls back to the default prefab when no field prefab was chosen; a second attempt with
        // the default follows if instantiation returns null.
        if(GameCore.GameInfo.m_current_plant == null)
        {
            GameCore.GameInfo.m_current_plant = Resources.Load(m_default_plant_res, typeof(GameObject)) as GameObject;
        }

        var go = Instantiate(GameCore.GameInfo.m_current_plant) as GameObject;

        if (go == null)
        {
            GameCore.GameInfo.m_current_plant = Resources.Load(m_default_plant_res, typeof(GameObject)) as GameObject;
            go = Instantiate(GameCore.GameInfo.m_current_plant) as GameObject;
        }

        if (go == null)
        {
            MainMgr.Instance.Relogin();
        }

        // The field goes under the first field transform with unit scale and zero offset, so it
        // lines up with that anchor.
        go.transform.parent = filed_trans_coll[0].transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        // Loads the logo for the second team entry of the replay; the texture arrives later
        // through logo_load_del.
        TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mReplayInfo.teams[1].i.ToString(), logo_load_del);

        if (GameCore.GameInfo.fast_mode)
        {
            m_skip_speed = 1.5f;
        }
        else
        {
            m_skip_speed = 1f;
        }

	}

    private void logo_load_del(Texture2D _tex)
    {
        logo_tex.mainTexture = _tex;
    }

    /// <summary>
    /// Shows the match UI and hides the main background. VIP players get an enabled skip button
    /// right away, while others start the mc_skip_time countdown that Update finishes. A running
    /// recording replaces the button label, and speed starts at 1.1 with the normal speed label.
    /// </summary>
    public void begin()
    {
         UIManager.UIHandler.Instance.MainBG.enabled = false;
         gloabl_field_root.SetActive(true);
        match_ui_root.SetActive(true);
		if (GameCore.GameInfo.Bank.vip >= 1)
		{
			m_skip_tick = -1f;
            button_go.transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(114);
			button_go.GetComponent<UIButtonSwitch>().set_active(true);
			m_ui_can_switch = true;
		}
		else
		{

			m_skip_tick = mc_skip_time;
		}

		if(Kamcord.IsRecording())
		{
            button_go.transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(9010003);

		}
		m_ui_can_switch_forhelp = true;

        set_game_speed(1.1f);

        speed_label.text = NLocalizer.get_single().get_info(53047);
        
	}

    public UILabel speed_label = null; 
    public UILabel skip_label  = null;

    /// <summary>
    /// Each frame this handles the debug keys and counts down the skip lock. It then either
    /// advances the match or, after set_game_over, counts down to teardown.
    /// </summary>
    void Update()
    {
	    if (Input.GetKeyDown(KeyCode.H))
        {
            m_help_show = !m_help_show;
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            m_match.switch_camera_mode();
        }

        // Holding plus or minus changes speed by 0.4 per second; for example, holding plus for 2.5
        // seconds raises 1.1 to 2.1.
        if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.Equals))
        {
            m_game_speed += Time.deltaTime * 0.4f;
        }

        if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus))
        {
            m_game_speed -= Time.deltaTime * 0.4f;
        }

        // GetKey fires on every frame the arrow is held, so step mode switching and single steps
        // repeat while the key stays down.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            m_match.switch_step_mode();
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            m_match.step();
        }

		// The countdown runs at m_skip_speed, so 0.1 seconds at speed 1.5 ends after about 0.067
		// seconds of frame time. While it runs, the label shows the whole seconds left, truncated.
		if(m_skip_tick > 0f)
		{
			m_skip_tick -= Time.deltaTime * m_skip_speed;
			if(m_skip_tick <= 0f)
			{
				m_skip_tick = -1f;
                if (!Kamcord.IsRecording())
                {
                    button_go.transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(114);
                }
                // The skip button stays disabled while a guide limit is set, though
                // m_ui_can_switch is still turned on.
                if (!guide_skip_limit)
                {
                    button_go.GetComponent<UIButtonSwitch>().set_active(true);
                }
				m_ui_can_switch = true;
			}
			else
			{
                if (!Kamcord.IsRecording())
                {
                    button_go.transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(114) + " " + ((int)m_skip_tick).ToString();
                }
			}
		}

        // The game over countdown uses unscaled frame time rather than m_game_speed, so teardown
        // comes about one second after set_game_over at any match speed.
        if (m_game_over)
        {
            if (m_game_over_tick > 0f)
            {
                m_game_over_tick -= Time.deltaTime;
                if (m_game_over_tick <= 0f)
                {
                    // Removes a running iTween on this object, such as the alpha pulse, before the
                    // scene is torn down.
                    if (this.gameObject.GetComponent<iTween>() != null)
                    {
                        Destroy(this.gameObject.GetComponent<iTween>());
                    }

                    m_game_over_tick = -1;
                    release_res();

                    // Order matters: release_res frees match resources before the result page is
                    // shown, and recording stops one second later.
                    back_to_result();
                    KamcordController.Instance.stopRecordingWithDelay(1f);
                }
            }
        }
        else
        {
           // Match time is frame time times m_game_speed; at 60 frames per second and speed 2.1,
           // each step is about 0.035 seconds.
           m_match.update(Time.deltaTime * m_game_speed);
        }

    }

    /// <summary>
    /// Shows or hides the match UI. It does nothing while the camera is in its scale guide.
    /// Otherwise it plays a fade sound, tells the match, and over 0.6 seconds slides the skip
    /// button, the speed control and, if active, the record button to on-screen or off-screen local
    /// positions.
    /// </summary>
    public void set_ui_show(bool _show)
    {
        if (m_match != null && m_match.get_camera().is_in_scale_guide())
        {
            return;
        }
        m_show_ui = _show;

        SoundMgr.get_single().play_se(SeType.UI_FADE);

        m_match.hide_ui(m_show_ui);

        if (m_show_ui)
        {

            iTween.MoveTo(button_go, iTween.Hash("position", new Vector3(82, 32, 0), "time", 0.6f, "islocal", true, "ignoretimescale", false));
            iTween.MoveTo(speed_label.transform.parent.gameObject, iTween.Hash("position", new Vector3(240, 32, 0), "time", 0.6f, "islocal", true, "ignoretimescale", false));

            if(button_record.activeSelf)
            {
                iTween.MoveTo(button_record, iTween.Hash("position", new Vector3(-100, 32, 0), "time", 0.6f, "islocal", true, "ignoretimescale", false));
            }
        }
        else
        {
            iTween.MoveTo(button_go, iTween.Hash("position", new Vector3(-164, 32, 0), "time", 0.6f, "islocal", true));
            iTween.MoveTo(speed_label.transform.parent.gameObject, iTween.Hash("position", new Vector3(-82, 32, 0), "time", 0.6f, "islocal", true, "ignoretimescale", false));
            if(button_record.activeSelf)
            {
                iTween.MoveTo(button_record, iTween.Hash("position", new Vector3(100, 32, 0), "time", 0.6f, "islocal", true, "ignoretimescale", false));

            }
        }

    }

    /// <summary>
    /// Tap handler that toggles UI visibility only after the skip lock ends, while help allows
    /// switching, once the match has begun, and with exactly one touch.
    /// </summary>
    private void hide_b()
    {
        if(m_ui_can_switch && m_ui_can_switch_forhelp && m_match.is_begin() && InputWrapper.touchCount == 1)
        {
            set_ui_show(!m_show_ui);
        }
    }


	/// <summary>
	/// Lets other code block or allow UI toggling through hide_b.
	/// </summary>
	public void set_hide_switch(bool _s)
	{
		m_ui_can_switch_forhelp = _s;
	}

    /// <summary>
    /// The match draws through immediate mode GUI, so render is called on each GUI event, followed
    /// by the optional help box.
    /// </summary>
    void OnGUI()
    {
        m_match.render();

        help_show();
    }

    private void help_show ()
    {
        if (m_help_show)
        {
            GUI.Box(new Rect(Screen.width / 2f - 300, Screen.height / 2f - 250, 600, 450), "Help");

            GUI.contentColor = Color.green;

            GUI.Label(new Rect(Screen.width / 2f - 300, Screen.height / 2f - 230, 1000, 20), "[Space] pause/replay game  [+] speed up [-] speed down");

            GUI.Label(new Rect(Screen.width / 2f - 300, Screen.height / 2f - 210, 1000, 20), "[Left] step mode  [Right] step");

            GUI.Label(new Rect(Screen.width / 2f - 300, Screen.height / 2f - 190, 1000, 20), "[Up] zoom in [Down] zoom out");

            GUI.Label(new Rect(Screen.width / 2f - 300, Screen.height / 2f - 170, 1000, 20), "[M] free/normal camera mode  [W][A][S][D] move camera");

            GUI.contentColor = Color.white;
        }
    }
	
	public NMatch get_match()
	{
		return m_match;
	}


    public void record_game()
    {
        KamcordController.Instance.StartRecording();
    }

	/// <summary>
	/// Skip button handler: does nothing under a guide limit or when the match is already over, and
	/// otherwise ends the match through set_game_over.
	/// </summary>
	public void skip_game_b()
	{
        if (guide_skip_limit) return;
		if(m_game_over)
		{
			return;
		}
        
		set_game_over();
	}

	/// <summary>
	/// Toggles between 2.1 and 1.1 speed and updates the label; only the switch to fast sends the
	/// MATCH_SPEED event. Does nothing under a guide speed limit.
	/// </summary>
	public void speed_b()
	{
        if (guide_speed_limit) return;
        m_speed = !m_speed;

        if (m_speed)
        {
            speed_label.text = NLocalizer.get_single().get_info(53048);
            m_game_speed = 2.1f;
            ClientEventSys.get_single().send_event(ClientEventType.MATCH_SPEED);
        }
        else
        {
            speed_label.text = NLocalizer.get_single().get_info(53047);
            m_game_speed = 1.1f;
            
        }
	}

	public void set_game_speed(float _s)
	{
		m_game_speed = _s;
	}

	public void set_game_pause()
	{
		m_match.pause(true);
	}

	
	/// <summary>
	/// Starts the one second game over countdown that Update runs. It also stops current sounds and
	/// plays the GAME_BEE sound, sends MATCH_OVER and ends any playing full-screen skill effect.
	/// </summary>
	public void set_game_over()
	{
		m_game_over = true;
		m_game_over_tick  = mc_game_over_time;
        SoundMgr.get_single().stop_se();
        SoundMgr.get_single().play_se(SeType.GAME_BEE);
        ClientEventSys.get_single().send_event(ClientEventType.MATCH_OVER);

        if (m_full_skiller != null)
        {
            m_full_skiller.over();
        }
	}

    /// <summary>
    /// Plays a cheer on each point. Outside fast mode, a true team adds a 30% chance of the DEFNECE
    /// sound and a 20% chance of GIRL_CHEER, each drawn on its own, and false adds a 30% chance of
    /// ATTACK. It then clears the match buffer with false.
    /// </summary>
    public void get_point(bool _team)
    {

        SoundMgr.get_single().play_se(SeType.P_CHEER);

        if(!GameCore.GameInfo.fast_mode)
        {
            if (_team)
            {
                if (Random.value < 0.3f)
                {
                    SoundMgr.get_single().play_se(SeType.DEFNECE, 2f);
                }

                if (Random.value < 0.2f)
                {
                    SoundMgr.get_single().play_se(SeType.GIRL_CHEER, 2f);
                }
            }
            else
            {
                if (Random.value < 0.3f)
                {
                    SoundMgr.get_single().play_se(SeType.ATTACK, 2f);
                }
            }
        }
        
        m_match.clear_buffer(false);
    }

	/// <summary>
	/// Static, so it needs no instance. Turns the main background back on and picks the result page
	/// from the replay type. League types choose by whether Bank.LeagueType is -1, and unlisted
	/// types fall back to the simple result page.
	/// </summary>
	public static void back_to_result()
	{

        UIManager.UIHandler.Instance.MainBG.enabled = true;
        switch(GameCore.GameInfo.mReplayType)
        {
            case GameCore.REPLAY_TYPE.PVE:
            case GameCore.REPLAY_TYPE.BOSS:
                UIHandler.Instance.ShowPage("MatchLeagueResultPage");
                break;
            case GameCore.REPLAY_TYPE.PATA:
            case GameCore.REPLAY_TYPE.UNION_TOUR:
                UIHandler.Instance.ShowPage("MatchPataResultPage");
                break;
            case GameCore.REPLAY_TYPE.LADDER:
                UIHandler.Instance.ShowPage("MatchLadderResultPage");
                break;
            case GameCore.REPLAY_TYPE.GOLDCUP:
                UIHandler.Instance.ShowPage("MatchCupResultPage");
                break;
            case GameCore.REPLAY_TYPE.EastWest:
                UIHandler.Instance.ShowPage("EastWestResultPage");
                break;
            case GameCore.REPLAY_TYPE.LEAGUE:
            case GameCore.REPLAY_TYPE.LEAGUE_REPLAY:
                if (GameCore.GameInfo.Bank.LeagueType != -1)
                {
                    UIHandler.Instance.ShowPage("MatchNewLeagueResultPage");
                }
                else
                {
                    UIHandler.Instance.ShowPage("MatchSimpleResultPage");
                }
                break;
                case GameCore.REPLAY_TYPE.SUPER_STAR:
                UIHandler.Instance.ShowPage("MatchSuperStarResultPage");
                break;
            default:
                UIHandler.Instance.ShowPage("MatchSimpleResultPage");
                break;
        }
	}
	
	private void OnDestroy()
	{
	    
	}

    /// <summary>
    /// Frees match resources: releases the match, destroys the field and UI roots, and drops
    /// inspector references. It clears the chosen field prefab, so the next OnEnable uses the
    /// default unless one is set again, and releases the skill overlay and atlas animations. Fast
    /// mode also unloads unused assets and forces a garbage collection.
    /// </summary>
    public void release_res()
    {
        m_match.release();
        Object.Destroy(field_root);

        Object.Destroy(match_ui_root);

        Rater = null;
        BasNumer = null;
        LandTiper = null;
        logo_tex = null;
        match_altas_list = null;
        lplayer_board_pref = null;
        rplayer_board_pref = null;
        rdark_pref = null;
        pdark_pref = null;

        if(GameCore.GameInfo.m_current_plant != null)
        {
            GameCore.GameInfo.m_current_plant = null;
        }

        if (m_full_skiller != null)
        {
            m_full_skiller.release();
            m_full_skiller = null;
        }

        AtlasBank.get_single().release_all_ani();

        if(GameCore.GameInfo.fast_mode)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Leaves the match: destroys the ready and over pages and this scene object, clears the replay
    /// info, shows the menu bar and opens the page for the replay type. Object.Destroy takes effect
    /// at the end of the frame, so the rest of the method still runs.
    /// </summary>
    public void back_to_lobby()
    {
        UIManager.UIHandler.Instance.DestroyPage("MatchReadyPage");
        UIManager.UIHandler.Instance.DestroyPage("MatchOverPage");
        // Kept locally so PVE and GOLDCUP can restore it when a card selection page still has
        // items to show.
        MsgReplay mReplayInfo = GameCore.GameInfo.mReplayInfo;
        GameCore.GameInfo.mReplayInfo = null;
        UnityEngine.Object.Destroy(MatchMain.get_single().gameObject);
        ClientEventSys.get_single().send_event(ClientEventType.LEAVE_RESULT);
        UIManager.UIHandler.Instance.ShowControl("MenuBarControl");
        switch(GameCore.GameInfo.mReplayType)
        {
            case GameCore.REPLAY_TYPE.PVE:
                if(GameCore.GameInfo.chapterSelectItems.Count > 0)
                {
                    GameCore.GameInfo.mReplayInfo = mReplayInfo;
                    // The replay info stays set while the card page is shown; it is cleared in the
                    // page's completion callback before the chapter page opens.
                    UIManager.UIHandler.Instance.ShowPage("ChapterSelectCardPage", page =>
                    {
                        ChapterSelectCardPageController controller =
                            page.GetComponent<ChapterSelectCardPageController>();
                        controller.Show(delegate(object sender, EventArgs e)
                        {
                            GameCore.GameInfo.mReplayInfo = null;
                            UIManager.UIHandler.Instance.ShowPage("LegendChapterPage");
                        });
                    });
                }
                else
                {
                    GameCore.GameInfo.mReplayInfo = null;
                    UIManager.UIHandler.Instance.ShowPage("LegendChapterPage");
                }
                break;
            case GameCore.REPLAY_TYPE.FRIEND:
                UIManager.UIHandler.Instance.ShowPage("FriendPage");
                break;
            case GameCore.REPLAY_TYPE.UNION:
                UIManager.UIHandler.Instance.ShowPage("UnionMemberPage",false);
                break;
            case GameCore.REPLAY_TYPE.EVENT:
                UIManager.UIHandler.Instance.ShowPage("EventPage");
                break;
            case GameCore.REPLAY_TYPE.LADDER:
                UIManager.UIHandler.Instance.ShowPage("LadderPage");
                break;
            case GameCore.REPLAY_TYPE.LEAGUE:
                if (GameCore.GameInfo.Bank.LeagueType != -1)
                {
                    UIManager.UIHandler.Instance.ShowPage("LeagueMatchPage");
                }
                else
                {
                    UIManager.UIHandler.Instance.ShowPage("LeaguePage");
                }
                break;
            case GameCore.REPLAY_TYPE.LEAGUE_REPLAY:
                UIManager.UIHandler.Instance.ShowPage("LeaguePage_New", page =>
                {
                    LeagueNewPageController controller =
                        page.GetComponent<LeagueNewPageController>();
                    controller.set_from_match();
                });
                break;
            case GameCore.REPLAY_TYPE.BET:
                UIManager.UIHandler.Instance.ShowPage("MatchGuessPage");
                break;
            case GameCore.REPLAY_TYPE.PATA:
                UIManager.UIHandler.Instance.ShowPage("PataPage");
                break;
            case GameCore.REPLAY_TYPE.BOSS:
                ActiveTaskPageController.curType = 18;
                UIManager.UIHandler.Instance.ShowPage("ActiveTaskPage");
                break;
            case GameCore.REPLAY_TYPE.GOLDCUP:
                if(GameCore.GameInfo.selectCards.Count > 0)
                {
                    GameCore.GameInfo.mReplayInfo = mReplayInfo;
                    UIManager.UIHandler.Instance.ShowPage("SelectCardPage", page =>
                    {
                        SelectCardPageController controller =
                            page.GetComponent<SelectCardPageController>();
                        controller.Show(delegate(object sender, EventArgs e)
                        {
                            UIManager.UIHandler.Instance.ShowPage("GoldCupPage");
                            GameCore.GameInfo.mReplayInfo = null;
                        });
                    });
                }
                else
                {
                    UIManager.UIHandler.Instance.ShowPage("GoldCupPage");
                }
                break;
            case GameCore.REPLAY_TYPE.EastWest:
                UIManager.UIHandler.Instance.ShowPage("EastWestFightPage");
                break;
            case GameCore.REPLAY_TYPE.WORLD_LEAGUE:
                WorldLeagueController.Instance.ReturnFormReplay();
                break;
            case GameCore.REPLAY_TYPE.UNION_TOUR:
                UnionTourController.Instance.RequestPveInfo(PvePageType.Stage);
                break;
            case GameCore.REPLAY_TYPE.UNION_PVP:
			UIManager.UIHandler.Instance.ShowPage("UnionPvpSubPage");
                break;
            case GameCore.REPLAY_TYPE.SUPER_STAR:
                // Goes to the main super star page once today's play count reaches the daily
                // limit, and otherwise back to the lineup page.
                if(Single<SuperStarData>.Instance.SuperStarInfo.c >= GameCore.NewStaticData.Instance.superStarConfig.daily_play)
                {
                    UIManager.UIHandler.Instance.ShowPage("SuperStarPage");
                }
                else
                {
                    UIManager.UIHandler.Instance.ShowPage("SuperStarLineupPage");
                }
                break;
        }


    }

    /// <summary>
    /// Shows a full-screen skill effect; nothing happens in fast mode. The overlay prefab is loaded
    /// and placed under the match UI root only on first use, then reused by later calls.
    /// </summary>
    public void show_full_fx(string _name, int _eid, int _cid, int _logo, int _x, int _s, int _l)
    {
        if(GameCore.GameInfo.fast_mode)
        {
            return;
        }
        if (m_full_skiller == null)
        {
            GameObject pref = Resources.Load("Prefabs/Others/SkillBoarder") as GameObject;
            GameObject go = UnityEngine.Object.Instantiate(pref) as GameObject;
            go.transform.parent = match_ui_root.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            m_full_skiller = go.GetComponent<FullSkiller>();
        }

        m_full_skiller.play(_name, _eid, _cid, _logo, _x, _s, _l);
    }

    /// <summary>
    /// While true, skip_game_b does nothing and the skip countdown leaves the button disabled.
    /// </summary>
    private bool guide_skip_limit = false;

    /// <summary>
    /// Sets the guide skip lock; the button is disabled while locked and enabled when cleared.
    /// </summary>
    public void set_guide_skip_limit(bool _b)
    {
        guide_skip_limit = _b;
        button_go.GetComponent<UIButtonSwitch>().set_active(!_b);
    }

    /// <summary>
    /// While true, speed_b does nothing.
    /// </summary>
    private bool guide_speed_limit = false;

    public void set_guide_speed_limit(bool _b)
    {
        guide_speed_limit = _b;
        speed_go.GetComponent<UIButtonSwitch>().set_active(!_b);
    }
}
