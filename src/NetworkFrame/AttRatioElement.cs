/*
 * Attribute entry with a type id i, a fractional amount a and a list ex of extra type ids.
 */
using System;
using System.Collections.Generic;

namespace NetworkFrame
{
		[System.Serializable]
		public class AttRatioElement
		{
				public int i { get; set; }
				public double a { get; set; }

				// 科技值类型
				public List<int> ex { get; set; }
		}
}
