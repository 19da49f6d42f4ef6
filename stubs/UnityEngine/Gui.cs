// Stand-in for the Unity engine: immediate-mode GUI (nothing drawn; controls are kept as text lines, clicks and typing come from the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GUI
    {
        static readonly List<string> s_Lines = new List<string>();
        static List<string> s_LastLines = new List<string>();
        static readonly List<string> s_PendingClicks = new List<string>();
        static readonly List<KeyValuePair<string, string>> s_PendingTexts = new List<KeyValuePair<string, string>>();
        static int s_TextIndex;
        static string s_LastLabel;
        static GUISkin s_Skin;

        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;
        public static bool changed;
        public static int depth;

        public static GUISkin skin
        {
            get
            {
                if ((object)s_Skin == null)
                {
                    s_Skin = ScriptableObject.CreateInstance<GUISkin>();
                }
                return s_Skin;
            }
            set { s_Skin = value; }
        }

        public static void Label(Rect position, string text)
        {
            DoLabel("Label", text);
        }

        /// <summary>
        /// The rect and the style are ignored in this stub, since nothing is drawn; Unity draws the
        /// text inside the rect using the style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            DoLabel("Label", text);
        }

        public static void Box(Rect position, string text)
        {
            DoLabel("Box", text);
        }

        /// <summary>
        /// Nothing is drawn in this stub and the rect is ignored. It returns true only when the
        /// host has queued a click for this exact text with RequestClick and GUI.enabled is true,
        /// and that click is then used up. Unity instead returns true when the user clicks the
        /// button.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            return DoButton(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return DoButton(text);
        }

        /// <summary>
        /// Unity returns what the user typed into the field. This stub returns the given text
        /// unless the host has queued a text with RequestText that DoText matches to this control.
        /// </summary>
        public static string TextField(Rect position, string text)
        {
            return DoText("TextField", text);
        }

        public static string TextArea(Rect position, string text)
        {
            return DoText("TextArea", text);
        }

        internal static void DoLabel(string kind, string text)
        {
            s_Lines.Add(kind + ": " + text);
            if (!string.IsNullOrEmpty(text))
            {
                s_LastLabel = text;
            }
        }

        internal static bool DoButton(string text)
        {
            s_Lines.Add(enabled ? "Button: " + text : "Button (disabled): " + text);
            if (enabled && s_PendingClicks.Remove(text ?? ""))
            {
                changed = true;
                return true;
            }
            return false;
        }

        // A typed text goes to the text control with that index in the pass, or the one drawn right
        // after a label with that text, or the one showing that text.
        internal static string DoText(string kind, string text)
        {
            int index = s_TextIndex++;
            string result = text;
            for (int i = 0; i < s_PendingTexts.Count; i++)
            {
                string key = s_PendingTexts[i].Key;
                if (key == index.ToString() || (s_LastLabel != null && key == s_LastLabel) || key == text)
                {
                    if (enabled)
                    {
                        result = s_PendingTexts[i].Value;
                        s_PendingTexts.RemoveAt(i);
                        changed = true;
                    }
                    break;
                }
            }
            s_Lines.Add(kind + " #" + index + ": " + result);
            s_LastLabel = null;
            return result;
        }

        internal static void BeginPass()
        {
            s_Lines.Clear();
            s_TextIndex = 0;
            s_LastLabel = null;
            changed = false;
        }

        // Requests that found no matching control in a pass that drew something are dropped.
        internal static void EndPass()
        {
            if (s_Lines.Count > 0)
            {
                s_PendingClicks.Clear();
                s_PendingTexts.Clear();
            }
            s_LastLines = new List<string>(s_Lines);
            color = Color.white;
            contentColor = Color.white;
            backgroundColor = Color.white;
            enabled = true;
        }

        internal static void RequestClick(string label)
        {
            s_PendingClicks.Add(label ?? "");
        }

        internal static void RequestText(string labelOrIndex, string text)
        {
            s_PendingTexts.Add(new KeyValuePair<string, string>(labelOrIndex ?? "", text ?? ""));
        }

        internal static IList<string> LastLines
        {
            get { return s_LastLines.AsReadOnly(); }
        }

        internal static void Reset()
        {
            s_Lines.Clear();
            s_LastLines = new List<string>();
            s_PendingClicks.Clear();
            s_PendingTexts.Clear();
            s_TextIndex = 0;
            s_LastLabel = null;
            color = Color.white;
            contentColor = Color.white;
            backgroundColor = Color.white;
            enabled = true;
            changed = false;
            depth = 0;
        }
    }

    public partial class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.DoLabel("Label", text);
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
            GUI.DoLabel("Box", text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DoButton(text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextField", text);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            return GUI.DoText("TextArea", text);
        }

        /// <summary>
        /// Empty in this stub, so no layout groups are built; Unity arranges the controls placed
        /// between the Begin and End calls.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        /// <summary>
        /// This stub gives back the passed position unchanged, whereas Unity returns the position
        /// after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void Space(float pixels)
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }

        public static GUILayoutOption MinWidth(float width)
        {
            return new GUILayoutOption("MinWidth", width);
        }

        public static GUILayoutOption MaxWidth(float width)
        {
            return new GUILayoutOption("MaxWidth", width);
        }

        public static GUILayoutOption MinHeight(float height)
        {
            return new GUILayoutOption("MinHeight", height);
        }

        public static GUILayoutOption MaxHeight(float height)
        {
            return new GUILayoutOption("MaxHeight", height);
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption("ExpandWidth", expand);
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption("ExpandHeight", expand);
        }
    }

    public sealed partial class GUILayoutOption
    {
        internal readonly string type;
        internal readonly object value;

        internal GUILayoutOption(string type, object value)
        {
            this.type = type;
            this.value = value;
        }
    }

    public partial class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public bool wordWrap;
        public bool richText;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            if (other != null)
            {
                name = other.name;
                fontSize = other.fontSize;
                wordWrap = other.wordWrap;
                richText = other.richText;
            }
        }

        public static GUIStyle none
        {
            get { return new GUIStyle(); }
        }
    }

    public partial class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public static GUIContent none
        {
            get { return new GUIContent(""); }
        }

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public GUIContent(Texture image)
        {
            this.image = image;
        }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        GUIStyle m_Label = new GUIStyle();
        GUIStyle m_Button = new GUIStyle();
        GUIStyle m_Box = new GUIStyle();
        GUIStyle m_TextField = new GUIStyle();
        GUIStyle m_TextArea = new GUIStyle();

        public GUIStyle label { get { return m_Label; } set { m_Label = value; } }
        public GUIStyle button { get { return m_Button; } set { m_Button = value; } }
        public GUIStyle box { get { return m_Box; } set { m_Box = value; } }
        public GUIStyle textField { get { return m_TextField; } set { m_TextField = value; } }
        public GUIStyle textArea { get { return m_TextArea; } set { m_TextArea = value; } }
    }
}
