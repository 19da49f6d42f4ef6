using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using GameCore;
using UIManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The roster jobs as a player reaches them: the player host's scene and typed commands, the
    // server stand-in on a loopback port answering from a copy of the replies whose login lists a
    // team, so login -> server select -> check-in -> loading -> main page.
    public class RosterJobTests : IClassFixture<RosterJobTests.Session>
    {
        public sealed class Session : IDisposable
        {
            public readonly GameServer.StandInServer Server;
            public readonly string Replies;
            public readonly string DataPath;
            public readonly StringWriter Output = new StringWriter();
            public readonly Player.Commands Commands;

            public Session()
            {
                string repo = NetworkTests.RepoDir();
                Replies = Path.Combine(Path.GetTempPath(), "replies_roster_" + Guid.NewGuid().ToString("N"));
                DataPath = Path.Combine(Path.GetTempPath(), "gd_roster_" + Guid.NewGuid().ToString("N"));
                CopyDir(Path.Combine(repo, "stubs", "GameServer", "replies"), Replies);
                ListATeamAtLogin(Path.Combine(Replies, "login.json"));
                Server = new GameServer.StandInServer(0, Replies, TextWriter.Null);
                Server.Start();

                FreshSession();
                EngineHost.Reset();
                Player.Settings settings = Player.Settings.Parse(new string[] {
                    "--login-server", Server.BaseUrl, "--resources", Path.Combine(repo, "Resources"),
                    "--data-path", DataPath, "--speed", "0", "--idle", "0.5", "--start-wait", "4" });
                settings.ApplyEnvironment();
                Player.SceneBuilder.Build(settings);
                Commands = new Player.Commands(settings, Output);
                Commands.Run(settings.StartWait);
                Commands.Settle();
                Do("type Form/UserName tester");
                Do("type Form/Password secret");
                Do("click BtnLogin");
                WaitFor("AllServers/Panel/Grid/ServerItem(Clone)");
                Do("click \"AllServers/Panel/Grid/ServerItem(Clone)\"");
                Do("click RecentServers/BtnConfirm");
                WaitFor("MainPage(Clone)");
                Assert.True(Player.Commands.Find("MainPage(Clone)") != null, "no main page:\n" + Output + Player.Commands.Dump());
            }

            public void Do(string line)
            {
                Commands.Execute(line);
                string[] lines = Output.ToString().TrimEnd().Split('\n');
                Assert.Equal("ok " + line, lines[lines.Length - 1].Trim());
            }

            // Runs frames, giving the loopback requests wall time, until the object is there (at most
            // ten seconds).
            public GameObject WaitFor(string path)
            {
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                GameObject go = Player.Commands.Find(path);
                while (go == null && watch.Elapsed.TotalSeconds < 10)
                {
                    Commands.Run(0.1f);
                    System.Threading.Thread.Sleep(5);
                    go = Player.Commands.Find(path);
                }
                Commands.Settle();
                return go;
            }

            public void Dispose()
            {
                FreshSession();
                Server.Stop();
                try
                {
                    Directory.Delete(Replies, true);
                    Directory.Delete(DataPath, true);
                }
                catch (IOException)
                {
                }
            }

            // The game's plain singletons outlive EngineHost.Reset: a boot in this process leaves the
            // page and control tables holding destroyed objects and the session marked started, so
            // a boot before or after this one would not show its pages or its session start.
            static void FreshSession()
            {
                typeof(UIHandler).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                GameInfo.init = false;
            }

            static void ListATeamAtLogin(string loginFile)
            {
                // The first world of the server list, with the player's team 1001 on it.
                string text = File.ReadAllText(loginFile);
                int start = text.IndexOf("{", text.IndexOf("\"worldList\""));
                int depth = 0;
                int end = start;
                for (; end < text.Length; end++)
                {
                    if (text[end] == '{') depth++;
                    if (text[end] == '}' && --depth == 0) break;
                }
                string world = text.Substring(start, end - start + 1);
                world = Regex.Replace(world, "\"wuid\":\\s*0", "\"wuid\": 1001");
                world = Regex.Replace(world, "\"TeamNames\":\\s*\\{\\s*\\}", "\"TeamNames\": {\"1001\": {\"_id\": 1001, \"n\": \"Tester\"}}");
                text = Regex.Replace(text, "\"gameUserList\":\\s*\\[\\s*\\]", "\"gameUserList\": [" + world.Replace("$", "$$") + "]");
                File.WriteAllText(loginFile, text);
            }

            static void CopyDir(string from, string to)
            {
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(to, Path.GetRelativePath(from, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
            }
        }

        private readonly Session mSession;

        public RosterJobTests(Session session)
        {
            mSession = session;
        }

        // The roster from the top bar's menu: TopTitleControl's BtnCard.
        private void OpenRoster()
        {
            if (Player.Commands.Find("TopTitleControl(Clone)") == null)
            {
                UIHandler.Instance.ShowControl("TopTitleControl", true);
                mSession.Commands.Settle();
            }
            mSession.Do("click TopTitleControl(Clone)/TitleBar/Right/BtnMenu");
            mSession.Do("wait 1");
            mSession.Do("click MenuBar/BtnCard");
            Expect("PlayerListPage(Clone)");
        }

        private GameObject Expect(string path)
        {
            GameObject go = mSession.WaitFor(path);
            Assert.True(go != null, "no " + path + ":\n" + mSession.Output + Player.Commands.Dump());
            return go;
        }

        private static int Rows()
        {
            int n = 0;
            while (Player.Commands.Find("PlayerView/Panel/Grid/SelectCardView/CardMgrItem(Clone)#" + (n + 1)) != null
                || Player.Commands.Find("PlayerView/Panel/Grid/CardMgrItem(Clone)#" + (n + 1)) != null)
            {
                n++;
            }
            return n;
        }

        private static string Text(string path)
        {
            GameObject go = Player.Commands.Find(path);
            Assert.NotNull(go);
            return go.GetComponent<UILabel>().text;
        }

        [Fact]
        public void RosterListsEveryCardAndFiltersByQuality()
        {
            OpenRoster();
            Assert.Equal(GameInfo.Cards.Count, Rows());
            Assert.True(Rows() > 1);

            mSession.Do("click QualityInfo/BtnQuality");
            mSession.Do("click QualityInfo/List/Quality2");
            Assert.Equal("Purple (3)", Text("QualityInfo/BtnQuality/Label"));
            int purple = GameInfo.Cards.FindAll(delegate(NetworkFrame.Card c) { return c.card.q == 3; }).Count;
            Assert.Equal(purple, Rows());
        }
        [Fact]
        public void SellingNeedsAPickThenSellsThePickedCards()
        {
            OpenRoster();
            mSession.Do("click Tabs/Title2");
            int before = GameInfo.Cards.Count;
            int rows = Rows();
            Assert.True(rows > 1);
            Assert.True(rows < before);

            // Nothing picked: the confirm button is disabled and no sell summary opens.
            mSession.Do("click PlayerView/Btn");
            Assert.Null(Player.Commands.Find("SellInfo"));

            mSession.Do("click CardMgrItem(Clone)/Info");
            mSession.Do("click CardMgrItem(Clone)/Info#2");
            Assert.Equal("2", Text("PlayerView/Tip1/Value"));
            mSession.Do("click PlayerView/Btn");
            Expect("SellInfo");
            Assert.Equal("2", Text("SellInfo/Count/Value"));
            mSession.Do("click SellInfo/BtnConfirm");
            Assert.Equal("Sell the selected players for 5 coins?", Text("Dialog(Clone)/Content"));
            mSession.Do("click Dialog(Clone)/ButtonConfirm");
            Expect("PlayerView/Btn3");

            Assert.Equal(before - 2, GameInfo.Cards.Count);
            Assert.Equal(rows - 2, Rows());
            Assert.Equal(50005, GameInfo.Bank.yb);
            Assert.Equal("50,005", Text("TopTitleControl(Clone)/TitleBar/Gold/LabelGold"));
            Assert.Null(Player.Commands.Find("SellInfo"));
        }

        [Fact]
        public void CardInfoShowsThePickedCardAndItsDetails()
        {
            OpenRoster();
            mSession.Do("click CardMgrItem(Clone)/itemInfo");
            Expect("CardInfoControl(Clone)");
            string name = Text("CardMgrItem(Clone)/Name");
            Assert.Equal(name, Text("CardInfoControl(Clone)/Offset/Title"));
            Assert.Equal(name, Text("CardInfoControl(Clone)/Offset/PlayerCard/Name"));
            Assert.Contains("Shooting touch", Text("AttDetailState/Offset/Label0"));
            Assert.Null(Player.Commands.Find("AttDetailState/Offset/Label2"));
            Assert.NotEqual("[40c0ff][-]", Text("Attribute/Values/Value0"));

            mSession.Do("click CardInfoControl(Clone)/Mask");
            Assert.Null(Player.Commands.Find("CardInfoControl(Clone)"));
        }

        [Fact]
        public void LineUpShowsTheSlotsCardAndTeamSkill()
        {
            UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page)
            {
                page.GetComponent<LineUpPageController>().Init(0);
            });
            Expect("LineUpPage(Clone)");
            Assert.Equal(GameInfo.GetLayoutCard(LayoutPosition.LayoutPosition_PG).card.n, Text("LineUpPage(Clone)/Card/Name"));
            Assert.Equal("Fast Break", Text("LineUpPage(Clone)/TeamSkill/Label"));

            // The second position button is PF, whose team skill differs; C has none.
            mSession.Do("click Positions/Pos1");
            Assert.Equal(GameInfo.GetLayoutCard(LayoutPosition.LayoutPosition_PF).card.n, Text("LineUpPage(Clone)/Card/Name"));
            Assert.Equal("Zone Defense", Text("LineUpPage(Clone)/TeamSkill/Label"));
            mSession.Do("click Positions/Pos2");
            Assert.Null(Player.Commands.Find("LineUpPage(Clone)/TeamSkill"));

            // Switching the PF card: its card info, the roster in switch style (only the bench cards
            // that can play PF), pick one, and the lineup shows it.
            mSession.Do("click Positions/Pos1");
            NetworkFrame.Card old = GameInfo.GetLayoutCard(LayoutPosition.LayoutPosition_PF);
            mSession.Do("click LineUpPage(Clone)/Card");
            Expect("CardInfoControl(Clone)/Offset/BtnSwitch");
            mSession.Do("click CardInfoControl(Clone)/Offset/BtnSwitch");
            Expect("PlayerListPage(Clone)");
            Assert.Equal(1, Rows());
            mSession.Do("click CardMgrItem(Clone)/Btn");
            Expect("LineUpPage(Clone)");
            NetworkFrame.Card now = GameInfo.GetLayoutCard(LayoutPosition.LayoutPosition_PF);
            Assert.NotEqual(old._id, now._id);
            Assert.Equal(now.card.n, Text("LineUpPage(Clone)/Card/Name"));
        }
    }
}
