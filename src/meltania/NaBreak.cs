/*
 * Reads a target id and a success flag from the comma-separated data and plays the looping run
 * animation. On success it also pushes an afterimage effect, a viewer barrage and a speed sound.
 * on_end returns the player to idle.
 */
namespace meltania
{
	/// <summary>
	/// A dribble move past a defender; a successful one leaves afterimages.
	/// Data: "target_id,hit".
	/// </summary>
	public class NaBreak:NAction
	{
		private const float mc_shadow_time = 0.5f;

		private int m_target_id;
		private bool m_hit;

		public NaBreak( int _id, string _data ):base( _id )
		{
			int[] _args = parse_args( _data );
			m_target_id = get_arg( _args, 0, -1 );
			// The fallback here is 1, so a missing second value makes the break a success.
			m_hit = get_arg( _args, 1, 1 ) == 1;
		}

		public override float get_total_time()
		{
			// The action lasts exactly as long as the afterimage effect, so the shadows stop when
			// the player goes back to idle.
			return mc_shadow_time;
		}

		protected override NPlayer get_target()
		{
			return get_match().get_player( m_target_id );
		}

		protected override void on_begin()
		{
			m_self.play_ani( "Run", true );
			if( m_hit )
			{
				MatchEffecter.get_single().push_effect( new MePlayerShadow( mc_shadow_time, m_self ) );
				ViewerBarrageMgr.get_single().push_barrage( ViewerBarrageType.BREAK_SUC, m_self.get_name() );
				SoundMgr.get_single().play_se( SeType.SPEED, 0 );
			}
		}

		protected override void on_end()
		{
			m_self.back_idle();
		}
	}
}
