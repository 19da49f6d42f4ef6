// The host standing in for the Unity player: reads the settings, builds the first scene, runs the frame loop and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Settings from the command line (--key value or --key=value) and from a settings file
    /// (--settings FILE; one "key = value" a line, # starts a comment). The command line wins.
    /// </summary>
    public class Settings
    {
        public string LoginServer;          // --login-server: PlayerPrefs "LoginServer" and env GAME_LOGIN_SERVER
        public string Locale;               // --locale: US, CN, TW, ... (GameCore.Config.mCurLocal)
        public string Mode;                 // --mode: DM_Develop or DM_Release (Config.mCurDevelopMode, MainMgr.GameMode)
        public string Account;              // --account: env GAME_TEST_ACCOUNT
        public string AccountName;          // --account-name: env GAME_TEST_ACCOUNT_NAME
        public string Resources;            // --resources: env GAME_RESOURCES, EngineHost.ResourcesPath
        public string DataPath;             // --data-path: env GAME_DATA_PATH
        public string QuickLogin;           // --quick-login true|false: PrefsConfig QUICK_LOGIN
        public bool LoadInEditor;           // --load-in-editor true: MainMgr.LoadInEditor
        public string MsgList = "msg_list"; // --msg-list: the Resources path of MainMgr.msg_list
        public float Step = 1f / 30f;       // --step: seconds a frame
        public float Speed = 1f;            // --speed: game seconds a wall second (0: no waiting)
        public float Idle = 1f;             // --idle: seconds without change that count as idle
        public float MaxSettle = 20f;       // --max-settle: the most seconds run after a command
        public float StartWait = 5f;        // --start-wait: seconds run at start (the splash) before settling
        public string Tool;                 // --tool: a developer tool the scene gets (Tools.cs), e.g. TestMatch
        public string TestMatchIp;          // --test-match-ip: PlayerPrefs "TestMatchIp", the replay URL TestMatch fetches

        public static Settings Parse(string[] args)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                string key = args[i];
                if (!key.StartsWith("--"))
                {
                    throw new ArgumentException("unknown argument " + key);
                }
                key = key.Substring(2);
                string value;
                int eq = key.IndexOf('=');
                if (eq >= 0)
                {
                    value = key.Substring(eq + 1);
                    key = key.Substring(0, eq);
                }
                else if (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
                {
                    value = args[++i];
                }
                else
                {
                    value = "true";
                }
                values[key] = value;
            }
            Settings s = new Settings();
            string file;
            if (values.TryGetValue("settings", out file))
            {
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    int eq = line.IndexOf('=');
                    if (line.Length == 0 || line.StartsWith("#") || eq < 0)
                    {
                        continue;
                    }
                    s.Set(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                }
            }
            foreach (KeyValuePair<string, string> pair in values)
            {
                if (pair.Key != "settings")
                {
                    s.Set(pair.Key, pair.Value);
                }
            }
            return s;
        }

        void Set(string key, string value)
        {
            switch (key)
            {
                case "login-server": LoginServer = value; break;
                case "locale": Locale = value; break;
                case "mode": Mode = value; break;
                case "account": Account = value; break;
                case "account-name": AccountName = value; break;
                case "resources": Resources = value; break;
                case "data-path": DataPath = value; break;
                case "quick-login": QuickLogin = value; break;
                case "load-in-editor": LoadInEditor = bool.Parse(value); break;
                case "msg-list": MsgList = value; break;
                case "step": Step = Number(value); break;
                case "speed": Speed = Number(value); break;
                case "idle": Idle = Number(value); break;
                case "max-settle": MaxSettle = Number(value); break;
                case "start-wait": StartWait = Number(value); break;
                case "tool": Tool = value; break;
                case "test-match-ip": TestMatchIp = value; break;
                default: throw new ArgumentException("unknown setting " + key);
            }
        }

        static float Number(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        // The engine stand-in and the sign-in stand-ins read these from the environment, so they are
        // set before anything touches the engine.
        public void ApplyEnvironment()
        {
            SetEnv("GAME_LOGIN_SERVER", LoginServer);
            SetEnv("GAME_TEST_ACCOUNT", Account);
            SetEnv("GAME_TEST_ACCOUNT_NAME", AccountName);
            SetEnv("GAME_RESOURCES", Resources == null ? null : Path.GetFullPath(Resources));
            SetEnv("GAME_DATA_PATH", DataPath == null ? null : Path.GetFullPath(DataPath));
            if (Resources != null)
            {
                EngineHost.ResourcesPath = Path.GetFullPath(Resources);
            }
        }

        static void SetEnv(string name, string value)
        {
            if (value != null)
            {
                Environment.SetEnvironmentVariable(name, value);
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings settings;
            try
            {
                settings = Settings.Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: Player [--settings FILE] [--login-server URL] [--locale US|CN|TW] [--mode DM_Develop|DM_Release]"
                    + " [--account ID] [--account-name NAME] [--resources DIR] [--data-path DIR] [--quick-login true|false]"
                    + " [--load-in-editor true|false] [--msg-list PATH] [--step S] [--speed X] [--idle S] [--max-settle S] [--start-wait S]"
                    + " [--tool TestMatch] [--test-match-ip URL]");
                return 2;
            }
            settings.ApplyEnvironment();

            // Replies go to standard output; the game's own log (Debug.Log) goes to standard error.
            TextWriter output = Console.Out;
            Console.SetOut(Console.Error);

            SceneBuilder.Build(settings);
            Tools.Add(settings);
            Commands commands = new Commands(settings, output);
            commands.Run(settings.StartWait);
            commands.Settle();
            output.WriteLine("ready");
            output.Flush();

            string line;
            while (!Application.quitRequested && (line = Console.In.ReadLine()) != null)
            {
                if (!commands.Execute(line))
                {
                    break;
                }
                output.Flush();
            }
            if (Application.quitRequested)
            {
                output.WriteLine("the game quit");
            }
            EngineHost.SendApplicationMessage("OnApplicationQuit");
            PlayerPrefs.Save();
            output.Flush();
            return 0;
        }
    }
}
