/*
 * Abstract base type in meltania that declares no members.
 */
using UnityEngine;

namespace meltania
{
	public abstract class ICard
	{
	}
}
