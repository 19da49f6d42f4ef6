// Stand-in for the Unity engine: asset classes (TextAsset, ScriptableObject, textures, materials, shaders, AsyncOperation).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        string m_Text;
        byte[] m_Bytes;

        public TextAsset()
        {
            m_Bytes = new byte[0];
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    m_Text = DecodeText(m_Bytes);
                }
                return m_Text;
            }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return text;
        }

        static string DecodeText(byte[] data)
        {
            if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            {
                return Encoding.UTF8.GetString(data, 3, data.Length - 3);
            }
            return Encoding.UTF8.GetString(data);
        }
    }

    public partial class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            CallMessage(so, "Awake");
            CallMessage(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            return CreateInstance(ResourceReader.FindType(className, typeof(ScriptableObject)));
        }

        internal static void CallMessage(ScriptableObject so, string method)
        {
            for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(so, null);
                    return;
                }
            }
        }
    }

    public partial class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        internal bool m_Placeholder;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public sealed partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        // Reads the size from PNG or JPEG data; nothing is decoded.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (data == null || !ImageSize(data, out w, out h))
            {
                return false;
            }
            m_Width = w;
            m_Height = h;
            m_Placeholder = false;
            return true;
        }

        /// <summary>
        /// Empty here; in Unity, Apply uploads the texture's changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF)
                    {
                        i += marker == 0xFF ? 1 : 2;
                        continue;
                    }
                    i += 2 + ((d[i + 2] << 8) | d[i + 3]);
                }
            }
            return false;
        }

        internal static Texture2D Placeholder(string name)
        {
            Texture2D tex = new Texture2D(2, 2);
            tex.name = name ?? "";
            tex.m_Placeholder = true;
            return tex;
        }
    }

    public partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name that is not null gives a shader here, made and cached on first request. Unity
        /// instead returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Shader shader;
        public Color color = Color.white;
        public int renderQueue = 3000;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            if ((object)source != null)
            {
                shader = source.shader;
                color = source.color;
                renderQueue = source.renderQueue;
                foreach (KeyValuePair<string, Texture> pair in source.m_Textures)
                {
                    m_Textures[pair.Key] = pair.Value;
                }
                name = source.name;
            }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Texture GetTexture(string propertyName)
        {
            Texture tex;
            return m_Textures.TryGetValue(propertyName, out tex) ? tex : null;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        internal static Material Placeholder(string name)
        {
            Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
            mat.name = name ?? "";
            mat.mainTexture = Texture2D.Placeholder(name);
            return mat;
        }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Operations here start out done, so isDone is true and progress is 1 unless m_Done is
        /// cleared. Unity reports progress between 0 and 1 while the operation runs.
        /// </summary>
        internal bool m_Done = true;

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get { return m_Done ? 1f : 0f; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; }
    }
}
