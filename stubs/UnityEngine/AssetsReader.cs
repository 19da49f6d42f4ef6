// Stand-in for the Unity engine: reads the plain prefab (.prefab.json) and asset (.asset.json) formats into objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class ResourceReader
    {
        sealed class Deferred
        {
            public string path;
            public string component;
            public Type type;
            public Action<object> set;
            public string where;
        }

        sealed class Context
        {
            public GameObject root;
            public Action<Object> registerEarly;
            public readonly List<Deferred> refs = new List<Deferred>();
            public readonly List<Component> added = new List<Component>();
            public readonly Dictionary<Object, HashSet<string>> setNames = new Dictionary<Object, HashSet<string>>();
        }

        static readonly object NoValue = new object();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Art: a typed load with no file, or an unset serialized field of these types, gets a blank placeholder.
        internal static bool IsArt(Type t)
        {
            return t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material) || t == typeof(Shader);
        }

        internal static Object MakeArt(Type t, string name)
        {
            if (t == typeof(Material))
            {
                return Material.Placeholder(name);
            }
            if (t == typeof(Shader))
            {
                return Shader.Find(name);
            }
            return Texture2D.Placeholder(name);
        }

        internal static Resources.Format SniffJson(byte[] data)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(Resources.DecodeText(data), s_Options))
                {
                    JsonElement root = doc.RootElement;
                    if (root.ValueKind == JsonValueKind.Object)
                    {
                        JsonElement unused;
                        if (root.TryGetProperty("components", out unused) || root.TryGetProperty("children", out unused))
                        {
                            return Resources.Format.Prefab;
                        }
                        if (root.TryGetProperty("type", out unused) && root.TryGetProperty("fields", out unused))
                        {
                            return Resources.Format.Asset;
                        }
                    }
                }
            }
            catch (JsonException)
            {
            }
            return Resources.Format.Text;
        }

        internal static Object ReadAsset(string json, string name, bool prefab, Action<Object> registerEarly)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, s_Options))
            {
                return ReadElement(doc.RootElement, name, prefab, registerEarly);
            }
        }

        // One asset from JSON: a string is a TextAsset, {"type","fields"} a ScriptableObject, else a prefab.
        internal static Object ReadElement(JsonElement el, string name, bool? prefab, Action<Object> registerEarly)
        {
            if (el.ValueKind == JsonValueKind.String)
            {
                return new TextAsset(name, Encoding.UTF8.GetBytes(el.GetString()));
            }
            if (el.ValueKind != JsonValueKind.Object)
            {
                Debug.LogWarning("Resources: asset '" + name + "' is not a JSON object");
                return null;
            }
            JsonElement unused;
            if (prefab == null)
            {
                prefab = !(el.TryGetProperty("fields", out unused) && el.TryGetProperty("type", out unused) && !el.TryGetProperty("components", out unused));
            }
            Context ctx = new Context();
            ctx.registerEarly = registerEarly;
            return prefab.Value ? (Object)ReadPrefab(el, name, ctx) : ReadScriptable(el, name, ctx);
        }

        static ScriptableObject ReadScriptable(JsonElement el, string name, Context ctx)
        {
            string typeName = GetString(el, "type");
            Type type = FindType(typeName, typeof(ScriptableObject));
            if (type == null)
            {
                Debug.LogWarning("Resources: no ScriptableObject class '" + typeName + "' for asset '" + name + "'");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            if (ctx.registerEarly != null)
            {
                ctx.registerEarly(so);
            }
            JsonElement fields;
            if (el.TryGetProperty("fields", out fields))
            {
                SetFields(so, fields, ctx, so.name, false);
            }
            ScriptableObject.CallMessage(so, "OnEnable");
            return so;
        }

        static GameObject ReadPrefab(JsonElement el, string name, Context ctx)
        {
            List<KeyValuePair<Component, JsonElement>> components = new List<KeyValuePair<Component, JsonElement>>();
            List<GameObject> inactive = new List<GameObject>();
            GameObject root = BuildObject(el, null, name, ctx, components, inactive);
            foreach (KeyValuePair<Component, JsonElement> pair in components)
            {
                JsonElement fields;
                if (pair.Value.TryGetProperty("fields", out fields))
                {
                    SetFields(pair.Key, fields, ctx, pair.Key.gameObject.name + "." + pair.Key.GetType().Name, false);
                }
            }
            foreach (Deferred d in ctx.refs)
            {
                Resolve(d, ctx);
            }
            foreach (KeyValuePair<Component, JsonElement> pair in components)
            {
                FillArt(pair.Key, ctx);
                JsonElement enabled;
                if (pair.Value.TryGetProperty("enabled", out enabled) && (enabled.ValueKind == JsonValueKind.True || enabled.ValueKind == JsonValueKind.False))
                {
                    PropertyInfo prop = FindProperty(pair.Key.GetType(), "enabled");
                    if (prop != null && prop.CanWrite)
                    {
                        prop.SetValue(pair.Key, enabled.GetBoolean(), null);
                    }
                }
            }
            foreach (GameObject go in inactive)
            {
                go.SetActive(false);
            }
            return root;
        }

        static GameObject BuildObject(JsonElement el, Transform parent, string fallbackName, Context ctx,
            List<KeyValuePair<Component, JsonElement>> components, List<GameObject> inactive)
        {
            string name = GetString(el, "name") ?? fallbackName;
            GameObject go = GameObject.CreateDetached(name);
            if ((object)ctx.root == null)
            {
                ctx.root = go;
                if (ctx.registerEarly != null)
                {
                    ctx.registerEarly(go);
                }
            }
            if ((object)parent != null)
            {
                go.transform.parent = parent;
            }
            JsonElement v;
            if (el.TryGetProperty("layer", out v) && v.ValueKind == JsonValueKind.Number)
            {
                go.layer = v.GetInt32();
            }
            string tag = GetString(el, "tag");
            if (tag != null)
            {
                go.tag = tag;
            }
            object value;
            if (el.TryGetProperty("position", out v) && (value = Convert(v, typeof(Vector3), ctx, null, name + ".position")) is Vector3)
            {
                go.transform.localPosition = (Vector3)value;
            }
            if (el.TryGetProperty("rotation", out v) && (value = Convert(v, typeof(Quaternion), ctx, null, name + ".rotation")) is Quaternion)
            {
                go.transform.localRotation = (Quaternion)value;
            }
            if (el.TryGetProperty("scale", out v) && (value = Convert(v, typeof(Vector3), ctx, null, name + ".scale")) is Vector3)
            {
                go.transform.localScale = (Vector3)value;
            }
            if (el.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = GetString(c, "type");
                    Type type = FindType(typeName, typeof(Component));
                    if (type == null)
                    {
                        Debug.LogWarning("Resources: no component class '" + typeName + "' (on '" + name + "')");
                        continue;
                    }
                    Component comp = null;
                    foreach (Component existing in go.GetComponents(type))
                    {
                        // Transform, or one added through [RequireComponent] before the file names it.
                        if (existing.GetType() == type && !ctx.added.Contains(existing))
                        {
                            comp = existing;
                            break;
                        }
                    }
                    if ((object)comp == null)
                    {
                        comp = go.AddComponent(type);
                    }
                    if ((object)comp == null)
                    {
                        continue;
                    }
                    ctx.added.Add(comp);
                    components.Add(new KeyValuePair<Component, JsonElement>(comp, c));
                }
            }
            if (el.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    BuildObject(child, go.transform, "GameObject", ctx, components, inactive);
                }
            }
            if (el.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False)
            {
                inactive.Add(go);
            }
            return go;
        }

        static void SetFields(object target, JsonElement fields, Context ctx, string where, bool skipType)
        {
            if (fields.ValueKind != JsonValueKind.Object)
            {
                Debug.LogWarning("Resources: fields of " + where + " must be a JSON object");
                return;
            }
            Object unityObject = target as Object;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                if (skipType && p.Name == "type")
                {
                    continue;
                }
                MemberInfo member = FindMember(target.GetType(), p.Name);
                if (member == null)
                {
                    Debug.LogWarning("Resources: " + target.GetType().Name + " has no field '" + p.Name + "' (" + where + ")");
                    continue;
                }
                FieldInfo field = member as FieldInfo;
                PropertyInfo prop = member as PropertyInfo;
                Type memberType = field != null ? field.FieldType : prop.PropertyType;
                Action<object> set = delegate(object value)
                {
                    try
                    {
                        if (field != null)
                        {
                            field.SetValue(target, value);
                        }
                        else
                        {
                            prop.SetValue(target, value, null);
                        }
                    }
                    catch (Exception e)
                    {
                        Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                        Debug.LogError("Resources: setting " + where + "." + p.Name + " failed: " + inner.Message);
                    }
                };
                string fieldName = p.Name;
                if ((object)unityObject != null)
                {
                    HashSet<string> names;
                    if (!ctx.setNames.TryGetValue(unityObject, out names))
                    {
                        names = new HashSet<string>();
                        ctx.setNames[unityObject] = names;
                    }
                    names.Add(fieldName);
                }
                object converted = Convert(p.Value, memberType, ctx, set, where + "." + p.Name);
                if (converted != NoValue)
                {
                    set(converted);
                }
            }
        }

        // Converts a JSON value to the member's type; references inside the prefab are set later through setLater.
        static object Convert(JsonElement v, Type t, Context ctx, Action<object> setLater, string where)
        {
            Type underlying = Nullable.GetUnderlyingType(t);
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType && underlying == null ? Activator.CreateInstance(t) : null;
            }
            if (underlying != null)
            {
                t = underlying;
            }
            try
            {
                if (typeof(Object).IsAssignableFrom(t))
                {
                    return ConvertReference(v, t, ctx, setLater, where);
                }
                if (t == typeof(string))
                {
                    return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                }
                if (t == typeof(bool))
                {
                    if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                    {
                        return v.GetBoolean();
                    }
                    if (v.ValueKind == JsonValueKind.Number)
                    {
                        return v.GetDouble() != 0.0;
                    }
                    return bool.Parse(v.GetString());
                }
                if (t.IsEnum)
                {
                    if (v.ValueKind == JsonValueKind.Number)
                    {
                        return Enum.ToObject(t, v.GetInt64());
                    }
                    return Enum.Parse(t, v.GetString().Replace('|', ','), true);
                }
                if (t == typeof(char))
                {
                    string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                    return s.Length > 0 ? s[0] : '\0';
                }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    string raw = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                    if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
                    {
                        return System.Convert.ChangeType(double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                    }
                    decimal number = decimal.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                    return System.Convert.ChangeType(number, t, CultureInfo.InvariantCulture);
                }
                if (v.ValueKind == JsonValueKind.Array && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4)
                    || t == typeof(Color) || t == typeof(Rect) || t == typeof(Quaternion)))
                {
                    return ConvertNumbers(v, t);
                }
                if (t == typeof(Color) && v.ValueKind == JsonValueKind.String)
                {
                    return HexColor(v.GetString());
                }
                if (t.IsArray && v.ValueKind == JsonValueKind.Array)
                {
                    Type element = t.GetElementType();
                    Array array = Array.CreateInstance(element, v.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        int index = i++;
                        object value = Convert(item, element, ctx, delegate(object late) { array.SetValue(late, index); }, where + "[" + index + "]");
                        if (value != NoValue)
                        {
                            array.SetValue(value, index);
                        }
                    }
                    return array;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
                {
                    Type element = t.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(t);
                    int i = 0;
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        int index = i++;
                        object value = Convert(item, element, ctx, delegate(object late) { list[index] = late; }, where + "[" + index + "]");
                        list.Add(value != NoValue ? value : (element.IsValueType ? Activator.CreateInstance(element) : null));
                    }
                    return list;
                }
                // Any non-abstract class is built and filled here, with or without [Serializable],
                // which Unity's serializer requires of custom classes.
                if (v.ValueKind == JsonValueKind.Object && !t.IsAbstract && !t.IsInterface && t != typeof(object))
                {
                    object instance = Activator.CreateInstance(t, true);
                    SetFields(instance, v, ctx, where, false);
                    return instance;
                }
            }
            catch (Exception e)
            {
                if (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidOperationException || e is InvalidCastException)
                {
                    Debug.LogWarning("Resources: bad value " + v.GetRawText() + " for " + where + " (" + t.Name + "): " + e.Message);
                    return NoValue;
                }
                throw;
            }
            Debug.LogWarning("Resources: can't convert " + v.GetRawText() + " to " + t.Name + " (" + where + ")");
            return NoValue;
        }

        static object ConvertReference(JsonElement v, Type t, Context ctx, Action<object> setLater, string where)
        {
            if (v.ValueKind != JsonValueKind.Object)
            {
                Debug.LogWarning("Resources: " + where + " needs {\"ref\"} or {\"asset\"}, got " + v.GetRawText());
                return NoValue;
            }
            string refPath = GetString(v, "ref");
            string component = GetString(v, "component");
            if (refPath != null)
            {
                if ((object)ctx.root == null || setLater == null)
                {
                    Debug.LogWarning("Resources: {\"ref\"} only works inside a prefab (" + where + ")");
                    return NoValue;
                }
                Deferred d = new Deferred();
                d.path = refPath;
                d.component = component;
                d.type = t;
                d.set = setLater;
                d.where = where;
                ctx.refs.Add(d);
                return NoValue;
            }
            string assetPath = GetString(v, "asset");
            if (assetPath != null)
            {
                Object asset;
                if (component != null || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    asset = Resources.Load(assetPath, typeof(GameObject));
                }
                else
                {
                    asset = Resources.Load(assetPath, t);
                }
                Object result = PickFrom(asset as GameObject, component, t);
                if ((object)result == null && (object)(asset as GameObject) == null)
                {
                    result = asset;
                }
                if (result == null)
                {
                    Debug.LogWarning("Resources: asset '" + assetPath + "' for " + where + " not found");
                    return null;
                }
                if (!t.IsInstanceOfType(result))
                {
                    Debug.LogWarning("Resources: asset '" + assetPath + "' is no " + t.Name + " (" + where + ")");
                    return NoValue;
                }
                return result;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogWarning("Resources: " + where + " needs {\"ref\"} or {\"asset\"}");
                return NoValue;
            }
            // An inline asset object, e.g. an AnimationClip: {"name": "Open", "length": 0.3}.
            Type concrete = t;
            string typeName = GetString(v, "type");
            if (typeName != null)
            {
                concrete = FindType(typeName, t);
            }
            if (concrete == null || concrete.IsAbstract)
            {
                Debug.LogWarning("Resources: can't make a " + (typeName ?? t.Name) + " for " + where);
                return NoValue;
            }
            Object inline = (Object)Activator.CreateInstance(concrete, true);
            SetFields(inline, v, ctx, where, true);
            return inline;
        }

        static Object PickFrom(GameObject go, string component, Type t)
        {
            if ((object)go == null || go == null)
            {
                return null;
            }
            if (component != null)
            {
                return go.GetComponent(component);
            }
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                return go.GetComponent(t);
            }
            return null;
        }

        static void Resolve(Deferred d, Context ctx)
        {
            GameObject go = FindPath(ctx.root, d.path);
            if ((object)go == null)
            {
                Debug.LogWarning("Resources: no object at '" + d.path + "' under '" + ctx.root.name + "' (" + d.where + ")");
                return;
            }
            Object result = PickFrom(go, d.component, d.type);
            if ((object)result == null || !d.type.IsInstanceOfType(result))
            {
                Debug.LogWarning("Resources: '" + d.path + "' has no " + (d.component ?? d.type.Name) + " (" + d.where + ")");
                return;
            }
            d.set(result);
        }

        // A path of child names from the prefab root; "" is the root; a leading root name is allowed.
        static GameObject FindPath(GameObject root, string path)
        {
            Transform current = root.transform;
            string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                Transform next = null;
                for (int c = 0; c < current.childCount; c++)
                {
                    Transform child = current.GetChild(c);
                    if (child.name == parts[i])
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null && i == 0 && parts[i] == root.name)
                {
                    continue;
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current.gameObject;
        }

        // Serialized art fields that the file left unset get a blank placeholder.
        static void FillArt(Component comp, Context ctx)
        {
            HashSet<string> setNames;
            ctx.setNames.TryGetValue(comp, out setNames);
            for (Type t = comp.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Members))
                {
                    if (!IsArt(field.FieldType) || field.IsStatic || (field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly)
                    {
                        continue;
                    }
                    if (!field.IsPublic && !HasAttribute(field, "SerializeField"))
                    {
                        continue;
                    }
                    if ((setNames != null && setNames.Contains(field.Name)) || field.GetValue(comp) != null)
                    {
                        continue;
                    }
                    // Unity leaves an unassigned Texture, Material or Shader field null; here it
                    // gets a placeholder named after the field.
                    field.SetValue(comp, MakeArt(field.FieldType, field.Name));
                }
            }
        }

        static bool HasAttribute(MemberInfo member, string name)
        {
            foreach (object attribute in member.GetCustomAttributes(true))
            {
                if (attribute.GetType().Name == name || attribute.GetType().Name == name + "Attribute")
                {
                    return true;
                }
            }
            return false;
        }

        static MemberInfo FindMember(Type type, string name)
        {
            // Unity's serializer fills only public or [SerializeField] fields that are not marked
            // NonSerialized. This sets any non-readonly field of the type or a base class, private
            // ones included, and falls back to a writable property of that name.
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Members);
                if (field != null && !field.IsInitOnly)
                {
                    return field;
                }
            }
            PropertyInfo prop = FindProperty(type, name);
            return prop != null && prop.CanWrite ? prop : null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (PropertyInfo prop in t.GetProperties(Members))
                {
                    if (prop.Name == name && prop.GetIndexParameters().Length == 0 && prop.CanWrite)
                    {
                        return prop;
                    }
                }
            }
            return null;
        }

        static object ConvertNumbers(JsonElement v, Type t)
        {
            float[] n = new float[4];
            int count = 0;
            foreach (JsonElement item in v.EnumerateArray())
            {
                if (count < 4)
                {
                    n[count] = (float)item.GetDouble();
                }
                count++;
            }
            if (t == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (t == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n[2]);
            }
            if (t == typeof(Vector4))
            {
                return new Vector4(n[0], n[1], n[2], n[3]);
            }
            if (t == typeof(Color))
            {
                return new Color(n[0], n[1], n[2], count >= 4 ? n[3] : 1f);
            }
            if (t == typeof(Rect))
            {
                return new Rect(n[0], n[1], n[2], n[3]);
            }
            if (count >= 4)
            {
                return new Quaternion(n[0], n[1], n[2], n[3]);
            }
            return Quaternion.Euler(n[0], n[1], n[2]);
        }

        static Color HexColor(string s)
        {
            string hex = s.TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
            {
                throw new FormatException("colour must be #RRGGBB or #RRGGBBAA");
            }
            float[] c = { 1f, 1f, 1f, 1f };
            for (int i = 0; i < hex.Length / 2; i++)
            {
                c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
            }
            return new Color(c[0], c[1], c[2], c[3]);
        }

        static string GetString(JsonElement el, string name)
        {
            JsonElement v;
            if (el.ValueKind == JsonValueKind.Object && el.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String)
            {
                return v.GetString();
            }
            return null;
        }

        // By simple or full name, in the game's assembly first, then this one, then any other loaded one.
        internal static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string key = name + "|" + baseType.FullName;
            Type found;
            if (s_Types.TryGetValue(key, out found))
            {
                return found;
            }
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort(delegate(Assembly a, Assembly b) { return Rank(a).CompareTo(Rank(b)); });
            foreach (Assembly asm in assemblies)
            {
                Type t = asm.GetType(name, false);
                if (t != null && baseType.IsAssignableFrom(t))
                {
                    found = t;
                    break;
                }
            }
            if (found == null)
            {
                foreach (Assembly asm in assemblies)
                {
                    if (Rank(asm) > 2)
                    {
                        continue;
                    }
                    foreach (Type t in LoadableTypes(asm))
                    {
                        if (t != null && (t.Name == name || t.FullName.Replace('+', '.') == name) && baseType.IsAssignableFrom(t))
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
            }
            if (found != null)
            {
                s_Types[key] = found;
            }
            return found;
        }

        static int Rank(Assembly asm)
        {
            string name = asm.GetName().Name;
            if (name == "Assembly-CSharp")
            {
                return 0;
            }
            if (name == "UnityEngine")
            {
                return 1;
            }
            if (name.StartsWith("System") || name.StartsWith("Microsoft") || name == "mscorlib" || name == "netstandard")
            {
                return 3;
            }
            return 2;
        }

        static Type[] LoadableTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types;
            }
        }
    }
}
