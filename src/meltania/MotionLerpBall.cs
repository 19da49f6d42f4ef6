/*
 * Slides the match ball in a straight line from start to target over the given time, using the
 * step times that update receives; begin must run first, since it fetches the ball and resets the
 * clock.
 */
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Moves the ball in a straight line over a fixed time.
	/// </summary>
	public class MotionLerpBall : IMotion
	{
		private NBall m_ball;
		private Vector3 m_begin;
		private Vector3 m_target;
		private float m_total_time;
		private float m_time;
		private bool m_over;

		public MotionLerpBall( Vector3 _begin, Vector3 _target, float _time )
		{
			m_begin = _begin;
			m_target = _target;
			m_total_time = _time;
		}

		public void begin()
		{
			m_ball = MatchMain.get_single().get_match().get_ball();
			m_time = 0f;
			m_over = false;
		}

		public void update( float _time )
		{
			if( m_over )
			{
				return;
			}
			m_time += _time;
			// A zero total time puts the ball on the target at the first update.
			if( m_time >= m_total_time )
			{
				m_ball.set_pos( m_target );
				m_over = true;
			}
			else
			{
				m_ball.set_pos( Vector3.Lerp( m_begin, m_target, m_time / m_total_time ) );
			}
		}

		public bool is_over()
		{
			return m_over;
		}
	}
}
