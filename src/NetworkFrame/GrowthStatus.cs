/*
 * Network message for training growth, holding training places, their descriptions, star-upgrade
 * card data and a red-dot flag.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class GrowthStatus:NetMsg
		{
				public List<MsgTrainPlace> place { get; set; }
				public List<MsgTrainDesc> desc{ get; set; }
				public StarUpdageCardData data { get; set; }
        public bool hasRedDot { get; set; }
    }
}
