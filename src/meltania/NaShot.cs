using UnityEngine;

namespace meltania
{
	/// <summary>
	/// A jump shot. Data: "point,hit,assist_id" (point 2 or 3, hit 1 or 0, assist -1 for none).
	/// The ball leaves the hand at the animation's hit frame and flies to the rim; a made shot
	/// scores and drops through, a miss (or a shot blocked in the same round) bounces off.
	/// </summary>
	public class NaShot:NAction
	{
		private const float mc_shot_deg = 55f;

		private int m_point;
		private bool m_hit;
		private int m_assist_id;
		private bool m_blocked;

		private float m_release_tick = -1f;
		private IMotion m_motion;

		public NaShot( int _id, string _data ):base( _id )
		{
			int[] _args = parse_args( _data );
			m_point = get_arg( _args, 0, 2 );
			m_hit = get_arg( _args, 1, 0 ) == 1;
			m_assist_id = get_arg( _args, 2, -1 );
		}

		public override float get_total_time()
		{
			return 1.5f;
		}

		public override void broadcast_msg( NcClipMsg _msg )
		{
			if( _msg == NcClipMsg.BLOCK_BEGIN )
			{
				m_blocked = true;
			}
		}

		protected override void on_begin()
		{
			m_self.look_at( NField.get_basketry_pos( m_self.get_team() ) );
			m_self.play_ani( m_point == 3 ? "JumpShot" : "Shot", false );
			AniSet _set = m_self.get_avatar().get_set();
			m_release_tick = _set != null ? Mathf.Max( _set.get_hit_time( false ), 0.01f ) : 0.3f;
		}

		protected override bool is_working()
		{
			return m_release_tick > 0f || m_motion != null;
		}

		protected override void on_update( float _time )
		{
			if( m_release_tick > 0f )
			{
				m_release_tick -= _time;
				if( m_release_tick <= 0f )
				{
					m_release_tick = -1f;
					release_ball();
				}
			}
			else if( m_motion != null && ball_held() )
			{
				// Someone caught the ball in flight.
				m_motion = null;
			}
			else if( m_motion != null && m_motion.is_over() )
			{
				m_motion = null;
				arrive();
			}
		}

		private void release_ball()
		{
			NBall _ball = get_match().get_ball();
			m_self.lose_ball( false );
			_ball.set_pos( m_self.get_hand_pos() );
			_ball.set_render( true );
			m_motion = new MotionFallBall( m_self.get_hand_pos(), NField.get_basketry_pos( m_self.get_team() ), mc_shot_deg );
			_ball.take_motion( m_motion );
		}

		private void arrive()
		{
			NBall _ball = get_match().get_ball();
			bool _team = m_self.get_team();
			if( m_hit && !m_blocked )
			{
				score( m_point, m_assist_id );
				ViewerBarrageMgr.get_single().push_barrage( ViewerBarrageType.SHOT_SUC, m_self.get_name() );
				SoundMgr.get_single().play_se( SeType.HIT, 0 );
				_ball.take_motion( new MotionFreeFallBall( _ball.get_pos() ) );
			}
			else
			{
				get_match().get_bas( _team ).play_fx( false );
				ViewerBarrageMgr.get_single().push_barrage( ViewerBarrageType.SHOT_FAIL, m_self.get_name() );
				// Bounces back toward the middle of the court.
				float _dir = _team ? -1f : 1f;
				_ball.take_motion( new MotionVecBall( _ball.get_pos(), new Vector3( _dir * 8f, 10f, Random.Range( -6f, 6f ) ) ) );
			}
			play_skill();
		}

		protected override void on_end()
		{
			if( m_release_tick > 0f )
			{
				release_ball();
			}
			m_self.back_idle();
		}
	}
}
