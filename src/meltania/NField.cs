using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Court geometry. World units are feet on a 94 x 50 court whose centre (47, 0, 25) projects to
	/// the UI origin; x runs along the court, z across it and y up. The ground axes are skewed by two
	/// angles, the same ones NCamera uses to shift the field layers.
	/// </summary>
	public static class NField
	{
		public const float mc_deg1 = 26.565f;
		public const float mc_deg2 = 63.435f;

		/// <summary>
		/// UI pixels per world unit.
		/// </summary>
		private const float mc_unit = 10f;

		private const float mc_center_x = 47f;
		private const float mc_center_z = 25f;

		private const float mc_basketry_height = 10f;
		private const float mc_basketry_dis = 5.25f;

		public static Vector2 world_to_ui( Vector3 _pos )
		{
			float _x = _pos.x - mc_center_x;
			float _z = _pos.z - mc_center_z;

			Vector2 _ui;
			_ui.x = ( _x * Mathf.Cos( mc_deg1 * Mathf.Deg2Rad ) - _z * Mathf.Sin( mc_deg2 * Mathf.Deg2Rad ) ) * mc_unit;
			_ui.y = ( _x * Mathf.Sin( mc_deg1 * Mathf.Deg2Rad ) + _z * Mathf.Cos( mc_deg2 * Mathf.Deg2Rad ) + _pos.y ) * mc_unit;
			return _ui;
		}

		/// <summary>
		/// The rim a team attacks: red (true) attacks the right basket, blue the left one.
		/// </summary>
		public static Vector3 get_basketry_pos( bool _team )
		{
			if( _team )
			{
				return new Vector3( mc_center_x * 2f - mc_basketry_dis, mc_basketry_height, mc_center_z );
			}
			return new Vector3( mc_basketry_dis, mc_basketry_height, mc_center_z );
		}
	}
}
