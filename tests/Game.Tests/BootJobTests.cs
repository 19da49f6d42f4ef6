using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace Game.Tests
{
    // The boot jobs as a new user plays them: the player host (stubs/Player) builds its first scene and
    // runs typed commands against the server stand-in on a loopback port. Each test gets the game in
    // a load context of its own, so that every static of the game and the engine starts afresh, as
    // in a new start of the program.
    public class BootJobTests : IDisposable
    {
        private readonly GameServer.StandInServer mServer;
        private readonly StringWriter mServerLog = new StringWriter();
        private readonly TextWriter mServerLogSync;
        private readonly string mDataPath;
        private PlayerSession mPlayer;

        public BootJobTests()
        {
            mServerLogSync = TextWriter.Synchronized(mServerLog);
            mServer = new GameServer.StandInServer(0, Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies"), mServerLogSync);
            mServer.Start();
            mDataPath = Path.Combine(Path.GetTempPath(), "boot_" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            mServer.Stop();
            if (Directory.Exists(mDataPath))
            {
                Directory.Delete(mDataPath, true);
            }
        }

        private PlayerSession Start(params string[] settings)
        {
            mPlayer = new PlayerSession(mServer.BaseUrl, mDataPath, settings);
            return mPlayer;
        }

        private string ServerLog()
        {
            mServerLogSync.Flush();
            return mServerLog.ToString();
        }

        [Fact]
        public void LoginUs_AnEmptyPasswordIsRefused_ThenTheServerPageListsTheServers()
        {
            PlayerSession p = Start();
            Assert.Contains("LoginPage(Clone)", p.Dump());

            p.Ok("type UserName tester");
            p.Ok("click BtnLogin");
            Assert.Contains("Dialog(Clone)", p.Dump());
            Assert.DoesNotContain("/login ", ServerLog());

            p.Ok("click ButtonConfirmOnly");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");
            string dump = p.Dump();
            Assert.Contains("ServerPage(Clone)", dump);
            Assert.Contains("\"Server 1\"", dump);
            Assert.Contains("\"Server 2\"", dump);
            Assert.Contains("POST /login mob=tester password=secret", ServerLog());
        }

        [Fact]
        public void QuickLogin_SignsInThroughKNPlatform_RegistersAndLogsIn()
        {
            PlayerSession p = Start("--quick-login", "true", "--account", "kn_user");

            Assert.Contains("ServerPage(Clone)", p.WaitFor("ServerPage(Clone)"));
            string log = ServerLog();
            int register = log.IndexOf("POST /register mob=kn_user");
            int login = log.IndexOf("POST /login mob=kn_user");
            Assert.True(register >= 0 && login > register, log);
        }

        [Fact]
        public void MobageLogin_CN_TempTokenThenAccessToken()
        {
            PlayerSession p = Start("--locale", "CN");

            Assert.Contains("ServerPage(Clone)", p.WaitFor("ServerPage(Clone)"));
            string log = ServerLog();
            int temp = log.IndexOf("/login/mobage/tempToken");
            int access = log.IndexOf("/get_access_token tempTokenId=");
            Assert.True(temp >= 0 && access > temp, log);
        }

        [Fact]
        public void Register_MismatchedPasswordsAreRefused_ThenTheAccountIsRegistered()
        {
            PlayerSession p = Start();
            p.Ok("click BtnRegister");
            p.Ok("type UserName newbie");
            p.Ok("type Password abc123");
            p.Ok("type ConfirmPassword abc124");
            p.Ok("click BtnRegister");
            Assert.Contains("Password is inconsistent!", p.Dump());
            Assert.DoesNotContain("/register", ServerLog());

            p.Ok("click ButtonConfirmOnly");
            p.Ok("type ConfirmPassword abc123");
            p.Ok("click BtnRegister");
            Assert.Contains("POST /register mob=newbie password=abc123", ServerLog());
            Assert.Contains("LoginPage(Clone)", p.Dump());
        }

        [Fact]
        public void ServerSelect_AFullAndAMaintainedServerAreRefused_ThenANewTeamIsAsked()
        {
            PlayerSession p = Start();
            p.Ok("type UserName tester");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");

            p.Ok("click \"ServerItem(Clone)#3\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("This server is full", p.Dump());
            p.Ok("click ButtonConfirmOnly");

            p.Ok("click BtnChangeServer");
            p.Ok("click \"ServerItem(Clone)#4\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("under maintenance", p.Dump());
            p.Ok("click ButtonConfirmOnly");

            p.Ok("click BtnChangeServer");
            p.Ok("click \"ServerItem(Clone)#1\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("CreateTeamPage(Clone)", p.Dump());
        }

        [Fact]
        public void CreateTeam_ATooLongNameIsRefused_ThenTheTeamIsCreatedAndTheMainPageShows()
        {
            PlayerSession p = Start();
            // The back key at boot asks whether to quit; cancelling keeps the game.
            p.Ok("key Escape");
            Assert.Contains("ButtonCancel", p.Dump());
            p.Ok("click ButtonCancel");
            p.Ok("type UserName tester");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");
            p.Ok("click \"ServerItem(Clone)#1\"");
            p.Ok("click BtnConfirm");
            p.Ok("click \"GuideBoard(Clone)/Back\"");
            p.Ok("click BtnContinue");

            p.Ok("type TeamName \"The Very Long Team Name\"");
            p.Ok("click BtnCreate");
            Assert.Contains("Dialog(Clone)", p.Dump());
            Assert.DoesNotContain("tname=The Very Long", ServerLog());
            p.Ok("click ButtonConfirmOnly");

            p.Ok("type TeamName \"Harbor Hawks\"");
            p.Ok("click BtnCreate");
            p.Ok("click \"GuideBoard(Clone)/Back\"");
            p.Ok("click \"Card/Mask\"");
            p.Ok("click \"Infoer/Button\"");
            p.Ok("wait 8");
            p.WaitFor("MainPage(Clone)");

            string log = ServerLog();
            Assert.Contains("POST /create_team", log);
            Assert.Contains("nick=Harbor Hawks", log);
            Assert.True(log.IndexOf("POST /check_in ") > log.IndexOf("POST /create_team"), log);
            Assert.True(log.IndexOf("POST /player_record_get_main_info") > log.IndexOf("POST /check_in "), log);
            Assert.Contains("MainPage(Clone)", p.Dump());
        }

        // The player host in a load context of its own: Settings.Parse, SceneBuilder.Build and
        // Commands as Player's Main uses them, with the timing settings that keep waits short.
        private sealed class PlayerSession
        {
            private readonly object mCommands;
            private readonly MethodInfo mExecute;
            private readonly MethodInfo mDump;
            private readonly StringWriter mOutput = new StringWriter();

            public PlayerSession(string loginServer, string dataPath, string[] extra)
            {
                string dir = AppContext.BaseDirectory;
                Assembly player = new IsolatedContext(dir).LoadFromAssemblyPath(Path.Combine(dir, "Player.dll"));
                Type settingsType = player.GetType("Player.Settings", true);
                Type commandsType = player.GetType("Player.Commands", true);
                List<string> args = new List<string>
                {
                    "--login-server", loginServer,
                    "--data-path", dataPath,
                    "--resources", Path.Combine(NetworkTests.RepoDir(), "Resources"),
                    "--speed", "0",
                    "--idle", "0.5",
                    "--max-settle", "15",
                };
                args.AddRange(extra);
                object settings = settingsType.GetMethod("Parse").Invoke(null, new object[] { args.ToArray() });
                settingsType.GetMethod("ApplyEnvironment").Invoke(settings, null);
                player.GetType("Player.SceneBuilder", true).GetMethod("Build").Invoke(null, new object[] { settings });
                mCommands = Activator.CreateInstance(commandsType, settings, (TextWriter)mOutput);
                mExecute = commandsType.GetMethod("Execute");
                mDump = commandsType.GetMethod("Dump");
                commandsType.GetMethod("Run").Invoke(mCommands, new object[] { (float)settingsType.GetField("StartWait").GetValue(settings) });
                commandsType.GetMethod("Settle").Invoke(mCommands, null);
            }

            // Runs one typed command; it must answer "ok".
            public void Ok(string line)
            {
                int from = mOutput.GetStringBuilder().Length;
                mExecute.Invoke(mCommands, new object[] { line });
                string answer = mOutput.ToString().Substring(from);
                Assert.True(answer.Contains("ok " + line) && !answer.Contains("no active object"), line + " -> " + answer + "\n" + Dump());
            }

            // Runs the game until the dump shows the text (at most ten seconds of wall time: the
            // timing settings don't wait for the server, whose replies take wall time).
            public string WaitFor(string text)
            {
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                string dump = Dump();
                while (!dump.Contains(text) && watch.Elapsed.TotalSeconds < 10)
                {
                    System.Threading.Thread.Sleep(20);
                    Ok("wait 0.1");
                    dump = Dump();
                }
                return dump;
            }

            public string Dump()
            {
                return (string)mDump.Invoke(null, null);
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
