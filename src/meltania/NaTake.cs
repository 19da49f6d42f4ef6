namespace meltania
{
	/// <summary>
	/// The player gets hold of the ball (a catch or a pick-up). Data: the player it comes from,
	/// unused here.
	/// </summary>
	public class NaTake:NAction
	{
		public NaTake( int _id, string _data ):base( _id )
		{
		}

		protected override void on_begin()
		{
			m_self.look_at( get_match().get_ball().get_pos() );
			if( !m_self.has_ball() )
			{
				m_self.take_ball();
			}
		}
	}
}
