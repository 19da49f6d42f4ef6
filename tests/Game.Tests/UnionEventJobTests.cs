using System;
using System.IO;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One game for the union and event jobs: the player's scene, signed in through an existing team
    /// against the server stand-in with a scratch copy of its replies (a test may swap one reply, as
    /// the server's answer changes once the player founds a club).
    /// </summary>
    public class UnionEventGame : IDisposable
    {
        public readonly GameServer.StandInServer Server;
        public readonly StringWriter ServerLog = new StringWriter();
        public readonly StringWriter Output = new StringWriter();
        public readonly Commands Player;
        private readonly string mReplies;
        private readonly string mData;

        public UnionEventGame()
        {
            EngineHost.Reset();
            string temp = Path.Combine(Path.GetTempPath(), "unionevent_" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies");
            mReplies = Path.Combine(temp, "replies");
            mData = Path.Combine(temp, "data");
            Directory.CreateDirectory(mData);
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
            Server = new GameServer.StandInServer(0, mReplies, ServerLog);
            Server.Start();

            Settings settings = Settings.Parse(new string[]
            {
                "--login-server", Server.BaseUrl, "--data-path", mData,
                "--resources", Path.Combine(NetworkTests.RepoDir(), "Resources"),
                "--speed", "4", "--idle", "0.5", "--start-wait", "2",
            });
            settings.ApplyEnvironment();
            SceneBuilder.Build(settings);
            Player = new Commands(settings, Output);
            Player.Run(settings.StartWait);
            Player.Settle();
            WaitFor("LoginPage(Clone)/BtnLogin");
            Do("type UserName tester");
            Do("type Password secret");
            Do("click BtnLogin");
            WaitFor("ServerPage(Clone)");
            if (Commands.Find("AllServers/Panel/Grid/ServerItem(Clone)") != null)
            {
                Do("click AllServers/Panel/Grid/ServerItem(Clone)#1");
            }
            WaitFor("ServerPage(Clone)/RecentServers/BtnConfirm");
            Do("click BtnConfirm");
            WaitFor("MainPage(Clone)");
        }

        public void WaitFor(string path)
        {
            for (int i = 0; i < 120 && Commands.Find(path) == null; i++)
            {
                Player.Run(0.5f);
            }
            Assert.True(Commands.Find(path) != null, "no " + path + " in\n" + Commands.Dump());
            Player.Settle();
        }

        public void Do(string line)
        {
            int start = Output.GetStringBuilder().Length;
            Player.Execute(line);
            string answer = Output.ToString().Substring(start);
            Assert.DoesNotContain("error:", answer);
            Assert.DoesNotContain("no active object", answer);
        }

        public int Requests(string url)
        {
            return Regex.Matches(ServerLog.ToString(), "POST /" + url + " ").Count;
        }

        /// <summary>Replaces the stand-in's answer to one command.</summary>
        public void SetReply(string url, string json)
        {
            File.WriteAllText(Path.Combine(mReplies, url + ".json"), json);
        }

        public string Label(string path)
        {
            GameObject go = Commands.Find(path);
            Assert.True(go != null, "no active " + path + " in\n" + Commands.Dump());
            return go.GetComponent<UILabel>().text;
        }

        /// <summary>Closes the dialog, checking its text.</summary>
        public void Dialog(string text)
        {
            Assert.Equal(text, Label("Dialog(Clone)/Content"));
            Do("click Dialog(Clone)/ButtonConfirmOnly");
        }

        /// <summary>The main page with its pop-ups closed.</summary>
        public void Home()
        {
            foreach (string control in new string[] { "DailyAttendControl", "AnnouncementControl", "ItemGroupInfoControl" })
            {
                UIManager.UIHandler.Instance.HideControl(control);
            }
            Player.Settle();
            while (Commands.Find("Dialog(Clone)/ButtonClose") != null)
            {
                Do("click Dialog(Clone)/ButtonClose");
            }
            if (Commands.Find("MainPage(Clone)") == null)
            {
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                Player.Settle();
            }
            Assert.NotNull(Commands.Find("MainPage(Clone)"));
        }

        public void Dispose()
        {
            Server.Stop();
            EngineHost.Reset();
            try
            {
                Directory.Delete(Path.GetDirectoryName(mReplies), true);
            }
            catch (IOException)
            {
            }
        }
    }

    public class UnionEventJobTests : IClassFixture<UnionEventGame>
    {
        private readonly UnionEventGame mGame;

        public UnionEventJobTests(UnionEventGame game)
        {
            mGame = game;
            mGame.Home();
        }

        [Fact]
        public void UnionJoinListSearchCreateAndGuildHome()
        {
            mGame.Do("click BtnMore");
            mGame.Do("click More/Union");
            Assert.Equal("Found a club from Lv.1 for 10000 gold.", mGame.Label("UnionInitPage(Clone)/Offset/Create/Tip"));

            // Join: three clubs listed, one full; apply to the first.
            mGame.Do("click BtnJoin");
            Assert.Equal("Harbor Ballers", mGame.Label("Join/Panel/Grid/UnionJoinGuildItem(Clone)/Name#1"));
            Assert.Equal("Members: 15/15 (full)", mGame.Label("Join/Panel/Grid/UnionJoinGuildItem(Clone)/Members#2"));
            Assert.Equal("River Kings", mGame.Label("Join/Panel/Grid/UnionJoinGuildItem(Clone)/Name#3"));
            Assert.Null(Commands.Find("Join/Panel/Grid/UnionJoinGuildItem(Clone)#2/BtnApply"));
            mGame.Do("click UnionJoinGuildItem(Clone)/BtnApply#1");
            Assert.Equal(1, mGame.Requests("apply_union_member"));
            Assert.Equal("Applications: 1/3", mGame.Label("Join/Remaining"));
            Assert.NotNull(Commands.Find("Join/Panel/Grid/UnionJoinGuildItem(Clone)/BtnCancel"));

            // Searching with an empty name asks for one and sends nothing.
            mGame.Do("click BtnSearch");
            mGame.Dialog("Enter a club name to search.");
            Assert.Equal(0, mGame.Requests("search_union"));

            // Create: the empty name and a too long one are refused without a request.
            mGame.Home();
            mGame.Do("click BtnMore");
            mGame.Do("click More/Union");
            mGame.Do("click BtnCreate");
            Assert.Equal(GameCore.GameInfo.Bank.yb.ToString(), mGame.Label("UnionCreatePage(Clone)/Offset/Gold/Label"));
            mGame.Do("click UnionCreatePage(Clone)/Offset/BtnCreate");
            mGame.Dialog("Enter a club name.");
            mGame.Do("type UnionCreatePage(Clone)/Offset/Input \"The Very Long Club Name\"");
            mGame.Do("click UnionCreatePage(Clone)/Offset/BtnCreate");
            mGame.Dialog("The club name is too long.");
            Assert.Equal(0, mGame.Requests("create_union"));

            // From now on the server knows the player's club.
            mGame.SetReply("get_my_union", "{\"data\": {\"_id\": \"u2001\", \"l\": 1, \"ln\": \"Tester Team\", \"u\": {\"n\": \"Night Owls\", \"i\": 1111,"
                + " \"lv\": 1, \"exp\": 150, \"mc\": 1, \"v\": 0, \"txt\": \"Welcome to the club!\"}}, \"ii\": [], \"quit\": false}");
            try
            {
                mGame.Do("type UnionCreatePage(Clone)/Offset/Input \"Night Owls\"");
                mGame.Do("click UnionCreatePage(Clone)/Offset/BtnCreate");
                Assert.Equal(1, mGame.Requests("create_union"));
                Assert.Contains("nick=Night Owls", mGame.ServerLog.ToString());
                mGame.Dialog("Your club is founded!");
                mGame.WaitFor("UnionMainPage(Clone)/Root/Name");
                Assert.Equal("Night Owls", mGame.Label("UnionMainPage(Clone)/Root/Name"));
                Assert.Equal("Club Lv.1", mGame.Label("UnionMainPage(Clone)/Root/Level"));
                Assert.Equal("1 / 15", mGame.Label("UnionMainPage(Clone)/Root/BtnMember/Num"));
            }
            finally
            {
                mGame.SetReply("get_my_union", "{\"data\": null, \"ii\": [], \"quit\": false}");
            }
        }

        [Fact]
        public void EventsPageFromTheAnnouncementBoardClaimsALevelGift()
        {
            UIManager.UIHandler.Instance.ShowControl("AnnouncementControl");
            mGame.Player.Settle();
            mGame.Do("click Right/Grid2/Picture0");
            mGame.WaitFor("ActiveTaskPage(Clone)/Offset/Views/FirstRecharge/Offset/BtnRecharge");

            // The board's link opens the first-recharge tab: its pack, and no claim before a recharge.
            Assert.Equal("First Recharge", mGame.Label("Tag01/ActiveTaskTag/Name"));
            Assert.NotNull(Commands.Find("Tag01/ActiveTaskTag/Mask"));
            Assert.Equal("x20000", mGame.Label("FirstRecharge/Offset/Items/Item2/Count"));
            Assert.Null(Commands.Find("FirstRecharge/Offset/BtnAccept"));

            // Level gifts: the Lv.5 one is out of reach; the Lv.1 one is claimed.
            mGame.Do("click Tag02/ActiveTaskTag");
            Assert.Equal("Reach Lv.5 to claim this gift.", mGame.Label("LevelUp/Offset/Panel/Grid/element:1/Description"));
            mGame.Do("click element:1/BtnAccept");
            Assert.Equal(0, mGame.Requests("claim_level_gift"));
            mGame.Do("click element:0/BtnAccept");
            Assert.Equal(1, mGame.Requests("claim_level_gift"));
            Assert.Contains("lv=1 ", mGame.ServerLog.ToString());
            mGame.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Contains("5000", Commands.Dump());
            Assert.Equal("Level\n5", mGame.Label("LevelUp/Offset/Panel/Grid/element:0/Title"));
            UIManager.UIHandler.Instance.HideControl("ItemGroupInfoControl");
            mGame.Player.Settle();

            // Month card: not bought yet, so its price and the buy button show.
            mGame.Do("click Tag03/ActiveTaskTag");
            Assert.Equal("$5", mGame.Label("MonthCard/Offset/BtnBuy/Price"));
            Assert.Equal("x100", mGame.Label("MonthCard/Offset/Daily/Item0/Count"));
        }
    }
}
