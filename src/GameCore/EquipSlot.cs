/*
 * Pairs a layout position with a slot number.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using GameCore;

namespace GameCore
{
	public class EquipSlot
	{
		public LayoutPosition position;
		public int slot;
	}

}
