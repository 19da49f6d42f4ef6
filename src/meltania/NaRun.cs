using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Runs to a spot over the round. Data: "x,z" in hundredths from the court centre, like the
	/// round positions.
	/// </summary>
	public class NaRun:NAction
	{
		private Vector3 m_target;
		private MotionLerpMan m_lerp;

		public NaRun( int _id, string _data ):base( _id )
		{
			int[] _args = parse_args( _data );
			m_target = new Vector3( get_arg( _args, 0, 0 ) * 0.01f, 0f, get_arg( _args, 1, 0 ) * 0.01f ) + new Vector3( 47f, 0f, 25f );
		}

		protected override void on_begin()
		{
			m_self.look_at( m_target );
			m_self.play_ani( "Run", true );
			m_lerp = new MotionLerpMan( m_self, m_self.get_pos(), m_target, m_round_total_time );
			m_lerp.begin();
		}

		protected override void on_update( float _time )
		{
			m_lerp.update( _time );
		}

		protected override void on_end()
		{
			m_self.back_idle();
		}
	}
}
