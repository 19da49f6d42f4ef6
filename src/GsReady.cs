/*
 * Runs the pre-match loading screen. Each enable resets state, builds the ten player cards through
 * a NaStremIniter queue of steps, fills the cards and the two team panels from the replay data,
 * and animates a Loading text and two rotating lights. The match starts in begin_game only after
 * the forced wait, all init steps and the field asset are done. The field asset comes from an
 * async load with a 20 second timeout that falls back to a default prefab, and m_begin with
 * m_ani_ok lets whichever finishes last start the match.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;
using GameCore;

public class GsReady : Page
{	
	public UILabel m_loading_text = null;
	
	private const float mc_scale_s = 1;
	
	private const string m_default_plant_res = @"Prefabs/Prefab/PlantRes1";
	
	private const float mc_point_wait_time = 0.5f;
	private const float mc_over_time = 4;	// 进入游戏前的强制等待时间

	private const float mc_speed = 60;
	
	private const float m_plant_wait_time = 20;	// 网络获取球场资源等待时间
	
	private int m_point_wait_index = 0;
	private float m_point_wait_tick = 0;
	
	private string m_point_str = string.Empty;
	
	private meltania.GuiMatchInfo m_red_info = null;
	private meltania.GuiMatchInfo m_blue_info = null;
	
	private List<meltania.MatchCard> m_red_card_list = new List<meltania.MatchCard>();
	private List<meltania.MatchCard> m_blue_card_list = new List<meltania.MatchCard>();
	
	private float m_tick = -1f;
	
	private Transform m_root = null;
	
	private UISprite m_light1 = null;
	private UISprite m_light2 = null;
	
	private int m_plant_id = 1;
	/// <summary>
	/// Queue of init steps; Update advances it and sets it to null once is_finish reports true.
	/// </summary>
	private meltania.NaStremIniter m_initer = null;
	
	private bool m_base_init = false;
	private bool m_res_init = false;
	/// <summary>
	/// m_begin means the wait and init steps are done, and m_ani_ok means the field asset is ready;
	/// whichever becomes true second starts the match.
	/// </summary>
	private bool m_begin = false;
	
	private bool m_ani_ok = true;
	
	/// <summary>
	/// Set once the match object exists; later asset callbacks are then ignored.
	/// </summary>
	private bool m_game_begin = false;
	
	/// <summary>
	/// Seconds left for the async field load; -1 when no load is being timed.
	/// </summary>
	private float m_plant_tick = -1;
	
	void Awake () {
		m_root = gameObject.transform.FindChild("Root");
		m_light1 =	m_root.FindChild("Light1").gameObject.GetComponent<UISprite>();
		m_light2 =	m_root.FindChild("Light2").gameObject.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Replaces m_initer with a new queue of two steps: build the cards and team panels, then add
	/// every card's base position to mMatchCardList, red first. begin_logic pushes enable_fun after
	/// these, so on first entry the cards exist before they are filled.
	/// </summary>
	private void init_base(){
		
		m_initer = new meltania.NaStremIniter();
		
		m_initer.push(delegate(){
			// The scene card becomes blue slot 0. Clones stepped 165 along x make blue slots 1 to
			// 4, and five more clones at y+390 form the red row.
			GameObject _card = m_root.FindChild("CardRoot").FindChild("Card").gameObject;
			foreach( var _agent in _card.GetComponentsInChildren<NLocalizeAgent>() ){
				DestroyImmediate(_agent);
			}
			m_blue_card_list.Add(new meltania.MatchCard(_card));
			for(int i = 1 ; i < 5 ; ++ i ){
				GameObject _new_card = GameObject.Instantiate(_card) as GameObject;
				_new_card.transform.parent = _card.transform.parent;
				_new_card.transform.localPosition = _card.transform.localPosition + new Vector3(165 * i,0,0);
				_new_card.transform.localScale = _card.transform.localScale;
				m_blue_card_list.Add(new meltania.MatchCard(_new_card));
			}
			for( int i = 0 ; i < 5 ; ++ i ){
				GameObject _new_card = GameObject.Instantiate(_card) as GameObject;
				_new_card.transform.parent = _card.transform.parent;
				_new_card.transform.localPosition = _card.transform.localPosition + new Vector3(165 * i,390,0);
				_new_card.transform.localScale = _card.transform.localScale;
				m_red_card_list.Add(new meltania.MatchCard(_new_card));
			}
			m_red_info = new meltania.GuiMatchInfo(m_root.FindChild("RedInfo").gameObject);
			m_blue_info = new meltania.GuiMatchInfo(m_root.FindChild("BlueInfo").gameObject);
		});
		
		m_initer.push(delegate(){
			foreach( var _item in m_red_card_list ){
				GameInfo.mMatchCardList.Add(_item.get_base_pos());
			}
			foreach( var _item in m_blue_card_list ){
				GameInfo.mMatchCardList.Add(_item.get_base_pos());
			}
		});
		
		m_base_init = true;
	}
	
	private void init_res(){
		// When animations must load, m_ani_ok stays false until ani_ok has run and the field asset
		// is ready.
		if( meltania.AtlasBank.get_single().need_load_ani() == true ){
			m_ani_ok = false;
			meltania.AtlasBank.get_single().load_ani(null,ani_ok);
		}
		// Toggled on every call; begin_logic calls this once per entry.
		GameInfo.slam_style = !GameInfo.slam_style;
		m_res_init = true;
	}
	
	/// <summary>
	/// Team 0 and players 0 to 4 fill the red side, and team 1 and players 5 to 9 the blue. Static
	/// card data is cloned for each card. Red cards fade in from the top at 0.3, 0.5 and on to 1.1
	/// s, blue cards from the bottom at 1.8 to 2.6 s, and the team panels at 2.3 s.
	/// </summary>
	private void enable_fun(){
		
		MsgReplay _bc = GameInfo.mReplayInfo;
		
		m_red_info.set_info(_bc.teams[0].n,"Lv. " + GameInfo.get_level_frome_exp(_bc.teams[0].ex).ToString());
		m_blue_info.set_info(_bc.teams[1].n,"Lv. " + GameInfo.get_level_frome_exp(_bc.teams[1].ex).ToString());
		
		for( int i = 0 ; i < 5 ; ++ i ){
			int _id = _bc.players[i].i;
			CommonCardData _data = (CommonCardData) NewStaticData.Instance.PlayerDataList.GetElement(_id).Clone();
			m_red_card_list[i].set_info(_data,(LayoutPosition)i,_bc.teams[0].i,_bc.players[i].x,_bc.players[i].s,_bc.players[i].lv);
			
			_id = _bc.players[i+5].i;
			
			_data = (CommonCardData) NewStaticData.Instance.PlayerDataList.GetElement(_id).Clone();
			
			m_blue_card_list[i].set_info(_data,(LayoutPosition)i,_bc.teams[1].i,_bc.players[i+5].x,_bc.players[i+5].s,_bc.players[i+5].lv);
			
			m_red_card_list[i].fade(true,meltania.NFadeDir.TOP,i*0.2f + 0.3f,0.5f);
			m_blue_card_list[i].fade(true,meltania.NFadeDir.BOTTOM,i*0.2f + 1.5f + 0.3f,0.5f);
			
			m_red_card_list[i].clear();
			m_blue_card_list[i].clear();
		}
		
		relationship_logic(0);
		relationship_logic(5);
		
		m_red_info.fade(meltania.NFadeDir.LEFT,2.3f,0.5f);
		m_blue_info.fade(meltania.NFadeDir.RIGHT,2.3f,0.5f);
	}
	
	/// <summary>
	/// For each of five players starting at _bindex (0 for red, 5 for blue), a relationship whose
	/// first group id is that player's id goes onto the card when every other non-zero id in the
	/// group belongs to one of the other four teammates. With group {A, B, 0}, A's card gets it
	/// only if B is on A's team; the 0 is skipped.
	/// </summary>
	private void relationship_logic(int _bindex){
		for( int i = 0 ; i < 5 ; ++ i ){
			foreach( CommonCardRelationship _rs in NewStaticData.Instance.CardRelationshipList ){
				if( _rs.group[0] == GameInfo.mReplayInfo.players[i+_bindex].i ){
					bool _isadd = true;
				    for( int k = 1 ; k < _rs.group.Count ; ++ k ){
						if( _rs.group[k] == 0 ){
							continue;
						}
						bool _isin = false;
						for( int j = 0 ; j < 5 ; ++ j ){
							if( j != i && _rs.group[k] == GameInfo.mReplayInfo.players[j+_bindex].i ){
								_isin = true;
								break;
							}
						}
						if( _isin == false ){
							_isadd = false;
							break;
						}
					}
					if( _isadd == true ){
						if( _bindex == 0 ){
							m_red_card_list[i].push_buffer(_rs.n);
						}else{
							m_blue_card_list[i].push_buffer(_rs.n);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Every enable resets the start flags, so the wait, init and asset checks all run again before
	/// the next match starts.
	/// </summary>
	void OnEnable () {
        UIManager.UIHandler.Instance.HideControl("TopTitleControl");
			m_game_begin = false;
		 	release_before_res();
		UIManager.UIHandler.Instance.SwitchBG("loading-background",isAnim);
		m_begin = false;
		SoundMgr.get_single().play_bgm(BgmType.LOADING,1);
		
		begin_logic();
	}
	
	/// <summary>
	/// Queues enable_fun behind any first-time build steps, then starts the queue and the 4 s
	/// forced wait.
	/// </summary>
	private void begin_logic(){
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.MATCH_LOADING);
		
        UIManager.UIHandler.Instance.HideControl("MenuBarControl");

		m_initer = new meltania.NaStremIniter();
		
		init_res();
		
		if( m_base_init == false ){
			init_base();
		}

		m_initer.push(enable_fun);
		
		if( m_res_init == false ){
			init_res();
		}
		
		m_initer.begin();

		m_tick = mc_over_time;
		
        UIManager.UIHandler.Instance.HidePage("LegendPage");
	}
	
	/// <summary>
	/// In fast mode, frees tip, guide and several UI controls, then unloads unused assets and
	/// forces a garbage collection before the match loads.
	/// </summary>
	void release_before_res(){
		if( GameInfo.fast_mode == true ){
			ScreenTiper.get_single().release();
			NaGuider.get_single().try_release_res();
            UIManager.UIHandler.Instance.DestroyControl("BroadcastControl");
            UIManager.UIHandler.Instance.HideControl("MenuBarControl");
            UIManager.UIHandler.Instance.DestroyControl("TopTitleControl");
            UIManager.UIHandler.Instance.DestroyControl("StoryControl");
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	/// <summary>
	/// Every 0.5 s the dot count rises through 1, 2, 3 and 4 dots and then returns to 1, because
	/// the index resets to 0 after four dots are built. Light1 turns at 60 degrees per second and
	/// Light2 turns the other way at 120.
	/// </summary>
	void update_wait_effect(){
		m_point_wait_tick += Time.deltaTime;
		if( m_point_wait_tick >= mc_point_wait_time ){
			m_point_wait_tick = 0;
			m_point_wait_index ++;
			m_point_str = string.Empty;
			for( int i = 0 ; i < m_point_wait_index ; ++ i ){
				m_point_str += ".";
			}
			if( m_point_wait_index > 3 ){
				m_point_wait_index = 0;
			}
		}
		m_loading_text.text = "Loading" + m_point_str;
		
		m_light1.transform.Rotate(Vector3.forward,mc_speed * Time.deltaTime);
		m_light2.transform.Rotate(Vector3.forward,-mc_speed * Time.deltaTime * 2);
		m_red_info.update();
		m_blue_info.update();
	}
	
	void Update () {

		meltania.AtlasBank.get_single().update();

		if( m_initer != null ){
			
			m_initer.update();
			
			if( m_initer.is_finish() == true ){
				m_initer = null;
			}
		}
		
		m_tick -= Time.deltaTime;
		
		// Fires once per entry after the wait and the init steps. If the field asset is not ready
		// yet, load_default_go or pre_load_finish starts the match later, because m_begin is
		// already true.
		if( m_tick <= 0 && m_initer == null && m_begin == false ){
			m_begin = true;
			if( m_ani_ok == true ){
				begin_game();
			}
		}
		
		update_wait_effect();

		// Load timeout: after 20 s with no reply, the field type falls back to NORMAL and the
		// default prefab is used. The failure flag is set, so later ani_ok calls skip the network
		// load.
		if( m_plant_tick > 0 ){
			m_plant_tick -= Time.deltaTime;
			if( m_plant_tick <= 0 ){
				m_plant_tick = -1;
				GameInfo.mFieldType = GameCore.FIELD_TYPE.NORMAL;
				load_default_go();
				GameInfo.m_plant_load_fail = true;
			}
		}
	}
	
	/// <summary>
	/// Creates the match under this page's grandparent at the origin with unit scale; m_game_begin
	/// then makes late pre_load_finish replies be ignored.
	/// </summary>
	private void begin_game(){
		GameObject _prefab = Resources.Load("Prefabs/GamePages/MatchCore") as GameObject;
        GameObject _spell = GameObject.Instantiate(_prefab, Vector3.zero, Quaternion.identity) as GameObject;
        _spell.transform.parent = transform.parent.parent;
        _spell.transform.localScale = new Vector3(mc_scale_s,mc_scale_s,mc_scale_s);
        _spell.transform.localPosition = Vector3.zero;
		UIManager.UIHandler.Instance.HideControl("MenuBarControl");
		m_game_begin = true;
	}

	/// <summary>
	/// Picks the field asset once animations are loaded. Field id 1, or an earlier failure, uses
	/// the default resource; any other id starts a 20 s timer and an async load of PlantRes plus
	/// the id. Field type 2 gives id 3 and loads PlantRes3.
	/// </summary>
	void ani_ok(){
		m_plant_id = (int)(GameInfo.mFieldType) + 1;
		if( m_plant_id == 1 ){
			load_default_go();
		}else{
			if( GameInfo.m_plant_load_fail == true ){
				load_default_go();
			}else{
				m_plant_tick = m_plant_wait_time;
                ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/Prefab/PlantRes"+m_plant_id,pre_load_finish,true);
			}
		}
	}
	
	private void load_default_go(){
		GameInfo.m_current_plant = Resources.Load(m_default_plant_res,typeof(GameObject)) as GameObject;
		m_ani_ok = true;
		if( m_begin == true ){
			begin_game();
		}
	}
	
	/// <summary>
	/// A null result counts as failure and falls back to the default. Otherwise the loaded object
	/// becomes the current field and the timer is cancelled.
	/// </summary>
	private void pre_load_finish(Object _go){
		if( m_game_begin == true ){
			return;
		}
		if( _go == null ){
				m_plant_tick = -1;
				GameInfo.m_plant_load_fail = true;
				load_default_go();
			return;
		}
		m_plant_tick = -1;
		GameInfo.m_current_plant = _go as GameObject;
		m_ani_ok = true;
		if( m_begin == true ){
			begin_game();
		}
	}

}
