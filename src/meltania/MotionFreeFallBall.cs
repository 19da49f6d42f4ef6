using UnityEngine;

namespace meltania
{
	/// <summary>
	/// The ball drops from where it is (e.g. through the net) and bounces out on the floor.
	/// </summary>
	public class MotionFreeFallBall : MotionVecBall
	{
		public MotionFreeFallBall( Vector3 _begin_pos ) : base( _begin_pos, Vector3.zero )
		{
		}
	}
}
