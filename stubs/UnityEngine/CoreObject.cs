// Stand-in for the Unity engine: UnityEngine.Object (names, ids, destroyed-aware null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextInstanceID = 1;

        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Destroying;
        internal bool m_DontDestroyOnLoad;

        public Object()
        {
            m_InstanceID = s_NextInstanceID++;
        }

        public string name
        {
            get
            {
                Component component = this as Component;
                if ((object)component != null)
                {
                    return (object)component.m_GameObject != null ? component.m_GameObject.name : "";
                }
                return m_Name;
            }
            set
            {
                Component component = this as Component;
                if ((object)component != null)
                {
                    if ((object)component.m_GameObject != null)
                    {
                        component.m_GameObject.name = value;
                    }
                    return;
                }
                m_Name = value;
            }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        internal bool IsAlive
        {
            get { return !m_Destroyed; }
        }

        public override string ToString()
        {
            if (m_Destroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if ((object)obj == null && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, obj);
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.m_Destroyed;
        }

        // Instantiate

        public static Object Instantiate(Object original)
        {
            CheckInstantiable(original);
            return CoreClone.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            CheckInstantiable(original);
            return CoreClone.Instantiate(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            CheckInstantiable(original);
            return (T)CoreClone.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        static void CheckInstantiable(Object original)
        {
            if ((object)original == null || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
        }

        internal Object CloneMemberwise()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = s_NextInstanceID++;
            copy.m_Destroyed = false;
            copy.m_Destroying = false;
            copy.m_DontDestroyOnLoad = false;
            return copy;
        }

        // Destroy

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            CoreLoop.RequestDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            CoreLoop.DestroyNow(obj, allowDestroyingAssets);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyObject(Object obj, float t)
        {
            Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Only the object passed in is flagged here, with no check that it is a root. Unity
            // treats a component as its whole GameObject and warns when the target is not a root
            // object.
            if ((object)target != null)
            {
                target.m_DontDestroyOnLoad = true;
            }
        }

        // Find

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = CoreLoop.FindSceneObjects(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return CoreLoop.FindSceneObjects(type, false).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = CoreLoop.FindSceneObjects(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }
    }
}
