// Stand-in for the Unity engine: Instantiate's copy of a GameObject tree with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class CoreClone
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 7;

        static readonly Dictionary<Type, List<FieldInfo>> s_Plans = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject go = original as GameObject;
            Component component = original as Component;
            if ((object)go == null && (object)component == null)
            {
                Object copy = original.CloneMemberwise();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = (object)go != null ? go : component.m_GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root = CopyTree(source, null, map, sources);
            for (int i = 0; i < sources.Count; i++)
            {
                CopyFields(sources[i], (Component)map[sources[i]], map);
            }
            Transform from = source.m_Transform;
            Transform to = root.m_Transform;
            if (placed)
            {
                to.localPosition = position;
                to.localRotation = rotation;
                to.localScale = from.localScale;
            }
            else
            {
                to.localPosition = from.position;
                to.localRotation = from.rotation;
                to.localScale = from.lossyScale;
            }
            root.name = source.name + "(Clone)";
            root.m_Detached = false;
            CoreLoop.AddRoot(root);
            CoreLoop.Refresh(root);
            if ((object)component != null)
            {
                Object mapped;
                return map.TryGetValue(component, out mapped) ? mapped : null;
            }
            return root;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            Transform from = source.m_Transform;
            Transform to = copy.m_Transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = copy;
            map[from] = to;
            for (int i = 0; i < source.m_Components.Count; i++)
            {
                Component c = source.m_Components[i];
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component cc = copy.AddComponentNoLifecycle(c.GetType());
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    ((Behaviour)cc).m_Enabled = b.m_Enabled;
                }
                map[c] = cc;
                sources.Add(c);
            }
            if ((object)parent != null)
            {
                copy.m_Detached = false;
                to.m_Parent = parent;
                parent.m_Children.Add(to);
            }
            for (int i = 0; i < from.m_Children.Count; i++)
            {
                if (!from.m_Children[i].m_Destroyed)
                {
                    CopyTree(from.m_Children[i].m_GameObject, to, map, sources);
                }
            }
            return copy;
        }

        // What a new component gets from Unity's serializer: a serialized field of a [Serializable] class (an AnimationCurve,
        // a settings record) holds an instance, never null; so do such fields inside it.
        internal static void FillDefaults(object target)
        {
            if (target.GetType().Assembly != typeof(Object).Assembly)
            {
                FillDefaults(target, 0);
            }
        }

        static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo field in GetPlan(target.GetType()))
            {
                Type type = field.FieldType;
                if (depth >= MaxDepth || typeof(Object).IsAssignableFrom(type) || !IsSerializableClass(type) || field.GetValue(target) != null)
                {
                    continue;
                }
                object instance = CreateInstance(type);
                if (instance != null)
                {
                    FillDefaults(instance, depth + 1);
                    field.SetValue(target, instance);
                }
            }
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in GetPlan(source.GetType()))
            {
                object value;
                if (TryCopy(field.FieldType, field.GetValue(source), map, 0, out value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        // The fields Unity would serialize: public or [SerializeField], not [NonSerialized], not readonly, through the base
        // classes; on the engine's own components every field (the engine serializes those natively).
        static List<FieldInfo> GetPlan(Type type)
        {
            List<FieldInfo> plan;
            if (s_Plans.TryGetValue(type, out plan))
            {
                return plan;
            }
            plan = new List<FieldInfo>();
            Assembly engine = typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool isEngine = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!isEngine && !f.IsPublic && !HasSerializeField(f))
                    {
                        continue;
                    }
                    if (!IsSerializable(f.FieldType, true))
                    {
                        continue;
                    }
                    plan.Add(f);
                }
            }
            s_Plans[type] = plan;
            return plan;
        }

        static bool HasSerializeField(FieldInfo f)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                if (a.GetType().FullName == "UnityEngine.SerializeField")
                {
                    return true;
                }
            }
            return false;
        }

        static bool IsSerializable(Type type, bool allowContainer)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsValueType)
            {
                // Every non-nullable struct counts as serializable here, including ones without
                // [Serializable] and types such as decimal or DateTime, and TryCopy copies them by
                // value, sharing any reference held inside the struct; Unity serializes only its
                // built-in structs and custom structs marked [Serializable], so in a Unity clone
                // such fields keep their defaults.
                return !type.IsGenericType || Nullable.GetUnderlyingType(type) == null;
            }
            if (type.IsArray)
            {
                return allowContainer && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowContainer && IsSerializable(type.GetGenericArguments()[0], false);
            }
            return IsSerializableClass(type);
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsSerializable
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (type.IsPrimitive || type.IsEnum || type.IsValueType)
            {
                return true;
            }
            if (type == typeof(string))
            {
                result = value ?? "";
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object obj = value as Object;
                Object mapped;
                if ((object)obj != null && map.TryGetValue(obj, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array from = value as Array;
                Array to = Array.CreateInstance(elementType, from == null ? 0 : from.Length);
                for (int i = 0; i < to.Length; i++)
                {
                    object element;
                    TryCopy(elementType, from.GetValue(i), map, depth + 1, out element);
                    to.SetValue(element, i);
                }
                result = to;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList from = value as IList;
                IList to = (IList)Activator.CreateInstance(type);
                if (from != null)
                {
                    for (int i = 0; i < from.Count; i++)
                    {
                        object element;
                        TryCopy(elementType, from[i], map, depth + 1, out element);
                        to.Add(element);
                    }
                }
                result = to;
                return true;
            }
            if (IsSerializableClass(type))
            {
                if (depth >= MaxDepth)
                {
                    result = null;
                    return true;
                }
                object instance = CreateInstance(type);
                if (value != null && instance != null)
                {
                    foreach (FieldInfo field in GetPlan(type))
                    {
                        object fieldValue;
                        if (TryCopy(field.FieldType, field.GetValue(value), map, depth + 1, out fieldValue))
                        {
                            field.SetValue(instance, fieldValue);
                        }
                    }
                }
                result = instance;
                return true;
            }
            return false;
        }

        static object CreateInstance(Type type)
        {
            if (type.IsArray)
            {
                // A serialized array field of a new component is empty, never null.
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
