/*
 * Network message whose data is the union PVP ArenaList state.
 */
namespace NetworkFrame
{
		public class UnionPVPInfo : NetMsg
		{
				public ArenaList data;
		}
}
