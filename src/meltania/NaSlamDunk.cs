namespace meltania
{
	/// <summary>
	/// A dunk: the wind-up (NapSlamHand) then the flight to the rim (NapSlamFly), which scores.
	/// Data: "point,assist_id" (assist -1 for none).
	/// </summary>
	public class NaSlamDunk:NAction
	{
		private int m_point;
		private int m_assist_id;

		public NaSlamDunk( int _id, string _data ):base( _id )
		{
			int[] _args = parse_args( _data );
			m_point = get_arg( _args, 0, 2 );
			m_assist_id = get_arg( _args, 1, -1 );
		}

		public override float get_total_time()
		{
			return 2f;
		}

		protected override void on_begin()
		{
			push_pro( new NapSlamHand() );
			push_pro( new NapSlamFly( m_point, m_assist_id ) );
		}

		protected override void on_end()
		{
			m_self.back_idle();
		}
	}
}
