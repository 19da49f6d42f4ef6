/*
 * Drives the app from launch to the main page. Awake sets the quality tier, screen fit and
 * localization, and subscribes to the ad plugin's events. Update plays a splash fade on the main
 * background, then calls GameInit, which opens the login flow. After login_suc and a server
 * choice, static data loads and check_in sends a request; its success handler fills GameInfo and
 * moves m_state into the loading stages. Update then polls each loader until begin_game shows
 * MainPage and m_state becomes OVER. LogoutDranevan and Relogin reset the shared singletons so the
 * flow can run again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;


public class MainMgr : MonoBehaviour, ITapjoyEvent
{
    /// <summary>
    /// Stages of the startup flow kept in m_state. Update acts only on RES_LOADING,
    /// USER_DATA_LOADING and RES_DATA_LOADING; other values leave it waiting for a callback to move
    /// the flow on.
    /// </summary>
    public enum State
    {
        START = 0,
        M_LOGIN,
        OBB_LOADING,
        RES_LOADING,
        CHECK_IN,
        USER_DATA_LOADING,
        RES_DATA_LOADING,
        OVER,
    }
    /// <summary>
    /// Starts in M_LOGIN, where Update does nothing until login and check-in callbacks set a
    /// loading stage.
    /// </summary>
    private State m_state = State.M_LOGIN;

    /// <summary>
    /// Stages of the splash fade driven by Update. The first sequence runs from SPLASH_IDLE; the
    /// "_2" stages wait at SPLASH_FADE_DISPLAY_2 for OnTapToContinue instead of a timer.
    /// </summary>
    private enum SplashState
    {
        SPLASH_IDLE,
        SPLASH_FADE_IN,
        SPLASH_DISPLAY,
        SPLASH_FADE_OUT,
        SPLASH_FADE_IN_2,
        SPLASH_FADE_DISPLAY_2,
        SPLASH_FADE_OUT_2,
        SPLASH_FINISH,
    }
    /// <summary>
    /// Durations in seconds of the splash stages, compared with splashTimeElapsed, which Update
    /// resets to zero on every stage change.
    /// </summary>
    private const float splashFadeInTime = 1f;
    private const float splashDisplayTime = 1.5f;
    private const float splashFadeOutTime = 1.5f;
    private const float splashFadeInTime2 = 0.5f;
    private const float splashDisplayTime2 = 0f;
    private const float splashFadeOutTime2 = 0.5f;

    public GameCore.DevelopMode GameMode;
    public MBG_REGION Region;

    public bool LoadInEditor;
    public bool LoadInStreamingPath;

    public bool US_TEST_TAG;

    [System.NonSerialized]
    public int errCount = 0;
    public bool ShowDebugInfo = false;

    public TextAsset msg_list;

    /// <summary>
    /// Achievement ids queued by doAndroidAch and popped by getAchAnd after a short delay.
    /// </summary>
    Stack<string> googleId = new Stack<string>();

    /// <summary>
    /// Set together on the first Error or Exception logged in a RELEASE build. Once m_error_info is
    /// non-null, later errors only raise errCount.
    /// </summary>
    private string m_error_head_info = null;
    private string m_error_info = null;

    /// <summary>
    /// Check-in reply that InitData reads. It must be set before InitData runs.
    /// </summary>
    NetworkFrame.CheckInData m_check_in_data = null;
    private string m_wuid = null;
    private bool m_create_team;

    static MainMgr mInstance;

    NetworkFrame.LoginResultInfo m_login_result = null;

    BeginLoader m_loader = null;
    UserDataLoader m_DataLoader = null;

    GameLoaderControl loader;
    private bool isQuite;
    public UIManager.UIHandler.PAGE_SWITCH_STYLE syle;
    private SplashState splashState;
    private int splashIndex;
    private float splashTimeElapsed;
    public bool directPlayContent;
    public bool shouldTransition;
    public bool connectSuccess;
    public TapjoyEvent diectPlayEvent;

    private static string ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
    private static string ENABLE_LOGGING_ANDROID = "enable_logging";

    /// <summary>
    /// Finds the scene's MainMgr on first access and caches it. If none exists it logs a message
    /// and returns null.
    /// </summary>
    public static MainMgr Instance
    {
        get
        {
            if (!mInstance)
            {
                mInstance = FindObjectOfType(typeof(MainMgr)) as MainMgr;
                if (!mInstance)
                {
                    Debug.Log("There needs to be one active test script on a GameObject in your scene.");
                }
            }

            return mInstance;
        }
    }

    void CommonSet()
    {
        UIManager.UIHandler.Instance.SwitchStyle = UIManager.UIHandler.PAGE_SWITCH_STYLE.INIT_NOTANIM_WITH_BG_NOTANIM;
    }

    /// <summary>
    /// Clears Unity's asset bundle cache, then recursively deletes persistentDataPath/1. The loop
    /// runs once, with a = 1.
    /// </summary>
    public void ClearCache()
    {
        Caching.CleanCache();
        for (int a = 1; a <= 1; a++ )
        {
            string path = Application.persistentDataPath;
            path = path + "/" + a;
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }

        }
    }

    void ClearOldCache()
    {
        for (int a = 1; a < 1; a++)
        {
            string path = Application.persistentDataPath;
            path = path + "/" + a;
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }

    /// <summary>
    /// Picks a tier from device RAM in MB: below 1200 is tier 0, below 2200 is tier 1, anything
    /// else is tier 2. For example, 2048 MB gives tier 1, quality level 1 and LIFE_TIMES 3.
    /// </summary>
    void quality_set()
    {
        int mem_type = 0;

        if (SystemInfo.systemMemorySize < 1200)
        {
            mem_type = 0;
        }
        else if (SystemInfo.systemMemorySize < 2200)
        {
            mem_type = 1;
        }
        else
        {
            mem_type = 2;
        }

        // -1 means the player has never stored an effects choice. Only in that case does a tier
        // write its default, so a saved choice is kept.
        int fx_open = PlayerPrefs.GetInt("fx_open", -1);

        if (mem_type == 0)
        {
            QualitySettings.SetQualityLevel(0);

            GameCore.GameInfo.fast_mode = false;
            UIManager.UIHandler.LIFE_TIMES = 2;

			//由于FX播放是根据改变而改变的
			if (fx_open == -1)
			{
				PlayerPrefs.SetInt("fx_open", 0);
			}

        }
        else if (mem_type == 1)
        {
            QualitySettings.SetQualityLevel(1);

            GameCore.GameInfo.fast_mode = false;

            UIManager.UIHandler.LIFE_TIMES = 3;
    
			//由于FX播放是根据改变而改变的
			if (fx_open == -1)
			{
				PlayerPrefs.SetInt("fx_open", 1);
			}
        }
        else
        {
            QualitySettings.SetQualityLevel(1);
            GameCore.GameInfo.fast_mode = false;

            UIManager.UIHandler.LIFE_TIMES = 4;
			
			//由于FX播放是根据改变而改变的
			if (fx_open == -1)
			{
				PlayerPrefs.SetInt("fx_open", 1);
			}
        }

		// The three resource handlers share the UI lifetime chosen for the tier.
		ResourceLoad.SpriteHandler.LIFE_TIMES = UIManager.UIHandler.LIFE_TIMES;
		ResourceLoad.TextureHandler.LIFE_TIMES = UIManager.UIHandler.LIFE_TIMES;
		ResourceLoad.ResourceHandler.LIFE_TIMES = UIManager.UIHandler.LIFE_TIMES;
    }

    /// <summary>
    /// Outside fast_mode, stores the current hour under the tag-prefixed key whenever it differs
    /// from the stored one.
    /// </summary>
    public void PlayMovie()
    {
        if (!GameCore.GameInfo.fast_mode)
        {
            int last_time = PlayerPrefs.GetInt(Utility.Tag + "_CG_Time", 0);
            if (System.DateTime.Now.Hour != last_time)
            {
                PlayerPrefs.SetInt(Utility.Tag + "_CG_Time", System.DateTime.Now.Hour);
            }
        }
    }

    /// <summary>
    /// Runs once, when the splash finishes. The Wait(0) callbacks go through TimerMgr, which Update
    /// ticks only after the splash, so they run on a later frame.
    /// </summary>
    public void GameInit()
    {
        if (GameCore.Config.mCurLocal == GameCore.Local.Local_US)
        {
            bool quickLogined = PrefsConfig.Instance.QUICK_LOGIN;

            // A US-locale player with no quick-login flag gets the login page. Otherwise the
            // loading background is shown and platform init runs 0.1 s later.
            if (!quickLogined)
            {
                Single<GameCore.TimerMgr>.Instance.Wait(0, () =>
                    {
                        UIManager.UIHandler.Instance.ShowPage("LoginPage", null);
                    });
            }
            else
            {
                //if not first login, load login_bg
                Single<GameCore.TimerMgr>.Instance.Wait(0, () =>
                {
                    UIManager.UIHandler.Instance.MainBG.color = Color.white;
                    UIManager.UIHandler.Instance.SwitchBG("loading_bg", BGFit.FitStyle.BaseOnHeight);
                });

                // M_LOGIN keeps Update idle until login_suc or a check-in callback sets the next
                // stage.
                m_state = State.M_LOGIN;

                Single<GameCore.TimerMgr>.Instance.Wait(0.1f, () =>
                {
                    KNPlatformHandler.init();
                });
            }
        }
        else
        {
            Single<GameCore.TimerMgr>.Instance.Wait(0, () =>
            {
                UIManager.UIHandler.Instance.SwitchBG("loading_bg", BGFit.FitStyle.BaseOnHeight);
            });
           
            m_state = State.M_LOGIN;
			
    		MobageLogin.Instance.LoginMobage();
    
            ShowGameLoaderControl();
        }

        // Shows the busy indicator for every locale until a later step changes it.
        WaitFlower.get_single().set_show(true);
    }

    /// <summary>
    /// ScreenFit and CommonSet use UIHandler.Instance, so that handler must already exist when this
    /// Awake runs.
    /// </summary>
    public void Awake()
    {
        quality_set();
		Instance.ScreenFit();
		CommonSet();
        ClearOldCache();
		NLocalizer.get_single().init(GameCore.Config.mCurLocal, msg_list);
		// The TextAsset reference is dropped after the localizer has been given it.
		msg_list = null;

        // Each handler added here is removed in OnDestroy, so a destroyed MainMgr gets no plugin
        // callbacks.
        TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
        TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
        TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
        TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
        TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
        TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
    }

    /// <summary>
    /// connectSuccess lets OnApplicationPause forward pause and resume to the plugin.
    /// </summary>
    public void HandleTapjoyConnectSuccess()
    {
        Debug.Log("C#: HandleTapjoyConnectSuccess");
        TapjoyPlugin.GetTapPoints();
        connectSuccess = true;

        // Preloads the "video_unit" event. Its availability comes back through SendEventSucceeded
        // into directPlayContent.
        diectPlayEvent = new TapjoyEvent("video_unit", this);
        diectPlayEvent.EnablePreload(true);
        diectPlayEvent.Send();
    }

    public void HandleTapjoyConnectFailed()
    {
        Debug.Log("C#: HandleTapjoyConnectFailed");
    }

    void HandleGetTapPointsSucceeded(int points)
    {
        Debug.Log("C#: HandleGetTapPointsSucceeded: " + points);
    }

    public void HandleGetTapPointsFailed()
    {
        Debug.Log("C#: HandleGetTapPointsFailed");
        
    }

    public void HandleVideoAdStarted()
    {
        Debug.Log("C#: HandleVideoAdStarted");
    }

    public void HandleVideoAdFailed()
    {
        Debug.Log("C#: HandleVideoAdFailed");
    }

    public void HandleVideoAdCompleted()
    {
       Debug.Log("C#: HandleVideoAdCompleted");
    }

    // ITapjoyEvent.SendEventSucceeded
    public void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable)
    {
        Debug.Log("C#: SendEventSucceeded, contentIsAvailable: " + contentIsAvailable
            + " for event: " + tapjoyEvent.GetName());

        // You can track when your specific event is completed.
        if (tapjoyEvent.GetName() == diectPlayEvent.GetName())
        {
            // Only the "video_unit" event updates directPlayContent; replies for other events are
            // just logged.
            directPlayContent = contentIsAvailable;
        }
    }

    // ITapjoyEvent.ContentIsReady
    public void ContentIsReady(TapjoyEvent tapjoyEvent, int status)
    {
        Debug.Log("C#: ContentIsReady for event: " + tapjoyEvent.GetName() + " with status: " + status);
    }

    // ITapjoyEvent.SendEventFailed
    public void SendEventFailed(TapjoyEvent tapjoyEvent, string error)
    {
        Debug.Log("C#: SendEventFailed for event: " + tapjoyEvent.GetName() + " with error: " + error);
    }

    // ITapjoyEvent.ContentDidAppear
    public void ContentDidAppear(TapjoyEvent tapjoyEvent)
    {
        Debug.Log("C#: ContentDidAppear for event: " + tapjoyEvent.GetName());
        
    }

    // ITapjoyEvent.ContentDidDisappear
    public void ContentDidDisappear(TapjoyEvent tapjoyEvent)
    {
        Debug.Log("C#: ContentDidDisappear for event: " + tapjoyEvent.GetName());

        // You can track when your specific event is completed.
        if (tapjoyEvent.GetName() == diectPlayEvent.GetName())
        {
            // After the video content closes, a fresh preloaded event is sent so that content can
            // be ready for the next showing.
            diectPlayEvent = new TapjoyEvent("video_unit", this);
            diectPlayEvent.EnablePreload(true);
            diectPlayEvent.Send();
        }
    }

    // ITapjoyEvent.DidRequestAction
    public void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request)
    {
        Debug.Log(
            "C#: DidRequestAction type:"
            + request.type + ", identifier:"
            + request.identifier + ", quantity:"
            + request.quantity);

        // The request is marked completed without acting on its type or quantity.
        request.EventRequestCompleted();
    }

    /// <summary>
    /// Enables or disables the main background collider that takes the tap in the second splash. It
    /// does nothing if no collider is set.
    /// </summary>
    void EnableColliderForTap(bool enabled)
    {
        if(UIManager.UIHandler.Instance.MainBGCollider != null)
        {
            UIManager.UIHandler.Instance.MainBGCollider.enabled = enabled;
        }
    }

    /// <summary>
    /// Keeps the GameLoaderControl component that Update reports progress to. The reference is set
    /// when the control finishes showing.
    /// </summary>
    public void ShowGameLoaderControl()
    {
        UIManager.UIHandler.Instance.ShowControl("GameLoaderControl", (GameObject control) =>
        {
            loader = control.GetComponent<GameLoaderControl>();
        });
    }

    /// <summary>
    /// A tap counts only while the second splash is holding on screen. It turns the collider off so
    /// a second tap can't restart the fade-out.
    /// </summary>
    void OnTapToContinue()
    {
        if (splashState == SplashState.SPLASH_FADE_DISPLAY_2)
        {
            EnableColliderForTap(false);

            splashState = SplashState.SPLASH_FADE_OUT_2;
            splashTimeElapsed = 0f;
        }
    }

    /// <summary>
    /// Height over width above 2/3 switches the main panel to width-based stretch. A 768x1024
    /// screen (0.75) switches; a 1920x1080 screen (0.5625) keeps the default and BaseHeght stays as
    /// it was.
    /// </summary>
    public void ScreenFit()
    {
        float screenRatio = (float)Screen.height / (float)Screen.width;

        if (screenRatio > 2.0f / 3.0f)
        {
            GameCore.Config.BaseHeght = false;
            UIStretch stretch = UIManager.UIHandler.Instance.MainPanel.GetComponent<UIStretch>();
            stretch.relativeSize.Set(0.00104f, 0.00104f);
            stretch.style = UIStretch.Style.BasedOnWidth;
        }
    }

    /// <summary>
    /// Each pushed id gets its own Invoke, so every id is unlocked. Ids pushed within 0.1 s of each
    /// other pop in last-in, first-out order.
    /// </summary>
    public void doAndroidAch(string id)
    {
        googleId.Push(id);
        Invoke("getAchAnd", 0.1f);
    }
    private void getAchAnd()
    {
        string id = googleId.Pop();
        KNPlatform.KNGoogleGameServiceAchievementUnlock(id);
    }

    /// <summary>
    /// Registers systerm_log_del to receive every Unity log message. On Android, also attaches the
    /// current thread to the JNI environment.
    /// </summary>
    void Start()
    {
#region 
        Application.RegisterLogCallback(systerm_log_del);
        PlatformMgr.PlatformHandler.GetAffcode("");
		Single<TalkingDataMgr>.Instance.OnStart("YOUR_TALKINGDATA_APP_ID", "Channel_Dranevan");
#endregion



#region
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread ();
		}
#endregion
    }

    /// <summary>
    /// Mirrors the subscriptions made in Awake and ends the analytics session.
    /// </summary>
    void OnDestroy()
    {
        TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
        TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
        TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
        TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
        TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
        TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		Single<TalkingDataMgr>.Instance.OnEnd();
    }

    /// <summary>
    /// Opens an analytics session when the app gains focus and closes it when focus is lost.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if(focusStatus)
        {
			Single<TalkingDataMgr>.Instance.OnStart("YOUR_TALKINGDATA_APP_ID", "Channel_Dranevan");
        }
        else
        {
			Single<TalkingDataMgr>.Instance.OnEnd();
        }
    }

    /// <summary>
    /// Forwards pause and resume only after a successful connect and while shouldTransition is
    /// false.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!shouldTransition && connectSuccess)
        {
            if (pause)
            {
                TapjoyPlugin.AppPause();
            }
            else
            {
                TapjoyPlugin.AppResume();
            }
        }
    }

    /// <summary>
    /// Until SPLASH_FINISH, each frame only advances the splash and returns, so no manager, timer
    /// or load stage is updated.
    /// </summary>
    void Update()
    {
        if(splashState != SplashState.SPLASH_FINISH)
        {
            splashTimeElapsed += Time.deltaTime;

            // Black tint on the first frame, so the fade-in starts from an invisible image.
            if (splashState == SplashState.SPLASH_IDLE)
            {
                splashState = SplashState.SPLASH_FADE_IN;
                splashTimeElapsed = 0f;

                UIManager.UIHandler.Instance.SwitchBG("Splash_1", BGFit.FitStyle.BaseOnHeight);
                UIManager.UIHandler.Instance.MainBG.color = Color.black;
            }
            else if(splashState == SplashState.SPLASH_FADE_IN)
            {
                // Mathf.Lerp clamps t to the range 0 to 1. At 0.5 s of the 1 s fade-in, all four
                // channels are 0.5; after 1 s they stay at 1.
                float alpha = Mathf.Lerp(0.0f, 1.0f, splashTimeElapsed / splashFadeInTime);
                UIManager.UIHandler.Instance.MainBG.color = new Color(alpha, alpha, alpha, alpha);

                if (splashTimeElapsed >= splashFadeInTime)
                {
                    splashState = SplashState.SPLASH_DISPLAY;
                    splashTimeElapsed = 0f;
                }
            }
            else if(splashState == SplashState.SPLASH_DISPLAY)
            {
                UIManager.UIHandler.Instance.MainBG.color = Color.white;

                if (splashTimeElapsed >= splashDisplayTime)
                {
                    splashState = SplashState.SPLASH_FADE_OUT;
                    splashTimeElapsed = 0f;
                }
            }
            else if(splashState == SplashState.SPLASH_FADE_OUT)
            {
                float alpha = Mathf.Lerp(1.0f, 0.0f, splashTimeElapsed / splashFadeInTime);
                UIManager.UIHandler.Instance.MainBG.color = new Color(alpha, alpha, alpha, alpha);

                // The splash is done. GameInit runs in this frame, and the managers first update
                // on the next frame.
                if (splashTimeElapsed >= splashFadeOutTime)
                {
                    int first_play = PlayerPrefs.GetInt("Splash_First_Play_V_5_0", 0);
                    splashState = SplashState.SPLASH_FINISH;
                    splashTimeElapsed = 0f;

                    PlayMovie();

                    GameInit();
                    return;
                }
            }
            else if(splashState == SplashState.SPLASH_FADE_IN_2)
            {
                // The second splash fades in over 0.5 s, then turns on the tap collider so
                // OnTapToContinue can end it.
                float alpha = Mathf.Lerp(0.0f, 1.0f, splashTimeElapsed / splashFadeInTime2);
                UIManager.UIHandler.Instance.MainBG.color = new Color(alpha, alpha, alpha, alpha);

                if (splashTimeElapsed >= splashFadeInTime2)
                {
                    splashState = SplashState.SPLASH_FADE_DISPLAY_2;
                    splashTimeElapsed = 0f;

                    EnableColliderForTap(true);
                }
            }
            else if(splashState == SplashState.SPLASH_FADE_DISPLAY_2)
            {
                // No timer ends this stage; the splash holds until OnTapToContinue moves it to
                // SPLASH_FADE_OUT_2.
                UIManager.UIHandler.Instance.MainBG.color = Color.white;
            }
            else if(splashState == SplashState.SPLASH_FADE_OUT_2)
            {
                float alpha = Mathf.Lerp(1.0f, 0.0f, splashTimeElapsed / splashFadeOutTime2);
                UIManager.UIHandler.Instance.MainBG.color = new Color(alpha, alpha, alpha, alpha);

                // Marks the second splash as seen in PlayerPrefs before init starts.
                if (splashTimeElapsed >= splashFadeOutTime2)
                {
                    PlayerPrefs.SetInt("Splash_First_Play_V_5_0", 1);

                    splashState = SplashState.SPLASH_FINISH;
                    splashTimeElapsed = 0f;

					PlayMovie();

                    GameInit();
                }
            }

            return;
        }

        // Process and timer managers tick every frame after the splash, including the deferred
        // Wait callbacks.
        Single<GameCore.ProcessManager>.Instance.Update();
        Single<GameCore.TimerMgr>.Instance.Update();

		// On Android and WP8, Escape opens a confirm dialog whose "confirm" reply quits. The
		// return skips the loading stages for that frame.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
		{
			if(Input.GetKeyDown (KeyCode.Escape))
			{
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(53052), (string msg) => {
					if(msg.Equals("confirm"))
					{
						QuitGame();
					}
				}, true);

                return;
			} 
		}

        // 边界条件,防止update函数被再次遍历
        if (m_state == State.OVER)
        {
            // After OVER, begin_game has already run, so the stage checks stop.
            return;
        }

        // loader must already be set through the GameLoaderControl callback before any loading
        // stage reports progress.
        switch (m_state)
        {
            case State.M_LOGIN:
                break;

            // When the BeginLoader finishes, the user data loader starts. Outside the editor, the
            // hotfix config load begins at the same time.
            case State.RES_LOADING:
                loader.UpdateState(State.RES_LOADING, m_loader.get_progress());

                if (m_loader.is_finish())
                {
                    m_state = State.USER_DATA_LOADING;
                    m_DataLoader = new UserDataLoader();

                    // LoadInEditor skips the hotfix config, so the USER_DATA_LOADING check passes
                    // without HotfixManager.init.
                    if (!Instance.LoadInEditor)
                    {
                        HotfixManager.Instance.LoadConfig();
                    }
                }
                break;

            // Moving on needs both the data loader finished and the hotfix config ready, unless
            // LoadInEditor is set. Until then, the stage keeps updating each frame.
            case State.USER_DATA_LOADING:
                loader.UpdateState(State.USER_DATA_LOADING, m_DataLoader.get_progress());
                m_DataLoader.update();

                if (m_DataLoader.is_finish())
                {
                    if (HotfixManager.Instance.init || Instance.LoadInEditor)
                    {
                        m_state = State.RES_DATA_LOADING;

                        if (!Instance.LoadInEditor)
                        {
                            Single<ResourceHotfixMgr>.Instance.LoadResHotfixConfig(null);
                        }
                    }
                }
                break;

			// Reports hotfix progress and bytes downloaded against bytes needed. The game starts
			// once every hotfix file has loaded, or at once with LoadInEditor.
			case State.RES_DATA_LOADING:
	            loader.UpdateState(State.RES_DATA_LOADING, Single<ResourceHotfixMgr>.Instance.Progress);
				loader.UpdateStateResLoadEx(Single<ResourceHotfixMgr>.Instance.TotalLoadedFileSizeThisTime, Single<ResourceHotfixMgr>.Instance.TotalNeedDownoadFileSizeThisTime);
                if ((Single<ResourceHotfixMgr>.Instance.IsInit && Single<ResourceHotfixMgr>.Instance.IsAllLoaded()) || Instance.LoadInEditor)
                {
                    begin_game();
                    m_state = State.OVER;
                }

				break;
            default:
                break;
        }
    }
    /// <summary>
    /// Returns to M_LOGIN and resets network, timers, game data, UI, resource handlers and sound,
    /// so the login flow can run from the start.
    /// </summary>
    public void LogoutDranevan()
    {

        m_state = State.M_LOGIN;
        m_create_team = false;
        errCount = 0;
        // The server-synced timer is paused here and set up again by InitData on the next
        // check-in.
        MonoTimer.Instance.Pause();

        NetworkFrame.NetworkHandler.Instance.Reset();

        Single<GameCore.TimerMgr>.Instance.Reset();

        Single<GameCore.GameInfoMgr>.Instance.Reset();
        GameCore.GameInfo.Reset();
        RightsMgr.Reset();
        GameCore.NewStaticData.Instance.Reset();
        Single<ResourceHotfixMgr>.Instance.Reset();

        ActiveTaskMgr.Instance.Reset();
        DailyAttendController.Instance.Reset();
        NaGuider.get_single().Reset();
        if (MatchMain.get_single() != null)
        {
            MatchMain.get_single().release_res();
            GameObject.Destroy(MatchMain.get_single().gameObject);
        }

        GameCore.GameInfo.mReplayInfo = null;

        UIManager.UIHandler.Instance.Reset(true);
        Single<UIManager.UIHelper>.Instance.Reset();

        Single<LoginHelper>.Instance.Reset();

        Single<NewsMgr>.Instance.Reset();

        BlackBgMasker.get_single().Reset();

        ResourceLoad.ResourceHandler.Instance.Reset();
        ResourceLoad.SpriteHandler.Instance.Reset();
        ResourceLoad.TextureHandler.Instance.Reset();

        SoundMgr.get_single().stop_bgm(1);
        SoundMgr.get_single().stop_bgm(2);
        SoundMgr.get_single().stop_se();


    }
    /// <summary>
    /// Records a "Relogin" analytics event, resets the same singletons as logout, then shows the
    /// login page.
    /// </summary>
    public void Relogin()
    {
		Dictionary<string, object> originalPresent = new Dictionary<string, object>();
		// The level is -1 when no Bank has been loaded.
		int lv = -1;
		if( GameCore.GameInfo.Bank!=null )
			lv = GameCore.GameInfo.Bank.lv;
		originalPresent.Add("Level",lv);
		Single<TalkingDataMgr>.Instance.EventOnEvent("Relogin",originalPresent);
        WaitFlower.get_single().set_show(true);
        // OVER keeps Update from polling the load stages, which hold no loaders after the reset,
        // until a check-in callback sets a new stage.
        m_state = State.OVER;
        m_create_team = false;
        errCount = 0;
        MonoTimer.Instance.Pause();


        NetworkFrame.NetworkHandler.Instance.Reset();

        Single<GameCore.TimerMgr>.Instance.Reset();

        Single<GameCore.GameInfoMgr>.Instance.Reset();

        GameCore.GameInfo.Reset();
        RightsMgr.Reset();
        GameCore.NewStaticData.Instance.Reset();
        Single<ResourceHotfixMgr>.Instance.Reset();

        ActiveTaskMgr.Instance.Reset();
        DailyAttendController.Instance.Reset();
        NaGuider.get_single().Reset();
        if (MatchMain.get_single() != null)
        {
            MatchMain.get_single().release_res();
            GameObject.Destroy(MatchMain.get_single().gameObject);
        }

        GameCore.GameInfo.mReplayInfo = null;

        // The false argument differs from the true that logout passes.
        UIManager.UIHandler.Instance.Reset(false);
        Single<UIManager.UIHelper>.Instance.Reset();

        Single<LoginHelper>.Instance.Reset();

        Single<NewsMgr>.Instance.Reset();

        BlackBgMasker.get_single().Reset();

        ResourceLoad.ResourceHandler.Instance.Reset();
        ResourceLoad.SpriteHandler.Instance.Reset();
        ResourceLoad.TextureHandler.Instance.Reset();

        // Unlike logout, relogin also resets this controller, and it leaves the background music
        // running.
        KamcordController.Instance.Reset();

        UIManager.UIHandler.Instance.ShowPage("LoginPage", null);

    }
    /// <summary>
    /// Log callback registered in Start. Only Error and Exception messages are handled.
    /// </summary>
    void systerm_log_del(string _log, string _track_trace, LogType _type)
    {
        switch (_type)
        {
            case LogType.Error:
            case LogType.Exception:
                {
                    // Every error is counted, including those after the first stored message.
                    errCount++;
                    if (GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.RELEASE)
                    {
                        // In RELEASE, only the first error turns off the cameras that carry a
                        // UICamera and stores the head text and stack trace.
                        if (m_error_info == null)
                        {
                            UnityEngine.Object[] cams = UnityEngine.GameObject.FindObjectsOfType(typeof(UnityEngine.Camera));
                            foreach (UnityEngine.Camera tm_cm in cams)
                            {
                                if (tm_cm.GetComponent<UICamera>() != null)
                                {
                                    tm_cm.enabled = false;
                                }
                            }

                            m_error_head_info = "I am so sorry there is a error,ple contact to developer,thank you.\n" + _log;
                            m_error_info = "========================================================\n:" + _track_trace;
                        }
                    }
                    else
                    {
                        // The warnings come back through this callback as LogType.Warning, which
                        // falls to default, so they don't loop.
                        Debug.LogWarning("I am so sorry there is a error,ple contact to developer,thank you.\n" + _log);
                        Debug.LogWarning("========================================================\n:" + _track_trace);
                    }
                }
                break;
            default:
                break;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void OnLoginKick9Success()
    {
        Single<GameCore.TimerMgr>.Instance.Wait(0, () =>
            {
				UIManager.UIHandler.Instance.ShowPage("LoginPage", null);
            });
    }

    /// <summary>
    /// Stores the token and old user id, sets START and shows the server list. The player's choice
    /// comes back through server_select_ok.
    /// </summary>
    public void login_suc(NetworkFrame.LoginResultInfo _login_r)
    {
        m_login_result = _login_r;
        m_state = State.START;

        GameCore.GameInfo.mToken = m_login_result.token;

        GameCore.GameInfo.mOldUserID = m_login_result.uid;

        UIManager.UIHandler.Instance.ShowPage(
            "ServerPage",
            (GameObject page) =>
            {
                page.GetComponent<ServerPageController>().SetInfo(m_login_result.worldList, m_login_result.gameUserList);
            }
        );
    }

    /// <summary>
    /// Handles the reply to request 10002. An e of 0 shows a dialog that quits on any answer.
    /// Otherwise it connects the ad plugin, fills GameInfo and requests the main info.
    /// </summary>
    void CheckInSuccess(uint msgId, object msg)
    {
        m_check_in_data = (msg as NetworkFrame.CheckIn).data;
        GameCore.GameInfo.mUserID = m_check_in_data.tu;

		if (m_check_in_data.e == 0)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(51015), (string s) =>
			{
                QuitGame();
			});
		}
		else
		{
			// Only Android and iPhone get a plugin connect; other platforms skip it and go on to
			// GetDisplayAd.
			Dictionary<string, object> arg = new Dictionary<string, object>();

			if(Application.platform == RuntimePlatform.Android)
			{
				arg.Add(ENABLE_LOGGING_ANDROID, true);
				arg.Add("user_id", GameCore.GameInfo.mPlayerID.ToString());
				TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_ANDROID_APP_ID", "YOUR_TAPJOY_ANDROID_SECRET_KEY", arg);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				arg.Add(ENABLE_LOGGING_IOS, true);
				arg.Add("TJC_OPTION_USER_ID", GameCore.GameInfo.mPlayerID.ToString());
                arg.Add("TJC_OPTION_COLLECT_MAC_ADDRESS","1");
				TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_IOS_APP_ID", "YOUR_TAPJOY_IOS_SECRET_KEY", arg);
			}

			TapjoyPlugin.GetDisplayAd();

			// InitData must run before the level is read, because it calls SetBank.
			InitData();

			Single<TalkingDataMgr>.Instance.AccountSetLevel(GameCore.GameInfo.Bank.lv);

			// The loading stages start only after this request succeeds, in
			// player_get_maininfo_success.
			NetworkFrame.NetworkArgument na = new NetworkFrame.NetworkArgument();
			na.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
			NetworkFrame.NetworkHandler.Instance.Request(199004, na, player_get_maininfo_success, player_get_maininfo_failure);
		}

    }

    /// <summary>
    /// Copies the red and orange point values and adds the listed player ids to Break_Player_Id,
    /// skipping any id already there. It then starts resource loading.
    /// </summary>
    void player_get_maininfo_success(uint msgId, object msg)
    {
        NetworkFrame.PlayerRecordMainInfo data = (NetworkFrame.PlayerRecordMainInfo)msg;
        PlayerRecordPageController.Red_Point = data.data.red_point;
        PlayerRecordPageController.Orange_Point = data.data.orange_point;
        if (data.data.players != null)
        {
            foreach (int player_id in data.data.players)
            {
                if (!PlayerRecordPageController.Break_Player_Id.Contains(player_id))
                {
                    PlayerRecordPageController.Break_Player_Id.Add(player_id);
                }
            }
        }

        // Setting RES_LOADING here lets Update start polling the new BeginLoader.
        m_state = State.RES_LOADING;
        m_loader = new BeginLoader();
    }

    void player_get_maininfo_failure(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }


    /// <summary>
    /// Handles the reply to request 10005. It also takes the player name and goes straight to
    /// resource loading, with no ad connect or main-info request.
    /// </summary>
    void CheckInTestSuccess(uint msgId, object msg)
    {
        m_check_in_data = (msg as NetworkFrame.CheckIn).data;
        GameCore.GameInfo.mUserID = m_check_in_data.tu;
        if (m_check_in_data.e == 0)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(53053), (string s) =>
                {
                    QuitGame();
                });
        }
        else
        {
            GameCore.GameInfo.mUserID = m_check_in_data.tu;
            GameCore.GameInfo.mPlayerName = (msg as NetworkFrame.CheckIn).n;

            InitData();
            m_state = State.RES_LOADING;
            m_loader = new BeginLoader();
        }
    }

    /// <summary>
    /// Shows the server's error message; the flow stays in its current stage.
    /// </summary>
    void CheckInError(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(""), (err as NetworkFrame.ErrMessage).msg);

    }

    /// <summary>
    /// Starts the loading music, then loads static data. Its callback goes on to check_in.
    /// </summary>
    void load_res()
    {
        SoundMgr.get_single().play_bgm(BgmType.LOADING, 1);
        GameCore.NewStaticData.Instance.Load(static_data_load_finish);
    }

    /// <summary>
    /// Shows the loader control and stores the chosen world id and create flag for check_in before
    /// loading starts.
    /// </summary>
    public void server_select_ok(string wuid, bool _create_team)
    {
        UIManager.UIHandler.Instance.ShowControl("GameLoaderControl", (GameObject control) =>
                                                 {
            loader = control.GetComponent<GameLoaderControl>();
        });
        m_wuid = wuid;
        m_create_team = _create_team;

        load_res();
        UIManager.UIHandler.Instance.DestroyPage("ServerPage");
    }

    /// <summary>
    /// Drops the loader reference because Update sets OVER right after this call and reports no
    /// more progress.
    /// </summary>
    void begin_game()
    {
        WaitFlower.get_single().set_show(true);
        loader = null;
        UIManager.UIHandler.Instance.ShowPage("MainPage");
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CREATE_TEAM_FINISH);
    }

    /// <summary>
    /// Requires at least one vip entry; vip[3] sets FirstPayed only when four or more entries
    /// exist.
    /// </summary>
    void InitData()
    {
        GameCore.GameInfo.Bank.vip = m_check_in_data.vip[0];
        if (m_check_in_data.vip.Count >= 4)
        {
            GameCore.GameInfo.FirstPayed = m_check_in_data.vip[3] == 1;
        }

        GameCore.GameInfo.mPlayerLogoID = m_check_in_data.i;


        GameCore.GameInfo.SetBank(m_check_in_data.userbank);

		GameCore.GameInfo.reset_exp();

        GameCore.Config.mServerClientTimeOffset = 0;
		// Offset is local Unix time minus the server time t[0]. A local 1000 against a server 990
		// gives 10.
		GameCore.Config.mServerClientTimeOffset =
			(int)Utility.ConvertToUnixTimestamp (DateTime.Now)
				- m_check_in_data.t [0];
        MonoTimer.Instance.Init(m_check_in_data.t);
    }

    /// <summary>
    /// Runs when static data has loaded and passes on the create flag from server_select_ok.
    /// </summary>
    void static_data_load_finish()
    {
        check_in(m_create_team);
    }

    /// <summary>
    /// With _create set, it only opens CreateTeamPage and sends no request. Otherwise it sets
    /// CHECK_IN and sends one of two check-in requests.
    /// </summary>
    public void check_in(bool _create)
    {
        if (_create)
        {
            UIManager.UIHandler.Instance.ShowPage("CreateTeamPage");
        }
        else
        {
            m_state = State.CHECK_IN;

            NetworkFrame.NetworkArgument na = new NetworkFrame.NetworkArgument();

            // A non-empty wuid uses request 10005 with the admin fields in RELEASE builds or the
            // editor; any other case uses the token path.
            if (!string.IsNullOrEmpty(m_wuid) &&
                (GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.RELEASE ||
                Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
            {
                // Convert.ToInt64 throws if m_wuid isn't a valid 64-bit integer string.
                GameCore.GameInfo.mPlayerID = Convert.ToInt64(m_wuid);

                na.AddParam("wuid", m_wuid);
                na.AddParam("adminnum", GameCore.GameInfo.WuidUserId);
                na.AddParam("adminhash", GameCore.GameInfo.WuidUserPass);
                NetworkFrame.NetworkHandler.Instance.Request(10005, na, CheckInTestSuccess, CheckInError);
            }
            else
            {
                // The token request sends the old user id, player id, token, device and affcode
                // values set earlier in the flow.
                na.AddParam("uid", GameCore.GameInfo.mOldUserID.ToString());
                na.AddParam("wuid", GameCore.GameInfo.mPlayerID.ToString());
                na.AddParam("token", GameCore.GameInfo.mToken);
                na.AddParam("version", 33.ToString());
                na.AddParam("device", GameCore.Config.curDevice.ToString());
                na.AddParam("affcode", GameCore.Config.affcode);
                NetworkFrame.NetworkHandler.Instance.Request(10002, na, CheckInSuccess, CheckInError);
            }
        }
    }

    /// <summary>
    /// Shows the failure text in a dialog; m_state stays as it is.
    /// </summary>
    public void login_fail(string _info)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, _info);
    }
}
