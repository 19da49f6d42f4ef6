/*
 * Turns the stealer toward the target player, if one is found, and plays the defence animation
 * once. On success the ball changes hands at once in on_begin, with a barrage and a sound, not
 * after a delay. A missing hit value falls back to 1, and on_end returns the stealer to idle.
 */
namespace meltania
{
	/// <summary>
	/// Reaches for the ball of an opponent; with success the ball changes hands.
	/// Data: "target_id,hit".
	/// </summary>
	public class NaSteal:NAction
	{
		private int m_target_id;
		private bool m_hit;

		public NaSteal( int _id, string _data ):base( _id )
		{
			int[] _args = parse_args( _data );
			m_target_id = get_arg( _args, 0, -1 );
			m_hit = get_arg( _args, 1, 1 ) == 1;
		}

		public override float get_total_time()
		{
			return 0.5f;
		}

		protected override NPlayer get_target()
		{
			return get_match().get_player( m_target_id );
		}

		protected override void on_begin()
		{
			NPlayer _target = get_target();
			if( _target != null )
			{
				m_self.look_at( _target.get_pos() );
			}
			m_self.play_ani( "Defence", false );
			if( m_hit )
			{
				m_self.take_ball();
				ViewerBarrageMgr.get_single().push_barrage( ViewerBarrageType.STEAL_SUC, m_self.get_name() );
				SoundMgr.get_single().play_se( SeType.GET_BALL, 0 );
			}
		}

		protected override void on_end()
		{
			m_self.back_idle();
		}
	}
}
