/*
 * Flies the ball from the passer's hand to the receiver's hand over 0.3 s, with a ball shadow, and
 * then gives the ball to the receiver. The action lasts that flight plus one round time. on_update
 * hands the ball over once the motion is over, and on_end does it if the action ends first, so a
 * started pass always ends in the receiver's hands.
 */
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Passes the ball to a team-mate, who holds it when it arrives. Data: "target_id".
	/// </summary>
	public class NaPass:NAction
	{
		private const float mc_fly_time = 0.3f;

		private int m_target_id;
		private NPlayer m_target;
		private MotionLerpBall m_motion;

		public NaPass( int _id, string _data ):base( _id )
		{
			m_target_id = get_arg( parse_args( _data ), 0, -1 );
		}

		public override float get_total_time()
		{
			return mc_fly_time + NcClipMgr.mc_round_time;
		}

		protected override NPlayer get_target()
		{
			return get_match().get_player( m_target_id );
		}

		protected override void on_begin()
		{
			m_target = get_target();
			// With no target, or a pass to oneself, m_motion stays null, so is_working is false
			// and on_end only returns the player to idle.
			if( m_target == null || m_target == m_self )
			{
				return;
			}
			m_self.look_at( m_target.get_pos() );
			m_self.play_ani( "Pass", false );
			m_self.lose_ball( false );

			NBall _ball = get_match().get_ball();
			_ball.set_pos( m_self.get_hand_pos() );
			_ball.set_render( true );
			m_motion = new MotionLerpBall( m_self.get_hand_pos(), m_target.get_hand_pos(), mc_fly_time );
			_ball.take_motion( m_motion );
			MatchEffecter.get_single().push_effect( new MeBallShadow( _ball, mc_fly_time ) );
			SoundMgr.get_single().play_se( SeType.PASS_BALL, 0 );
		}

		protected override bool is_working()
		{
			return m_motion != null;
		}

		protected override void on_update( float _time )
		{
			if( m_motion != null && m_motion.is_over() )
			{
				m_motion = null;
				m_target.take_ball();
			}
		}

		protected override void on_end()
		{
			if( m_motion != null )
			{
				m_motion = null;
				m_target.take_ball();
			}
			m_self.back_idle();
		}
	}
}
