using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

namespace meltania
{
	/// <summary>
	/// The match replay engine: built from GameInfo.mReplayInfo when MatchMain is enabled, it makes
	/// the ten players, the ball, the baskets, the scoreboards and the camera, then plays the report
	/// round by round (NcClipMgr) in the scaled time that MatchMain.Update hands it. pause stops the
	/// rounds but keeps the effects running (MePause ends itself); force_pause, used by the
	/// full-screen skill show, stops everything.
	/// </summary>
	public class NMatch
	{
		/// <summary>
		/// Seconds of intro before the first round starts.
		/// </summary>
		private const float mc_begin_time = 1f;

		private MatchInitInfo m_info;

		private NBall m_ball;
		private NBas m_left_bas;
		private NBas m_right_bas;
		private Dictionary<int, NPlayer> m_player_dic = new Dictionary<int, NPlayer>();
		private List<NSpirit> m_spirit_list = new List<NSpirit>();
		private List<NSpirit> m_depth_list = new List<NSpirit>();

		private NCamera m_camera;
		private MatchBoard m_board;
		private MpcBoard m_mpc_board;
		private MatchTalenter m_left_talenter;
		private MatchTalenter m_right_talenter;
		private NcClipMgr m_clip_mgr;

		private bool m_begin;
		private float m_begin_tick = mc_begin_time;
		private bool m_pause;
		private bool m_force_pause;
		private bool m_depth_ditry = true;

		public NMatch()
		{
			MsgReplay _replay = GameInfo.mReplayInfo;

			m_info = new MatchInitInfo( _replay );

			m_ball = new NBall();
			m_ball.bound_match( this );
			m_ball.set_pos( new Vector3( 47f, 0f, 25f ) );

			m_left_bas = new NBas( false );
			m_right_bas = new NBas( true );
			m_left_bas.set_pos( NField.get_basketry_pos( false ) );
			m_right_bas.set_pos( NField.get_basketry_pos( true ) );

			for( int i = 1; i <= 10; ++i )
			{
				// A replay the client builds itself (a test match) may carry no players.
				MsgReplayPlayer _info = i <= _replay.players.Count ? _replay.players[i - 1] : new MsgReplayPlayer();
				NPlayer _p = new NPlayer( i, _info, i <= 5 ? m_info.red_team : m_info.blue_team );
				m_player_dic.Add( i, _p );
				m_spirit_list.Add( _p );
				m_depth_list.Add( _p );
			}
			m_spirit_list.Add( m_ball );
			m_depth_list.Add( m_ball );
			m_spirit_list.Add( m_left_bas );
			m_spirit_list.Add( m_right_bas );

			m_camera = new NCamera( MatchMain.get_single().filed_trans_coll, m_spirit_list, m_ball );

			m_board = new MatchBoard( m_info );
			m_mpc_board = new MpcBoard( m_player_dic );
			m_mpc_board.fade_in();
			m_left_talenter = new MatchTalenter( true );
			m_right_talenter = new MatchTalenter( false );

			m_clip_mgr = new NcClipMgr( m_board );
			m_clip_mgr.parse( _replay.fighting.report );
		}

		public MatchInitInfo get_match_info()
		{
			return m_info;
		}

		public NBall get_ball()
		{
			return m_ball;
		}

		/// <summary>
		/// The basket a team attacks: red (true) the right one.
		/// </summary>
		public NBas get_bas( bool _team )
		{
			return _team ? m_right_bas : m_left_bas;
		}

		public MatchBoard get_board()
		{
			return m_board;
		}

		public MpcBoard get_mpc_board()
		{
			return m_mpc_board;
		}

		public NCamera get_camera()
		{
			return m_camera;
		}

		public NPlayer get_player( int _id )
		{
			NPlayer _p;
			m_player_dic.TryGetValue( _id, out _p );
			return _p;
		}

		public Dictionary<int, NPlayer> get_player_dic()
		{
			return m_player_dic;
		}

		/// <summary>
		/// _layout 0 to 4 is PG to C.
		/// </summary>
		public NPlayer get_layout_player( bool _team, int _layout )
		{
			foreach( KeyValuePair<int, NPlayer> _p in m_player_dic )
			{
				if( _p.Value.get_team() == _team && _p.Value.get_layout() == _layout )
				{
					return _p.Value;
				}
			}
			return null;
		}

		public bool is_begin()
		{
			return m_begin;
		}

		public void pause( bool _pause )
		{
			m_pause = _pause;
		}

		public void force_pause( bool _pause )
		{
			m_force_pause = _pause;
		}

		public void switch_camera_mode()
		{
			m_camera.switch_camera_mode();
		}

		public void switch_step_mode()
		{
			m_clip_mgr.switch_step_mode();
		}

		public void step()
		{
			m_clip_mgr.step();
		}

		/// <summary>
		/// Called once a round: skill buffers lose a turn.
		/// </summary>
		public void turn_step()
		{
			foreach( KeyValuePair<int, NPlayer> _p in m_player_dic )
			{
				_p.Value.get_buffer_mgr().turn_step();
			}
		}

		/// <summary>
		/// Drops the skill buffers after a score; with _all (a break) the multi-shot data too.
		/// </summary>
		public void clear_buffer( bool _all )
		{
			foreach( KeyValuePair<int, NPlayer> _p in m_player_dic )
			{
				_p.Value.get_buffer_mgr().clear();
				if( _all )
				{
					_p.Value.skill_prop_info.Clear();
				}
			}
		}

		/// <summary>
		/// _active false freezes every avatar but _except (a dunk wind-up); true runs them all again.
		/// </summary>
		public void switch_player_ani( bool _active, NPlayer _except )
		{
			foreach( KeyValuePair<int, NPlayer> _p in m_player_dic )
			{
				if( _p.Value != _except && _p.Value.get_avatar().get_set() != null )
				{
					_p.Value.get_avatar().swith_active( _active );
				}
			}
		}

		public void play_talent( NPlayer _p, int _talent_id, float _time )
		{
			if( _p.get_team() )
			{
				m_left_talenter.push( _talent_id, _time );
			}
			else
			{
				m_right_talenter.push( _talent_id, _time );
			}
		}

		public void hide_ui( bool _show )
		{
			m_board.show( _show );
			m_mpc_board.show( _show );
		}

		public void set_depth_ditry()
		{
			m_depth_ditry = true;
		}

		/// <summary>
		/// Attack side follows the ball holder.
		/// </summary>
		public void set_state( MatchState _state )
		{
			foreach( NSpirit _s in m_spirit_list )
			{
				_s.set_state( _state );
			}
		}

		public void update( float _time )
		{
			if( m_force_pause )
			{
				return;
			}

			MatchEffecter.get_single().update( _time );

			if( !m_begin )
			{
				m_begin_tick -= _time;
				if( m_begin_tick <= 0f )
				{
					m_begin = true;
					m_clip_mgr.begin();
					MatchMain.get_single().begin();
				}
			}

			if( !m_pause )
			{
				m_clip_mgr.update( _time );
				foreach( NSpirit _s in m_spirit_list )
				{
					_s.update( _time );
				}
				m_left_talenter.update( _time );
				m_right_talenter.update( _time );
			}

			foreach( NSpirit _s in m_spirit_list )
			{
				_s.force_update();
			}

			m_camera.update( _time );
			FxMgr.get_single().update( _time );
			m_board.update( _time );
			m_mpc_board.update( _time );
			ViewerBarrageMgr.get_single().update( _time );

			if( m_depth_ditry )
			{
				m_depth_ditry = false;
				refresh_depth();
			}
		}

		/// <summary>
		/// Farther spirits (larger z) are drawn first.
		/// </summary>
		private void refresh_depth()
		{
			m_depth_list.Sort( delegate( NSpirit _l, NSpirit _r )
			{
				return _r.get_pos().z.CompareTo( _l.get_pos().z );
			} );
			for( int i = 0; i < m_depth_list.Count; ++i )
			{
				m_depth_list[i].set_depth( i * 10, -i );
			}
		}

		/// <summary>
		/// Debug text in OnGUI, only with GameInfo.mDebug.
		/// </summary>
		public void render()
		{
			if( GameInfo.mDebug )
			{
				GUI.Label( new Rect( 0f, 0f, 300f, 20f ), m_camera.get_scale_str() );
			}
		}

		public void release()
		{
			m_clip_mgr.release();
			m_camera.release();
			MatchEffecter.get_single().release();
			FxMgr.get_single().release();
			ViewerBarrageMgr.get_single().release();
			foreach( NSpirit _s in m_spirit_list )
			{
				_s.release();
			}
			m_board.release();
			m_mpc_board.release();
		}
	}
}
