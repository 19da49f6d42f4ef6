using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The existing-user path as the player joins it: login, server select with a team on the server,
    // check-in, loading, then the main page with its top bar; the top bar's sign-in button opens the
    // monthly sign-in window again after it was closed, and its + beside energy the supply window.
    public class MainPageTests : IDisposable
    {
        private readonly string mReplies;
        private readonly string mData;
        private readonly GameServer.StandInServer mServer;

        public MainPageTests()
        {
            mReplies = Path.Combine(Path.GetTempPath(), "replies_" + Guid.NewGuid().ToString("N"));
            mData = Path.Combine(Path.GetTempPath(), "gamedata_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mData);
            string source = Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(mReplies, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The login lists a team on server 1, so the player takes the existing-user path.
            string login = Path.Combine(mReplies, "login.json");
            JsonNode reply = JsonNode.Parse(File.ReadAllText(login));
            JsonNode server = reply["data"]["worldList"][0].DeepClone();
            server["wuid"] = 5001;
            server["TeamNames"] = JsonNode.Parse("{\"5001\": {\"_id\": 5001, \"n\": \"Tester Team\"}}");
            reply["data"]["gameUserList"] = new JsonArray(server);
            File.WriteAllText(login, reply.ToJsonString());

            mServer = new GameServer.StandInServer(0, mReplies, TextWriter.Null);
            mServer.Start();
        }

        public void Dispose()
        {
            mServer.Stop();
            PlayerPrefs.DeleteAll();
            // The game's plain singletons outlive the scene: the next session starts without them.
            typeof(UIManager.UIHandler).GetField("mInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            GameCore.GameInfo.init = false;
            Directory.Delete(mReplies, true);
            Directory.Delete(mData, true);
        }

        [Fact]
        public void TheExistingUserReachesTheMainPageWhoseTopBarOpensItsWindows()
        {
            Settings settings = Settings.Parse(new string[] {
                "--login-server", mServer.BaseUrl,
                "--resources", Path.Combine(NetworkTests.RepoDir(), "Resources"),
                "--data-path", mData,
                "--speed", "8", "--idle", "0.5", "--start-wait", "5" });
            settings.ApplyEnvironment();
            EngineHost.Reset();
            SceneBuilder.Build(settings);
            StringWriter output = new StringWriter();
            Commands commands = new Commands(settings, output);
            commands.Run(settings.StartWait);
            commands.Settle();

            commands.Execute("type UserName tester");
            commands.Execute("type Password secret");
            commands.Execute("click BtnLogin");
            commands.Execute("click ServerItem(Clone)#1");
            commands.Execute("click BtnConfirm");
            RunUntil(commands, delegate() { return Commands.Find("DailyAttendControl(Clone)") != null; });

            Assert.NotNull(Commands.Find("MainPage(Clone)"));
            GameObject topTitle = Commands.Find("TopTitleControl(Clone)");
            Assert.NotNull(topTitle);
            Assert.Equal("Tester Team", topTitle.GetComponent<TopTitleController>().TeamName.text);

            commands.Execute("click DailyAttendControl(Clone)/BtnExit");
            Assert.Null(Commands.Find("DailyAttendControl(Clone)"));
            commands.Execute("click TopTitleControl(Clone)/TitleBar/Right/BtnSign");
            RunUntil(commands, delegate() { return Commands.Find("DailyAttendControl(Clone)") != null; });
            Assert.NotNull(Commands.Find("DailyAttendControl(Clone)"));

            // The + beside energy opens the supply window; buying with full energy is refused in a dialog.
            commands.Execute("click DailyAttendControl(Clone)/BtnExit");
            commands.Execute("click TitleBar/En/BtnAdd");
            commands.Execute("click SupplyControl(Clone)/BtnBuy");
            GameObject dialog = Commands.Find("Dialog(Clone)");
            Assert.NotNull(dialog);
            Assert.Equal("Your energy is already full.", dialog.GetComponent<DialogController>().LabelContent.text);
            Assert.DoesNotContain("error", output.ToString());
        }

        private static void RunUntil(Commands commands, Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 20)
            {
                commands.Run(0.1f);
                Thread.Sleep(5);
            }
        }
    }
}
