using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Ballistics under the court's gravity (world units are feet).
	/// </summary>
	public static class PhyMath
	{
		public static readonly Vector3 mc_gravity = new Vector3( 0f, -32f, 0f );

		/// <summary>
		/// A flight with the given start speed; the caller sets the start position.
		/// </summary>
		public static DynCollInitStruct make_dcis( Vector3 _speed )
		{
			DynCollInitStruct _dcis = new DynCollInitStruct();
			_dcis.init_speed = _speed;
			return _dcis;
		}

		/// <summary>
		/// Position _t seconds into the flight.
		/// </summary>
		public static Vector3 plerp( DynCollInitStruct _dcis, float _t )
		{
			return _dcis.init_pos + _dcis.init_speed * _t + mc_gravity * ( 0.5f * _t * _t );
		}

		/// <summary>
		/// Speed after _dt seconds from speed _v1.
		/// </summary>
		public static Vector3 get_v2_from_v1_a_dt( Vector3 _v1, float _dt )
		{
			return _v1 + mc_gravity * _dt;
		}

		/// <summary>
		/// Seconds until a flight starting at height _y with upward speed _vy reaches the floor.
		/// </summary>
		public static float get_land_time( float _y, float _vy )
		{
			float _g = -mc_gravity.y;
			float _d = _vy * _vy + 2f * _g * Mathf.Max( _y, 0f );
			return ( _vy + Mathf.Sqrt( _d ) ) / _g;
		}
	}
}
