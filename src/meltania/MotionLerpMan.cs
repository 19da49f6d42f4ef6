/*
 * Walks a given player in a straight line from start to target over the given time without turning
 * him; begin only resets the clock, so the same motion can be run again.
 */
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Moves a player in a straight line over a fixed time, without turning him.
	/// </summary>
	public class MotionLerpMan : IMotion
	{
		private NPlayer m_player;
		private Vector3 m_begin;
		private Vector3 m_target;
		private float m_total_time;
		private float m_time;
		private bool m_over;

		public MotionLerpMan( NPlayer _player, Vector3 _begin, Vector3 _target, float _time )
		{
			m_player = _player;
			m_begin = _begin;
			m_target = _target;
			m_total_time = _time;
		}

		public void begin()
		{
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
			if( m_time >= m_total_time )
			{
				m_player.update_pos( m_target, false );
				m_over = true;
			}
			else
			{
				// With a 1 s total, after 0.25 s the player stands a quarter of the way along.
				m_player.update_pos( Vector3.Lerp( m_begin, m_target, m_time / m_total_time ), false );
			}
		}

		public bool is_over()
		{
			return m_over;
		}
	}
}
