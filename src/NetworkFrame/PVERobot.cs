/*
 * PVE robot definitions with nested integer lists in players, plus their list wrapper.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class PVERobot
		{
				public int _id;
				public string n;
				public int i;
				public int s;
				public List<List<int>> players;
		}

		public class PVERobotList
		{
				public List<PVERobot> data;
		}
}
