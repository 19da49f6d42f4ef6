using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Throws the ball from one point to another on an arc that leaves at the given angle (degrees
	/// above the ground). When the arc cannot reach the target at that angle the ball goes there in
	/// a straight line over a short time.
	/// </summary>
	public class MotionFallBall : IMotion
	{
		private const float mc_line_time = 0.3f;

		private NBall m_ball;
		private Vector3 m_begin;
		private Vector3 m_target;
		private Vector3 m_dir;
		private float m_hspeed;
		private float m_vspeed;
		private float m_total_time;
		private bool m_line;
		private float m_time;
		private bool m_over;

		public MotionFallBall( Vector3 _begin, Vector3 _target, float _deg )
		{
			m_begin = _begin;
			m_target = _target;

			Vector3 _flat = _target - _begin;
			_flat.y = 0f;
			float _d = _flat.magnitude;
			float _h = _target.y - _begin.y;
			float _rad = _deg * Mathf.Deg2Rad;
			float _denom = 2f * Mathf.Cos( _rad ) * Mathf.Cos( _rad ) * ( _d * Mathf.Tan( _rad ) - _h );

			if( _d < 0.01f )
			{
				m_total_time = 0f;
			}
			else if( _denom <= 0f )
			{
				m_line = true;
				m_total_time = mc_line_time;
			}
			else
			{
				float _v = Mathf.Sqrt( -PhyMath.mc_gravity.y * _d * _d / _denom );
				m_dir = _flat / _d;
				m_hspeed = _v * Mathf.Cos( _rad );
				m_vspeed = _v * Mathf.Sin( _rad );
				m_total_time = _d / m_hspeed;
			}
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
			if( m_time >= m_total_time )
			{
				m_ball.set_pos( m_target );
				m_over = true;
				return;
			}
			if( m_line )
			{
				m_ball.set_pos( Vector3.Lerp( m_begin, m_target, m_time / m_total_time ) );
			}
			else
			{
				Vector3 _pos = m_begin + m_dir * ( m_hspeed * m_time );
				_pos.y = m_begin.y + m_vspeed * m_time + 0.5f * PhyMath.mc_gravity.y * m_time * m_time;
				m_ball.set_pos( _pos );
			}
		}

		public bool is_over()
		{
			return m_over;
		}
	}
}
