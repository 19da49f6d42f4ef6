using System;
using System.IO;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One game for the social jobs: the player's scene, signed in through an existing team
    /// (login lists it, server select, check-in, loading, main page) against the server stand-in.
    /// </summary>
    public class SocialGame : IDisposable
    {
        public readonly GameServer.StandInServer Server;
        public readonly StringWriter ServerLog = new StringWriter();
        public readonly StringWriter Output = new StringWriter();
        public readonly Commands Player;
        private readonly string mReplies;
        private readonly string mData;

        public SocialGame()
        {
            EngineHost.Reset();
            string temp = Path.Combine(Path.GetTempPath(), "social_" + Guid.NewGuid().ToString("N"));
            mReplies = Path.Combine(temp, "replies");
            mData = Path.Combine(temp, "data");
            Directory.CreateDirectory(mData);
            foreach (string file in Directory.GetFiles(Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies"), "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(mReplies, Path.GetRelativePath(Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string login = Path.Combine(mReplies, "login.json");
            string text = Regex.Replace(File.ReadAllText(login), "\"gameUserList\"\\s*:\\s*\\[\\s*\\]",
                "\"gameUserList\": [{\"_id\": 1, \"n\": \"Server 1\", \"w\": 1.0, \"wuid\": 1001, \"TeamNames\": {\"1001\": {\"_id\": 1001, \"n\": \"Tester Team\"}},"
                + " \"version\": \"33.0.0\", \"sw\": [0, 0, 0, 0, 1, 0, 0, 0], \"close\": [], \"game\": {\"h\": \"{{host}}\", \"p\": \"{{port}}\"}}]");
            File.WriteAllText(login, text);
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

        /// <summary>Runs frames until the object shows, at most 60 game seconds.</summary>
        public void WaitFor(string path)
        {
            for (int i = 0; i < 120 && Commands.Find(path) == null; i++)
            {
                Player.Run(0.5f);
            }
            Assert.True(Commands.Find(path) != null, "no " + path + " in\n" + Commands.Dump());
            Player.Settle();
        }

        /// <summary>Runs one player command; fails on an error answer.</summary>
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

        /// <summary>
        /// Back on the main page with its pop-ups closed and the top bar shown (the top bar is put up
        /// here while the main page doesn't show it itself).
        /// </summary>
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
            if (Commands.Find("MenuBar/BtnAlly") == null)
            {
                UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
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

    public class SocialJobTests : IClassFixture<SocialGame>
    {
        private readonly SocialGame mGame;

        public SocialJobTests(SocialGame game)
        {
            mGame = game;
            mGame.Home();
        }

        private static string Label(string path)
        {
            GameObject go = Commands.Find(path);
            Assert.True(go != null, "no active " + path);
            return go.GetComponent<UILabel>().text;
        }

        [Fact]
        public void FriendsListCheerRecommendSearchAndApply()
        {
            mGame.Do("click MenuBar/BtnAlly");
            Assert.Equal("Harbor Hawks", Label("Root/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Name#1"));
            Assert.Equal("Mesa Comets", Label("Root/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Name#2"));
            Assert.Equal("2/20", Label("Offset/Root/Num"));

            mGame.Do("click UIGrid/FriendUnit(Clone)/Button#1");
            Assert.Equal(1, mGame.Requests("encourage_friend"));
            Assert.Contains("Cheered", Label("UIGrid/FriendUnit(Clone)/Button/Label#1"));

            mGame.Do("click TabApply");
            string dump = Commands.Dump();
            Assert.Contains("River Kings", dump);
            Assert.Contains("Desert Owls", dump);
            Assert.DoesNotContain("Coast Rangers", dump);

            // An empty name sends nothing.
            mGame.Do("click BtnSearch");
            Assert.Equal(0, mGame.Requests("search_friend_by_name"));

            mGame.Do("type Offset/Apply/Input Night Owls");
            mGame.Do("click BtnSearch");
            Assert.Equal(1, mGame.Requests("search_friend_by_name"));
            Assert.Equal("Night Owls", Label("Apply/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Name#1"));
            mGame.Do("click Apply/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Button#1");
            Assert.Equal(1, mGame.Requests("apply_friend"));
            Assert.Contains("Applied", Label("Apply/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Button/Label#1"));
        }

        [Fact]
        public void DailySignInClaimsTodayOnly()
        {
            mGame.Do("click TitleBar/Right/BtnSign");
            Assert.Equal("X1000", Label("DailyAttendControl(Clone)/ClipPanel/Grid/Day/LabelCount"));

            // Tomorrow's cell: refused without a request.
            mGame.Do("click Grid/Day(Clone)#1");
            Assert.Equal("Only today's reward can be claimed.", Label("Dialog(Clone)/Content"));
            Assert.Equal(0, mGame.Requests("dailyattend_claim"));
            mGame.Do("click Dialog(Clone)/ButtonConfirmOnly");

            mGame.Do("click Grid/Day");
            Assert.Equal(1, mGame.Requests("dailyattend_claim"));
            Assert.Contains("1 [FFFFFF]", Label("DailyAttendControl(Clone)/AttendTimes"));
            Assert.Equal("1000", Label("ItemGroupInfoControl(Clone)/Table/Items/Panel/Grid/element:0/Count"));
        }

        [Fact]
        public void AchievementsListAndClaim()
        {
            mGame.Do("click MenuBar/BtnAchieve");
            Assert.Equal("Rookie Manager", Label("List/Panel/AchieveItem(Clone)/Name#1"));
            Assert.Equal("Scout", Label("List/Panel/AchieveItem(Clone)/Name#2"));
            Assert.Equal("Claim", Label("Detail/Button/Label"));

            mGame.Do("click Detail/Button");
            Assert.Equal(1, mGame.Requests("achievement_claim"));
            Assert.Equal("Achievement reward claimed.", Label("ItemGroupInfoControl(Clone)/Table/Description"));
            Assert.Equal("Regular Manager", Label("List/Panel/AchieveItem(Clone)/Name#1"));
            mGame.Do("click ItemGroupInfoControl(Clone)/BtnExit");

            // An unfinished achievement can't be picked.
            mGame.Do("click AchieveItem(Clone)/Back#2");
            Assert.Null(Commands.Find("Offset/Detail"));

            mGame.Do("click AchieveClass(Clone)/Tab#2");
            Assert.Equal("First Wins", Label("List/Panel/AchieveItem(Clone)/Name#1"));
        }

        [Fact]
        public void SettingsSwitchMusicAndEffectsAndCancelClearingTheCache()
        {
            // No first-commit line opens SettingPage yet (the main page's entry is missing).
            UIManager.UIHandler.Instance.ShowPage("SettingPage");
            mGame.Player.Settle();
            Assert.Equal(GameCore.GameInfo.mPlayerID.ToString(), Label("SettingPage(Clone)/Offset/View/DraggablePanel/View0/item4/Value"));
            Assert.Null(Commands.Find("View0/item9"));

            mGame.Do("click item1/Bar");
            Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
            mGame.Do("click item1/Bar");
            Assert.Equal(1, PlayerPrefs.GetInt("music", 1));
            int fx = PlayerPrefs.GetInt("fx_open");
            mGame.Do("click item3/Bar");
            Assert.Equal(fx == 1 ? 0 : 1, PlayerPrefs.GetInt("fx_open"));

            mGame.Do("click BtnFix");
            Assert.NotNull(Commands.Find("Dialog(Clone)/ButtonCancel"));
            mGame.Do("click Dialog(Clone)/ButtonCancel");
            Assert.Null(Commands.Find("Dialog(Clone)"));
        }
    }
}
