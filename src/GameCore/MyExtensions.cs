using System.Collections.Generic;

namespace GameCore
{
    /// <summary>
    /// Lookups on the static data tables that give default (null for rows) instead of throwing
    /// when the key or index is missing.
    /// </summary>
    public static class MyExtensions
    {
        public static V GetElement<K, V>(this Dictionary<K, V> dic, K key)
        {
            V value;
            if (dic != null && key != null && dic.TryGetValue(key, out value))
            {
                return value;
            }
            return default(V);
        }

        /// <summary>
        /// The same lookup, for tables whose rows are lists (such as the skill levels).
        /// </summary>
        public static V GetElement_L<K, V>(this Dictionary<K, V> dic, K key)
        {
            return GetElement(dic, key);
        }

        /// <summary>
        /// The same lookup, for single-row tables (such as the superstar cups).
        /// </summary>
        public static V GetElement_S<K, V>(this Dictionary<K, V> dic, K key)
        {
            return GetElement(dic, key);
        }

        public static T GetElement<T>(this BetterList<T> list, int index)
        {
            if (list == null || index < 0 || index >= list.size)
            {
                return default(T);
            }
            return list[index];
        }

        public static T GetElement<T>(this List<T> list, int index)
        {
            if (list == null || index < 0 || index >= list.Count)
            {
                return default(T);
            }
            return list[index];
        }
    }
}
