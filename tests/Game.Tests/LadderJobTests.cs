using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The ranked ladder as a player uses it: signed in with an existing team (login lists it, server
    // select, check-in, loading, main page), the match tab's ladder tile opens LadderPage. The
    // server stand-in answers from a temp copy of the replies, so a test can change one answer
    // (ladder_join) between taps. Each test gets the game in a load context of its own.
    public class LadderJobTests : IDisposable
    {
        private readonly GameServer.StandInServer mServer;
        private readonly StringWriter mServerLog = new StringWriter();
        private readonly TextWriter mServerLogSync;
        private readonly string mTemp;
        private readonly string mReplies;
        private readonly PlayerSession mPlayer;

        public LadderJobTests()
        {
            mTemp = Path.Combine(Path.GetTempPath(), "ladder_" + Guid.NewGuid().ToString("N"));
            mReplies = Path.Combine(mTemp, "replies");
            string source = Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(mReplies, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string login = Path.Combine(mReplies, "login.json");
            File.WriteAllText(login, Regex.Replace(File.ReadAllText(login), "\"gameUserList\"\\s*:\\s*\\[\\s*\\]",
                "\"gameUserList\": [{\"_id\": 1, \"n\": \"Server 1\", \"w\": 1.0, \"wuid\": 1001, \"TeamNames\": {\"1001\": {\"_id\": 1001, \"n\": \"Tester Team\"}},"
                + " \"version\": \"33.0.0\", \"sw\": [0, 0, 0, 0, 1, 0, 0, 0], \"close\": [], \"game\": {\"h\": \"{{host}}\", \"p\": \"{{port}}\"}}]"));

            mServerLogSync = TextWriter.Synchronized(mServerLog);
            mServer = new GameServer.StandInServer(0, mReplies, mServerLogSync);
            mServer.Start();
            mPlayer = new PlayerSession(mServer.BaseUrl, Path.Combine(mTemp, "data"));

            PlayerSession p = mPlayer;
            p.Ok("type UserName tester");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");
            p.Ok("click \"ServerItem(Clone)#1\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("MainPage(Clone)", p.WaitFor("MainPage(Clone)"));
            p.Ok("wait 2");
            if (p.Dump().Contains("AnnouncementControl(Clone)"))
            {
                p.Ok("click AnnouncementControl(Clone)/Offset/BtnExit");
            }
            p.Ok("click BtnMatch");
            p.Ok("click Ladder");
            Assert.Contains("LadderPage(Clone)", p.WaitFor("RankSelf"));
        }

        public void Dispose()
        {
            mServer.Stop();
            try
            {
                Directory.Delete(mTemp, true);
            }
            catch (IOException)
            {
            }
        }

        private int Requests(string url)
        {
            mServerLogSync.Flush();
            return Regex.Matches(mServerLog.ToString(), "POST /" + url + " ").Count;
        }

        private string ServerLog()
        {
            mServerLogSync.Flush();
            return mServerLog.ToString();
        }

        private void JoinAnswers(int code, string msg)
        {
            File.WriteAllText(Path.Combine(mReplies, "ladder_join.json"), "{\"code\": " + code + ", \"msg\": \"" + msg + "\"}");
        }

        [Fact]
        public void LadderPage_ShowsSeasonRanksAndRecords_ASearchWithoutOpponentIsCancelled()
        {
            PlayerSession p = mPlayer;
            string dump = p.Dump();
            Assert.Contains("SeasonTip label \"Season 1\"", dump);
            Assert.Contains("PointValue label \"Points: 1280\"", dump);
            Assert.Contains("RateValue label \"Win rate: 70%\"", dump);
            Assert.Contains("Name label \"Sky Walkers\"", dump);
            Assert.Contains("Name label \"Bay Sharks\"", dump);
            Assert.Contains("Index label \"No.42\"", dump);
            Assert.Contains("BlueTeam label \"Desert Kings\"", dump);
            Assert.Contains("BlueTeam label \"Harbor Hawks\"", dump);
            Assert.Contains("Name label \"Jamal Price\"", dump);
            Assert.Equal(1, Requests("ladder_check"));

            // A rank row opens that team's box.
            p.Ok("click \"LadderRank(Clone)/Collider#2\"");
            dump = p.WaitFor("Portrait texture 10003");
            Assert.Contains("Name label \"Iron Giants\"", dump);
            Assert.Contains("Name label \"Andre Cole\"", dump);
            Assert.Contains("POST /get_friend_info uid=10001 twuid=2011", ServerLog());
            p.Ok("click FriendDetailBox(Clone)/CloseButton");
            Assert.DoesNotContain("FriendDetailBox(Clone)", p.Dump());

            p.Ok("click BtnInfo");
            Assert.Contains("Ladder rules", p.Dump());
            p.Ok("click ButtonConfirmOnly");

            // No opponent yet (code 201): the page keeps asking, and a second tap offers to stop.
            JoinAnswers(201, "No opponent yet");
            p.Ok("click JoinButton");
            p.Ok("wait 12");
            Assert.True(Requests("ladder_join") >= 2);
            Assert.Contains("Searching for an opponent", p.Dump());
            p.Ok("click JoinButton");
            Assert.Contains("Stop searching for a match?", p.Dump());
            p.Ok("click ButtonConfirm");
            Assert.Equal(1, Requests("ladder_cancel"));
            Assert.Contains("Label label \"Find a match\"", p.Dump());

            // A record replays its fight (the newest record comes first).
            p.Ok("click \"LadderRecord(Clone)/Button#1\"");
            p.Ok("wait 60");
            Assert.Contains("MatchLadderResultPage(Clone)", p.WaitFor("MatchLadderResultPage(Clone)"));
            Assert.Contains("POST /view_replay uid=10001 fid=lf1003", ServerLog());
        }

        [Fact]
        public void LadderFight_NoneLeftIsRefused_ThenAFightPlaysToTheLadderResult()
        {
            PlayerSession p = mPlayer;
            string fight = File.ReadAllText(Path.Combine(mReplies, "ladder_join.json"));
            JoinAnswers(1003, "No ranked matches left today.");
            p.Ok("click JoinButton");
            string dump = p.WaitFor("Dialog(Clone)");
            Assert.Contains("Title label \"Ranked match\"", dump);
            Assert.Contains("No ranked matches left today.", dump);
            p.Ok("click ButtonConfirmOnly");
            Assert.DoesNotContain("MatchReadyPage(Clone)", p.Dump());

            File.WriteAllText(Path.Combine(mReplies, "ladder_join.json"), fight);
            p.Ok("click JoinButton");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchLadderResultPage(Clone)");
            Assert.Contains("MatchLadderResultPage(Clone)", dump);
            Assert.Contains("Team label \"Tester Team\"", dump);
            Assert.Contains("Team label \"Rivals\"", dump);
            Assert.Contains("Label label \"Victory\"", dump);
            Assert.Contains("Flag sprite add", dump);

            // Sharing the result posts it and pays the share bonus.
            p.Ok("click B_share");
            Assert.Contains("ItemGroupInfoControl(Clone)", p.WaitFor("ItemGroupInfoControl(Clone)"));
            Assert.Equal(1, Requests("facebook_share_success_bonus"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnRight");

            p.Ok("click B_close");
            Assert.Contains("LadderPage(Clone)", p.WaitFor("LadderPage(Clone)"));
        }

        [Fact]
        public void SeasonRewards_ListThisSeasonsTiersAndLastSeasons()
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnSeasonAward");
            string dump = p.Dump();
            Assert.Contains("LadderSeasonAwardPage(Clone)", dump);
            Assert.Contains("RankNum label \"2-3\"", dump);
            Assert.Contains("RankNum label \"11-50\"", dump);
            Assert.Contains("Count label \"x100000\"", dump);

            p.Ok("click \"SeasonAward(Clone)/Items/Item1#1\"");
            Assert.Contains("CardInfoControl(Clone)", p.Dump());
            p.Ok("click CardInfoControl(Clone)/Mask");

            p.Ok("click Tab1");
            dump = p.WaitFor("LastReward(Clone)");
            Assert.Equal(1, Requests("ladder_last_rewards"));
            Assert.Contains("RankNum label \"50\"", dump);
            Assert.Contains("RankNum label \"100\"", dump);
            Assert.Contains("Label label \"Season 0\"", dump);

            p.Ok("click BtnBack");
            Assert.Contains("LadderPage(Clone)", p.WaitFor("LadderPage(Clone)"));
        }

        // The player host in a load context of its own (as BootJobTests runs it, until the shared
        // PlayerSession helper lands).
        private sealed class PlayerSession
        {
            private readonly object mCommands;
            private readonly MethodInfo mExecute;
            private readonly MethodInfo mDump;
            private readonly StringWriter mOutput = new StringWriter();

            public PlayerSession(string loginServer, string dataPath)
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
                object settings = settingsType.GetMethod("Parse").Invoke(null, new object[] { args.ToArray() });
                settingsType.GetMethod("ApplyEnvironment").Invoke(settings, null);
                player.GetType("Player.SceneBuilder", true).GetMethod("Build").Invoke(null, new object[] { settings });
                mCommands = Activator.CreateInstance(commandsType, settings, (TextWriter)mOutput);
                mExecute = commandsType.GetMethod("Execute");
                mDump = commandsType.GetMethod("Dump");
                commandsType.GetMethod("Run").Invoke(mCommands, new object[] { (float)settingsType.GetField("StartWait").GetValue(settings) });
                commandsType.GetMethod("Settle").Invoke(mCommands, null);
            }

            public void Ok(string line)
            {
                int from = mOutput.GetStringBuilder().Length;
                mExecute.Invoke(mCommands, new object[] { line });
                string answer = mOutput.ToString().Substring(from);
                Assert.True(answer.Contains("ok " + line) && !answer.Contains("no active object"), line + " -> " + answer + "\n" + Dump());
            }

            // Runs the game until the dump shows the text, at most ten seconds of wall time.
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
                : base("ladder-" + Guid.NewGuid().ToString("N"))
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
