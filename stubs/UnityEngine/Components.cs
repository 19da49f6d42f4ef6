// Stand-in for the Unity engine: built-in components (colliders, camera). Nothing is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    // Screen maths on the fixed Screen size; the view looks along the camera's forward axis.
    public partial class Camera : Behaviour
    {
        [SerializeField] float m_Depth;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public static Camera main
        {
            get
            {
                foreach (Camera cam in allCameras)
                {
                    if (cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always null here, since nothing is rendered. In Unity this is the camera that is
        /// rendering during a render callback.
        /// </summary>
        public static Camera current
        {
            get { return null; }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object obj in FindObjectsOfType(typeof(Camera)))
                {
                    Camera cam = (Camera)obj;
                    if (cam.enabled && cam.gameObject.activeInHierarchy)
                    {
                        list.Add(cam);
                    }
                }
                list.Sort(delegate(Camera a, Camera b) { return a.m_Depth.CompareTo(b.m_Depth); });
                return list.ToArray();
            }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public float pixelWidth
        {
            get { return Screen.width * m_Rect.width; }
        }

        public float pixelHeight
        {
            get { return Screen.height * m_Rect.height; }
        }

        public Rect pixelRect
        {
            get { return new Rect(Screen.width * m_Rect.x, Screen.height * m_Rect.y, pixelWidth, pixelHeight); }
        }

        public float aspect
        {
            get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
        }

        // Half the view's height at distance z from the camera.
        float HalfHeight(float z)
        {
            return m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect px = pixelRect;
            float nx = (position.x - px.x) / px.width * 2f - 1f;
            float ny = (position.y - px.y) / px.height * 2f - 1f;
            float half = HalfHeight(position.z);
            Vector3 local = new Vector3(nx * half * aspect, ny * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            if (half == 0f)
            {
                half = 1e-6f;
            }
            Rect px = pixelRect;
            float nx = local.x / (half * aspect);
            float ny = local.y / half;
            return new Vector3(px.x + (nx + 1f) * 0.5f * px.width, px.y + (ny + 1f) * 0.5f * px.height, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(ViewportToScreenPoint(position));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(WorldToScreenPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect px = pixelRect;
            return new Vector3(px.x + position.x * px.width, px.y + position.y * px.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect px = pixelRect;
            return new Vector3((position.x - px.x) / px.width, (position.y - px.y) / px.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            if (m_Orthographic)
            {
                return new Ray(near, transform.rotation * Vector3.forward);
            }
            return new Ray(transform.position, (near - transform.position).normalized);
        }
    }
}
