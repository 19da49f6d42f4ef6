/*
 * Physics object categories with explicit values 0 to 2, carried by PhyObjectAddStruct.
 */
using UnityEngine;

namespace meltania
{
	public enum PhyObjectType{
		LAND = 0,
		BAS = 1,
		BOARD = 2,
	};
}
