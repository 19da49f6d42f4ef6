using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    // The gold cup as a player uses it: signed in with an existing team, the match tab's cup tile
    // opens GoldCupPage on its cup choice. The server stand-in answers from a temp copy of the
    // replies, so a test can change one answer (goldencup_fighting) between taps. Each test gets
    // the game in a load context of its own.
    public class GoldCupJobTests : IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        public GoldCupJobTests()
        {
            mServer = TestServer.StartWithTeam();
            mPlayer = PlayerSession.SignedIn(mServer);
            PlayerSession p = mPlayer;
            p.Home();
            p.Ok("click BtnMatch");
            p.Ok("click Cup");
            Assert.Contains("GoldCupPage(Clone)", p.WaitFor("Bronze Cup"));
        }

        public void Dispose()
        {
            mPlayer.Dispose();
            mServer.Dispose();
        }

        private string ServerLog()
        {
            return mServer.Log();
        }

        // goldencup_fighting as the gold cup's final won: the final's scores set, a card awarded.
        private void FinalWon()
        {
            string path = Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies", "goldencup_fighting.json");
            JsonNode fight = JsonNode.Parse(File.ReadAllText(path));
            JsonArray s = new JsonArray();
            for (int i = 0; i < 14; i++)
            {
                s.Add(i == 6 || i == 10 || i == 12 ? 80 : (i == 7 || i == 11 || i == 13 ? 90 : 0));
            }
            fight["data"] = s;
            fight["cards"] = JsonNode.Parse("[{\"_id\": 9001, \"i\": 10005, \"lv\": 1, \"s\": 0, \"x\": 0, \"c\": 4, \"ex\": 0}]");
            mServer.SetReply("goldencup_fighting", fight.ToJsonString());
        }

        [Fact]
        public void GoldCup_ChoosesACup_NoDiamondsToWinOutright_ThenAMatchPlaysToTheCupResult()
        {
            PlayerSession p = mPlayer;
            string dump = p.Dump();
            Assert.Contains("Reward label \"Training points x50\"", dump);
            Assert.Contains("Reward label \"Training points x200\"", dump);

            p.Ok("click Cup0");
            dump = p.WaitFor("Round 1");
            Assert.Contains("POST /get_goldencup_rivals uid=10001 level=0", ServerLog());
            Assert.Contains("Name label \"Desert Kings\"", dump);
            Assert.Contains("Name label \"Tester Team\"", dump);
            Assert.Contains("Copper sprite copper_cup", dump);

            p.Ok("click BtnRefresh");
            dump = p.WaitFor("Canyon Bulls");
            Assert.Contains("Name label \"Metro Jets\"", dump);
            Assert.Contains("LabelGold label \"49,000\"", dump);

            // Winning outright costs 300 diamonds; the team has 100, so the button refuses.
            p.Ok("click BtnDirect");
            dump = p.WaitFor("Dialog(Clone)");
            Assert.Contains("Not enough diamonds", dump);
            p.Ok("click ButtonCancel");
            Assert.DoesNotContain("goldencup_fighting", ServerLog());

            p.Ok("click BtnNormal");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchCupResultPage(Clone)");
            Assert.Contains("POST /goldencup_fighting uid=10001 quanliyibo=0", ServerLog());
            Assert.Contains("Item sprite 30003", dump);
            Assert.Contains("Text label \"x 3000\"", dump);
            Assert.Contains("Victory", dump);

            // Continue goes back to the cup page, which asks for its data again.
            p.Ok("click B_close");
            dump = p.WaitFor("Bronze Cup");
            Assert.Contains("GoldCupPage(Clone)", dump);

            // With diamonds enough (a refresh's bank info brings them), the silver cup's round is
            // won outright: no replay, the page's own result view, then back to the bracket.
            p.Ok("click Cup1");
            p.WaitFor("Silver sprite silver_cup");
            JsonNode refresh = JsonNode.Parse(File.ReadAllText(Reply("refresh_goldencup_rivals")));
            refresh["ii"].AsArray().Add(JsonNode.Parse("{\"i\": 30004, \"a\": 1000}"));
            mServer.SetReply("refresh_goldencup_rivals", refresh.ToJsonString());
            p.Ok("click BtnRefresh");
            Assert.Contains("LabelDiamond label \"1,000\"", p.WaitFor("Canyon Bulls"));
            JsonNode fight = JsonNode.Parse(File.ReadAllText(Reply("goldencup_fighting")));
            fight.AsObject().Remove("replay");
            mServer.SetReply("goldencup_fighting", fight.ToJsonString());
            p.Ok("click BtnDirect");
            p.Ok("wait 3");
            dump = p.WaitFor("BtnGoBack");
            Assert.Contains("POST /goldencup_fighting uid=10001 quanliyibo=1", ServerLog());
            Assert.DoesNotContain("MatchReadyPage(Clone)", dump);
            Assert.Contains("Text label \"x 3000\"", dump);
            p.Ok("click BtnGoBack");
            Assert.Contains("Turn label \"Round 2\"", p.WaitFor("Round 2"));
        }

        private static string Reply(string name)
        {
            return Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies", name + ".json");
        }

        [Fact]
        public void GoldCupFinal_RefusedWhenNoTriesLeft_ThenWonToACardPick()
        {
            PlayerSession p = mPlayer;
            p.Ok("click Cup2");
            p.WaitFor("Round 1");
            Assert.Contains("Gold sprite gold_cup", p.Dump());

            mServer.SetReply("goldencup_fighting", "{\"code\": 1401, \"msg\": \"No gold cup tries left today.\"}");
            p.Ok("click BtnNormal");
            string dump = p.WaitFor("Dialog(Clone)");
            Assert.Contains("No gold cup tries left today.", dump);
            p.Ok("click ButtonConfirmOnly");
            Assert.DoesNotContain("MatchReadyPage(Clone)", p.Dump());

            FinalWon();
            p.Ok("click BtnNormal");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchCupResultPage(Clone)");
            Assert.Contains("B_select_card", dump);
            p.Ok("click B_select_card");
            dump = p.WaitFor("SelectCardPage(Clone)");
            p.Ok("click Card2");
            p.Ok("wait 3");
            dump = p.WaitFor("BtnExit");
            Assert.Contains("Name label \"Victor Hale\"", dump);
            Assert.Contains("Got label \"Yours\"", dump);
            p.Ok("click BtnExit");
            Assert.Contains("GoldCupPage(Clone)", p.WaitFor("Bronze Cup"));
        }
    }
}
