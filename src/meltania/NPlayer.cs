using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

namespace meltania
{
	/// <summary>
	/// One of the ten players of a replay. Ids 1 to 5 are the red (left) side, 6 to 10 the blue
	/// side; the layout position (PG to C) is (id - 1) % 5. The avatar is drawn on
	/// MatchMain.avatar_plane_coll[id - 1]. While the player holds the ball the ball sprite is hidden
	/// and kept at the player's hand, so the camera follows the holder.
	/// </summary>
	public class NPlayer:NSpirit
	{
		private const float mc_head_time = 1.5f;
		private static readonly Vector3 mc_hand_offset = new Vector3( 0f, 5f, 0f );

		private int m_id;
		private MsgReplayPlayer m_info;
		private NTeam m_team;
		private CommonCardData m_data;

		private NaAvatar m_avatar;
		private NDark m_dark;
		private NBufferMgr m_buffer_mgr;

		private bool m_has_ball;

		private int m_depth;
		private int m_z;

		private UILabel m_head_label;
		private float m_head_tick = -1f;

		/// <summary>
		/// Extra shot data that a multi-shot skill leaves on the player.
		/// </summary>
		public List<int> skill_prop_info = new List<int>();

		public NPlayer( int _id, MsgReplayPlayer _info, NTeam _team )
		{
			m_id = _id;
			m_info = _info;
			m_team = _team;
			m_data = NewStaticData.Instance.PlayerDataList.GetElement( _info.i );

			Transform _plane = MatchMain.get_single().avatar_plane_coll[m_id - 1];
			m_avatar = new NaAvatar( "Player" + m_id, _plane, 1f );
			foreach( KeyValuePair<string, AniSet> _pair in AniBank.get_single().get_ani_dic() )
			{
				m_avatar.push_set( _pair.Key, _pair.Value.clone( true ) );
			}
			// The cloth is tinted in the team colour.
			m_avatar.set_color( AvatarComType.CLOTH, get_team() ? new Color( 1f, 0.35f, 0.1f ) : new Color( 0.19f, 0.72f, 1f ), true );

			m_dark = new NDark( _plane.gameObject, 1f, Vector3.zero, true );
			m_buffer_mgr = new NBufferMgr( this );

			play_ani( "Idle", true );
		}

		public int get_id()
		{
			return m_id;
		}

		/// <summary>
		/// True for the red (left) side.
		/// </summary>
		public bool get_team()
		{
			return m_id <= 5;
		}

		public string get_name()
		{
			return m_data != null ? m_data.n : m_info.i.ToString();
		}

		public int get_card_id()
		{
			return m_info.i;
		}

		public int get_level()
		{
			return m_info.lv;
		}

		public int get_star()
		{
			return m_info.s;
		}

		public int get_awake()
		{
			return m_info.x;
		}

		public int get_quality()
		{
			return m_data != null ? m_data.q : 0;
		}

		public int get_layout()
		{
			return ( m_id - 1 ) % 5;
		}

		public int get_logo()
		{
			return m_team.get_logo();
		}

		public NaAvatar get_avatar()
		{
			return m_avatar;
		}

		public GameObject get_shadow()
		{
			return m_avatar.get_shadow();
		}

		public NBufferMgr get_buffer_mgr()
		{
			return m_buffer_mgr;
		}

		/// <summary>
		/// The player at the same position on the other side.
		/// </summary>
		public NPlayer get_enemy()
		{
			return MatchMain.get_single().get_match().get_player( get_team() ? m_id + 5 : m_id - 5 );
		}

		public bool has_ball()
		{
			return m_has_ball;
		}

		public void take_ball()
		{
			NMatch _match = MatchMain.get_single().get_match();
			foreach( KeyValuePair<int, NPlayer> _p in _match.get_player_dic() )
			{
				if( _p.Value != this )
				{
					_p.Value.lose_ball( false );
				}
			}
			m_has_ball = true;
			_match.get_ball().bound_player( this );
			_match.get_ball().set_pos( m_pos + mc_hand_offset );
			m_avatar.set_ball( true, can_idle() );
			_match.set_state( get_team() ? MatchState.RED_ATTACK : MatchState.BLUE_ATTACK );
			if( _match.get_mpc_board() != null )
			{
				_match.get_mpc_board().showBallSprite( m_id, true );
			}
		}

		/// <summary>
		/// With _change_now the ball drops at the player's hand and shows at once and the avatar
		/// goes back to its idle pose; without it the caller moves and shows the ball.
		/// </summary>
		public void lose_ball( bool _change_now )
		{
			if( !m_has_ball )
			{
				return;
			}
			m_has_ball = false;
			m_avatar.set_ball( false, _change_now && can_idle() );

			NMatch _match = MatchMain.get_single().get_match();
			if( _match.get_mpc_board() != null )
			{
				_match.get_mpc_board().showBallSprite( m_id, false );
			}
			if( _change_now )
			{
				_match.get_ball().set_pos( m_pos + mc_hand_offset );
				_match.get_ball().set_render( true );
			}
		}

		/// <summary>
		/// Goes back to the idle pose a moment later (BallIdle, Idle or Defence).
		/// </summary>
		public void back_idle()
		{
			if( can_idle() )
			{
				m_avatar.reset_idle();
			}
		}

		private bool can_idle()
		{
			Dictionary<string, AniSet> _dic = m_avatar.get_set_dic();
			return _dic.ContainsKey( "Idle" ) && _dic.ContainsKey( "BallIdle" ) && _dic.ContainsKey( "Defence" );
		}

		public Vector3 get_hand_pos()
		{
			return m_pos + mc_hand_offset;
		}

		/// <summary>
		/// Puts the player at _pos; with _face it first turns toward the move.
		/// </summary>
		public void update_pos( Vector3 _pos, bool _face )
		{
			if( _face )
			{
				look_at( _pos );
			}
			m_pos = _pos;
			refresh_pos();
			MatchMain.get_single().get_match().set_depth_ditry();
		}

		private void refresh_pos()
		{
			m_avatar.set_pos( m_pos + m_camera_offset );
			m_dark.set_pos( m_pos + m_camera_offset );
			refresh_fx_pos();

			if( m_head_label != null )
			{
				Vector2 _ui = NField.world_to_ui( m_pos + m_camera_offset + new Vector3( 0f, 12f, 0f ) );
				m_head_label.transform.localPosition = new Vector3( _ui.x, _ui.y, m_head_label.transform.localPosition.z );
			}

			if( m_has_ball )
			{
				MatchMain.get_single().get_match().get_ball().set_pos( m_pos + mc_hand_offset );
			}
		}

		/// <summary>
		/// Turns the avatar to the one of its eight faces nearest the on-screen direction to _target.
		/// </summary>
		public void look_at( Vector3 _target )
		{
			Vector2 _dir = NField.world_to_ui( new Vector3( _target.x, 0f, _target.z ) ) - NField.world_to_ui( new Vector3( m_pos.x, 0f, m_pos.z ) );
			if( _dir.sqrMagnitude < 0.0001f || m_avatar.get_set() == null )
			{
				return;
			}
			float _deg = Mathf.Atan2( _dir.y, _dir.x ) * Mathf.Rad2Deg;
			int _sector = Mathf.RoundToInt( _deg / 45f );
			if( _sector < 0 )
			{
				_sector += 8;
			}
			AvatarFace _face;
			switch( _sector % 8 )
			{
				case 0: _face = AvatarFace.RIGHT; break;
				case 1: _face = AvatarFace.RIGHT_UP; break;
				case 2: _face = AvatarFace.UP; break;
				case 3: _face = AvatarFace.LEFT_UP; break;
				case 4: _face = AvatarFace.LEFT; break;
				case 5: _face = AvatarFace.LEFT_DOWN; break;
				case 6: _face = AvatarFace.DOWN; break;
				default: _face = AvatarFace.RIGHT_DOWN; break;
			}
			m_avatar.change_face( _face );
		}

		/// <summary>
		/// Plays an animation when the bank has it; returns its length, or _default_time when not.
		/// </summary>
		public float play_ani( string _name, bool _loop, float _default_time = 0.5f )
		{
			if( !m_avatar.get_set_dic().ContainsKey( _name ) )
			{
				return _default_time;
			}
			m_avatar.play( _name, _loop, false, -1 );
			return m_avatar.get_set( _name ).get_total_time();
		}

		/// <summary>
		/// A short text over the player's head, hidden again after 1.5 s.
		/// </summary>
		public void head_show( string _msg, Color _color )
		{
			if( m_head_label == null )
			{
				GameObject _go = new GameObject( "HeadShow" );
				_go.transform.parent = m_avatar.get_root().transform.parent;
				_go.transform.localScale = Vector3.one;
				m_head_label = _go.AddComponent<UILabel>();
			}
			m_head_label.text = _msg;
			m_head_label.color = _color;
			m_head_label.enabled = true;
			m_head_tick = mc_head_time;
			refresh_pos();
		}

		public override void set_camera_offset( Vector3 _offset )
		{
			base.set_camera_offset( _offset );
			refresh_pos();
		}

		public override void set_depth( int _depth, int _z )
		{
			m_depth = _depth;
			m_z = _z;
			m_avatar.set_depth( _depth, _z );
		}

		public override void set_base_depth( int _base_depth )
		{
			m_avatar.set_base_depth( _base_depth );
			m_avatar.set_depth( m_depth, m_z );
		}

		public override void set_state( MatchState _state )
		{
			m_avatar.set_attack( ( _state == MatchState.RED_ATTACK ) == get_team() && _state != MatchState.DUMMY );
		}

		public override void update( float _time )
		{
			m_avatar.update( _time );

			if( m_head_tick > 0f )
			{
				m_head_tick -= _time;
				if( m_head_tick <= 0f )
				{
					m_head_tick = -1f;
					m_head_label.enabled = false;
				}
			}
		}

		public override void release()
		{
			m_buffer_mgr.clear();
			release_fx();
			m_avatar.release();
			m_dark.release();
			if( m_head_label != null )
			{
				GameObject.Destroy( m_head_label.gameObject );
				m_head_label = null;
			}
		}
	}

	/// <summary>
	/// Skill buffers on one player. Each lasts a number of rounds (turn_step is called once a round)
	/// and shows its effect while it lasts.
	/// </summary>
	public class NBufferMgr
	{
		private class Buffer
		{
			public int turn;
			public SkillEffectType type;
			public NaFx fx;
		}

		private NPlayer m_player;
		private List<Buffer> m_buffer_list = new List<Buffer>();

		public NBufferMgr( NPlayer _player )
		{
			m_player = _player;
		}

		public void push( int _turn, string _fx_name, SkillEffectType _type )
		{
			Buffer _b = new Buffer();
			_b.turn = _turn;
			_b.type = _type;
			if( !GameCore.GameInfo.fast_mode )
			{
				_b.fx = FxMgr.get_single().play_fx( m_player, _fx_name );
			}
			m_buffer_list.Add( _b );
		}

		public void turn_step()
		{
			for( int i = m_buffer_list.Count - 1; i >= 0; --i )
			{
				m_buffer_list[i].turn--;
				if( m_buffer_list[i].turn <= 0 )
				{
					remove( m_buffer_list[i] );
					m_buffer_list.RemoveAt( i );
				}
			}
		}

		public void clear()
		{
			foreach( Buffer _b in m_buffer_list )
			{
				remove( _b );
			}
			m_buffer_list.Clear();
		}

		private void remove( Buffer _b )
		{
			if( _b.fx != null )
			{
				_b.fx.set_render( false );
				FxMgr.get_single().remove_fx( _b.fx );
				_b.fx = null;
			}
		}
	}
}
