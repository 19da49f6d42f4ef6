/*
 * Network message that carries a list of typed attribute values in data.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class AttElements:NetMsg
		{
				public List<AttElement> data{get;set;}
		}
}
