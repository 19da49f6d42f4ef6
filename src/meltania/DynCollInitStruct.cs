using UnityEngine;

namespace meltania
{
	/// <summary>
	/// One free flight of the ball: start position and speed, and how long it lasts (until it
	/// meets the floor). Kept as a class: MotionVecBall uses null for "no segment".
	/// </summary>
	public class DynCollInitStruct
	{
		public Vector3 init_pos;
		public Vector3 init_speed;
		public float finish_time;
	}
}
