/*
 * Holds a hit flag, object type, time and four vectors; _copmass compares two results by time, so
 * sorting with it puts the earliest first.
 */
using UnityEngine;

namespace meltania { 
public class DynCollResult
{
	public bool hit;

	public PhyObjectType object_type;

	public float time;

	public Vector3 position;

	public Vector3 dir;

	public Vector3 reflex;

	public Vector3 speed;

	public static int _copmass(DynCollResult _l, DynCollResult _r)
	{
		if (_l.time > _r.time)
		{
			return 1;
		}
		if (_l.time < _r.time)
		{
			return -1;
		}
		return 0;
	}

        public DynCollResult()
        { 
        }

}
}
