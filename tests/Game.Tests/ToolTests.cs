using System;
using Xunit;

namespace Game.Tests
{
    // The developer tools as the player adds them (--tool NAME, Player.Tools), driven through their OnGUI controls.
    public class ToolTests
    {
        /// <summary>
        /// LuaConsole: the line typed into its text area runs through LuaEngine (NLua) on DoString;
        /// the object the Lua makes is in the scene and the console's history shows the line.
        /// </summary>
        [Fact]
        public void LuaConsoleRunsTheTypedLine()
        {
            using (PlayerSession p = PlayerSession.Tool("LuaConsole"))
            {
                string line = "GameObject('MadeByLua_' .. (40 + 2))";
                p.Ok("type 0 " + line);
                p.ClickGui("DoString");

                Assert.True(p.Has("MadeByLua_42"), p.Dump());
                Assert.Contains("  Label: " + line + "\n", p.Dump());
            }
        }

        /// <summary>
        /// LuaHotfixTesting (CN): each button installs one hotfix script for DailyAttendControl's show
        /// callback and shows the control; UIHandler's hook point runs it through HotfixManager. Before
        /// runs ahead of the callback, Replace instead of it, After behind it.
        /// </summary>
        [Theory]
        [InlineData("Before", "Before Callback ")]
        [InlineData("Replace", "Replace ")]
        [InlineData("After", "Callback After ")]
        public void LuaHotfixTestingRunsTheInstalledScriptAtTheHookPoint(string button, string marks)
        {
            using (TestServer server = TestServer.Start())
            using (PlayerSession p = PlayerSession.Tool("LuaHotfixTesting", "--locale", "CN", "--login-server", server.BaseUrl))
            {
                p.ClickGui(button);
                p.Expect("DailyAttendControl(Clone)");
                Assert.EndsWith(")" + marks, p.Text("DailyAttendControl(Clone)/Title"));
            }
        }

        /// <summary>
        /// TestDownLoad: "BasketballCourt" downloads ios/Prefabs/GamePages/MainPage.unity3d through
        /// DownLoader from the server stand-in's res folder (the login server's, as the login reply
        /// gives it) and instantiates the bundle's main asset.
        /// </summary>
        [Fact]
        public void TestDownLoadInstantiatesTheServedBundle()
        {
            using (TestServer server = TestServer.Start())
            using (PlayerSession p = PlayerSession.Tool("TestDownLoad", "--login-server", server.BaseUrl))
            {
                p.ClickGui("BasketballCourt");
                // The download runs on its own thread, in wall time.
                p.WaitFor("MainPage(Clone)");
                Assert.Equal("MainPage bundle", p.Text("MainPage(Clone)/Title"));
            }
        }
    }
}
