using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Jumps for a loose ball; with success the player holds it at the top of the jump.
	/// Data: "hit" (1 or 0).
	/// </summary>
	public class NaRebound:NAction
	{
		private const float mc_take_time = 0.25f;

		private bool m_hit;
		private float m_take_tick = -1f;

		public NaRebound( int _id, string _data ):base( _id )
		{
			m_hit = get_arg( parse_args( _data ), 0, 1 ) == 1;
		}

		public override float get_total_time()
		{
			return 0.5f;
		}

		protected override void on_begin()
		{
			m_self.look_at( get_match().get_ball().get_pos() );
			m_self.play_ani( "Jump", false );
			if( m_hit )
			{
				m_take_tick = mc_take_time;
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
					take();
				}
			}
		}

		private void take()
		{
			m_take_tick = -1f;
			m_self.take_ball();
			SoundMgr.get_single().play_se( SeType.REBOUNCE, 0 );
		}

		protected override void on_end()
		{
			if( m_take_tick > 0f )
			{
				take();
			}
			m_self.back_idle();
		}
	}
}
