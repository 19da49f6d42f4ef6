// The host standing in for the Unity player: the frame loop and the typed commands (dump, click, type, drag, pick, key, wait, quit).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    public class Commands
    {
        readonly Settings mSettings;
        readonly TextWriter mOutput;
        readonly Stopwatch mClock = Stopwatch.StartNew();
        double mGameSeconds;

        public Commands(Settings settings, TextWriter output)
        {
            mSettings = settings;
            mOutput = output;
        }

        /// <summary>
        /// Runs one command line; false on quit. A path or a text may be put in double quotes (a path
        /// with spaces, an empty text ""). Every command but dump and quit then runs frames until the
        /// game is idle and answers "ok &lt;command&gt;"; a failure answers "error: ...".
        /// </summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "quit":
                        return false;
                    case "dump":
                        mOutput.Write(Dump());
                        return true;
                    case "wait":
                        Run(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "key":
                        EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "type":
                        Type(rest);
                        break;
                    case "drag":
                        Drag(rest);
                        break;
                    case "pick":
                        Pick(rest);
                        break;
                    default:
                        mOutput.WriteLine("error: unknown command " + verb + " (dump, click, type, drag, pick, key, wait, quit)");
                        return true;
                }
                Settle();
                mOutput.WriteLine("ok " + line);
            }
            catch (Exception e)
            {
                mOutput.WriteLine("error: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// The object at this path, or null once an OnGUI control showing this text is drawn; a person
        /// waits for the screen, so this runs frames until one of the two shows, at most MaxSettle
        /// seconds of wall time.
        /// </summary>
        GameObject WaitFor(string path)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            GameObject go = Find(path);
            while (go == null && !DrawnByOnGui(path)
                && watch.Elapsed.TotalSeconds < mSettings.MaxSettle && !Application.quitRequested)
            {
                Frame();
                System.Threading.Thread.Sleep(1);
                go = Find(path);
            }
            return go;
        }

        static bool DrawnByOnGui(string text)
        {
            foreach (string line in EngineHost.GuiLines)
            {
                if (line.Contains(text))
                {
                    return true;
                }
            }
            return false;
        }

        void Click(string path)
        {
            GameObject go = WaitFor(Unquote(path));
            if (go != null)
            {
                // A tap is also a press of the mouse at that point for one frame, for the code
                // that polls Input and raycasts (the guide board).
                Camera cam = UICamera.currentCamera != null ? UICamera.currentCamera : Camera.main;
                if (cam != null)
                {
                    Vector3 screen = cam.WorldToScreenPoint(go.transform.position);
                    EngineHost.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
                    EngineHost.PressMouseButton(0);
                }
                UICamera.Tap(go);
            }
            else
            {
                // No such object: the next OnGUI pass's button with this label.
                mOutput.WriteLine("no active object " + path + ": clicking the OnGUI button with that label");
                EngineHost.ClickGui(Unquote(path));
            }
        }

        /// <summary>"drag path dx dy": a finger pressed on the object, moved by (dx, dy) screen pixels and lifted.</summary>
        void Drag(string rest)
        {
            string path;
            string[] delta = SplitPath(rest, out path).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (delta.Length != 2)
            {
                throw new ArgumentException("drag takes a path, dx and dy");
            }
            GameObject go = WaitFor(path);
            if (go == null)
            {
                throw new ArgumentException("no active object " + path);
            }
            UICamera.Drag(go, new Vector2(float.Parse(delta[0], CultureInfo.InvariantCulture), float.Parse(delta[1], CultureInfo.InvariantCulture)));
        }

        /// <summary>"pick path item": the item tapped in the drop-down of the object's UIPopupList.</summary>
        void Pick(string rest)
        {
            string path;
            string item = Unquote(SplitPath(rest, out path));
            GameObject go = WaitFor(path);
            UIPopupList popup = go != null ? go.GetComponent<UIPopupList>() : null;
            if (popup == null)
            {
                throw new ArgumentException(path + " has no UIPopupList");
            }
            if (!popup.items.Contains(item))
            {
                throw new ArgumentException(path + " offers no " + item + " (" + string.Join(", ", popup.items.ToArray()) + ")");
            }
            popup.selection = item;
        }

        /// <summary>The path at the start of the line (maybe in double quotes) and the rest after it.</summary>
        static string SplitPath(string rest, out string path)
        {
            if (rest.StartsWith("\""))
            {
                int end = rest.IndexOf('"', 1);
                path = rest.Substring(1, end - 1);
                return rest.Substring(end + 1).Trim();
            }
            int space = rest.IndexOf(' ');
            path = space < 0 ? rest : rest.Substring(0, space);
            return space < 0 ? string.Empty : rest.Substring(space + 1);
        }

        void Type(string rest)
        {
            string path;
            string text = Unquote(SplitPath(rest, out path));
            GameObject go = WaitFor(path);
            UIInput input = go != null ? go.GetComponent<UIInput>() : null;
            if (input == null && go != null)
            {
                input = go.GetComponentInChildren<UIInput>();
            }
            if (input != null)
            {
                input.text = text;
            }
            else if (go != null)
            {
                throw new ArgumentException(path + " has no UIInput");
            }
            else
            {
                // An OnGUI TextField: by its index, the label drawn before it, or the text it shows.
                EngineHost.TypeGui(path, text);
            }
        }

        static string Unquote(string s)
        {
            return s.Length > 1 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;
        }

        /// <summary>
        /// The active object whose path (names from the root, joined by "/") is the given one or ends
        /// with it, in dump order; "path#N" picks the Nth such object (from 1), e.g. "ServerItem(Clone)#2".
        /// </summary>
        public static GameObject Find(string path)
        {
            int index = 1;
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out index))
            {
                path = path.Substring(0, hash);
            }
            List<GameObject> matches = new List<GameObject>();
            foreach (GameObject root in EngineHost.Roots)
            {
                Collect(root, root.name, path, matches);
            }
            return index >= 1 && index <= matches.Count ? matches[index - 1] : null;
        }

        static void Collect(GameObject go, string goPath, string path, List<GameObject> matches)
        {
            if (go == null || !go.activeSelf)
            {
                return;
            }
            if (goPath == path || goPath.EndsWith("/" + path))
            {
                matches.Add(go);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                Collect(child, goPath + "/" + child.name, path, matches);
            }
        }

        /// <summary>
        /// The active hierarchy, two spaces a level: each object's name, then its label text, sprite
        /// or texture name, input value, "[tap]" when it has an enabled collider and "(off)" for a
        /// disabled widget; then the last OnGUI pass's controls.
        /// </summary>
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineHost.Roots)
            {
                Dump(root, 0, sb);
            }
            IList<string> gui = EngineHost.GuiLines;
            if (gui.Count > 0)
            {
                sb.AppendLine("OnGUI:");
                foreach (string control in gui)
                {
                    sb.Append("  ").AppendLine(control);
                }
            }
            return sb.ToString();
        }

        static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            if (go == null || !go.activeSelf)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponents(typeof(Component)))
            {
                if (c is UILabel)
                {
                    sb.Append(" label \"").Append(((UILabel)c).text.Replace("\n", "\\n")).Append('"');
                }
                else if (c is UISprite)
                {
                    string sprite = ((UISprite)c).spriteName;
                    sb.Append(" sprite ").Append(string.IsNullOrEmpty(sprite) ? "-" : sprite);
                }
                else if (c is UITexture)
                {
                    Texture tex = ((UITexture)c).mainTexture;
                    sb.Append(" texture ").Append(tex != null ? tex.name : "-");
                }
                else if (c is UIInput)
                {
                    sb.Append(" input \"").Append(((UIInput)c).text).Append('"');
                }
                else if (c is Collider && ((Collider)c).enabled)
                {
                    sb.Append(" [tap]");
                }
                if (c is UIWidget && !((UIWidget)c).enabled)
                {
                    sb.Append(" (off)");
                }
            }
            sb.AppendLine();
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Dump(go.transform.GetChild(i).gameObject, depth + 1, sb);
            }
        }

        /// <summary>Runs frames for this many game seconds, keeping game time to wall time times Speed.</summary>
        public void Run(float seconds)
        {
            for (float t = 0f; t < seconds && !Application.quitRequested; t += mSettings.Step)
            {
                Frame();
            }
        }

        void Frame()
        {
            EngineHost.Tick(mSettings.Step);
            mGameSeconds += mSettings.Step;
            if (mSettings.Speed > 0f)
            {
                double ahead = mGameSeconds / mSettings.Speed - mClock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        /// <summary>
        /// Runs frames until the game is idle: no blocking request waits (WaitFlower) and the dump has
        /// not changed for Idle seconds; at most MaxSettle seconds.
        /// </summary>
        public void Settle()
        {
            string last = null;
            float still = 0f;
            for (float t = 0f; t < mSettings.MaxSettle && !Application.quitRequested; t += mSettings.Step)
            {
                Frame();
                WaitFlower flower = WaitFlower.get_single();
                string now = Dump() + (flower != null && flower.is_active() ? "waiting" : string.Empty);
                still = now == last ? still + mSettings.Step : 0f;
                last = now;
                if (still >= mSettings.Idle && !now.EndsWith("waiting"))
                {
                    return;
                }
            }
        }
    }
}
