/*
 * Network message that returns one WashInfo record in its data field.
 */
namespace NetworkFrame
{
		public class WashResult : NetMsg
		{
				public WashInfo data { get; set; }
		}
}
