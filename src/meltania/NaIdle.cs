namespace meltania
{
	/// <summary>
	/// The player stands where the round puts him; no data.
	/// </summary>
	public class NaIdle:NAction
	{
		public NaIdle( int _id ):base( _id )
		{
		}
	}
}
