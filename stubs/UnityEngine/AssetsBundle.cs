// Stand-in for the Unity engine: AssetBundle. A bundle file is one asset in the plain formats, or {"assets": {"name": asset, ...}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed partial class AssetBundle : Object
    {
        readonly List<Object> m_Assets = new List<Object>();
        Object m_MainAsset;
        bool m_Single;
        bool m_Unloaded;

        AssetBundle()
        {
        }

        public Object mainAsset
        {
            get { return m_Unloaded ? null : m_MainAsset; }
        }

        public static AssetBundle CreateFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
            {
                return null;
            }
            return FromBytes(binary, "");
        }

        static AssetBundle FromBytes(byte[] data, string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = name;
            if (!bundle.ReadMany(data))
            {
                Object asset = Resources.LoadBytes(data, name, Resources.Format.Auto, null);
                if ((object)asset == null)
                {
                    return null;
                }
                bundle.m_Single = true;
                bundle.m_Assets.Add(asset);
            }
            // The main asset is the first one read, which is the first entry under "assets" in
            // file order or the single plain asset; in Unity it is the asset chosen when the
            // bundle was built.
            bundle.m_MainAsset = bundle.m_Assets.Count > 0 ? bundle.m_Assets[0] : null;
            return bundle;
        }

        bool ReadMany(byte[] data)
        {
            if (data.Length == 0 || (data[0] != (byte)'{' && data[0] != 0xEF && !char.IsWhiteSpace((char)data[0])))
            {
                return false;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(Resources.DecodeText(data)))
                {
                    JsonElement assets;
                    if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("assets", out assets)
                        || assets.ValueKind != JsonValueKind.Object)
                    {
                        return false;
                    }
                    foreach (JsonProperty p in assets.EnumerateObject())
                    {
                        Object asset = ResourceReader.ReadElement(p.Value, p.Name, null, null);
                        if ((object)asset != null)
                        {
                            asset.name = p.Name;
                            m_Assets.Add(asset);
                        }
                    }
                    return true;
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        // A one-asset bundle answers any name with its asset.
        public Object Load(string name, Type type)
        {
            if (m_Unloaded)
            {
                return null;
            }
            foreach (Object asset in m_Assets)
            {
                if (m_Single || string.Equals(asset.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    Object picked = Resources.Pick(asset, type);
                    if ((object)picked != null)
                    {
                        return picked;
                    }
                }
            }
            return null;
        }

        public Object LoadAsset(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            return Load(name, type);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Load(name, typeof(T)) as T;
        }

        public Object[] LoadAll()
        {
            return LoadAll(typeof(Object));
        }

        public Object[] LoadAll(Type type)
        {
            List<Object> list = new List<Object>();
            if (!m_Unloaded)
            {
                foreach (Object asset in m_Assets)
                {
                    Object picked = Resources.Pick(asset, type);
                    if ((object)picked != null)
                    {
                        list.Add(picked);
                    }
                }
            }
            return list.ToArray();
        }

        public bool Contains(string name)
        {
            return (object)Load(name) != null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Assets)
                {
                    DestroyImmediate(asset, true);
                }
            }
            m_Assets.Clear();
            m_Unloaded = true;
        }
    }
}
