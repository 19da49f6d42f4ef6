// Stand-in for the Unity engine: Input, fed by the host (keys, mouse, touches); edges last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed partial class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_ReleaseNext = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_MousePosition;
        static Vector3 s_LastMousePosition;

        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        /// <summary>
        /// Always zero in this stub; Unity returns the device's accelerometer reading.
        /// </summary>
        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        /// <summary>
        /// Always empty in this stub; Unity returns the characters typed during the frame.
        /// </summary>
        public static string inputString
        {
            get { return ""; }
        }

        public static bool anyKey
        {
            get { return s_Held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_Down.Count > 0; }
        }

        /// <summary>
        /// Touches set by the host are cleared at EndFrame, so here they last one frame; Unity
        /// keeps reporting a touch for as long as the finger stays down.
        /// </summary>
        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(KeyFromName(name));
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(MouseKey(button));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(MouseKey(button));
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(MouseKey(button));
        }

        /// <summary>
        /// Unlike Unity, no sensitivity, smoothing or input manager settings apply here. The mouse
        /// axes are a tenth of the position change since the last EndFrame. The key axes are -1, 0
        /// or 1, so holding D and LeftArrow together gives 1 - 1 = 0.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return (s_MousePosition.x - s_LastMousePosition.x) * 0.1f;
                case "Mouse Y":
                    return (s_MousePosition.y - s_LastMousePosition.y) * 0.1f;
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Same as GetAxis here. In Unity GetAxis is smoothed and GetAxisRaw is not, but this stub
        /// smooths neither.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        static float KeyAxis(KeyCode a, KeyCode b)
        {
            return (s_Held.Contains(a) || s_Held.Contains(b)) ? 1f : 0f;
        }

        static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 6)
            {
                throw new ArgumentException("Invalid mouse button index.");
            }
            return KeyCode.Mouse0 + button;
        }

        // Unity's key names ("a", "1", "up", "left shift", "[1]", "escape") or a KeyCode member name.
        internal static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Input Key named:  is unknown");
            }
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1)
            {
                char c = n[0];
                if ((c >= 'a' && c <= 'z') || (c >= ' ' && c <= '@') || (c >= '[' && c <= '`'))
                {
                    return (KeyCode)c;
                }
            }
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9')
            {
                return KeyCode.Keypad0 + (n[1] - '0');
            }
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "[+]": return KeyCode.KeypadPlus;
                case "[-]": return KeyCode.KeypadMinus;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
            }
            KeyCode key;
            if (Enum.TryParse<KeyCode>(n.Replace(" ", ""), true, out key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Host feeding (through EngineHost).

        internal static void PressKey(KeyCode key)
        {
            s_Held.Add(key);
            s_Down.Add(key);
            s_Up.Remove(key);
            s_ReleaseNext.Add(key);
        }

        internal static void SetKey(KeyCode key, bool held)
        {
            s_ReleaseNext.Remove(key);
            if (held && s_Held.Add(key))
            {
                s_Down.Add(key);
            }
            else if (!held && s_Held.Remove(key))
            {
                s_Up.Add(key);
            }
        }

        internal static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        internal static void SetTouches(Touch[] touches)
        {
            s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode key in s_ReleaseNext)
            {
                s_Held.Remove(key);
                s_Up.Add(key);
            }
            s_ReleaseNext.Clear();
            s_LastMousePosition = s_MousePosition;
            if (s_Touches.Length > 0)
            {
                s_Touches = new Touch[0];
            }
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_ReleaseNext.Clear();
            s_Touches = new Touch[0];
            s_MousePosition = Vector3.zero;
            s_LastMousePosition = Vector3.zero;
        }
    }
}
