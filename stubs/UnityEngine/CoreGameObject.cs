// Stand-in for the Unity engine: GameObject (components in order, activation, lookups, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Detached;
        string m_Tag = "Untagged";

        /// <summary>
        /// Any int is kept as the layer here, whereas Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
            {
                for (int i = 0; i < components.Length; i++)
                {
                    AddComponent(components[i]);
                }
            }
        }

        internal GameObject(string name, bool detached)
        {
            this.name = name;
            m_Detached = detached;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!detached)
            {
                CoreLoop.AddRoot(this);
            }
        }

        internal static GameObject CreateDetached(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any non-empty string is accepted as a tag here, whereas Unity throws for a tag that
            // is not defined in the project's tag list.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined simply compares false here, whereas Unity also logs an
            // error that the tag is not defined.
            return m_Tag == tag;
        }

        // Activation

        internal bool InScene
        {
            get { return !m_Destroyed && !m_Transform.root.gameObject.m_Detached; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return InScene && ActiveInTree; }
        }

        // Active through the parents, ignoring whether the tree is in the scene.
        internal bool ActiveInTree
        {
            get
            {
                Transform t = m_Transform;
                while ((object)t != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    t = t.m_Parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            CoreLoop.Refresh(this);
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActiveRecursively(bool state)
        {
            SetActiveFlags(state);
            CoreLoop.Refresh(this);
        }

        void SetActiveFlags(bool state)
        {
            m_ActiveSelf = state;
            for (int i = 0; i < m_Transform.m_Children.Count; i++)
            {
                m_Transform.m_Children[i].m_GameObject.SetActiveFlags(state);
            }
        }

        // Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = CoreLoop.FindComponentType(className);
            if (type == null)
            {
                Debug.LogError("AddComponent: script '" + className + "' not found");
                return null;
            }
            return AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            // Only RequireComponent is honoured here, so a type marked DisallowMultipleComponent
            // is still added a second time, whereas Unity refuses the second one with an error.
            AddRequiredComponents(componentType);
            Component component = (Component)Activator.CreateInstance(componentType, true);
            CoreClone.FillDefaults(component);
            component.m_GameObject = this;
            m_Components.Add(component);
            Behaviour behaviour = component as Behaviour;
            if ((object)behaviour != null)
            {
                CoreLoop.RefreshBehaviour(behaviour);
            }
            return component;
        }

        void AddRequiredComponents(Type componentType)
        {
            foreach (object attribute in componentType.GetCustomAttributes(true))
            {
                if (attribute.GetType().Name != "RequireComponent")
                {
                    continue;
                }
                List<object> values = new List<object>();
                foreach (System.Reflection.FieldInfo field in attribute.GetType().GetFields())
                {
                    values.Add(field.GetValue(attribute));
                }
                foreach (System.Reflection.PropertyInfo property in attribute.GetType().GetProperties())
                {
                    if (property.PropertyType == typeof(Type) && property.GetIndexParameters().Length == 0)
                    {
                        values.Add(property.GetValue(attribute, null));
                    }
                }
                foreach (object value in values)
                {
                    Type required = value as Type;
                    if (required != null && required != componentType && (object)GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
        }

        internal Component AddComponentNoLifecycle(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                if (type.IsInstanceOfType(m_Components[i]))
                {
                    return m_Components[i];
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Type t = m_Components[i].GetType();
                if (t.Name == type || t.FullName == type)
                {
                    return m_Components[i];
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            CollectOwn(type, list);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<Component> list = new List<Component>();
            CollectOwn(typeof(T), list);
            return CoreLoop.ToTypedArray<T>(list);
        }

        internal void CollectOwn(Type type, List<Component> list)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                if (type.IsInstanceOfType(m_Components[i]))
                {
                    list.Add(m_Components[i]);
                }
            }
        }

        // Whether lookups "in children" without includeInactive see this object.
        internal bool CountsAsActive
        {
            get { return InScene ? activeInHierarchy : ActiveInTree; }
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !CountsAsActive)
            {
                return;
            }
            CollectOwn(type, list);
            if (firstOnly && list.Count > 0)
            {
                return;
            }
            List<Transform> children = m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].m_GameObject.CollectInChildren(type, includeInactive, list, firstOnly);
                if (firstOnly && list.Count > 0)
                {
                    return;
                }
            }
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list, false);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, list, false);
            return CoreLoop.ToTypedArray<T>(list);
        }

        public Component GetComponentInParent(Type type)
        {
            Transform t = m_Transform;
            while ((object)t != null)
            {
                if (t.m_GameObject.CountsAsActive)
                {
                    Component c = t.m_GameObject.GetComponent(type);
                    if ((object)c != null)
                    {
                        return c;
                    }
                }
                t = t.m_Parent;
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Transform t = m_Transform;
            while ((object)t != null)
            {
                if (includeInactive || t.m_GameObject.CountsAsActive)
                {
                    t.m_GameObject.CollectOwn(type, list);
                }
                t = t.m_Parent;
            }
            return list.ToArray();
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return CoreLoop.ToTypedArray<T>(new List<Component>(GetComponentsInParent(typeof(T), includeInactive)));
        }

        // Unity 4 shortcuts

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        // Find

        public static GameObject Find(string name)
        {
            return CoreLoop.FindGameObject(name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply yields an empty array here, whereas Unity throws
            // because the tag is not defined.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in CoreLoop.AllSceneObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        // Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = CoreLoop.SendMessageTo(this, methodName, value);
            CheckReceiver(received, methodName, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = BroadcastTree(methodName, parameter);
            CheckReceiver(received, methodName, options);
        }

        bool BroadcastTree(string methodName, object parameter)
        {
            bool received = CoreLoop.SendMessageTo(this, methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.BroadcastTree(methodName, parameter))
                {
                    received = true;
                }
            }
            return received;
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            Transform t = m_Transform;
            while ((object)t != null)
            {
                if (CoreLoop.SendMessageTo(t.m_GameObject, methodName, value))
                {
                    received = true;
                }
                t = t.m_Parent;
            }
            CheckReceiver(received, methodName, options);
        }

        void CheckReceiver(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
