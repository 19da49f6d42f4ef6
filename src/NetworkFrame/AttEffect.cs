using System;
using System.Collections.Generic;

namespace NetworkFrame
{
		/// <summary>
		/// Serializable holder of two lists of attribute-ratio entries, a1 and a2.
		/// </summary>
		[System.Serializable]
		public class AttEffect
		{
				public List<AttRatioElement> a1 { get; set; }
				public List<AttRatioElement> a2 { get; set; }
		}
}
