using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// What one player does in one round. The entry's data part (after "type:") is a comma list of
	/// integers whose meaning depends on the action (see each Na* class). Every action of a round
	/// lasts until the round's total time (the longest action) has passed and its phases are done.
	/// A skill attached to the action shows at begin; its effects apply at begin for skills that
	/// do not wait for the shot, otherwise when the action calls play_skill (or at its end).
	/// </summary>
	public class NAction
	{
		/// <summary>
		/// An action is cut off this long after its round time, so a stuck phase cannot stall the
		/// match.
		/// </summary>
		private const float mc_over_time = 3f;

		protected int m_id;
		protected NPlayer m_self;
		protected NcClip m_clip;
		protected MatchSkillInfo m_skill_info;
		protected NcClipMatchType m_match_type = NcClipMatchType.NORMAL;
		protected float m_round_total_time;
		protected float m_time;

		private List<NaPro> m_pro_list = new List<NaPro>();
		private int m_pro_index;
		private bool m_skill_played;
		private bool m_over;

		public NAction( int _id )
		{
			m_id = _id;
		}

		public static int[] parse_args( string _data )
		{
			if( string.IsNullOrEmpty( _data ) )
			{
				return new int[0];
			}
			string[] _arr = _data.Split( new char[]{','} );
			int[] _args = new int[_arr.Length];
			for( int i = 0; i < _arr.Length; ++i )
			{
				int.TryParse( _arr[i], out _args[i] );
			}
			return _args;
		}

		public static int get_arg( int[] _args, int _index, int _default )
		{
			return _index < _args.Length ? _args[_index] : _default;
		}

		public void bound_clip( NcClip _clip )
		{
			m_clip = _clip;
		}

		public void set_skill_info( MatchSkillInfo _info )
		{
			m_skill_info = _info;
		}

		public void set_match_type( NcClipMatchType _type )
		{
			m_match_type = _type;
		}

		public void set_round_total_time( float _t )
		{
			m_round_total_time = _t;
		}

		/// <summary>
		/// How long the action needs; a plain action takes one round of clock.
		/// </summary>
		public virtual float get_total_time()
		{
			return NcClipMgr.mc_round_time;
		}

		public void begin()
		{
			m_self = MatchMain.get_single().get_match().get_player( m_id );
			m_time = 0f;
			m_over = false;
			m_skill_played = false;
			m_pro_list.Clear();
			m_pro_index = 0;

			if( m_skill_info != null )
			{
				m_skill_info.bound_player( m_self );
				m_skill_info.bound_target( get_target() );
				m_skill_info.begin();
				if( !m_skill_info.is_start_shot() )
				{
					play_skill();
				}
			}

			on_begin();

			if( m_pro_list.Count > 0 )
			{
				m_pro_list[0].begin( this, m_self );
			}
		}

		public void update( float _time )
		{
			if( m_over )
			{
				return;
			}
			m_time += _time;

			if( m_pro_index < m_pro_list.Count )
			{
				m_pro_list[m_pro_index].update( _time );
				if( m_pro_list[m_pro_index].is_finish() )
				{
					m_pro_index++;
					if( m_pro_index < m_pro_list.Count )
					{
						m_pro_list[m_pro_index].begin( this, m_self );
					}
				}
			}

			on_update( _time );

			bool _done = m_pro_index >= m_pro_list.Count && m_time >= m_round_total_time && !is_working();
			if( _done || m_time >= Mathf.Max( m_round_total_time, get_total_time() ) + mc_over_time )
			{
				play_skill();
				on_end();
				m_over = true;
			}
		}

		public bool is_over()
		{
			return m_over;
		}

		public void play_skill()
		{
			if( m_skill_info != null && !m_skill_played )
			{
				m_skill_played = true;
				m_skill_info.action();
			}
		}

		public virtual void broadcast_msg( NcClipMsg _msg )
		{
		}

		protected void push_pro( NaPro _pro )
		{
			m_pro_list.Add( _pro );
		}

		/// <summary>
		/// The other player the action aims at (pass receiver, blocked shooter...), or null.
		/// </summary>
		protected virtual NPlayer get_target()
		{
			return null;
		}

		protected virtual void on_begin()
		{
		}

		/// <summary>
		/// True while something the action started (a ball in flight...) has to finish first.
		/// </summary>
		protected virtual bool is_working()
		{
			return false;
		}

		protected virtual void on_update( float _time )
		{
		}

		protected virtual void on_end()
		{
		}

		/// <summary>
		/// True when some player holds the ball (a flight the action started is then over).
		/// </summary>
		protected bool ball_held()
		{
			foreach( KeyValuePair<int, NPlayer> _p in get_match().get_player_dic() )
			{
				if( _p.Value.has_ball() )
				{
					return true;
				}
			}
			return false;
		}

		protected NMatch get_match()
		{
			return MatchMain.get_single().get_match();
		}

		/// <summary>
		/// Scoring shared by shots and dunks: board, basket, crowd, floating texts and assist.
		/// </summary>
		protected void score( int _point, int _assist_id )
		{
			NMatch _match = get_match();
			bool _team = m_self.get_team();
			_match.get_bas( _team ).play_fx( true );
			_match.get_bas( _team ).set_point( _point );
			MatchMain.get_single().get_point( _team );
			_match.get_board().add_point( _team, _point );
			_match.get_mpc_board().play_msg( m_self.get_id(), string.Format( NLocalizer.get_single().get_info( 50020 ), _point ) );
			_match.get_board().play_info( m_self, string.Format( NLocalizer.get_single().get_info( 50020 ), _point ) );
			if( _assist_id >= 1 )
			{
				NPlayer _p = _match.get_player( _assist_id );
				if( _p != null )
				{
					_match.get_mpc_board().play_msg( _p.get_id(), string.Format( NLocalizer.get_single().get_info( 50023 ), 1 ) );
					ViewerBarrageMgr.get_single().push_barrage( ViewerBarrageType.ASSIST_SUC, _p.get_name() );
				}
			}
		}
	}
}
