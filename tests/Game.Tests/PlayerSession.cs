using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The server stand-in on a loopback port of its own (port 0), logging every request. Either the
    // repo's replies, or a temp copy of them whose login lists the player's team on server 1 (the
    // existing-user path: login -> server select -> check-in -> loading -> main page).
    public sealed class TestServer : IDisposable
    {
        public const string TeamName = "Tester Team";

        private readonly GameServer.StandInServer mServer;
        private readonly StringWriter mLog = new StringWriter();
        private readonly TextWriter mLogSync;
        private readonly string mReplies;

        private TestServer(bool withTeam)
        {
            string source = Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies");
            string replies = source;
            if (withTeam)
            {
                mReplies = Path.Combine(Path.GetTempPath(), "replies_" + Guid.NewGuid().ToString("N"));
                NetworkTests.CopyDir(source, mReplies);
                string login = Path.Combine(mReplies, "login.json");
                JsonNode reply = JsonNode.Parse(File.ReadAllText(login));
                JsonNode server = reply["data"]["worldList"][0].DeepClone();
                server["wuid"] = 1001;
                server["TeamNames"] = JsonNode.Parse("{\"1001\": {\"_id\": 1001, \"n\": \"" + TeamName + "\"}}");
                reply["data"]["gameUserList"] = new JsonArray(server);
                File.WriteAllText(login, reply.ToJsonString());
                replies = mReplies;
            }
            mLogSync = TextWriter.Synchronized(mLog);
            mServer = new GameServer.StandInServer(0, replies, mLogSync);
            mServer.Start();
        }

        // The repo's replies: a new user (no team on any server).
        public static TestServer Start()
        {
            return new TestServer(false);
        }

        // A copy of the replies whose login lists the team "Tester Team" (1001) on server 1.
        public static TestServer StartWithTeam()
        {
            return new TestServer(true);
        }

        public string BaseUrl
        {
            get { return mServer.BaseUrl; }
        }

        public string Log()
        {
            mLogSync.Flush();
            return mLog.ToString();
        }

        // Replaces the answer to one command in this server's copy of the replies (StartWithTeam), as
        // the real server's answer changes after a player's action (e.g. once a club is founded).
        public void SetReply(string url, string json)
        {
            Assert.NotNull(mReplies);
            File.WriteAllText(Path.Combine(mReplies, url + ".json"), json);
        }

        // Changes one answer in this server's copy of the replies (StartWithTeam) in place.
        public void EditReply(string url, Action<JsonNode> edit)
        {
            Assert.NotNull(mReplies);
            string path = Path.Combine(mReplies, url + ".json");
            JsonNode reply = JsonNode.Parse(File.ReadAllText(path));
            edit(reply);
            // Relaxed escaping keeps the "{{now+N}}" placeholders' "+" as it is.
            File.WriteAllText(path, reply.ToJsonString(new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        // How many POSTs the command URL got.
        public int Requests(string url)
        {
            return Regex.Matches(Log(), "POST /" + url + " ").Count;
        }

        public void Dispose()
        {
            mServer.Stop();
            if (mReplies != null)
            {
                try
                {
                    Directory.Delete(mReplies, true);
                }
                catch (IOException)
                {
                }
            }
        }
    }

    // A class fixture: one server whose login lists the team, for a class whose tests each sign in anew.
    public sealed class TeamServer : IDisposable
    {
        public readonly TestServer Server = TestServer.StartWithTeam();

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    // A class fixture: one game signed in through the team (login lists it, server select,
    // check-in, loading, main page), shared by a class's tests.
    public sealed class SignedInGame : IDisposable
    {
        public readonly TestServer Server = TestServer.StartWithTeam();
        public readonly PlayerSession Player;

        public SignedInGame()
        {
            Player = PlayerSession.SignedIn(Server);
        }

        public void Dispose()
        {
            Player.Dispose();
            Server.Dispose();
        }
    }

    // The player host in a load context of its own, so every static of the game and the engine starts
    // afresh as in a new start of the program: Settings.Parse, SceneBuilder.Build, Tools.Add and
    // Commands as Player's Main uses them, with the timing settings that keep waits short, and a data
    // path (PlayerPrefs) of its own. Tests drive it with the player's typed commands and read the
    // screen from its dump; Text, Static and Get read the game's state for assertions only.
    public sealed class PlayerSession : IDisposable
    {
        // The environment is the process's: the boot of one session at a time reads it.
        private static readonly object sBootLock = new object();

        private readonly IsolatedContext mContext;
        private readonly Assembly mGame;
        private readonly Assembly mEngine;
        private readonly object mCommands;
        private readonly MethodInfo mExecute;
        private readonly MethodInfo mDump;
        private readonly MethodInfo mFind;
        private readonly MethodInfo mRun;
        private readonly StringWriter mOutput = new StringWriter();
        private readonly string mDataPath;

        public PlayerSession(string loginServer, params string[] extra)
        {
            string dir = AppContext.BaseDirectory;
            mDataPath = Path.Combine(Path.GetTempPath(), "player_" + Guid.NewGuid().ToString("N"));
            mContext = new IsolatedContext(dir);
            Assembly player = mContext.LoadFromAssemblyPath(Path.Combine(dir, "Player.dll"));
            mGame = mContext.LoadFromAssemblyName(new AssemblyName("Assembly-CSharp"));
            mEngine = mContext.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
            Type settingsType = player.GetType("Player.Settings", true);
            Type commandsType = player.GetType("Player.Commands", true);
            List<string> args = new List<string>
            {
                "--data-path", mDataPath,
                "--resources", Path.Combine(NetworkTests.RepoDir(), "Resources"),
                "--speed", "0",
                "--idle", "0.5",
                "--max-settle", "15",
            };
            if (loginServer != null)
            {
                args.Add("--login-server");
                args.Add(loginServer);
            }
            args.AddRange(extra);
            object settings = settingsType.GetMethod("Parse").Invoke(null, new object[] { args.ToArray() });
            mCommands = Activator.CreateInstance(commandsType, settings, mOutput);
            mExecute = commandsType.GetMethod("Execute");
            mDump = commandsType.GetMethod("Dump");
            mFind = commandsType.GetMethod("Find");
            mRun = commandsType.GetMethod("Run");
            lock (sBootLock)
            {
                settingsType.GetMethod("ApplyEnvironment").Invoke(settings, null);
                // PlayerPrefs' file: this session's, whatever another session sets the environment to.
                mEngine.GetType("UnityEngine.Application", true).GetProperty("persistentDataPath").SetValue(null, mDataPath);
                player.GetType("Player.SceneBuilder", true).GetMethod("Build").Invoke(null, new object[] { settings });
                player.GetType("Player.Tools", true).GetMethod("Add").Invoke(null, new object[] { settings });
            }
            mRun.Invoke(mCommands, new object[] { (float)settingsType.GetField("StartWait").GetValue(settings) });
            commandsType.GetMethod("Settle").Invoke(mCommands, null);
        }

        // A developer tool's scene (--tool NAME).
        public static PlayerSession Tool(string tool, params string[] extra)
        {
            List<string> args = new List<string> { "--tool", tool };
            args.AddRange(extra);
            return new PlayerSession(null, args.ToArray());
        }

        // A player that signs in with the team the server lists (TestServer.StartWithTeam) and waits
        // for the main page.
        public static PlayerSession SignedIn(TestServer server, params string[] extra)
        {
            PlayerSession p = new PlayerSession(server.BaseUrl, extra);
            p.Ok("type UserName tester");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");
            p.Ok("click \"ServerItem(Clone)#1\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("MainPage(Clone)", p.WaitFor("MainPage(Clone)"));
            return p;
        }

        // Back on the main page as a player gets there: the pop-ups closed by their buttons, then the
        // top bar's home button.
        public void Home()
        {
            string[] closers = new string[]
            {
                "Dialog(Clone)/ButtonClose", "Dialog(Clone)/ButtonConfirmOnly", "Dialog(Clone)/ButtonCancel",
                "ItemGroupInfoControl(Clone)/BtnExit", "CardInfoControl(Clone)/Mask", "SupplyControl(Clone)/BtnClose",
                "DailyAttendControl(Clone)/BtnExit", "AnnouncementControl(Clone)/Offset/BtnExit",
            };
            foreach (string closer in closers)
            {
                for (int i = 0; i < 5 && Has(closer); i++)
                {
                    Ok("click \"" + closer + "\"");
                }
            }
            if (!Has("MainPage(Clone)"))
            {
                // The menu bar's tween (after a menu button) ignores taps until it ends; the home
                // button shows the main page after 0.6 seconds.
                Ok("wait 1");
                Ok("click TopTitleControl(Clone)/TitleBar/BtnHome");
                WaitFor("MainPage(Clone)");
            }
            Assert.True(Has("MainPage(Clone)"), "not home:\n" + Dump());
        }

        // Opens a page from the top bar's menu, e.g. Menu("BtnCard"): the menu button drops the menu
        // bar down in a one-second tween, which ignores taps until it ends, so the player waits for it.
        public void Menu(string button)
        {
            if (!Dump().Contains("Icon sprite mainUI_BUT_menu01"))
            {
                Ok("click TopTitleControl(Clone)/TitleBar/Right/BtnMenu");
                Ok("wait 1");
            }
            Ok("click TopTitleControl(Clone)/MenuBar/" + button);
        }

        // Runs one typed command; it must answer "ok" on an object that is there.
        public void Ok(string line)
        {
            string answer = Execute(line);
            Assert.True(answer.Contains("ok " + line) && !answer.Contains("no active object"), line + " -> " + answer + "\n" + Dump());
        }

        // Clicks the OnGUI button with this label (a tool's control); it must be drawn.
        public void ClickGui(string label)
        {
            Assert.Contains("Button: " + label, Dump());
            string answer = Execute("click " + label);
            Assert.True(answer.Contains("ok click " + label), label + " -> " + answer);
        }

        private string Execute(string line)
        {
            int from = mOutput.GetStringBuilder().Length;
            mExecute.Invoke(mCommands, new object[] { line });
            return mOutput.ToString().Substring(from);
        }

        // Waits for an active object with this path and fails with the dump when none shows.
        public void Expect(string path)
        {
            WaitFor(path);
            Assert.True(Has(path), "no " + path + ":\n" + Dump());
        }

        // Whether an active object with this path shows with an enabled collider: the dump marks
        // its line "[tap]".
        public bool Tappable(string path)
        {
            if (!Has(path))
            {
                return false;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            foreach (string line in Dump().Split('\n'))
            {
                if (line.Trim().StartsWith(name + " "))
                {
                    return line.Contains("[tap]");
                }
            }
            return false;
        }

        // A member of the player's bank (GameInfo.Bank), e.g. "yb" for coins.
        public int Bank(string member)
        {
            return (int)Get(Static("GameCore.GameInfo", "Bank"), member);
        }

        // Opens a page or shows a control as a caller of UIHandler.Instance.ShowPage / ShowControl does,
        // for the views whose only opener lies outside the player's reach.
        public void Show(string method, string name)
        {
            object handler = Static("UIManager.UIHandler", "Instance");
            handler.GetType().GetMethod(method, new Type[] { typeof(string) }).Invoke(handler, new object[] { name });
        }

        // Runs the game until the dump shows the text or an active object has it as its path, at
        // most fifteen seconds of wall time (the timing settings don't wait for the server, whose
        // replies take wall time); returns the dump.
        public string WaitFor(string text)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            string dump = Dump();
            while (!dump.Contains(text) && !Has(text) && watch.Elapsed.TotalSeconds < 15)
            {
                System.Threading.Thread.Sleep(10);
                Run(0.1f);
                dump = Dump();
            }
            return dump;
        }

        // The player's dump: the active hierarchy with label texts, then the OnGUI controls.
        public string Dump()
        {
            return (string)mDump.Invoke(null, null);
        }

        // Runs frames for this many game seconds, without settling (the player's frame loop).
        public void Run(float seconds)
        {
            mRun.Invoke(mCommands, new object[] { seconds });
        }

        // Whether an active object has this path (the click/type path syntax, "path#N" included).
        public bool Has(string path)
        {
            return mFind.Invoke(null, new object[] { path }) != null;
        }

        // The text of the UILabel at this path.
        public string Text(string path)
        {
            object go = mFind.Invoke(null, new object[] { path });
            Assert.True(go != null, "no active " + path + " in\n" + Dump());
            Type label = mGame.GetType("UILabel", true);
            MethodInfo getComponent = go.GetType().GetMethod("GetComponent", new Type[] { typeof(Type) });
            object component = getComponent.Invoke(go, new object[] { label });
            Assert.True(component != null, path + " has no UILabel");
            return (string)Get(component, "text");
        }

        // A type of the game or the engine in this session.
        public Type GameType(string name)
        {
            Type t = mGame.GetType(name);
            return t != null ? t : mEngine.GetType(name, true);
        }

        // A static field or property of the game, e.g. Static("GameCore.GameInfo", "Cards").
        public object Static(string type, string member)
        {
            return Member(GameType(type), null, member);
        }

        // A static method's result, e.g. Call("UnityEngine.PlayerPrefs", "GetInt", "music", 1); the
        // first overload whose parameters take the arguments (an enum from Enum("GameCore.X", "Name")).
        public object Call(string type, string method, params object[] args)
        {
            foreach (MethodInfo m in GameType(type).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != method || ps.Length != args.Length)
                {
                    continue;
                }
                object[] actual = new object[args.Length];
                bool fits = true;
                for (int i = 0; i < args.Length && fits; i++)
                {
                    actual[i] = args[i];
                    fits = actual[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(actual[i]);
                }
                if (fits)
                {
                    return m.Invoke(null, actual);
                }
            }
            throw new MissingMethodException(type, method);
        }

        // A value of one of the game's enums.
        public object Enum(string type, string name)
        {
            return System.Enum.Parse(GameType(type), name);
        }

        // A field or property of a game object, e.g. Get(card, "card", "q").
        public static object Get(object target, params string[] path)
        {
            foreach (string member in path)
            {
                Assert.True(target != null, "null before ." + member);
                target = Member(target.GetType(), target, member);
            }
            return target;
        }

        // The items of a game collection.
        public static List<object> Items(object collection)
        {
            List<object> items = new List<object>();
            foreach (object item in (IEnumerable)collection)
            {
                items.Add(item);
            }
            return items;
        }

        private static object Member(Type type, object target, string name)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field.GetValue(target);
                }
                PropertyInfo property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property.GetValue(target);
                }
            }
            throw new MissingMemberException(type.FullName, name);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(mDataPath, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private sealed class IsolatedContext : AssemblyLoadContext
        {
            private static readonly string[] Own = { "Assembly-CSharp", "UnityEngine", "Player", "LitJSON", "NLua", "KeraLua" };
            private readonly string mDir;

            public IsolatedContext(string dir)
                : base("player-" + Guid.NewGuid().ToString("N"))
            {
                mDir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(mDir, name.Name + ".dll");
                if (Array.IndexOf(Own, name.Name) >= 0 && File.Exists(path))
                {
                    return LoadFromAssemblyPath(path);
                }
                return null;
            }
        }
    }
}
