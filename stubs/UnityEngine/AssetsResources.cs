// Stand-in for the Unity engine: Resources, reading plain asset files under EngineHost.ResourcesPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed partial class Resources
    {
        internal enum Format
        {
            Auto,
            Prefab,
            Asset,
            Image,
            Text
        }

        // Tried in this order for Resources.Load(path): <path> + extension.
        static readonly string[] s_Extensions = { ".prefab.json", ".asset.json", ".png", ".jpg", ".txt", ".bytes", ".xml", ".json", "" };

        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type wanted = systemTypeInstance ?? typeof(Object);
            string rel = path.Trim().Replace('\\', '/').Trim('/');
            string key = rel.ToLowerInvariant();
            string root = EngineHost.ResourcesPath;
            foreach (string ext in s_Extensions)
            {
                Format format = FormatOf(ext);
                if (!MayGive(format, wanted))
                {
                    continue;
                }
                Object cached;
                if (s_Cache.TryGetValue(key + "#" + ext, out cached) && cached != null)
                {
                    Object picked = Pick(cached, wanted);
                    if (picked != null)
                    {
                        return picked;
                    }
                    continue;
                }
                if (rel.Length == 0)
                {
                    continue;
                }
                string file = FindFile(root, rel + ext);
                if (file == null)
                {
                    continue;
                }
                string cacheKey = key + "#" + ext;
                Object asset = LoadFile(file, format, delegate(Object early) { s_Cache[cacheKey] = early; });
                if (asset == null)
                {
                    continue;
                }
                s_Cache[cacheKey] = asset;
                Object result = Pick(asset, wanted);
                if (result != null)
                {
                    return result;
                }
            }
            // Unity's Resources.Load returns null when nothing exists at the path, but this stub
            // hands back a blank placeholder instead when the requested type is art (as
            // ResourceReader.IsArt judges it), and caches that placeholder per path and type.
            return Placeholder(key, wanted, rel);
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if ((object)assetToUnload == null)
            {
                return;
            }
            RemoveValue(s_Cache, assetToUnload);
            RemoveValue(s_Placeholders, assetToUnload);
        }

        // Keeps every loaded asset (they are small here); only entries of destroyed objects go.
        public static AsyncOperation UnloadUnusedAssets()
        {
            List<string> dead = new List<string>();
            foreach (KeyValuePair<string, Object> pair in s_Cache)
            {
                if (pair.Value == null)
                {
                    dead.Add(pair.Key);
                }
            }
            foreach (string key in dead)
            {
                s_Cache.Remove(key);
            }
            return new AsyncOperation();
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_Placeholders.Clear();
        }

        // Loads one file in any supported format; null when it is missing or is not of the wanted type.
        internal static Object LoadFile(string fullPath, Type wanted)
        {
            if (fullPath == null || !File.Exists(fullPath))
            {
                return null;
            }
            Object asset = LoadFile(fullPath, FormatOfFile(fullPath), null);
            return wanted == null ? asset : Pick(asset, wanted);
        }

        static Object LoadFile(string fullPath, Format format, Action<Object> registerEarly)
        {
            byte[] data = File.ReadAllBytes(fullPath);
            return LoadBytes(data, AssetName(fullPath), format, registerEarly);
        }

        internal static Object LoadBytes(byte[] data, string name, Format format, Action<Object> registerEarly)
        {
            if (format == Format.Auto)
            {
                format = Sniff(data);
            }
            switch (format)
            {
                case Format.Prefab:
                case Format.Asset:
                    return ResourceReader.ReadAsset(DecodeText(data), name, format == Format.Prefab, registerEarly);
                case Format.Image:
                    Texture2D tex = new Texture2D(2, 2);
                    tex.name = name;
                    tex.LoadImage(data);
                    return tex;
                default:
                    return new TextAsset(name, data);
            }
        }

        internal static string DecodeText(byte[] data)
        {
            if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            {
                return Encoding.UTF8.GetString(data, 3, data.Length - 3);
            }
            return Encoding.UTF8.GetString(data);
        }

        // For files of no known extension (bundles): images by their magic bytes, prefab/asset JSON by shape, else text.
        internal static Format Sniff(byte[] data)
        {
            if (Texture2D.ImageSize(data, out _, out _))
            {
                return Format.Image;
            }
            return ResourceReader.SniffJson(data);
        }

        static Format FormatOf(string ext)
        {
            switch (ext)
            {
                case ".prefab.json": return Format.Prefab;
                case ".asset.json": return Format.Asset;
                case ".png":
                case ".jpg": return Format.Image;
                default: return Format.Text;
            }
        }

        static Format FormatOfFile(string path)
        {
            string lower = path.ToLowerInvariant();
            if (lower.EndsWith(".prefab.json")) return Format.Prefab;
            if (lower.EndsWith(".asset.json")) return Format.Asset;
            if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg")) return Format.Image;
            if (lower.EndsWith(".txt") || lower.EndsWith(".bytes") || lower.EndsWith(".xml")) return Format.Text;
            return Format.Auto;
        }

        static string AssetName(string fullPath)
        {
            string name = Path.GetFileName(fullPath);
            string lower = name.ToLowerInvariant();
            foreach (string ext in new string[] { ".prefab.json", ".asset.json", ".png", ".jpg", ".jpeg", ".txt", ".bytes", ".unity3d", ".assetbundle" })
            {
                if (lower.EndsWith(ext))
                {
                    return name.Substring(0, name.Length - ext.Length);
                }
            }
            return name;
        }

        static bool MayGive(Format format, Type wanted)
        {
            if (wanted == typeof(Object))
            {
                return true;
            }
            switch (format)
            {
                case Format.Prefab: return wanted == typeof(GameObject) || typeof(Component).IsAssignableFrom(wanted);
                case Format.Asset: return typeof(ScriptableObject).IsAssignableFrom(wanted) || wanted.IsAssignableFrom(typeof(ScriptableObject));
                // In Unity, an image imported as a sprite loads with Load<Sprite>; here an image
                // file can only give a Texture2D, so a Sprite request skips png and jpg files and
                // may end at a placeholder.
                case Format.Image: return wanted.IsAssignableFrom(typeof(Texture2D));
                default: return wanted.IsAssignableFrom(typeof(TextAsset));
            }
        }

        internal static Object Pick(Object asset, Type wanted)
        {
            if (asset == null)
            {
                return null;
            }
            if (wanted == null || wanted.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if ((object)go != null && typeof(Component).IsAssignableFrom(wanted))
            {
                return go.GetComponent(wanted);
            }
            return null;
        }

        // A typed load of art that no file gives is a blank placeholder (missing art); anything else is null.
        static Object Placeholder(string key, Type wanted, string rel)
        {
            if (!ResourceReader.IsArt(wanted))
            {
                return null;
            }
            string placeholderKey = key + "|" + wanted.FullName;
            Object placeholder;
            if (s_Placeholders.TryGetValue(placeholderKey, out placeholder) && placeholder != null)
            {
                return placeholder;
            }
            int slash = rel.LastIndexOf('/');
            placeholder = ResourceReader.MakeArt(wanted, slash >= 0 ? rel.Substring(slash + 1) : rel);
            s_Placeholders[placeholderKey] = placeholder;
            return placeholder;
        }

        static void RemoveValue(Dictionary<string, Object> map, Object value)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> pair in map)
            {
                if (ReferenceEquals(pair.Value, value))
                {
                    keys.Add(pair.Key);
                }
            }
            foreach (string key in keys)
            {
                map.Remove(key);
            }
        }

        // Unity's Resources paths ignore case; the file system here may not.
        internal static string FindFile(string root, string rel)
        {
            if (string.IsNullOrEmpty(root))
            {
                return null;
            }
            string direct = Path.Combine(root, rel);
            if (File.Exists(direct))
            {
                return direct;
            }
            if (!Directory.Exists(root))
            {
                return null;
            }
            string current = root;
            string[] parts = rel.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                string found = null;
                IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                foreach (string entry in entries)
                {
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        found = entry;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }
    }
}
