/*
 * Union PVP settings: the arena and general cooldowns and the base and increment values for CD
 * resets.
 */
namespace NetworkFrame
{
		public class UnionPvpConfigData
		{
				public int arena_cooldown_sec;
				public int cd_reset_base { get; set; }
				public int cd_reset_increase { get; set; }
				public int cooldown_sec;
		}

		public class UnionPvpConfig
		{
				public UnionPvpConfigData data;
		}
}
