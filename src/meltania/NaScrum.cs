/*
 * Both jumpers face each other and jump. Only the one whose data is 1 sends the ball straight up
 * to height 12 over 0.6 s and takes it when the countdown runs out, or in on_end if the action
 * ends sooner. The fallback is 0, so a jumper with no data loses the jump ball.
 */
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// The jump ball: the ball goes up between the two jumpers and the winner tips it into his
	/// hands. Data: "hit" (1 for the winner).
	/// </summary>
	public class NaScrum:NAction
	{
		private const float mc_jump_time = 0.6f;

		private bool m_hit;
		private float m_take_tick = -1f;

		public NaScrum( int _id, string _data ):base( _id )
		{
			m_hit = get_arg( parse_args( _data ), 0, 0 ) == 1;
		}

		public override float get_total_time()
		{
			return 1f;
		}

		protected override void on_begin()
		{
			NPlayer _enemy = m_self.get_enemy();
			if( _enemy != null )
			{
				m_self.look_at( _enemy.get_pos() );
			}
			m_self.play_ani( "Jump", false );
			if( m_hit )
			{
				NBall _ball = get_match().get_ball();
				_ball.set_render( true );
				Vector3 _top = new Vector3( _ball.get_pos().x, 12f, _ball.get_pos().z );
				_ball.take_motion( new MotionLerpBall( _ball.get_pos(), _top, mc_jump_time ) );
				// The take countdown equals the flight time, so the winner catches the ball just
				// as it reaches the top.
				m_take_tick = mc_jump_time;
				SoundMgr.get_single().play_se( SeType.GAME_BEGIN, 0 );
			}
		}

		protected override bool is_working()
		{
			return m_take_tick > 0f;
		}

		protected override void on_update( float _time )
		{
			if( m_take_tick > 0f )
			{
				m_take_tick -= _time;
				if( m_take_tick <= 0f )
				{
					m_take_tick = -1f;
					m_self.take_ball();
				}
			}
		}

		protected override void on_end()
		{
			if( m_take_tick > 0f )
			{
				m_take_tick = -1f;
				m_self.take_ball();
			}
			m_self.back_idle();
		}
	}
}
