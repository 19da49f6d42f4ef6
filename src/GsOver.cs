/*
 * Drives the post-match results screen: a team summary page and five paired player pages, which
 * the user swipes between horizontally with iTween slides and a row of index dots. Start builds
 * the six pages once from scene objects and fills them from the replay and match info. OnEnable
 * resets the view to the summary page on later enables. Update feeds touch and mouse positions
 * into begin_drag and end_drag, which call SwitchView; SwitchView arms m_tick so that Update hides
 * the outgoing page after its slide. A chain of sequential network requests, one per id in
 * match_return_one, marks stat rows that equal the returned records.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;

public class GsOver : Page
{	
	// singletone
	private static GsOver instance = null;
    /// <summary>
    /// Finds the scene's GsOver on the first call and caches it. When none is found it logs an
    /// error and returns null, and the next call searches again.
    /// </summary>
    public static GsOver get_single()
    {
        if(!instance)
        {
            instance = (GsOver)FindObjectOfType(typeof(GsOver));
            if (!instance)
                Debug.LogError("There needs to be one active test script on a GsOver in your scene.");
        }
		return instance;
    }
    /// <summary>
    /// Fills the singleton cache before Start runs.
    /// </summary>
    void Awake() {
        get_single();
    }

	// private
    private const float mc_speed = 120;
	
	/// <summary>
	/// Holds six pages once Start has run: index 0 is the team summary, and 1 to 5 pair red and
	/// blue layout slots 0 to 4. Indexes line up with m_index_spirit_list.
	/// </summary>
	private List<meltania.MatchGUIResultPage> m_page_list = new List<meltania.MatchGUIResultPage>();
	
	/// <summary>
	/// Local x offset that a page slides to or from during a switch; positive is to the right.
	/// </summary>
	public const int mc_move_dis = 1200;
	
	/// <summary>
	/// m_current_index is the page shown now. m_last_index is the page shown before the current
	/// switch, and SwitchView keeps its GameObject in m_last_go.
	/// </summary>
	private int m_current_index = 0;
    private int m_last_index = 0;
	/// <summary>
	/// Position in match_return_one of the player whose record request is in flight.
	/// </summary>
	private int m_new_point_index = 0;
	
	/// <summary>
	/// Seconds left before m_last_go is hidden; -1 means no hide is pending.
	/// </summary>
	private float m_tick = -1;
	
	/// <summary>
	/// Matches the 1 second that SwitchView writes into m_tick, so the outgoing page is hidden when
	/// its slide ends.
	/// </summary>
	private const float mc_move_time = 1;
	
	private GameObject m_last_go = null;
	
	private List<UISprite> m_index_spirit_list = new List<UISprite>();


    /// <summary>
    /// Press position recorded by begin_drag. m_drag_begin stays true until a swipe has switched
    /// pages.
    /// </summary>
    private float m_x_value = 0f;
	private float m_y_value = 0f;
	private bool m_drag_begin = false;
	
	
	/// <summary>
	/// Start destroys its localization agents and deactivates it.
	/// </summary>
	public GameObject att_unit = null;
	
	
	/// <summary>
	/// Start runs only once per component, so this branch is the reset path for every enable after
	/// the first. It cancels any pending hide, returns to the summary page at the origin and
	/// reloads both team logos. On the first enable m_init is still false, and Start does this work
	/// instead.
	/// </summary>
	void OnEnable(){
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_DETAIL_RESULT);
		UIManager.UIHandler.Instance.SwitchBG("BG20",isAnim);
		if( m_init == true ){
			m_tick = -1;
			m_current_index = m_last_index = 0;
			refresh_index();
			m_page_list[0].stop();
			m_page_list[0].get_go().transform.localPosition = Vector3.zero;
			m_page_list[0].fade(0.3f);
			ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mReplayInfo.teams[0].i.ToString(),new ResourceLoad.TextureLoadedCallBack(left_logo_del));
			ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mReplayInfo.teams[1].i.ToString(),new ResourceLoad.TextureLoadedCallBack(right_logo_del));
		}
	}
    bool m_init = false;
	
	UITexture m_left_logo = null;
	UITexture m_right_logo = null;
	
	void Start () {
		if(!m_init ){
			foreach( var _type in att_unit.GetComponentsInChildren<NLocalizeAgent>() ){
				Destroy(_type);
			}
			att_unit.SetActive(false);
			// Dots Pindex0 to Pindex5, one per page; only the first starts lit.
			for( int i = 0 ; i < 6 ; ++i ){
				m_index_spirit_list.Add(transform.FindChild("Index").FindChild("Pindex"+i).GetComponent<UISprite>() );
				if( i != 0 ){
					m_index_spirit_list[i].enabled = false;
				}
			}
			
			GameObject _go = gameObject.transform.FindChild("P").gameObject;
			
			m_left_logo = _go.transform.Find("LeftLogo").GetComponent<UITexture>();
			m_right_logo = _go.transform.Find("RightLogo").GetComponent<UITexture>();

			// P becomes the summary page and P1 the first player page. Four clones of P1, sharing
			// its parent, scale and position, complete the five player pages.
			m_page_list.Add(new meltania.MatchGUIResultPage(_go,true,true));
			
			_go = gameObject.transform.FindChild("P1").gameObject;
			
			m_page_list.Add(new meltania.MatchGUIResultPage(_go,false,true));
			
			for( int i = 0 ; i < 4 ; ++i ){
				GameObject _new_go = GameObject.Instantiate(_go) as GameObject;
				_new_go.transform.parent = _go.transform.parent;
				_new_go.transform.localScale = _go.transform.localScale;
				_new_go.transform.localPosition = _go.transform.localPosition;
				
				m_page_list.Add(new meltania.MatchGUIResultPage(_new_go,false,false));
			}
			m_init = true;
			
			
			
			// First-time logo load; OnEnable repeats it on later enables.
			ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mReplayInfo.teams[0].i.ToString(),new ResourceLoad.TextureLoadedCallBack(left_logo_del));
			ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mReplayInfo.teams[1].i.ToString(),new ResourceLoad.TextureLoadedCallBack(right_logo_del));
		}
		
		
		List<MsgMatchPosSkill> _red = GameCore.GameInfo.mReplayInfo.teams[0].on;
		List<MsgMatchPosSkill> _blue = GameCore.GameInfo.mReplayInfo.teams[1].on;
		
		// Only i from 2 to 6 does anything: page i-1 (1 to 5) gets layout slot i-2 (0 to 4). A
		// side whose list is null or too short for the slot passes -1 for id and level. Example
		// with 5 red and 3 blue entries: slot 3 skips the first test, hits the second and passes
		// -1, -1 for blue. When both sides lack the slot, the third test passes all -1.
		for( int i = 1 ; i < 7 ; ++i ){
			if( i > 1 ){
				meltania.NPlayer _red_player = MatchMain.get_single().get_match().get_layout_player(true,i-2);
				meltania.NPlayer _blue_player = MatchMain.get_single().get_match().get_layout_player(false,i-2);
				
				if( _red == null || _red.Count <= i-2 ){
					if( _blue != null && _blue.Count > i-2 ){
						m_page_list[i-1].set_info(_red_player,_blue_player,-1,-1,_blue[i-2].i,_blue[i-2].lv);
						continue;
					}
				}
				
				if( _blue == null || _blue.Count <= i-2 ){
					if( _red != null && _red.Count > i-2 ){
						m_page_list[i-1].set_info(_red_player,_blue_player,_red[i-2].i,_red[i-2].lv,-1,-1);
						continue;
					}
				}
				
				if( _red == null || _red.Count <= i-2 ){
					if( _blue == null || _blue.Count <= i-2 ){
						m_page_list[i-1].set_info(_red_player,_blue_player,-1,-1,-1,-1);
						continue;
					}
				}
				
				m_page_list[i-1].set_info(_red_player,_blue_player,_red[i-2].i,_red[i-2].lv,_blue[i-2].i,_blue[i-2].lv);
			}
		}
		
		meltania.MatchInitInfo _info = MatchMain.get_single().get_match().get_match_info();
		
		// Summary rows 0 to 5 hold two-pointers and three-pointers with made and attempted counts,
		// then rebounds, steals, assists and blocks.
		m_page_list[0].set_info(_info.red_team.get_name(),_info.red_score.ToString(),_info.blue_team.get_name(),_info.blue_score.ToString(),GameCore.GameInfo.mReplayInfo.teams[0].tf,GameCore.GameInfo.mReplayInfo.teams[1].tf);
		m_page_list[0].set_value_pair(0,_info.red_team_info.twoPointShotSucc,_info.blue_team_info.twoPointShotSucc,_info.red_team_info.twoPointShot,_info.blue_team_info.twoPointShot);
		m_page_list[0].set_value_pair(1,_info.red_team_info.threePointShotSucc,_info.blue_team_info.threePointShotSucc,_info.red_team_info.threePointShot,_info.blue_team_info.threePointShot);
		m_page_list[0].set_value_pair(2,_info.red_team_info.reboundSucc,_info.blue_team_info.reboundSucc);
		m_page_list[0].set_value_pair(3,_info.red_team_info.stealSucc,_info.blue_team_info.stealSucc);
		m_page_list[0].set_value_pair(4,_info.red_team_info.assist,_info.blue_team_info.assist);
		m_page_list[0].set_value_pair(5,_info.red_team_info.blockSucc,_info.blue_team_info.blockSucc);
		
		// player_info holds red players at 0 to 4 and blue at 5 to 9, so page i+1 pairs
		// player_info[i] with player_info[i+5] in the same rows as the summary.
		for( int i = 0 ; i < 5 ; ++ i ){
			m_page_list[i+1].clear_mask();
			m_page_list[i+1].set_value_pair(0,_info.player_info[i].twoPointShotSucc,_info.player_info[i+5].twoPointShotSucc,_info.player_info[i].twoPointShot,_info.player_info[i+5].twoPointShot);
			m_page_list[i+1].set_value_pair(1,_info.player_info[i].threePointShotSucc,_info.player_info[i+5].threePointShotSucc,_info.player_info[i].threePointShot,_info.player_info[i+5].threePointShot);
			m_page_list[i+1].set_value_pair(2,_info.player_info[i].reboundSucc,_info.player_info[i+5].reboundSucc);
			m_page_list[i+1].set_value_pair(3,_info.player_info[i].stealSucc,_info.player_info[i+5].stealSucc);
			m_page_list[i+1].set_value_pair(4,_info.player_info[i].assist,_info.player_info[i+5].assist);
			m_page_list[i+1].set_value_pair(5,_info.player_info[i].blockSucc,_info.player_info[i+5].blockSucc);
			m_page_list[i+1].refresh_mask();
			m_page_list[i+1].stop();
		}
		
		// Shows the summary page at the origin with its fade, the same reset OnEnable applies on
		// later enables.
		m_tick = -1;
        m_last_index = 0;
        m_current_index = 0;
		refresh_index();
		m_page_list[0].stop();
		m_page_list[0].get_go().transform.localPosition = Vector3.zero;
		m_page_list[0].fade(0.3f);
		
		// Requests the first player's record. get_oneinfo_success requests each following one, so
		// requests go out one at a time in list order.
		if( GameCore.GameInfo.match_return_one != null && GameCore.GameInfo.match_return_one.Count > 0 ){
			m_new_point_index = 0;
			NetworkArgument _arg = new NetworkArgument();
			_arg.AddParam("uid",GameCore.GameInfo.mUserID.ToString());
			_arg.AddParam("player_id",GameCore.GameInfo.match_return_one[0].ToString());
			NetworkHandler.Instance.Request(199000,_arg,get_oneinfo_success,get_oneinfo_failure);
		}
	}

	/// <summary>
	/// Handles one record reply for match_return_one[m_new_point_index]. The local side is chosen
	/// by comparing mPlayerName with team 0's name. On that side, the layout slot whose card id
	/// matches gets a stat row marked new when the match value equals the record value and that
	/// row's break field is positive. Rows follow the 0 to 5 order of set_value_pair, and
	/// set_new_point gets true for red, false for blue.
	/// </summary>
	void get_oneinfo_success(uint msgId, object msg)
	{
		meltania.MatchInitInfo _info = MatchMain.get_single().get_match().get_match_info();
		
		PlayerRecordOneInfo _resp = (PlayerRecordOneInfo)msg;
		RecordInfo _record_info = _resp.data;
		
		if( GameCore.GameInfo.mPlayerName == GameCore.GameInfo.mReplayInfo.teams[0].n ){
			for( int i = 0 ; i < 5 ; ++ i ){
				if( GameCore.GameInfo.match_return_one[m_new_point_index] == MatchMain.get_single().get_match().get_layout_player(true,i).get_card_id() ){
					if( _info.player_info[i].twoPointShotSucc == _record_info.twoPointShotSucc && _record_info.twoPointShotSucc_break > 0 ){
						m_page_list[i+1].set_new_point(0,true);
					}
					if( _info.player_info[i].threePointShotSucc == _record_info.threePointShotSucc && _record_info.threePointShotSucc_break > 0 ){
						m_page_list[i+1].set_new_point(1,true);
					}
					if( _info.player_info[i].reboundSucc == _record_info.reboundSucc && _record_info.reboundSucc_break > 0 ){
						m_page_list[i+1].set_new_point(2,true);
					}
					if( _info.player_info[i].stealSucc == _record_info.stealSucc && _record_info.stealSucc_break > 0 ){
						m_page_list[i+1].set_new_point(3,true);
					}
					if( _info.player_info[i].assist == _record_info.assist && _record_info.assist_break > 0 ){
						m_page_list[i+1].set_new_point(4,true);
					}
					if( _info.player_info[i].blockSucc == _record_info.blockSucc && _record_info.blockSucc_break > 0 ){
						m_page_list[i+1].set_new_point(5,true);
					}
				}
			}
		}else{
			for( int i = 0 ; i < 5 ; ++ i ){
				if( GameCore.GameInfo.match_return_one[m_new_point_index] == MatchMain.get_single().get_match().get_layout_player(false,i).get_card_id() ){
					if( _info.player_info[i+5].twoPointShotSucc == _record_info.twoPointShotSucc && _record_info.twoPointShotSucc_break > 0 ){
						m_page_list[i+1].set_new_point(0,false);
					}
					if( _info.player_info[i+5].threePointShotSucc == _record_info.threePointShotSucc && _record_info.threePointShotSucc_break > 0 ){
						m_page_list[i+1].set_new_point(1,false);
					}
					if( _info.player_info[i+5].reboundSucc == _record_info.reboundSucc && _record_info.reboundSucc_break > 0 ){
						m_page_list[i+1].set_new_point(2,false);
					}
					if( _info.player_info[i+5].stealSucc == _record_info.stealSucc && _record_info.stealSucc_break > 0 ){
						m_page_list[i+1].set_new_point(3,false);
					}
					if( _info.player_info[i+5].assist == _record_info.assist && _record_info.assist_break > 0 ){
						m_page_list[i+1].set_new_point(4,false);
					}
					if( _info.player_info[i+5].blockSucc == _record_info.blockSucc && _record_info.blockSucc_break > 0 ){
						m_page_list[i+1].set_new_point(5,false);
					}
				}
			}
		}
		
		// Moves to the next id and requests it; after the last reply the chain ends. A failure
		// also ends it, since get_oneinfo_failure sends no further request.
		++ m_new_point_index;
		if( GameCore.GameInfo.match_return_one.Count > m_new_point_index ){
			NetworkArgument _arg = new NetworkArgument();
			_arg.AddParam("uid",GameCore.GameInfo.mUserID.ToString());
			_arg.AddParam("player_id",GameCore.GameInfo.match_return_one[m_new_point_index].ToString());
			NetworkHandler.Instance.Request(199000,_arg,get_oneinfo_success,get_oneinfo_failure);
		}
	}

	void get_oneinfo_failure(uint msgId, object err)
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
	}

	private void left_logo_del(Texture2D _tex){
		m_left_logo.mainTexture = _tex;
	}
	
	private void right_logo_del(Texture2D _tex){
		m_right_logo.mainTexture = _tex;
	}
	
	void OnDisable () {
	}
	
	/// <summary>
	/// After a switch m_tick counts down from 1; when it reaches 0 the page that slid out is
	/// deactivated.
	/// </summary>
	void Update () {
		if( m_tick > 0 ){
			m_tick -= Time.deltaTime;
			if( m_tick <= 0 ){
				m_tick = -1;
				m_last_go.SetActive(false);
				m_last_go = null;
				
			}
		}
		
		// Touch and mouse feed the same drag state. end_drag runs on every move and on every frame
		// the button is held, so a page switches as soon as the drag crosses the threshold, not on
		// release.
		foreach( Touch _to in Input.touches ){
			if( _to.phase == TouchPhase.Began ){
				begin_drag(_to.position.x,_to.position.y);
			}
			if( _to.phase == TouchPhase.Moved ||
				_to.phase == TouchPhase.Ended ){
				end_drag(_to.position.x,_to.position.y);
			}
		}
		
		if( Input.GetMouseButtonDown(0) ){
			begin_drag(Input.mousePosition.x,Input.mousePosition.y);
		}
		
		if( Input.GetMouseButtonUp(0) || Input.GetMouseButton(0) ){
			end_drag(Input.mousePosition.x,Input.mousePosition.y);
		}
		
		// Every page is updated each frame, whether shown or hidden.
		foreach( meltania.MatchGUIResultPage _page in m_page_list ){
			_page.update();
		}
	}
	
	public void render(){
	}
	
	private void close_b(){
		MatchMain.back_to_result();
	}

    private void begin_drag(float _x,float _y){
		m_x_value = _x;
		m_y_value = _y;
		m_drag_begin = true;
    }
	
	/// <summary>
	/// A swipe needs more than 50 px of horizontal travel and at most 200 px of vertical travel
	/// from the press. Dragging right shows the previous page and dragging left the next; pressing
	/// at x=400 and dragging to x=340 moves one page forward. Too much vertical travel ignores this
	/// call but keeps the press. After a switch m_drag_begin clears, so one press switches at most
	/// one page.
	/// </summary>
	private void end_drag(float _x,float _y){	
		if( m_drag_begin == false ){
			return;
		}
		if( Mathf.Abs(_y - m_y_value) > 200 ){
			return;
		}
		if (Mathf.Abs(_x - m_x_value) > 50) {
				if (m_x_value < _x) {
	                if (m_current_index > 0)
	                    SwitchView(m_current_index - 1);
	            } else if (m_x_value > _x) {
	                if (m_current_index < m_page_list.Count - 1)
	                    SwitchView(m_current_index + 1);
	            }
				m_drag_begin = false;
		 }
	}
    
	/// <summary>
	/// Hides every page except the summary and lights only dot 0. It indexes both lists with the
	/// page index, so they need the same length.
	/// </summary>
	private void refresh_index(){
		for( int i = 1 ; i < m_page_list.Count ; ++ i ){
			m_page_list[i].get_go().SetActive(false);
			m_index_spirit_list[i].enabled = false;
		}
		m_page_list[0].get_go().SetActive(true);
		m_index_spirit_list[0].enabled = true;
	}
	
	/// <summary>
	/// Ignores the current index and out-of-range indexes, and runs any pending hide from an
	/// earlier switch at once. Moving forward, the outgoing page slides to x=-1200 and the new one,
	/// placed at the origin and shown, slides in from x=+1200; moving back mirrors this. Example,
	/// page 0 to 1: page 0 goes to -1200 and page 1 arrives from +1200. The old page is then stored
	/// for Update to hide one second later.
	/// </summary>
	private void SwitchView(int index)
    {
        if (index == m_current_index || index >= m_page_list.Count || index < 0)
            return;

		if( m_last_go != null ){
			m_last_go.SetActive(false);
			m_last_go = null;
		}
		
		m_current_index = index;
		
		if(m_last_index != -1)
		{
			iTween.Stop(m_page_list[m_last_index].get_go());
			if(m_last_index < m_current_index){
				iTween.MoveTo(m_page_list[m_last_index].get_go(), iTween.Hash("position", new Vector3(-GsOver.mc_move_dis, 0, 0), "time", GsOver.mc_move_time, "delay", 0.0f,"islocal",true,"ignoretimescale",false));
			}else{
				iTween.MoveTo(m_page_list[m_last_index].get_go(), iTween.Hash("position", new Vector3(GsOver.mc_move_dis, 0, 0), "time", GsOver.mc_move_time, "delay", 0.0f,"islocal",true,"ignoretimescale",false));
			}
			m_index_spirit_list[m_last_index].enabled = false;
		}
		
		m_page_list[m_current_index].get_go().transform.localPosition = Vector3.zero;
		m_page_list[m_current_index].get_go().SetActive(true);
		// Stops any slide still running on the incoming page before starting its new one.
		iTween.Stop(m_page_list[m_current_index].get_go());
		if(m_last_index < m_current_index){
			iTween.MoveFrom(m_page_list[m_current_index].get_go(), iTween.Hash("position", new Vector3(GsOver.mc_move_dis, 0, 0), "time", GsOver.mc_move_time, "delay", 0.0f,"islocal",true,"ignoretimescale",false));
		}else{
			iTween.MoveFrom(m_page_list[m_current_index].get_go(), iTween.Hash("position", new Vector3(-GsOver.mc_move_dis, 0, 0), "time", GsOver.mc_move_time, "delay", 0.0f,"islocal",true,"ignoretimescale",false));
		}
		m_index_spirit_list[m_current_index].enabled = true;
		
		m_last_go = m_page_list[m_last_index].get_go();
		m_last_index = m_current_index;
		
		m_page_list[m_current_index].fade(0);
		m_tick = 1;
    }
	
}
