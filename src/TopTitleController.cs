/*
 * Drives the top title bar and the slide-down menu bar. It mirrors GameInfo's bank values into
 * labels, animates stamina and energy drops, and routes menu buttons to pages once the menu has
 * closed. A menu animation is a pair of calls: ResetMenuBarAnim configures the direction and
 * PlayMenuBarAnim starts it. Input is then ignored until OnMenuBarAnimFinished clears the busy
 * flag. Badge sprites combine achievement and task counts pushed through EventManager with
 * unread-event results polled from the server on a 600-second timer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using GameCore;
using meltania;

public class TopTitleController : MonoBehaviour 
{
	/// <summary>
	/// Duration in seconds of the menu bar's opening tween; closing uses 0.5 seconds.
	/// </summary>
	public const int ANIM_TIME = 1;

	// menu bar animation related
	public enum MenuBarAnimType {
		ANIM_IN,
		ANIM_OUT
	}

	/// <summary>
	/// False from PlayMenuBarAnim until OnMenuBarAnimFinished; the menu, blank and page buttons
	/// return early while it is false.
	/// </summary>
	private bool isMenuBarAnimFinished = true;
	
	public UISprite New;
	public GameObject NameBarGo;
	public GameObject BackBtnGo;
	public GameObject HomeBtnGo;
	public GameObject RightBtnGo;
	public UISprite PremiumSprite;
	public UISprite MenuSprite;
	public BoxCollider BlankCollider;

	public UILabel LabelDiamond;
	public UILabel LabelGold;
	public GameObject GoldVfxGo;
	public UILabel LabelGoldVfx;
	public TextureAnimation AnimGoldVfx;
	
	public UIFilledSprite Exp;
	public UILabel TeamName;
	public UILabel Level;
	
	public UILabel En;
	public UILabel Sp;
	
	public TweenPosition TitleBar;
	public TweenPosition MenuBar;
	
	/// <summary>
	/// Countdowns from 1 to 0 started by UpdateView when stamina or energy drops; Update lowers
	/// them by 1.5 per second, so each animation lasts about 0.67 seconds.
	/// </summary>
	private float sp_t = 0;
	private float en_t = 0;

    /// <summary>
    /// Minimum gap in seconds between accepted back-button presses during the guide.
    /// </summary>
    private const double mc_click_time_interval = 2;          // 2秒钟
	
	/// <summary>
	/// Values a drop animation ends at, while sp and en below are the values shown before it
	/// started.
	/// </summary>
	private int cur_sp;
	private int cur_en;
	
	private int sp;
	private int en;

    /// <summary>
    /// MinValue makes the first guided back press pass the interval check.
    /// </summary>
    private DateTime mLastClickBackBtnDateTime = DateTime.MinValue;
	
	/// <summary>
	/// Static, so the last ViewSpecilaItem reply is reachable without an instance.
	/// </summary>
	public static ViewSpecialItem data;
	
	/// <summary>
	/// One-shot flag set by LockTopTitle: the next UpdateView skips the currency, experience, level
	/// and premium refresh and then clears it.
	/// </summary>
	private bool locked = false;

    private const float mc_event_refresh_time = 600; //10min
    /// <summary>
    /// While true, Update accumulates time and RefreshNotifications may poll. A reply with an
    /// unread entry or set_new turns it off, and clear_new turns it back on.
    /// </summary>
    private bool m_event_need_refresh = true;
    /// <summary>
    /// Starting 20 seconds past the interval lets the first refresh_event call, made from Awake,
    /// send its requests at once.
    /// </summary>
    private float m_event_refresh_tick = (mc_event_refresh_time+20);

	// menu bar animation status
	MenuBarAnimType menuBarAnimType;
	/// <summary>
	/// Mirrors BlankCollider.enabled so OnPressBlankBtn can reject presses while the menu is
	/// closed.
	/// </summary>
	bool isBlankColliderEnabled;

	public BtnInfoController TaskInfoHint;
	public BtnInfoController AchiveInfoHint;
	
	public UISprite NewS;
	public UISprite TaskS;
	public UISprite AchiveS;
	public UISprite AllNewS;
	
	/// <summary>
	/// Latest counts pushed by the AchiHint and TaskHint events; together with NewS they decide
	/// whether AllNewS shows.
	/// </summary>
	private int taskNum = 0;
	private int achNum = 0;
	
	/// <summary>
	/// Items handed over by SetCoinVfxParams and added to GameInfo midway through the coin effect.
	/// </summary>
	private List<AttElement> m_atts;

	void Awake() 
	{
		// Starting from the current bank values means the first UpdateView writes them directly
		// rather than animating a drop.
		sp = (int)GameInfo.Bank.sp;
		en = (int)GameInfo.Bank.en;

		// Registered here and removed only in OnDestroy, so these listeners stay attached while
		// the object is disabled.
		EventManager.Instance.AddListener<int>("AchiHint", UpdateAchiCount);
		EventManager.Instance.AddListener<int>("TaskHint", UpdateTaskCount);
		EventManager.Instance.AddListener("NotifHint", UpdateNotifHint);

        RefreshNotifications();
	}
	
	void UpdateAchiCount(int count){
		achNum = count;

		AchiveS.enabled = (achNum > 0);
		
		// AllNewS is the combined badge: it shows if either count is above zero or NewS is on; for
		// example, achievements 0 and tasks 2 turn it on.
		if (achNum ==0 && taskNum ==0 && this.NewS.enabled == false)
			AllNewS.enabled = false;
		else
			AllNewS.enabled = true;
	}

	void UpdateTaskCount(int count){
		taskNum = count;
			
		TaskS.enabled = (taskNum > 0);
		
		if (achNum ==0 && taskNum ==0 && this.NewS.enabled == false)
			AllNewS.enabled = false;
		else
			AllNewS.enabled = true;
	}

	void UpdateNotifHint() {
		RefreshNotifications();
	}

	/// <summary>
	/// Looks the controller up through the UI handler on every access and returns null when
	/// TopTitleControl is not found.
	/// </summary>
	public static TopTitleController Instance 
	{
		get
		{
			if(UIManager.UIHandler.Instance.GetControl("TopTitleControl")!=null)
				return UIManager.UIHandler.Instance.GetControl("TopTitleControl").GetComponent<TopTitleController>();
			else
				return null;
		}
	}

	void OnDestroy() {
		EventManager.Instance.RemoveListener<int>("AchiHint", UpdateAchiCount);
		EventManager.Instance.RemoveListener<int>("TaskHint",UpdateTaskCount);
		EventManager.Instance.RemoveListener("NotifHint", UpdateNotifHint);
			
	}
	
	public void HideLogo(){
	}
	
	void OnEnable()
	{
		// Subscribed only while enabled; OnDisable removes it so a disabled bar gets no bank
		// updates.
		GameInfo.UpdataInfo += new GameInfo.UpdateInfoCallBack(UpdateView);
		UpdateView();
		// Restarts the title bar's tween and prepares the menu bar so the next menu press opens
		// it.
		TitleBar.Reset();
		TitleBar.Play(true);
		ResetMenuBarAnim(true);

		// Requests the special-item data; its reply stores data and calls UpdateView again.
		ViewSpecilaItem();

		UpdateCanSign();
		
		New.enabled = false;

		GoldVfxGo.SetActive(false);
	}

    void OnDisable()
    {
        TitleBar.Reset();
        ResetMenuBarAnim(true);
        GameInfo.UpdataInfo -= UpdateView;
	}
	
	
	/// <summary>
	/// isIn true configures a 1-second bounce from y 650 down to 0 and disables the blank collider.
	/// False configures a 0.5-second ease-out back up to 650 and enables it. The tween is reset in
	/// both cases before PlayMenuBarAnim starts it.
	/// </summary>
	void ResetMenuBarAnim(bool isIn) {
		if(isIn) {
			menuBarAnimType = MenuBarAnimType.ANIM_IN;
			MenuBar.method = UITweener.Method.BounceIn;
			MenuBar.duration = ANIM_TIME;
			MenuBar.from = new Vector3(0, 650, 0);
			MenuBar.to = Vector3.zero;
			EnableBlankCollider(false);
		} else {
			menuBarAnimType = MenuBarAnimType.ANIM_OUT;
			MenuBar.method = UITweener.Method.EaseOut;
			MenuBar.duration = 0.5f;
			MenuBar.from = Vector3.zero;
			MenuBar.to = new Vector3(0, 650, 0);
			EnableBlankCollider(true);
		}
		
		MenuBar.Reset();
	}
	
	void PlayMenuBarAnim() {
        // Set before playing so that overlapping presses are ignored until OnMenuBarAnimFinished
        // runs.
        isMenuBarAnimFinished = false;

		MenuBar.Play(true);

		if(menuBarAnimType == MenuBarAnimType.ANIM_IN) {
			MenuSprite.spriteName = "mainUI_BUT_menu01";
			// Enabling the blank collider while opening lets a tap outside the menu close it
			// through OnPressBlankBtn.
			EnableBlankCollider(true);
		} else {
			MenuSprite.spriteName = "mainUI_BUT_menu";
		}
	}
	
	// menu bar animation callback
	void OnMenuBarAnimFinished() {
		// Flips the direction so the next OnPressMenuBtn reverses the last animation; after a
		// close, the blank collider is turned off again.
		if(menuBarAnimType == MenuBarAnimType.ANIM_IN) 
			menuBarAnimType = MenuBarAnimType.ANIM_OUT;
		else {
			menuBarAnimType = MenuBarAnimType.ANIM_IN;
			EnableBlankCollider(false);
		}

		isMenuBarAnimFinished = true;
	}
	
	public void ShowBackBtn(bool isShow) 
	{
		NameBarGo.SetActive(!isShow);
		BackBtnGo.SetActive(isShow);
		HomeBtnGo.SetActive(isShow);
	}
	
	public void ShowRightWidgets(bool isShow) {
		RightBtnGo.SetActive(isShow);
	}
	
	void Update()
	{		
        #region when sp and en consume
        
        // Stamina has priority: the energy branch runs only when no stamina countdown is active,
        // and finishing either countdown returns before the event tick below.
        if(sp_t > 0)
        {
            sp_t -= 1.5f * Time.deltaTime;
            if(sp_t <= 0)
            {
				this.sp = (int)(cur_sp);
	            this.Sp.text = sp.ToString()+"/"+GameInfo.MAXSP; 
	            return;
            }
	        else
	        {
				this.Sp.text = sp.ToString()+"/"+GameInfo.MAXSP; ;
			}            
        }        
        else if(en_t > 0)
        {
            en_t -= 1.5f * Time.deltaTime;
            if(en_t <= 0)
            {
                this.En.text = cur_en.ToString()+"/"+GameInfo.MAXENGRY;
				
				this.en = (int)(cur_en);
				return;
            }
            else
            {
				// Interpolates from the old shown value toward the new one as en_t falls; for
				// example, en 50, cur_en 40 and en_t 0.25 give 42.5, shown as 42 after the cast.
				int showEn = (int)Mathf.Lerp(en, cur_en, (1.0f-en_t));
				
				this.En.text = showEn.ToString()+"/"+GameInfo.MAXENGRY;
			}
        }
		
        #endregion

        if (m_event_need_refresh){
            // The poll timer advances only while polling is wanted, so time with the badge already
            // on does not count toward the 600 seconds.
            m_event_refresh_tick += Time.deltaTime;
        }
    }

	public void UpdateView() 
	{
		// activeSelf checks only this object's own flag, not its parents'.
		if(!this.gameObject.activeSelf)
			return;
		
		if(locked){
			locked = false;
		}else{
			// N0 adds group separators and drops decimals; for example, 1234567 becomes 1,234,567
			// in an English culture.
			this.LabelDiamond.text = string.Format("{0:N0}", GameInfo.Bank.jb);
			this.LabelGold.text = string.Format("{0:N0}", GameInfo.Bank.yb);
			
			this.LabelGoldVfx.text = string.Format("{0:N0}", GameInfo.Bank.yb);
            
			this.Exp.fillAmount = GameInfo.get_exp_offset();
			this.Level.text = string.Format(NLocalizer.get_single().get_element(35).get_info(), GameInfo.Bank.lv); ;
            
			PremiumSprite.enabled = true;
            // vip is padded to two digits, so vip 3 gives mainUI_PREMIUM_03.
            PremiumSprite.spriteName = "mainUI_PREMIUM_" + GameInfo.Bank.vip.ToString().PadLeft(2,'0');
            PremiumSprite.MakePixelPerfect();
		}
		
		this.TeamName.text = GameInfo.mPlayerName;
        
        // A drop below the shown value starts an animation toward the new value instead of writing
        // it. Only one of stamina or energy starts per call, and rises are written at once.
        if (GameInfo.Bank.sp < sp){
            cur_sp = (int)GameInfo.Bank.sp;
            sp_t = 1f;            
        }else if (GameInfo.Bank.en < en){
            cur_en = (int)GameInfo.Bank.en;
            en_t = 1f;
            
        }else{
			this.sp = (int)GameInfo.Bank.sp;
			this.en = (int)GameInfo.Bank.en;
			
            this.Sp.text = (int)GameInfo.Bank.sp+"/"+GameInfo.MAXSP; 
            this.En.text = (int)GameInfo.Bank.en+"/"+GameInfo.MAXENGRY;
          
        }
    }

	public void LockTopTitle(bool isLocked) {
		locked = isLocked;
	}

	public void ViewSpecilaItem() 
	{
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid",GameInfo.mUserID.ToString());
		// Success goes to ViewSpecialItemCallBack and failures to
		// ActiveTaskMgr.ErrorMessageCallBack.
		NetworkHandler.Instance.Request( 14500, arg, this.ViewSpecialItemCallBack,ActiveTaskMgr.ErrorMessageCallBack);
	}

	//------------------------coin vfxs------------
	public void SetCoinVfxParams(List<AttElement> atts){
		// Call before PlayCoinVfx: this shows the effect object with its label hidden and
		// registers the mid-animation and end callbacks.
		m_atts = atts;

		GoldVfxGo.SetActive(true);
		LabelGoldVfx.enabled = false;
		AnimGoldVfx.Reset();
		AnimGoldVfx.SetInternalDel(0.3f, UpdateCoinInfo);
		AnimGoldVfx.SetDel(CoinVfxAnimFinished);
	}

	public void PlayCoinVfx(){
		AnimGoldVfx.Active = true;
	}

	void UpdateCoinInfo(string msg){
		// The stored items are added to GameInfo only here, when the animation fires its internal
		// callback, not when SetCoinVfxParams is called.
		GameInfo.AddItems(m_atts, null, null);
		LabelGoldVfx.enabled = true;
	}

	void CoinVfxAnimFinished(string msg){
		GoldVfxGo.SetActive(false);
	}

	public void PlayAnimation() {

	}

	void EnableBlankCollider(bool enabled) {
		this.BlankCollider.enabled = enabled;
		isBlankColliderEnabled = enabled;
	}

	public void OnPressMenuBtn()
    {
        if(!isMenuBarAnimFinished) {
            return;
        }

        // ANIM_IN is the state while the menu is closed, so the event is sent as an opening
        // starts.
        if (menuBarAnimType == MenuBarAnimType.ANIM_IN) {
            ClientEventSys.get_single().send_event(ClientEventType.OPEN_MENU_BAR_FINISHED);
        }
        // Configures the tween in the direction the current state calls for.
        ResetMenuBarAnim(menuBarAnimType == MenuBarAnimType.ANIM_IN);

        // start animation
        PlayMenuBarAnim();
	}

	public void HandlePressMenuBtns()
    {
        Single<UIManager.UIHelper>.Instance.Reset();
	}

	// press blank btn
	public void OnPressBlankBtn() {
		if(!isMenuBarAnimFinished) {
			return;
		}
		// Accepted only while the menu is open, since only an opening enables the collider flag.
		if(!isBlankColliderEnabled) {
			return;
		}
		
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
	}
	
	public void OnPressCardBtn() 
	{
		if(!isMenuBarAnimFinished) {
			return;
		}
		// Each page button resets the UI helper, closes the menu and opens its page after 0.6
		// seconds, which outlasts the 0.5-second closing tween.
		HandlePressMenuBtns();
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
		Single<TimerMgr>.Instance.Wait(0.6f, delegate() {
			UIManager.UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page){
				page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SCAN);
			});
		});
	}

	public void OnPressNoticeBtn() 
	{
		if(!isMenuBarAnimFinished) {
			return;
		}
		HandlePressMenuBtns();
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
		Single<TimerMgr>.Instance.Wait(0.6f, delegate() {
			UIManager.UIHandler.Instance.ShowPage("EventPage");
		});
	}
	
	public void OnPressTaskBtn() 
	{
		if(!isMenuBarAnimFinished) {
			return;
		}
		HandlePressMenuBtns();
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
		Single<TimerMgr>.Instance.Wait(0.6f, delegate() {
			UIManager.UIHandler.Instance.ShowPage("ActivePage");
		});
	}

	public void OnPressAchiveBtn() 
	{
		if(!isMenuBarAnimFinished) {
			return;
		}
		HandlePressMenuBtns();
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
		Single<TimerMgr>.Instance.Wait(0.6f, delegate() {
			UIManager.UIHandler.Instance.ShowPage("AchievePage");
		});
	}

	public void OnPressAllyBtn() 
	{
		if(!isMenuBarAnimFinished) {
			return;
		}
		HandlePressMenuBtns();
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
		Single<TimerMgr>.Instance.Wait(0.6f, delegate() {
			UIManager.UIHandler.Instance.ShowPage("FriendPage");
		});
	}

    /// <summary>
    /// Unlike the other page buttons, this one leaves the menu bar as it is.
    /// </summary>
    public void OnPressHomeBtn()
    {
        if (!isMenuBarAnimFinished)
        {
            return;
        }
        HandlePressMenuBtns();
        Single<TimerMgr>.Instance.Wait(0.6f, delegate()
        {
            UIManager.UIHandler.Instance.ShowPage("MainPage");
        });
    }
	
	public void OnPressEquipBtn() 
	{
		if(!isMenuBarAnimFinished) {
			return;
		}
		HandlePressMenuBtns();
		ResetMenuBarAnim(false);
		PlayMenuBarAnim();
		Single<TimerMgr>.Instance.Wait(0.6f, delegate() {
			UIManager.UIHandler.Instance.ShowPage("EquipListPage", delegate(GameObject page){
				page.GetComponent<EquipListPageController>().SetInfo(UIManager.PageStyle.PS_SCAN, EQUIP_TYPE.ET_EQUIP);
			});
		});
	}

	public void OnPressProfile()
	{
		UIHandler.Instance.ShowControl("ProfileControl");
	}
		
	public void OnPressBackBtn()
	{
		// 新用户指导阶段，设置返还按钮2秒才能点击一次
        bool isCanPressed = true;
        if (NaGuider.get_single().is_in_guide())
        {
            // Time since the last accepted press; a negative span, such as after the clock moves
            // back, also lets the press through.
            TimeSpan span = new TimeSpan(DateTime.Now.Ticks - mLastClickBackBtnDateTime.Ticks);
            if (span.TotalSeconds > mc_click_time_interval || span.TotalSeconds < 0)
            {
                isCanPressed = true;
                mLastClickBackBtnDateTime = DateTime.Now;
            }
            else
            {
                isCanPressed = false;
            }
        }
        else
        {
            isCanPressed = true;
        }

        if (isCanPressed)
        {
            Single<UIManager.UIHelper>.Instance.PressBackBtn();
        }
	}
		
	public void OnPressSupplyStamina()
	{
		// The third argument differs per supply button: 1 here, 2 for energy and 3 for coins. It
		// is stored on UIHelper before SupplyControl opens.
		Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",1);
		UIManager.UIHandler.Instance.ShowControl("SupplyControl");
	}

    public void OnPressSupplyEnergy()
    {
		Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",2);
		UIManager.UIHandler.Instance.ShowControl("SupplyControl");
    }
		
    public void OnPressSupplyDiamonds()
    {
        UIManager.UIHandler.Instance.ShowPage("RechargeViewPage");
    }

    public void OnPressSupplyCoins()
    {
		Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIManager.UIType.UI_CONRTOL,"SupplyControl",3);
		UIManager.UIHandler.Instance.ShowControl("SupplyControl");
    }        
    public void Recharge()
    {
		UIManager.UIHandler.Instance.ShowControl("BuyDiamondCoinControl");
    }

    //暂时关掉该功能
    public void BuyGold() {
    }

    public void Registration()
    {
		// Asks for the monthly signing state, then sets the New badge from CanSign as it stands
		// right after that call.
		DailyAttendController.Instance.RequestMonthlySigningState(false);
		UpdateCanSign();
    }
    
	public void UpdateCanSign()
	{
		New.enabled = DailyAttendController.Instance.CanSign;
	}
    
    public void BuyEnSp()
    {
        UIManager.UIHandler.Instance.ShowControl("BuyEnegySpControl");
    }
        
    private void ViewSpecialItemCallBack(uint msgId, object msg)
    {
        // A reply that is not a ViewSpecialItem stores null.
        data = msg as ViewSpecialItem;
        UpdateView();
    }

    private void RefreshNotifications()
    {
        // Event polling is skipped once an unread entry has been found; the platform message check
        // runs on every call.
        if (m_event_need_refresh) {
            refresh_event();
        }
        refreshK9Message();
    }

    public void refresh_event()
    {
        // Sends two queries that differ only in category, 1 for the friend handler and 3 for the
        // system handler, then restarts the 600-second wait.
        if (m_event_refresh_tick >= mc_event_refresh_time){
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("thetype", "0");
            arg.AddParam("category", "1");
            NetworkHandler.Instance.Request(155001, arg, this.event_friend_ok_del, fail_del);

            arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("thetype", "0");
            arg.AddParam("category", "3");
            NetworkHandler.Instance.Request(155001, arg, this.event_sys_ok_del, fail_del);
            m_event_refresh_tick = 0;
        }
    }
    
    private void event_friend_ok_del(uint msgId, object msg) {
        EventMsgData messageData = (EventMsgData)msg;
        // The first entry whose s is 0 stops polling and turns on both badges; later entries are
        // not checked.
        foreach (EventMsgInfo msgInfo in messageData.data)
        {
            if (msgInfo.s == 0)
            {
                m_event_need_refresh = false;
                NewS.enabled = true;
                AllNewS.enabled = true;
                break;
            }
        }
    }

    private void event_sys_ok_del(uint msgId, object msg) {
        EventMsgData messageData = (EventMsgData)msg;
        foreach (EventMsgInfo msgInfo in messageData.data) {
            if (msgInfo.s == 0) {
                m_event_need_refresh = false;
                NewS.enabled = true;
                AllNewS.enabled = true;
                break;
            }
        }
    }

    private void refreshK9Message() {
        if (KNPlatformHandler.CheckMessage()){
            NewS.enabled = true;
            AllNewS.enabled = true;
        }
    }

    private void fail_del(uint msgId, object err) {
        UIHandler.Instance.ShowDialog( DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg );
    }

    public void clear_new()
    {
        // Resumes polling with the tick at 0, so the next server query waits a full 600 seconds of
        // accumulated time.
        m_event_need_refresh = true;
        NewS.enabled = false;
        // NewS was just turned off, so AllNewS now depends only on the achievement and task
        // counts.
        if (achNum ==0 && taskNum ==0 && this.NewS.enabled == false)
            AllNewS.enabled = false;
        else
            AllNewS.enabled = true;
        m_event_refresh_tick = 0;
    }

    public void set_new()
    {
        // Stops polling because the badge is already on.
        m_event_need_refresh = false;
        NewS.enabled = true;
        AllNewS.enabled = true;
    }
}
