/*
 * Static fields shared across the game; MobageLogin copies its Mobage ID into mMobabgeID.
 */
namespace Mobage
{
	public class MobageInfo
	{
		public static string mAccessToken	= string.Empty;
		public static string mMobabgeID		= string.Empty;

		public static bool mCreate			= false;
	}
}
