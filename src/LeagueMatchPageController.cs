/*
 * Drives the league match page: it requests the player's league state, then fills in the score,
 * the refresh cost, the lineup power and one item per opponent slot, and scrolls the list to the
 * next unplayed match. Buttons send separate requests to fight the next match, replay a finished
 * one, refresh opponents or play all remaining matches. Replies to a fight or a replay store the
 * replay and open the match-ready page. Update animates a play-all reply one result at a time and
 * reloads the state when it finishes; setting playAllCount to -1 stops that animation.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UIManager;
using System;

public class LeagueMatchPageController : Page {
	/// <summary>
	/// Scroll values indexed by a match count from 0 to 8. search_info_info_del indexes it by
	/// matches played, and Update indexes it by the revealed match's index plus one, so 8 maps to
	/// the end at 1.
	/// </summary>
	private List<float> scrolBarPos = new List<float> ()
	{0,0,0.229f,0.458f,0.687f,0.916f,1f,1f,1f}
	;
	/// <summary>
	/// Results still to animate in play-all; -1 means idle, and Update acts only while this is
	/// above zero.
	/// </summary>
	private int playAllCount = -1;
	private int nowCount = 0;
	/// <summary>
	/// Seconds left in the pause after a revealed result; fight_all_del sets it to 0 so the first
	/// step runs at once.
	/// </summary>
	private float m_tick = 1.0f ;
	/// <summary>
	/// Scroll speed, in scroll-bar units per second, while moving toward the next match.
	/// </summary>
	private float mi_tick = 0.3f ;
	private LeagueFightAllResult fa ;
	private List<List<int>> teamPoints = null;
	private int refreshId = 0 ;
	private int refreshCount = 0 ;
	private List<LeagueMatchItem> lmi = new List<LeagueMatchItem> () ;
	/// <summary>
	/// Running total and best score; the best-score sprite shows only when the total reaches the
	/// best and is non-zero.
	/// </summary>
	private int NowPoint = 0 ;
	private int BPoint = 0 ;
	private int nowIndex = 0 ;
	public List<GameObject> teamItem = null ;
	private int totalMatch = 8;
	public UISprite MatchBestPoint= null ;
	public UILabel MatchCurrentPoint= null ;
	public UILabel RefreahValue= null ;
	public UISprite RefreahIcon= null ;
	public UIScrollBar teamScroBar= null ;
	public UILabel MatchName= null ;
	public BoxCollider PlayAllButton= null ;
	public UISprite PlayAllIcon= null ;
	public UILabel PlayAllText= null ;
	public GameObject Smalldialog= null ;
	public GameObject PlayAllView= null ;
	public GameObject ReplayView= null ;
	public GameObject RecordView= null ;
	public UILabel NewRcord= null ;
	public UISprite NewRcordSprite= null ;
	public UILabel NewPoints= null ;
	public List<UILabel> points = null ;
	public List<GameObject> playAllItem = null ;
	public FriendDetailBox _detailBox = null;
	public TweenAlpha playVfx = null ;
	public UILabel MatchPower = null ;
	private GameObject FriendDetailBoxObj = null;

	static private LeagueMatchPageController instance = null;
	/// <summary>
	/// Finds the scene instance on first use and caches it; logs an error and returns null if there
	/// is none.
	/// </summary>
	static public LeagueMatchPageController get_single(){
		if(!instance){
			instance = FindObjectOfType(typeof(LeagueMatchPageController)) as LeagueMatchPageController;
			if(!instance){
				Debug.LogError ("There needs to be one active test script on a LeaguePageController in your scene.");
			}
		}
		return instance;
	}

	/// <summary>
	/// Requests the league state, and the reply redraws the page in search_info_info_del; this is
	/// called on start and after every action that changes the state.
	/// </summary>
	void init(){
		NetworkArgument argument = new NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(158014u, argument, search_info_info_del, error_del);
	}
	void Awake(){
		get_single ();
	}
	void OnBack()
	{
		UIHandler.Instance.ShowPage("LeaguePage_New") ;
	}

	
	public override void PageStart( )
	{
		init () ;
		UIHelper.Instance.BackCallback = OnBack;
	}


	void time_update(DateTime _dt){
		if(this == null){
			return ;
		}
		if(gameObject == null){
			return ;
		}
		if(!gameObject.activeInHierarchy){
			return ;
		}
	}

	void OnEnable()
	{
		UIHandler.Instance.ShowControl("TopTitleControl", true) ;
		UIHandler.Instance.SwitchBG("LEAGUE_BG", isAnim) ;
	}
	
	void OnDisable()
	{
		// Closes every dialog and stops play-all so none of them stay open when the page is shown
		// again.
		UIHelper.Instance.BackCallback = null;
		Smalldialog.SetActive (false) ;
		PlayAllView.SetActive (false) ;
		playVfx.gameObject.SetActive (false) ;
		ReplayView.SetActive (false) ;
		RecordView.SetActive (false) ;
		playAllCount = -1 ;
		TopTitleController.Instance.ShowRightWidgets(true) ;
	}

	/// <summary>
	/// The match being revealed is totalMatch - playAllCount, and its target is the next scroll
	/// entry. With 8 results, index 0 targets scrolBarPos[1] = 0, which is already reached, so it
	/// shows at once. After the 1 s pause, index 1 targets 0.229, reached at 0.3 per second in
	/// about 0.76 s.
	/// </summary>
	void Update(){
		if (playAllCount > 0) {
			if(m_tick >0 ){
				m_tick -= Time.deltaTime ;
				if(m_tick <= 0 ){
					m_tick = 0 ;
				}
			}else{
				// Already at the target: clamp, reveal this result, add its points and start the
				// one-second pause.
				if(teamScroBar.scrollValue >= scrolBarPos[totalMatch-playAllCount+1]){
					teamScroBar.scrollValue = scrolBarPos[totalMatch-playAllCount+1] ;
					lmi[totalMatch-playAllCount].update_info(fa.data[nowCount]) ;
					NowPoint += fa.data[nowCount].p ;
					MatchBestPoint.enabled = (NowPoint >= BPoint && NowPoint != 0 )? true : false ;
					MatchCurrentPoint.text = NowPoint.ToString () ;
					playAllCount -- ;
					nowCount ++ ;
					m_tick = 1 ;
				}else{
					// Otherwise move toward the target and apply the same step in the frame it is
					// reached.
					teamScroBar.scrollValue += Time.deltaTime*mi_tick ;
					if(teamScroBar.scrollValue >= scrolBarPos[totalMatch-playAllCount+1]){
						teamScroBar.scrollValue = scrolBarPos[totalMatch-playAllCount+1] ;
						lmi[totalMatch-playAllCount].update_info(fa.data[nowCount]) ;
						NowPoint += fa.data[nowCount].p ;
						MatchBestPoint.enabled = (NowPoint >= BPoint && NowPoint != 0 )? true : false ;
						MatchCurrentPoint.text = NowPoint.ToString () ;
						playAllCount -- ;
						nowCount ++ ;
						m_tick = 1 ;
					}
				}
			}
			// After the last result, hide the play-all view and reload the state from the server.
			if(playAllCount == 0){
				PlayAllView.SetActive (false) ;
				playVfx.gameObject.SetActive (false) ;
				init() ;
			}
		}
	}

	void fight_all_del(uint msgId, object msg)
	{
		fa = msg as LeagueFightAllResult ;
		PlayAllView.SetActive (true) ;
		nowCount = 0 ;
		playAllCount = fa.data.Count ;
		// Starts the scroll at the first remaining match's target, so its result appears on the
		// first frame; for example, 3 results give index 5 and scrolBarPos[6] = 1.
		teamScroBar.scrollValue = scrolBarPos[totalMatch-playAllCount+1] ;
		playVfx.gameObject.SetActive (true) ;
		playVfx.Play(true) ;

		m_tick = 0 ;

	}
	/// <summary>
	/// Deducts the refresh cost locally from the currency that refreshId names, then reloads; other
	/// ids deduct nothing.
	/// </summary>
	void refreah_fight_info_del(uint msgId, object msg)
	{
		if (refreshId == 30003) {
			GameInfo.Bank.yb -= refreshCount;
			GameInfo.InvokeBankInfoUpdate();
		}
		
		if (refreshId == 30004) {
			GameInfo.Bank.jb -= refreshCount;
			GameInfo.InvokeBankInfoUpdate();
		}

		init() ;
	}

	/// <summary>
	/// Shared by a new fight and a replay: stores the replay data and the returned points, then
	/// opens the match-ready page.
	/// </summary>
	void fight_one_del(uint msgId, object msg)
	{
		LeagueFightResult fr = msg as LeagueFightResult;
		GameInfo.mReplayInfo = fr.data.replay;
		GameInfo.mReplayType = REPLAY_TYPE.LEAGUE;
		GameInfo.mFieldType = FIELD_TYPE.NORMAL;
        GameInfo.match_return_one = fr.data.p;

        UIHandler.Instance.ShowPage("MatchReadyPage", null, true);

	}
	void search_info_info_del(uint msgId, object msg)
	{
		LeagueFightStateResult fsr = msg as LeagueFightStateResult;
		MatchName.text = GameCore.GameInfo.mPlayerName +"     [ffdf67]Lv. "+GameCore.GameInfo.Bank.lv;
		refreshId = fsr.data.cost.i ;
		refreshCount = fsr.data.cost.a ;
		RefreahValue.text = fsr.data.cost.a.ToString();
		RefreahIcon.spriteName = fsr.data.cost.i.ToString();
		BPoint = fsr.data.rank.bp ;
		NowPoint = fsr.data.rank.tp ;
		MatchBestPoint.enabled = (NowPoint >= BPoint && NowPoint != 0 )? true : false ;
		MatchCurrentPoint.text = NowPoint.ToString () ;
		// Lineup power is the sum of league prices for the first five lineup cards, skipping
		// missing cards; LeagueType 2 or 4 passes 1 to GetLeaPrice, and any other type passes 2.
		int p = 0 ;
		for(int l =0 ; l<=4; l++){
			Card c = GameCore.GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[l]);
			if(c == null)
				continue ;
			if(GameCore.GameInfo.Bank.LeagueType == 2 ||GameCore.GameInfo.Bank.LeagueType ==  4){
				p += c.GetLeaPrice(1) ;
			}else{
				p += c.GetLeaPrice(2) ;
			}
		}
		MatchPower.text = p.ToString() ;
		// Slots below fight.n get their rank points, the slot equal to fight.n is flagged true as
		// the next match, and later slots get no points. fight.g needs an entry for every team
		// item.
		for(int i =0 ; i < teamItem.Count ; i++){
			if(i < fsr.data.fight.n){
				LeagueMatchItem lm = new LeagueMatchItem(teamItem[i], gameObject) ;
				lm.update_info(fsr.data.fight.g[i],fsr.data.rank.p[i], i, false) ;
				lmi.Add(lm) ;
			}else{
				LeagueMatchItem lm = new LeagueMatchItem(teamItem[i], gameObject) ;
				if(i == fsr.data.fight.n){
					lm.update_info(fsr.data.fight.g[i], null, i, true) ;
				}else{
					lm.update_info(fsr.data.fight.g[i],null, i, false) ;
				}
				lmi.Add(lm) ;
			}
		}
		// Scroll position for n played matches; for example, n = 3 gives 0.458.
		teamScroBar.scrollValue = scrolBarPos[fsr.data.fight.n] ;
		teamPoints = fsr.data.rank.p ;
		// A scoreF above zero opens the record dialog; 2 selects one flag sprite and any other
		// positive value the other.
		if(fsr.data.scoreF > 0){
			Smalldialog.SetActive (true) ;
			RecordView.SetActive (true) ;
			if(fsr.data.scoreF == 2){
				NewRcordSprite.spriteName = "LEAGUE_flag" ;
			}else{
				NewRcordSprite.spriteName = "LEAGUE_flag01" ;
			}
			NewPoints.text = string.Format(NLocalizer.get_single().get_info(9000524),NowPoint) ;
		}
		string color = string.Empty ;
		// Once all 8 matches are played, play-all is disabled and its icon is greyed.
		if(fsr.data.fight.n == 8){
			color = "[342217]";
			PlayAllButton.enabled = false ;
			PlayAllIcon.color = new Color(0.5f,0.5f,0.5f) ;
		}else{
			color = "[56341f]" ;
			PlayAllButton.enabled = true ;
			PlayAllIcon.color = new Color(1f,1f,1f) ;
		}
		PlayAllText.text = color + NLocalizer.get_single().get_info(9000508) ;
	}
	void error_del(uint msgId, object err)
	{
		NetworkFrame.ErrMessage errMsg = (NetworkFrame.ErrMessage)err;
		UIHandler.Instance.ShowDialog (DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
	}

	//战斗
	void OnStart(){
		NetworkArgument argument = new NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(158012u, argument, fight_one_del, error_del);
	}
	//找对手
	void OnSearch(){
	}
	/// <summary>
	/// Checks the balance of the currency that refreshId names before asking; only a "confirm"
	/// answer sends the refresh request.
	/// </summary>
	void OnRefreah(){
		if(refreshId==30003 && GameInfo.Bank.yb<refreshCount)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, NLocalizer.get_single().get_info(9000471), NLocalizer.get_single().get_info(9000586));
			return;
		}
		if(refreshId==30004 && GameInfo.Bank.jb<refreshCount)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, NLocalizer.get_single().get_info(9000471), NLocalizer.get_single().get_info(9000586));
			return;
		}
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000471), NLocalizer.get_single().get_info(9000590),delegate(string msg){
			if(msg== "confirm")
			{
				NetworkArgument argument = new NetworkArgument();
				argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				NetworkHandler.Instance.Request(158011u, argument, refreah_fight_info_del, error_del);
			}
		}) ;
	}
	void OnPlayAll(){
		// Play-all requires the configured VIP level.
		if(NewStaticData.Instance.NewLeagueConfig.vip > GameCore.GameInfo.Bank.vip){
			UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, NLocalizer.get_single().get_info(9000471), NLocalizer.get_single().get_info(9000587));
			return ;
		}
		NetworkArgument argument = new NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

		NetworkHandler.Instance.Request(158013u, argument, fight_all_del, error_del);
	}

	/// <summary>
	/// Labels before the last take the match's point entries from index 4 onward, and the last
	/// label shows their sum; entries 10, 20, 5 and 0 give 35. Missing entries leave their labels
	/// unchanged.
	/// </summary>
	void ReviewMatch(int index){
		Smalldialog.SetActive (true) ;
		ReplayView.SetActive (true) ;
		nowIndex = index ;
		if (teamPoints.Count > index) {
			int nor = 0;
			for( int i = 0 ; i<points.Count-1 ; i++){
				if(i+4 < teamPoints[index].Count){
					points[i].text = teamPoints[index][i+4].ToString() ;
					nor += teamPoints[index][i+4] ;
				}
			}
			points[points.Count-1].text = nor.ToString();
		}
	}
	/// <summary>
	/// Builds the detail box from the prefab once and keeps the object for reuse.
	/// </summary>
	void SelectTeam(int index){
		if (_detailBox == null) {
			GameObject obj = FriendDetailBoxObj;
			if(obj == null){
				GameObject prefab = Resources.Load ("Prefabs/Others/FriendDetailBox") as GameObject;
				if (prefab != null) {
					GameObject tmp = Instantiate (prefab) as GameObject;
					// Redirects the box's button messages to this page so handlers such as
					// close_friend_detail_box run here.
					foreach(UIButtonMessage btn in tmp.GetComponentsInChildren<UIButtonMessage>()){
						btn.target = gameObject;
					}
					tmp.transform.parent = transform;
					tmp.transform.localPosition = new Vector3 (0, 0, -150);
					tmp.transform.localScale = Vector3.one;
					_detailBox = new FriendDetailBox (tmp);

					FriendDetailBoxObj = tmp;
				}
			}else{
				_detailBox = new FriendDetailBox (FriendDetailBoxObj);
			}
		}
		// Still null only if the prefab failed to load.
		if (_detailBox == null) {
			return;
		}
		_detailBox.refresh_League_Box_info (index) ;
		_detailBox.switch_active (true);
	}

	void close_friend_detail_box()
	{
		// Only hides the object; _detailBox stays set, so the next SelectTeam shows the same box
		// again.
		FriendDetailBoxObj.SetActive (false) ;
	}

	void OnCloseReplay(){
		Smalldialog.SetActive (false) ;
		ReplayView.SetActive (false) ;
	}
	void OnCloseResults(){
		Smalldialog.SetActive (false) ;
		RecordView.SetActive (false) ;
	}
	void OnClosePlayAll(){
		Smalldialog.SetActive (false) ;
		PlayAllView.SetActive (false) ;
		// Setting -1 stops any play-all animation still running in Update before the reload.
		playAllCount = -1 ;
		init() ;
	}

	/// <summary>
	/// Replays the match picked in ReviewMatch, sending its index as tid.
	/// </summary>
	void OnReplay(){
		Smalldialog.SetActive (false) ;
		ReplayView.SetActive (false) ;
		NetworkArgument argument = new NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		argument.AddParam("tid", nowIndex.ToString());
		NetworkHandler.Instance.Request(158016u, argument, fight_one_del, error_del);
	}

	void ChangePlayer(){
		UIHandler.Instance.ShowPage("LineUpPage", (page)=> {
			page.GetComponent<LineUpPageController>().Init(LayoutPosition.LayoutPosition_PG, 4, false);
		}) ;
	}
	void Info_b(){
		UIHandler.Instance.ShowDialog (DialogStyle.DS_ConfirmOnly,  NLocalizer.get_single().get_info(9000471), NLocalizer.get_single().get_info(9000585), null, false, true, null, true);
	}
}
