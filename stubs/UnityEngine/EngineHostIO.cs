// Stand-in for the Unity player: the host hooks for resources, keys, mouse, touches and OnGUI controls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static string s_ResourcesPath;

        // The folder Resources.Load reads: env GAME_RESOURCES, else the first "Resources" folder walking up
        // from the current directory, else from the program's folder.
        public static string ResourcesPath
        {
            get
            {
                if (s_ResourcesPath == null)
                {
                    s_ResourcesPath = DefaultResourcesPath();
                }
                return s_ResourcesPath;
            }
            set
            {
                s_ResourcesPath = value;
                Resources.ClearCache();
            }
        }

        // Down this frame, held until the next frame, up then.
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // Holds a key down (or lets it go) until told otherwise.
        public static void SetKey(KeyCode key, bool held)
        {
            Input.SetKey(key, held);
        }

        // A click of mouse button 0..2: down this frame, up next.
        public static void PressMouseButton(int button)
        {
            Input.PressKey(KeyCode.Mouse0 + button);
        }

        public static void SetMouseButton(int button, bool held)
        {
            Input.SetKey(KeyCode.Mouse0 + button, held);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        // The touches Input reports during the next frame.
        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        // The next OnGUI pass's first Button with this label returns true.
        public static void ClickGui(string label)
        {
            GUI.RequestClick(label);
        }

        // The next OnGUI pass's TextField/TextArea with this index (in drawing order), or drawn right after
        // a Label with this text, or showing this text, returns the typed text.
        public static void TypeGui(string labelOrIndex, string text)
        {
            GUI.RequestText(labelOrIndex, text);
        }

        // What the last OnGUI pass drew, one control a line ("Button: Connect", "TextField #0: abc").
        public static IList<string> GuiLines
        {
            get { return GUI.LastLines; }
        }

        // Clears input, OnGUI state and the Resources cache (for tests).
        public static void ResetIO()
        {
            Input.Reset();
            GUI.Reset();
            Resources.ClearCache();
        }

        static string DefaultResourcesPath()
        {
            string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            string found = FindResourcesUp(Directory.GetCurrentDirectory()) ?? FindResourcesUp(AppContext.BaseDirectory);
            return found ?? Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        }

        static string FindResourcesUp(string start)
        {
            DirectoryInfo dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start);
            while (dir != null)
            {
                if (dir.Name == "Resources")
                {
                    return dir.FullName;
                }
                string candidate = Path.Combine(dir.FullName, "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
                dir = dir.Parent;
            }
            return null;
        }
    }
}
