using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Splits a ball flight into bounces on the floor: each segment flies until the floor, then the
	/// ball goes on with its upward speed reversed and damped, until the bounce is too small.
	/// </summary>
	public class PhyWorld
	{
		private const float mc_bounce = 0.6f;
		private const float mc_friction = 0.8f;
		private const float mc_min_speed = 3f;
		private const int mc_max_bounce = 6;

		private static PhyWorld m_single = null;

		public static PhyWorld get_single()
		{
			if( m_single == null ) m_single = new PhyWorld();
			return m_single;
		}

		public List<DynCollInitStruct> normal_fall( DynCollInitStruct _dcis )
		{
			List<DynCollInitStruct> _list = new List<DynCollInitStruct>();
			DynCollInitStruct _current = _dcis;
			for( int i = 0; i < mc_max_bounce; ++i )
			{
				_current.finish_time = PhyMath.get_land_time( _current.init_pos.y, _current.init_speed.y );
				if( _current.finish_time <= 0f )
				{
					break;
				}
				_list.Add( _current );

				Vector3 _land_speed = PhyMath.get_v2_from_v1_a_dt( _current.init_speed, _current.finish_time );
				Vector3 _land_pos = PhyMath.plerp( _current, _current.finish_time );
				_land_pos.y = 0f;

				Vector3 _speed = new Vector3( _land_speed.x * mc_friction, -_land_speed.y * mc_bounce, _land_speed.z * mc_friction );
				if( _speed.y < mc_min_speed )
				{
					break;
				}
				_current = PhyMath.make_dcis( _speed );
				_current.init_pos = _land_pos;
			}
			return _list;
		}
	}
}
