using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The developer tools as the player adds them (--tool NAME, Player.Tools), driven through their OnGUI controls.
    public class ToolTests
    {
        private static string RepoDir([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        private static void StartTool(params string[] args)
        {
            EngineHost.Reset();
            EngineHost.ResourcesPath = Path.Combine(RepoDir(), "Resources");
            string data = Path.Combine(Path.GetTempPath(), "tool_tests_" + Guid.NewGuid().ToString("N"));
            string[] all = new string[args.Length + 2];
            args.CopyTo(all, 0);
            all[args.Length] = "--data-path";
            all[args.Length + 1] = data;
            Player.Settings settings = Player.Settings.Parse(all);
            settings.ApplyEnvironment();
            Player.SceneBuilder.Build(settings);
            Player.Tools.Add(settings);
            Run(0.2f);
        }

        /// <summary>
        /// LuaConsole: the line typed into its text area runs through LuaEngine (NLua) on DoString;
        /// the object the Lua makes is in the scene and the console's history shows the line.
        /// </summary>
        [Fact]
        public void LuaConsoleRunsTheTypedLine()
        {
            StartTool("--tool", "LuaConsole");
            string line = "GameObject('MadeByLua_' .. (40 + 2))";
            EngineHost.TypeGui("0", line);
            Run(0.1f);
            EngineHost.ClickGui("DoString");
            Run(0.1f);

            Assert.NotNull(GameObject.Find("MadeByLua_42"));
            Assert.Contains("Label: " + line + "\n", EngineHost.GuiLines);
        }

        /// <summary>
        /// TestDownLoad: "BasketballCourt" downloads ios/Prefabs/GamePages/MainPage.unity3d through
        /// DownLoader from the server stand-in's res folder (the login server's, as the login reply
        /// gives it) and instantiates the bundle's main asset.
        /// </summary>
        [Fact]
        public void TestDownLoadInstantiatesTheServedBundle()
        {
            GameServer.StandInServer server = new GameServer.StandInServer(0, Path.Combine(RepoDir(), "stubs", "GameServer", "replies"), TextWriter.Null);
            server.Start();
            try
            {
                StartTool("--tool", "TestDownLoad", "--login-server", server.BaseUrl);
                Assert.Contains("Button: BasketballCourt", EngineHost.GuiLines);
                EngineHost.ClickGui("BasketballCourt");

                GameObject made = null;
                // The download runs on its own thread: wait up to ten wall seconds.
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                while (made == null && clock.Elapsed.TotalSeconds < 10)
                {
                    EngineHost.Tick(0.05f);
                    System.Threading.Thread.Sleep(5);
                    made = GameObject.Find("MainPage(Clone)");
                }
                Assert.NotNull(made);
                Assert.Equal("MainPage bundle", made.transform.FindChild("Title").GetComponent<UILabel>().text);
            }
            finally
            {
                server.Stop();
                PlayerPrefs.DeleteKey("LoginServer");
            }
        }

        private static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += 0.05f)
            {
                EngineHost.Tick(0.05f);
            }
        }
    }
}
