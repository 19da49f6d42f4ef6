namespace meltania
{
	/// <summary>
	/// A defender harasses his man (the enemy at his position); no data.
	/// </summary>
	public class NaDisturb:NAction
	{
		public NaDisturb( int _id ):base( _id )
		{
		}

		protected override NPlayer get_target()
		{
			return m_self.get_enemy();
		}

		protected override void on_begin()
		{
			NPlayer _enemy = m_self.get_enemy();
			if( _enemy != null )
			{
				m_self.look_at( _enemy.get_pos() );
			}
			m_self.play_ani( "Defence", true );
		}
	}
}
