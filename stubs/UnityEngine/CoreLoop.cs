// Stand-in for the Unity engine: the scene, the MonoBehaviour life cycle, messages, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated scene in one process, holding the root GameObjects, the registered
    /// behaviours, coroutines, pending Invoke calls and delayed destroys in static lists. Life
    /// cycle messages are found by reflection and cached per type. Refresh and RefreshBehaviour
    /// call Awake, OnEnable and OnDisable as objects change state. A behaviour is queued for Start
    /// when it first goes live and is added to the per-frame list when it first awakes. Tick
    /// advances one frame in a fixed order: pending Starts, Update, due invokes, coroutines,
    /// animation events, LateUpdate, OnGUI, end-of-frame coroutines, due destroys, then input
    /// cleanup. Reset tears everything down for tests.
    /// </summary>
    internal static class CoreLoop
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            Child,
            Done
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
            public bool Cancelled;
        }

        sealed class DestroyEntry
        {
            public Object Target;
            public float Time;
        }

        sealed class MessageSet
        {
            /// <summary>
            /// There is no FixedUpdate here, so a FixedUpdate method on a script is never called by
            /// this stub, whereas Unity calls it on its physics step.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
        static readonly Dictionary<Type, MessageSet> s_MessageSets = new Dictionary<Type, MessageSet>();
        static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
        static readonly Dictionary<Type, MemberInfo> s_IsDone = new Dictionary<Type, MemberInfo>();
        static readonly Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();
        static int s_Frame;
        static int s_Stamp;

        // Scene roots

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return s_Roots.IndexOf(go);
        }

        internal static IList<GameObject> Roots
        {
            get { return new List<GameObject>(s_Roots).AsReadOnly(); }
        }

        internal static List<GameObject> AllSceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < s_Roots.Count; i++)
            {
                CollectTree(s_Roots[i], list);
            }
            return list;
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                CollectTree(children[i].m_GameObject, list);
            }
        }

        internal static List<Object> FindSceneObjects(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            bool wantsGameObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in AllSceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (wantsGameObjects)
                {
                    found.Add(go);
                }
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    Component c = go.m_Components[i];
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in AllSceneObjects())
                {
                    if (go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            bool anchored = name[0] == '/';
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            List<GameObject> candidates = anchored ? new List<GameObject>(s_Roots) : AllSceneObjects();
            foreach (GameObject go in candidates)
            {
                if (go.name != first)
                {
                    continue;
                }
                Transform t = rest.Length > 0 ? go.m_Transform.Find(rest) : go.m_Transform;
                if ((object)t != null && t.m_GameObject.activeInHierarchy)
                {
                    return t.m_GameObject;
                }
            }
            return null;
        }

        internal static Type FindComponentType(string name)
        {
            Type found;
            if (s_ComponentTypes.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found != null)
            {
                s_ComponentTypes[name] = found;
            }
            return found;
        }

        internal static T[] ToTypedArray<T>(List<Component> list)
        {
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        // Life cycle

        internal static void Refresh(GameObject go)
        {
            if ((object)go == null || go.m_Destroyed)
            {
                return;
            }
            Component[] components = go.m_Components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                Behaviour b = components[i] as Behaviour;
                if ((object)b != null)
                {
                    RefreshBehaviour(b);
                }
            }
            Transform[] children = go.m_Transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                if ((object)children[i].m_Parent == (object)go.m_Transform)
                {
                    Refresh(children[i].m_GameObject);
                }
            }
        }

        internal static void RefreshBehaviour(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if ((object)b == null || b.m_Destroyed || b.m_Destroying || (object)b.m_GameObject == null)
            {
                return;
            }
            GameObject go = b.m_GameObject;
            if (go.activeInHierarchy && !b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                Call(b, GetMessages(b.GetType()).Awake);
            }
            if (b.m_Destroyed || b.m_Destroying)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            bool live = active && b.m_Enabled;
            if (live && !b.m_Live)
            {
                b.m_Live = true;
                if (!b.m_Started && !b.m_StartQueued)
                {
                    b.m_StartQueued = true;
                    s_PendingStart.Add(b);
                }
                Call(b, GetMessages(b.GetType()).OnEnable);
            }
            else if (!live && b.m_Live)
            {
                b.m_Live = false;
                Call(b, GetMessages(b.GetType()).OnDisable);
            }
            if (!active && b.m_Awoken)
            {
                StopCoroutines(b, null, null, null);
            }
        }

        static MessageSet GetMessages(Type type)
        {
            MessageSet set;
            if (!s_MessageSets.TryGetValue(type, out set))
            {
                set = new MessageSet();
                set.Awake = FindLifecycle(type, "Awake");
                set.OnEnable = FindLifecycle(type, "OnEnable");
                set.Start = FindLifecycle(type, "Start");
                set.Update = FindLifecycle(type, "Update");
                set.LateUpdate = FindLifecycle(type, "LateUpdate");
                set.OnGUI = FindLifecycle(type, "OnGUI");
                set.OnDisable = FindLifecycle(type, "OnDisable");
                set.OnDestroy = FindLifecycle(type, "OnDestroy");
                s_MessageSets[type] = set;
            }
            return set;
        }

        static MethodInfo FindLifecycle(Type type, string name)
        {
            foreach (MethodInfo m in GetMethods(type, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            return null;
        }

        // Every method of that name declared on the type or its bases below MonoBehaviour, most derived first.
        static List<MethodInfo> GetMethods(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, List<MethodInfo>>();
                s_Methods[type] = byName;
            }
            List<MethodInfo> list;
            if (!byName.TryGetValue(name, out list))
            {
                list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                byName[name] = list;
            }
            return list;
        }

        // The method a message with this value reaches: one taking the value if there is one, else one taking nothing.
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in GetMethods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (none == null)
                    {
                        none = m;
                    }
                }
                else if (ps.Length == 1 && one == null)
                {
                    if (value == null || ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        one = m;
                    }
                }
            }
            if (value != null)
            {
                return one ?? none;
            }
            return none ?? one;
        }

        static object InvokeMessage(MonoBehaviour target, MethodInfo method, object value)
        {
            object[] args = null;
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length == 1)
            {
                object arg = value;
                if (arg == null && ps[0].ParameterType.IsValueType)
                {
                    arg = Activator.CreateInstance(ps[0].ParameterType);
                }
                args = new object[] { arg };
            }
            return method.Invoke(target, args);
        }

        static void Call(MonoBehaviour b, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(b, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && (object)b.m_GameObject != null && b.m_GameObject.activeInHierarchy)
                {
                    StartCoroutine(b, routine, null);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Exceptions are written as an error entry holding the type name, message and stack
            // trace, unlike Unity, which logs an uncaught script exception as an exception entry.
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if ((object)go == null || go.m_Destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            Component[] components = go.m_Components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                MonoBehaviour b = components[i] as MonoBehaviour;
                if ((object)b == null || b.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = FindMessage(b.GetType(), methodName, value);
                if (method == null)
                {
                    continue;
                }
                received = true;
                try
                {
                    object result = InvokeMessage(b, method, value);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && go.activeInHierarchy)
                    {
                        StartCoroutine(b, routine, null);
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            return received;
        }

        internal static void SendApplicationMessage(string methodName, object value)
        {
            foreach (GameObject go in AllSceneObjects())
            {
                SendMessageTo(go, methodName, value);
            }
        }

        // Frame

        internal static void Tick(float seconds)
        {
            s_Frame++;
            Time.Advance(seconds);
            RunPendingStarts();
            CallAll(Phase.Update);
            RunInvokes();
            RunCoroutines(false);
            Animation.SendEvents();
            CallAll(Phase.LateUpdate);
            GUI.BeginPass();
            try
            {
                // OnGUI is called once per Tick in this stub, whereas Unity calls it several times
                // a frame, once for each GUI event such as layout and repaint.
                CallAll(Phase.OnGUI);
            }
            finally
            {
                GUI.EndPass();
            }
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        enum Phase
        {
            Update,
            LateUpdate,
            OnGUI
        }

        static void RunPendingStarts()
        {
            int guard = 0;
            while (s_PendingStart.Count > 0 && guard++ < 1000)
            {
                MonoBehaviour[] pending = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                for (int i = 0; i < pending.Length; i++)
                {
                    MonoBehaviour b = pending[i];
                    b.m_StartQueued = false;
                    if (b.m_Destroyed || b.m_Started || !b.m_Live)
                    {
                        continue;
                    }
                    b.m_Started = true;
                    Call(b, GetMessages(b.GetType()).Start);
                }
            }
        }

        static void CallAll(Phase phase)
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                MonoBehaviour b = all[i];
                if (!b.m_Live || b.m_Destroyed || b.m_Destroying)
                {
                    continue;
                }
                MessageSet set = GetMessages(b.GetType());
                if (phase == Phase.Update)
                {
                    if (b.m_Started)
                    {
                        Call(b, set.Update);
                    }
                }
                else if (phase == Phase.LateUpdate)
                {
                    if (b.m_Started)
                    {
                        Call(b, set.LateUpdate);
                    }
                }
                else
                {
                    Call(b, set.OnGUI);
                }
            }
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                MonoBehaviour owner = c.m_Owner;
                // A coroutine whose owner is destroyed or inactive ends here without any log, so
                // starting one on an inactive object fails silently in this stub, while Unity logs
                // an error saying the coroutine couldn't be started because the game object is
                // inactive.
                if (owner.m_Destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
                {
                    Finish(c, false);
                    return;
                }
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(c, false);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(c, true);
                    return;
                }
                object current = c.m_Routine.Current;
                c.m_WaitFrame = s_Frame;
                c.m_WaitStamp = s_Stamp;
                c.m_WaitObject = null;
                c.m_Child = null;
                if (current == null)
                {
                    c.m_Wait = Wait.NextFrame;
                    return;
                }
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    c.m_Wait = Wait.Seconds;
                    c.m_WaitUntil = Time.time + seconds.m_Seconds;
                    return;
                }
                if (current is WaitForEndOfFrame)
                {
                    c.m_Wait = Wait.EndOfFrame;
                    return;
                }
                Coroutine child = current as Coroutine;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    child = StartCoroutine(owner, nested, null);
                }
                if (child != null)
                {
                    if (child.m_Done)
                    {
                        continue;
                    }
                    c.m_Wait = Wait.Child;
                    c.m_Child = child;
                    return;
                }
                if (GetIsDone(current.GetType()) != null)
                {
                    c.m_Wait = Wait.Done;
                    c.m_WaitObject = current;
                    return;
                }
                c.m_Wait = Wait.NextFrame;
                return;
            }
        }

        static void Finish(Coroutine c, bool completed)
        {
            if (c.m_Done)
            {
                return;
            }
            c.m_Done = true;
            c.m_Wait = Wait.None;
            s_Coroutines.Remove(c);
            if (!completed)
            {
                return;
            }
            Coroutine[] waiting = s_Coroutines.ToArray();
            for (int i = 0; i < waiting.Length; i++)
            {
                Coroutine w = waiting[i];
                if (!w.m_Done && w.m_Wait == Wait.Child && (object)w.m_Child == (object)c)
                {
                    w.m_Wait = Wait.None;
                    w.m_Child = null;
                    Step(w);
                }
            }
        }

        static MemberInfo GetIsDone(Type type)
        {
            MemberInfo member;
            if (!s_IsDone.TryGetValue(type, out member))
            {
                PropertyInfo property = type.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property != null && property.PropertyType == typeof(bool) && property.GetIndexParameters().Length == 0)
                {
                    member = property;
                }
                else
                {
                    FieldInfo field = type.GetField("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    member = field != null && field.FieldType == typeof(bool) ? field : null;
                }
                s_IsDone[type] = member;
            }
            return member;
        }

        static bool IsDone(object obj)
        {
            MemberInfo member = GetIsDone(obj.GetType());
            try
            {
                PropertyInfo property = member as PropertyInfo;
                if (property != null)
                {
                    return (bool)property.GetValue(obj, null);
                }
                return (bool)((FieldInfo)member).GetValue(obj);
            }
            catch (Exception e)
            {
                LogException(e);
                return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            int stamp = ++s_Stamp;
            Coroutine[] all = s_Coroutines.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                Coroutine c = all[i];
                if (c.m_Done || c.m_WaitStamp >= stamp)
                {
                    continue;
                }
                bool resume;
                if (endOfFrame)
                {
                    resume = c.m_Wait == Wait.EndOfFrame;
                }
                else if (c.m_WaitFrame >= s_Frame)
                {
                    resume = false;
                }
                else if (c.m_Wait == Wait.NextFrame)
                {
                    resume = true;
                }
                else if (c.m_Wait == Wait.Seconds)
                {
                    resume = Time.time >= c.m_WaitUntil;
                }
                else if (c.m_Wait == Wait.Done)
                {
                    resume = IsDone(c.m_WaitObject);
                }
                else
                {
                    resume = false;
                }
                if (resume)
                {
                    c.m_Wait = Wait.None;
                    Step(c);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine coroutine)
        {
            Coroutine[] all = s_Coroutines.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                Coroutine c = all[i];
                if ((object)c.m_Owner != (object)owner)
                {
                    continue;
                }
                if (methodName != null && c.m_MethodName != methodName)
                {
                    continue;
                }
                if (routine != null && c.m_Routine != routine)
                {
                    continue;
                }
                if (coroutine != null && (object)c != (object)coroutine)
                {
                    continue;
                }
                Finish(c, false);
            }
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour target, string methodName, float delay, float repeatRate)
        {
            InvokeEntry e = new InvokeEntry();
            e.Target = target;
            e.Method = methodName;
            e.Time = Time.time + delay;
            e.Repeat = repeatRate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            for (int i = s_Invokes.Count - 1; i >= 0; i--)
            {
                InvokeEntry e = s_Invokes[i];
                if ((object)e.Target == (object)target && (methodName == null || e.Method == methodName))
                {
                    e.Cancelled = true;
                    s_Invokes.RemoveAt(i);
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour target, string methodName)
        {
            for (int i = 0; i < s_Invokes.Count; i++)
            {
                InvokeEntry e = s_Invokes[i];
                if ((object)e.Target == (object)target && (methodName == null || e.Method == methodName))
                {
                    return true;
                }
            }
            return false;
        }

        static void RunInvokes()
        {
            InvokeEntry[] all = s_Invokes.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                InvokeEntry e = all[i];
                if (e.Cancelled)
                {
                    continue;
                }
                if (e.Target.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.Time)
                {
                    continue;
                }
                if (e.Repeat < 0f)
                {
                    s_Invokes.Remove(e);
                }
                else
                {
                    e.Time = e.Repeat > 0f ? e.Time + e.Repeat : Time.time;
                }
                MethodInfo method = FindMessage(e.Target.GetType(), e.Method, null);
                if (method == null || method.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    s_Invokes.Remove(e);
                    continue;
                }
                Call(e.Target, method);
            }
        }

        // Destroy

        internal static void RequestDestroy(Object obj, float delay)
        {
            DestroyEntry e = new DestroyEntry();
            e.Target = obj;
            e.Time = Time.time + (delay > 0f ? delay : 0f);
            s_Destroys.Add(e);
        }

        static void RunDestroys()
        {
            int guard = 0;
            bool any = true;
            while (any && guard++ < 100)
            {
                any = false;
                DestroyEntry[] all = s_Destroys.ToArray();
                for (int i = 0; i < all.Length; i++)
                {
                    DestroyEntry e = all[i];
                    if (Time.time < e.Time)
                    {
                        continue;
                    }
                    s_Destroys.Remove(e);
                    any = true;
                    if (!e.Target.m_Destroyed)
                    {
                        DestroyNow(e.Target, false);
                    }
                }
            }
            s_Behaviours.RemoveAll(IsGone);
        }

        static bool IsGone(MonoBehaviour b)
        {
            return b.m_Destroyed;
        }

        internal static void DestroyNow(Object obj, bool allowDestroyingAssets)
        {
            if (obj.m_Destroyed || obj.m_Destroying)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if ((object)component != null && (object)component.m_GameObject == null)
            {
                obj.m_Destroyed = true;
                return;
            }
            GameObject owner = (object)go != null ? go : ((object)component != null ? component.m_GameObject : null);
            if ((object)owner != null && !owner.InScene && !allowDestroyingAssets)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if ((object)go != null)
            {
                DestroyGameObject(go);
            }
            else if ((object)component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                DestroyComponent(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            for (int i = 0; i < tree.Count; i++)
            {
                tree[i].m_Destroying = true;
                foreach (Component c in tree[i].m_Components)
                {
                    c.m_Destroying = true;
                }
            }
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Component c in tree[i].m_Components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && b.m_Live)
                    {
                        b.m_Live = false;
                        Call(b, GetMessages(b.GetType()).OnDisable);
                    }
                }
            }
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Component c in tree[i].m_Components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null)
                    {
                        ReleaseBehaviour(b);
                    }
                }
            }
            Transform t = go.m_Transform;
            if ((object)t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else
            {
                s_Roots.Remove(go);
            }
            for (int i = 0; i < tree.Count; i++)
            {
                tree[i].m_Destroyed = true;
                foreach (Component c in tree[i].m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
        }

        static void DestroyComponent(Component component)
        {
            component.m_Destroying = true;
            MonoBehaviour b = component as MonoBehaviour;
            if ((object)b != null)
            {
                if (b.m_Live)
                {
                    b.m_Live = false;
                    Call(b, GetMessages(b.GetType()).OnDisable);
                }
                ReleaseBehaviour(b);
            }
            component.m_GameObject.m_Components.Remove(component);
            component.m_Destroyed = true;
        }

        static void ReleaseBehaviour(MonoBehaviour b)
        {
            StopCoroutines(b, null, null, null);
            CancelInvoke(b, null);
            if (b.m_Awoken)
            {
                Call(b, GetMessages(b.GetType()).OnDestroy);
                StopCoroutines(b, null, null, null);
                CancelInvoke(b, null);
            }
        }

        // Reset (tests)

        internal static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray())
            {
                if (!go.m_Destroyed)
                {
                    DestroyGameObject(go);
                }
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Frame = 0;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
        }
    }
}
