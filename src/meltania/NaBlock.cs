namespace meltania
{
	/// <summary>
	/// Jumps at a shooter; a successful block tells the round (BLOCK_BEGIN) so the shot in the same
	/// round misses. Data: "target_id,hit".
	/// </summary>
	public class NaBlock:NAction
	{
		private int m_target_id;
		private bool m_hit;

		public NaBlock( int _id, string _data ):base( _id )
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
			m_self.play_ani( "Jump", false );
			if( m_hit )
			{
				m_clip.broadcast_msg( NcClipMsg.BLOCK_BEGIN );
				ViewerBarrageMgr.get_single().push_barrage( ViewerBarrageType.BLOCK_SUC, m_self.get_name() );
				SoundMgr.get_single().play_se( SeType.BLOCK, 0 );
				MatchEffecter.get_single().push_effect( new MeShake( 0.3f ) );
			}
		}

		protected override void on_end()
		{
			m_self.back_idle();
		}
	}
}
