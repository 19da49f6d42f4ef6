// The game's JSON-to-object mapper for server replies, on LitJson's parser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

namespace NetworkFrame
{
    /// <summary>
    /// Like LitJson's JsonMapper.ToObject(string, Type), with what the reply classes need beyond
    /// it: dictionaries with number keys (Dictionary&lt;long, User&gt;), numbers converted to the
    /// member's type (3.0 into an int, 1 into a double), members hidden by a subclass (the
    /// subclass wins), and unknown names skipped.
    /// </summary>
    public static class JsonMapperExtend
    {
        /// <summary>
        /// Wraps either a field or a property so Convert can read the member's type and assign it
        /// through one path; GetMembers sets exactly one of the two.
        /// </summary>
        private class MemberSlot
        {
            public FieldInfo mField;
            public PropertyInfo mProperty;

            public Type MemberType
            {
                get { return mField != null ? mField.FieldType : mProperty.PropertyType; }
            }

            public void Set(object target, object value)
            {
                if (mField != null)
                {
                    mField.SetValue(target, value);
                }
                else
                {
                    mProperty.SetValue(target, value, null);
                }
            }
        }

        /// <summary>
        /// Member tables per type, filled lazily by GetMembers and read and written only under a
        /// lock on this dictionary.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, MemberSlot>> sMembers = new Dictionary<Type, Dictionary<string, MemberSlot>>();

        /// <summary>
        /// A null type gives the text back unchanged (raw-string replies).
        /// </summary>
        public static object ToObject(Type type, string json)
        {
            // Nothing is parsed on this path, so invalid JSON text is returned as it is.
            if (type == null || type == typeof(string))
            {
                return json;
            }
            JsonData data = JsonMapper.ToObject(json);
            return Convert(data, type);
        }

        public static T ToObject<T>(string json)
        {
            return (T)ToObject(typeof(T), json);
        }

        /// <summary>
        /// Checks run in a fixed order: null, Nullable, JsonData, object, string, enum, primitive,
        /// array, dictionary, list, plain class. String has no parameterless constructor, so it
        /// must be handled before the Activator call further down.
        /// </summary>
        public static object Convert(JsonData data, Type type)
        {
            if (data == null)
            {
                // A missing or null value gives the default of a non-nullable value type (0,
                // false) and null for classes and Nullable types.
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            // Nullable<T> is unwrapped so an int? converts exactly like an int; the null case was
            // already handled above.
            Type inner = Nullable.GetUnderlyingType(type);
            if (inner != null)
            {
                type = inner;
            }
            if (type == typeof(JsonData))
            {
                return data;
            }
            if (type == typeof(object))
            {
                return ToPlain(data);
            }
            if (type == typeof(string))
            {
                if (data.IsString)
                {
                    return (string)data;
                }
                // Objects and arrays become their JSON text; scalars use the invariant culture, so
                // 3 gives "3", 1.5 gives "1.5" and true gives "True".
                return data.IsObject || data.IsArray ? data.ToJson() : System.Convert.ToString(ToPlain(data), CultureInfo.InvariantCulture);
            }
            if (type.IsEnum)
            {
                // Enum names match case-insensitively; numbers are first converted to the enum's
                // underlying type.
                if (data.IsString)
                {
                    return Enum.Parse(type, (string)data, true);
                }
                return Enum.ToObject(type, System.Convert.ChangeType(ToPlain(data), Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                object plain = ToPlain(data);
                // Only "1" or "true" in any case give true; "0", "yes" or "" give false.
                if (type == typeof(bool) && plain is string)
                {
                    string s = (string)plain;
                    return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
                }
                // Doubles going into integer types are rounded first, so 3.0 gives 3 and 2.7 gives
                // 3. Math.Round rounds halves to even, so 2.5 gives 2. A value out of the target's
                // range makes ChangeType throw OverflowException.
                if (plain is double && type != typeof(double) && type != typeof(float) && type != typeof(decimal))
                {
                    plain = Math.Round((double)plain);
                }
                return System.Convert.ChangeType(plain, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                // JSON that is not an array gives an empty array, not an error.
                int count = data.IsArray ? data.Count : 0;
                Array array = Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++)
                {
                    array.SetValue(Convert(data[i], element), i);
                }
                return array;
            }

            // Passing true also allows a non-public parameterless constructor; a type without any
            // parameterless constructor throws here.
            object instance = Activator.CreateInstance(type, true);
            if (instance is IDictionary)
            {
                // Key and value types come from IDictionary<,>. A non-generic dictionary falls
                // back to string keys and object values. Keys go through ConvertKey, so "1001"
                // becomes long 1001 for Dictionary<long, User>. If the data is not an object, the
                // dictionary stays empty.
                Type[] args = GenericArgs(type, typeof(IDictionary<,>));
                Type keyType = args != null ? args[0] : typeof(string);
                Type valueType = args != null ? args[1] : typeof(object);
                if (data.IsObject)
                {
                    foreach (string key in data.Keys)
                    {
                        ((IDictionary)instance)[ConvertKey(key, keyType)] = Convert(data[key], valueType);
                    }
                }
                return instance;
            }
            if (instance is IList)
            {
                // A list without IList<> gets plain ToPlain values, and data that is not an array
                // leaves the list empty.
                Type[] args = GenericArgs(type, typeof(IList<>));
                Type element = args != null ? args[0] : typeof(object);
                if (data.IsArray)
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        ((IList)instance).Add(Convert(data[i], element));
                    }
                }
                return instance;
            }
            // Keys are matched to member names case-sensitively, and unknown keys are skipped.
            // Members missing from the JSON keep their initializer values; for example,
            // Servers.TeamNames stays an empty dictionary unless the reply sends it.
            if (data.IsObject)
            {
                Dictionary<string, MemberSlot> members = GetMembers(type);
                foreach (string key in data.Keys)
                {
                    MemberSlot slot;
                    if (members.TryGetValue(key, out slot))
                    {
                        slot.Set(instance, Convert(data[key], slot.MemberType));
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Gives CLR values for object targets: an int, long, double, bool or string, a
        /// List&lt;object&gt; for arrays, and a Dictionary&lt;string, object&gt; for anything else.
        /// Int is tested before long and double, so small numbers come back as int.
        /// </summary>
        private static object ToPlain(JsonData data)
        {
            if (data == null)
            {
                return null;
            }
            if (data.IsString)
            {
                return (string)data;
            }
            if (data.IsInt)
            {
                return (int)data;
            }
            if (data.IsLong)
            {
                return (long)data;
            }
            if (data.IsDouble)
            {
                return (double)data;
            }
            if (data.IsBoolean)
            {
                return (bool)data;
            }
            if (data.IsArray)
            {
                List<object> list = new List<object>();
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(ToPlain(data[i]));
                }
                return list;
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (string key in data.Keys)
            {
                dict[key] = ToPlain(data[key]);
            }
            return dict;
        }

        /// <summary>
        /// Keys are parsed with the invariant culture, so "42" becomes int 42; a non-numeric key
        /// for a numeric key type throws FormatException.
        /// </summary>
        private static object ConvertKey(string key, Type keyType)
        {
            if (keyType == typeof(string) || keyType == typeof(object))
            {
                return key;
            }
            if (keyType.IsEnum)
            {
                return Enum.Parse(keyType, key, true);
            }
            return System.Convert.ChangeType(key, keyType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the arguments of the first generic interface of that definition that the type
        /// implements, or null so callers use their fallbacks.
        /// </summary>
        private static Type[] GenericArgs(Type type, Type openInterface)
        {
            foreach (Type t in type.GetInterfaces())
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == openInterface)
                {
                    return t.GetGenericArguments();
                }
            }
            return null;
        }

        /// <summary>
        /// Public instance fields and settable properties, walking from the class itself up to its
        /// bases, so a member redeclared with "new" in a subclass shadows the base one.
        /// </summary>
        private static Dictionary<string, MemberSlot> GetMembers(Type type)
        {
            // Only the cache lookup and the store are locked; the table is built outside the lock.
            // Two threads missing the same type may both build it, and the last one stored stays.
            Dictionary<string, MemberSlot> members;
            lock (sMembers)
            {
                if (sMembers.TryGetValue(type, out members))
                {
                    return members;
                }
            }
            members = new Dictionary<string, MemberSlot>();
            // The walk stops before object. At each level fields are added before properties, so a
            // field wins over a same-named property declared on the same class.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    // Readonly and const fields cannot be assigned, so they are left out.
                    if (!f.IsInitOnly && !f.IsLiteral && !members.ContainsKey(f.Name))
                    {
                        MemberSlot slot = new MemberSlot();
                        slot.mField = f;
                        members[f.Name] = slot;
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(flags))
                {
                    // GetSetMethod() with no arguments returns only a public setter, so properties
                    // with a private setter and indexers are skipped.
                    if (p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && !members.ContainsKey(p.Name))
                    {
                        MemberSlot slot = new MemberSlot();
                        slot.mProperty = p;
                        members[p.Name] = slot;
                    }
                }
            }
            lock (sMembers)
            {
                sMembers[type] = members;
            }
            return members;
        }
    }
}
