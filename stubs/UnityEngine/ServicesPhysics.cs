// Stand-in for the Unity engine: Physics raycasts (nothing moves by physics; a ray hits the enabled BoxColliders of active objects).
namespace UnityEngine
{
    public sealed partial class Physics
    {
        // Every layer but Ignore Raycast (2).
        const int DefaultRaycastLayers = -5;

        /// <summary>
        /// Raycasts here test only the enabled BoxColliders that Object.FindObjectsOfType returns,
        /// with one slab test per box in its local space; unlike Unity, other collider types are
        /// never hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray)
        {
            RaycastHit hit;
            return Raycast(ray, out hit);
        }

        public static bool Raycast(Ray ray, float distance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, distance);
        }

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(origin, direction.normalized, distance, layerMask, out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            System.Collections.Generic.List<RaycastHit> hits = new System.Collections.Generic.List<RaycastHit>();
            foreach (Object obj in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                RaycastHit hit;
                if (Hit((BoxCollider)obj, ray.origin, ray.direction, distance, layerMask, out hit))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort(delegate(RaycastHit a, RaycastHit b) { return a.distance.CompareTo(b.distance); });
            return hits.ToArray();
        }

        // The nearest hit among the scene's BoxColliders (a flat box, size z 0 as NGUI makes them, is hit on its plane).
        static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Object obj in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                RaycastHit hit;
                if (Hit((BoxCollider)obj, origin, direction, distance, layerMask, out hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        static bool Hit(BoxCollider box, Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (!box.enabled || ((1 << box.gameObject.layer) & layerMask) == 0)
            {
                return false;
            }
            Transform t = box.transform;
            // The mapping to local space is affine, so a local parameter is also the world distance along the unit direction.
            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 d = t.InverseTransformPoint(origin + direction) - o;
            Vector3 min = box.center - box.size * 0.5f;
            Vector3 max = box.center + box.size * 0.5f;
            // Because enter starts at 0, a ray whose origin lies inside a box hits that box at
            // distance 0, whereas Unity does not detect a collider that contains the ray origin.
            float enter = 0f;
            float exit = distance;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = o[axis];
                float da = d[axis];
                if (Mathf.Abs(da) < 1e-9f)
                {
                    if (oa < min[axis] || oa > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - oa) / da;
                float t2 = (max[axis] - oa) / da;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                enter = Mathf.Max(enter, t1);
                exit = Mathf.Min(exit, t2);
                if (enter > exit)
                {
                    return false;
                }
            }
            hit.distance = enter;
            hit.point = origin + direction * enter;
            // Unlike Unity, which gives the surface normal of the face that was hit, this normal
            // is always the reversed ray direction.
            hit.normal = -direction;
            hit.collider = box;
            return true;
        }
    }
}
