// Stand-in for the Unity engine: Physics (nothing is simulated, so no ray hits anything).
namespace UnityEngine
{
    public sealed partial class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray)
        {
            return false;
        }

        public static bool Raycast(Ray ray, float distance)
        {
            return false;
        }

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            return new RaycastHit[0];
        }
    }
}
