using UnityEngine;

namespace meltania
{
	/// <summary>
	/// An axis-aligned box of a physics object (a corner and the opposite corner).
	/// </summary>
	public struct PhyABox
	{
		public Vector3 min;
		public Vector3 max;
	}
}
