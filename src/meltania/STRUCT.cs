/*
 * Plain value structs that return the results of collision and 2D geometry queries, plus the input
 * used to add a physics object.
 */
using UnityEngine;

namespace meltania
{
    public struct SphereCollResult{
        public int id;
        public float distance;
    }

    public struct PhyObjectAddStruct{
        public PhyObjectType phy_type;
        public int id;
        public Vector3 postion;
        public PhyABox box;
    }

    public struct RaySegResult2D{
        public bool success;
        public Vector2 position;
        public float distance;
    }

    /// <summary>
    /// NULL is 3, not 0, so a default-initialized RoundSegResult2D reports TWO.
    /// </summary>
    public enum RoundSegResultType2D{
        TWO = 0,
        HEAD = 1,
        TAIL = 2,
        NULL = 3,
    }

    public struct RoundSegResult2D{
        public RoundSegResultType2D result;
        public Vector2 postion1;
        public Vector2 postion2;
    }
}
