using System;
using Xunit;

namespace Game.Tests
{
    // The PvE modes as a player reaches them: signed in with a team, from the main page.
    // The tower (PataPage, the match menu's tile): the server says the best floor is 30 and the
    // player holds 300 tower coins (check-in); the reward tabs ask for floors 20, 40, ...
    // (pve_pata_config top_floor 100). Its current floor is 30: a fight wins 40 coins, an
    // auto-climb reaches floor 36 with 120 coins.
    // The super star (the line-up page's button for its card): card 101 with 160 fans on the server
    // (level 1, one talent point) and none on the player's card, two fans to claim, one of three
    // challenges played today.
    public class PveJobTests : IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        public PveJobTests()
        {
            // StartWithTeam is required here: SetReply and EditReply assert that its copy of the
            // replies exists, and SignedIn needs the login to list the team to reach the main
            // page.
            mServer = TestServer.StartWithTeam();
            mPlayer = PlayerSession.SignedIn(mServer);
            // Closes whatever pop-ups from Home's list of closers sign-in left open, so every test
            // starts from the main page's buttons.
            mPlayer.Home();
        }

        public void Dispose()
        {
            // The session is disposed first, then the server it talks to; each deletes its own
            // temp directory.
            mPlayer.Dispose();
            mServer.Dispose();
        }

        // Runs the game until the value is the expected one (a server reply takes wall time), at most
        // ten seconds; returns the last value.
        private int Settle(Func<int> value, int expected)
        {
            // Each pass sleeps 10 ms of wall time so a server reply can arrive, then runs 0.1 game
            // seconds of frames to handle it; 100 passes make ten game seconds. value() is read
            // before each pass and once more at the end, so it must have no side effects.
            for (int i = 0; i < 100 && value() != expected; i++)
            {
                System.Threading.Thread.Sleep(10);
                mPlayer.Run(0.1f);
            }
            // Returning a fresh read instead of a pass or fail lets the caller's Assert.Equal
            // print the last value seen when the target never comes.
            return value();
        }

        private string OpenTower()
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnMatch");
            p.Ok("click Pata");
            // If the reward label never shows, WaitFor still returns its last dump after fifteen
            // seconds, and the caller's checks fail on it.
            return p.WaitFor("Name label \"Coin bag\"");
        }

        [Fact]
        public void Tower_ListsRewardsByFloor_ARewardIsBought_TheDoubleBonusIsBoughtOnce()
        {
            PlayerSession p = mPlayer;
            string dump = OpenTower();
            Assert.Contains("PataPage(Clone)", dump);
            Assert.Equal("300", p.Text("PataPage(Clone)/Coins"));
            Assert.Contains("Name label \"Stone chest\"", dump);
            // The chest costs more coins than the player has: its price in red, its button off.
            Assert.Contains("PointValue label \"Price: [ff0000]500[-] tower coins\"", dump);
            // Opening the page sends exactly one info request and one award-info request.
            Assert.Equal(1, mServer.Requests("pata_get_info"));
            Assert.Equal(1, mServer.Requests("pata_get_award_info"));

            // The floor-40 tab: floor 30 is the best, so its reward's floor is red.
            p.Ok("click \"LevelUnit(Clone)/Label#1\"");
            dump = p.Dump();
            Assert.Contains("Name label \"Diamond pouch\"", dump);
            Assert.Contains("LevelValue label \"Floor [ff0000]40[-]\"", dump);
            Assert.DoesNotContain("Stone chest", dump);

            // Back on the first tab, the first reward's button buys it: the log must show iid=1,
            // and the coins drop from 300 to 200, a price of 100.
            p.Ok("click \"LevelUnit/Label\"");
            p.Ok("click \"AwardUnit/Button\"");
            dump = p.WaitFor("Rewards received");
            Assert.Contains("Count label \"5000\"", dump);
            Assert.Contains("POST /pata_get_award uid=10001 iid=1", mServer.Log());
            Assert.Equal("200", p.Text("PataPage(Clone)/Coins"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            // The double bonus asks for confirmation first; only the confirm tap sends
            // pata_buy_double.
            p.Ok("click PlayButton");
            Assert.Equal("Double rewards", p.Text("Dialog(Clone)/Title"));
            p.Ok("click ButtonConfirm");
            // The bank changes only after the server's reply, so Settle runs frames until it reads
            // 80. Convert.ToInt32 takes whatever numeric type the member has, where Bank's direct
            // cast needs a boxed int.
            Assert.Equal(80, Settle(delegate { return Convert.ToInt32(PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb")); }, 80));
            Assert.Equal(1, mServer.Requests("pata_buy_double"));
            // Bought: a second tap asks nothing.
            p.Ok("click PlayButton");
            Assert.False(p.Has("Dialog(Clone)"));
        }

        [Fact]
        public void Tower_ARefusedDoubleBonusShowsTheServersReason()
        {
            PlayerSession p = mPlayer;
            OpenTower();
            // Set after the page is open and before the taps, so only the purchase gets the
            // refusal: code 1002, with the message the dialog must show as it is.
            mServer.SetReply("pata_buy_double", "{\"code\": 1002, \"msg\": \"Not enough diamonds.\"}");
            p.Ok("click PlayButton");
            p.Ok("click ButtonConfirm");
            p.WaitFor("ButtonConfirmOnly");
            Assert.Equal("Not enough diamonds.", p.Text("Dialog(Clone)/Content"));
            p.Ok("click ButtonConfirmOnly");
            // The refused purchase bought nothing, so this tap asks again, unlike the bought bonus
            // in the first test.
            p.Ok("click PlayButton");
            Assert.True(p.Has("Dialog(Clone)"));
        }

        [Fact]
        public void Tower_PlayFightsTheNextFloorToTheTowerResult()
        {
            PlayerSession p = mPlayer;
            OpenTower();
            // The server's state after the fight: floor 40 is the best.
            mServer.EditReply("pata_get_info", r => r["data"]["h"] = 40);
            p.Ok("click BtnPlay");
            // Runs a minute of game time so the match plays out; WaitFor then covers the server's
            // reply in wall time.
            p.Ok("wait 60");
            string dump = p.WaitFor("MatchPataResultPage(Clone)");
            Assert.Contains("MatchPataResultPage(Clone)", dump);
            Assert.Equal(1, mServer.Requests("pata_play"));
            Assert.Contains("Team label \"Tower Guards\"", dump);
            Assert.Contains("Label label \"Victory\"", dump);
            // The coins won count up: +40.
            Assert.Contains("Flag sprite add", dump);
            Assert.Contains("D1 sprite 4", dump);

            p.Ok("click B_close");
            p.WaitFor("PataPage(Clone)");
            // The 300 held plus the 40 won.
            Assert.Equal("340", p.Text("PataPage(Clone)/Coins"));
            p.Ok("click \"LevelUnit(Clone)/Label#1\"");
            Assert.Contains("Name label \"Diamond pouch\"", p.WaitFor("LevelValue label \"Floor 40\""));
            // One info request on opening, one more when the page comes back after the result.
            Assert.Equal(2, mServer.Requests("pata_get_info"));
        }

        [Fact]
        public void Tower_AutoClimbPlaysTheFloorsTheServerClimbed()
        {
            PlayerSession p = mPlayer;
            OpenTower();
            // The auto-climb panel is not on the page until BtnAuto is tapped.
            Assert.False(p.Has("PataPage(Clone)/Auto"));
            p.Ok("click BtnAuto");
            p.WaitFor("Auto/Button");
            Assert.Equal(1, mServer.Requests("pata_auto_play"));
            Assert.Equal("Target: floor 36", p.Text("Auto/Level"));
            string floors = p.Text("Auto/Panel/Info");
            Assert.StartsWith("Floor 31 cleared\n", floors);
            Assert.EndsWith("Floor 36 cleared\n", floors);
            // Six lines, floors 31 to 36, one for each floor climbed above the best floor 30. Each
            // line ends in a newline, so Split gives seven parts, and the empty last part is taken
            // off.
            Assert.Equal(6, floors.Split('\n').Length - 1);
            // There is only one reward line; the coins then read 300 + 120 = 420.
            Assert.Equal("120", p.Text("Auto/Total/reward1/Label"));
            Assert.False(p.Has("Auto/Total/reward2"));
            Assert.Equal("420", p.Text("PataPage(Clone)/Coins"));

            p.Ok("click Auto/Button");
            Assert.False(p.Has("PataPage(Clone)/Auto"));
        }

        private string OpenSuperStar()
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnManage");
            p.Ok("click LineUp");
            p.Ok("click BtnSuperStar");
            return p.WaitFor("Fans claimed today: 20/500");
        }

        [Fact]
        public void SuperStar_FansAreClaimed_AChallengePlaysToItsResult()
        {
            PlayerSession p = mPlayer;
            string dump = OpenSuperStar();
            Assert.Contains("SuperStarPage(Clone)", dump);
            // Opening the page sends the card id 101 to set_super_star.
            Assert.Contains("POST /set_super_star uid=10001 c=0 ucid=101", mServer.Log());
            Assert.Contains("[ffff00]Bay Sharks[-] became a fan of [00ff00]Marcus Reed[-]: +30 fans", dump);
            Assert.Equal("0/100", p.Text("Root/SuperExp"));
            Assert.Equal("Challenges left: 2/3", p.Text("Root/ChallengeCount"));

            p.Ok("click BtnClaim");
            // Claiming adds 70: today's total goes from 20 to 90, and the card's experience goes
            // from 0 to 70 of 100.
            p.WaitFor("Fans claimed today: 90/500");
            Assert.Equal("70/100", p.Text("Root/SuperExp"));
            Assert.Contains("Background sprite COMMON_Button_gray", p.Dump());

            // Challenges are reset only when none are left.
            p.Ok("click BtnReset");
            Assert.Equal("Use all of today's challenges first.", p.Text("Dialog(Clone)/Content"));
            p.Ok("click ButtonConfirmOnly");
            // The refusal is decided in the game: no reset request reaches the server.
            Assert.Equal(0, mServer.Requests("reset_super_star_fight"));

            p.Ok("click BtnChallenge");
            dump = p.WaitFor("Sky Walkers (Lv.12)");
            Assert.Contains("SuperStarLineupPage(Clone)", dump);
            Assert.Contains("User label \"Tester Team (Lv.2)\"", dump);
            p.Ok("click BtnOneClick");
            Assert.Contains("Iron Giants (Lv.9)", p.WaitFor("Iron Giants (Lv.9)"));

            p.Ok("click BtnStart");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchSuperStarResultPage(Clone)");
            Assert.Contains("Label label \"Victory\"", dump);
            // A won match is shared: the match picture is built, the link shared, the bonus paid.
            p.Ok("click B_share");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Equal(1, mServer.Requests("facebook_build_match_texture"));
            Assert.Equal(1, mServer.Requests("facebook_share_success_bonus"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnRight");
            p.Ok("click B_close");
            p.WaitFor("SuperStarLineupPage(Clone)");
            // Back on the line-up page, one more challenge has been used, so 2/3 becomes 1/3.
            Assert.Equal("Challenges left: 1/3", p.Text("SuperStarLineupPage(Clone)/Tip"));
        }

        [Fact]
        public void SuperStar_NoChallengesLeftAreRefused_ThenReset()
        {
            PlayerSession p = mPlayer;
            // Changed before opening, so the page reads three challenges played; the count is the
            // reply's top-level c.
            mServer.EditReply("get_super_star", delegate(System.Text.Json.Nodes.JsonNode reply) { reply["c"] = 3; });
            OpenSuperStar();
            p.Ok("click BtnChallenge");
            // Refused in the game, with a dialog and no request.
            Assert.Equal("No challenges left today.", p.Text("Dialog(Clone)/Content"));
            p.Ok("click ButtonConfirmOnly");

            p.Ok("click BtnReset");
            // Waiting for the confirmation text also covers the reset reply, so the bank is read
            // once here without Settle.
            p.WaitFor("Challenges reset.");
            Assert.Equal(1, mServer.Requests("reset_super_star_fight"));
            Assert.Equal(80, Convert.ToInt32(PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb")));
            p.Ok("click ButtonConfirmOnly");
            Assert.Equal("Challenges left: 3/3", p.Text("Root/ChallengeCount"));
            Assert.Equal("Resets left: 1", p.Text("Root/ResetCount"));
        }

        [Fact]
        public void RoadToGlory_APointGoesIntoAPath_OnlyAsManyAsTheLevelGives_ThenAllAreTakenBack()
        {
            PlayerSession p = mPlayer;
            OpenSuperStar();
            p.Ok("click BtnRoad");
            string dump = p.WaitFor("SuperRoadStartPage(Clone)");
            Assert.Contains("Title label \"Playmaker\"", dump);
            p.Ok("click Path1");
            dump = p.WaitFor("SuperRoadPage(Clone)");
            Assert.Contains("On label \"PLAYMAKER\"", dump);
            Assert.Contains("Tip label \"Assists +10%\"", dump);
            Assert.Equal("1", p.Text("TalentCount"));

            // Spending the point sends upgrade_approach with type=1 and the card id. The reset
            // button is marked [tap] in the dump once the reply has been handled.
            p.Ok("click Cup");
            p.WaitFor("BtnReset [tap]");
            Assert.Contains("POST /upgrade_approach uid=10001 type=1 ucid=101", mServer.Log());
            Assert.Equal("0", p.Text("TalentCount"));
            // With no points left, the second tap is refused in the game, so the request count
            // stays at 1.
            p.Ok("click Cup");
            Assert.Equal("No talent points left.", p.Text("Dialog(Clone)/Content"));
            p.Ok("click ButtonConfirmOnly");
            Assert.Equal(1, mServer.Requests("upgrade_approach"));

            // The reset asks for confirmation; the point comes back once the server's reply is
            // handled, and the bank's jb then reads 50.
            p.Ok("click BtnReset");
            p.Ok("click ButtonConfirm");
            p.WaitFor("TalentCount label \"1\"");
            Assert.Equal(1, mServer.Requests("reset_approach"));
            Assert.Equal(50, Convert.ToInt32(PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb")));
        }

        // A lost match (the rivals on the red side win) with the server's benchmark: the result
        // offers the analysis, whose nine lines compare the two teams, and the details pages.
        [Fact]
        public void MatchResult_ALostMatchIsAnalysed_TheDetailsShowTheTeamsStats()
        {
            PlayerSession p = mPlayer;
            // Swaps the team names: team 0, the red side, becomes the rivals and team 1 the
            // player's team, so the red side's win is the rivals'.
            mServer.EditReply("do_super_star_fight", delegate(System.Text.Json.Nodes.JsonNode reply)
            {
                reply["replay"]["teams"][0]["n"] = "Rivals";
                reply["replay"]["teams"][1]["n"] = TestServer.TeamName;
                // Of its 18 values, the bars checked below rest on the first (30) and the tenth
                // (60).
                reply["replay"]["benchmark"] = System.Text.Json.Nodes.JsonNode.Parse("[30, 40, 50, 60, 70, 80, 90, 20, 10, 60, 80, 50, 90, 70, 100, 100, 40, 20]");
            });
            OpenSuperStar();
            p.Ok("click BtnChallenge");
            p.WaitFor("BtnStart");
            p.Ok("click BtnStart");
            p.Ok("wait 60");
            string dump = p.WaitFor("MatchSuperStarResultPage(Clone)");
            Assert.Contains("Label label \"Defeat\"", dump);
            // A lost match offers no share button.
            Assert.False(p.Has("B_share"));

            p.Ok("click BtnAnalyse");
            dump = p.WaitFor("MatchAnalysePage(Clone)");
            // The player's team is on the left, though it is team 1 in the replay.
            Assert.Equal(TestServer.TeamName, p.Text("MatchAnalysePage(Clone)/Left/Name"));
            Assert.Equal("Rivals", p.Text("MatchAnalysePage(Clone)/Right/Name"));
            Assert.Contains("Head label \"Player quality\"", dump);
            Assert.Contains("Head label \"Tactics\"", dump);
            // Quality 30 of 100 is a red bar, the rivals' 60 a blue one.
            Assert.Contains("Line sprite match_red_bar", dump);
            Assert.Contains("Line2 sprite match_lose_blue_bar", dump);
            p.Ok("click MatchAnalysePage(Clone)/BtnClose");
            Assert.False(p.Has("MatchAnalysePage(Clone)"));

            p.Ok("click BtnDetail");
            dump = p.WaitFor("MatchOverPage(Clone)");
            Assert.Contains("Info label \"2-pointers\"", dump);
            Assert.Contains("Info label \"Blocks\"", dump);
            // The details page keeps the replay's red side: team 0, the rivals.
            Assert.Equal("Rivals", p.Text("MatchOverPage(Clone)/P/RedInfo/Team"));
            p.Ok("click MatchOverPage(Clone)/BtnClose");
            Assert.Contains("MatchSuperStarResultPage(Clone)", p.WaitFor("MatchSuperStarResultPage(Clone)"));
        }

        // The all-matches menu, as the new league page's back opens it (UIHandler.ShowPage): its
        // tiles open the match pages.
        [Fact]
        public void AllMatchPage_ItsTilesOpenTheMatchPages()
        {
            PlayerSession p = mPlayer;
            // Opened by reflection through UIHandler, since no tap within the player's reach leads
            // here.
            p.Show("ShowPage", "AllMatchPage");
            string dump = p.WaitFor("AllMatchPage(Clone)");
            Assert.Contains("Label label \"Elite tower\"", dump);
            Assert.Contains("Label label \"Gold cup\"", dump);
            p.Ok("click AllMatchPage(Clone)/Matches/Pata");
            Assert.Contains("PataPage(Clone)", p.WaitFor("Name label \"Coin bag\""));
            // Opening the tower replaces the menu page.
            Assert.False(p.Has("AllMatchPage(Clone)"));
        }

        // The details of a ladder fight: its teams' talents, and the records of the players the
        // server named (ret1) asked for one after the other.
        [Fact]
        public void MatchDetails_AskForTheNamedPlayersRecordsInTurn()
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnMatch");
            p.Ok("click Ladder");
            p.WaitFor("JoinButton");
            p.Ok("click JoinButton");
            p.Ok("wait 60");
            p.WaitFor("MatchLadderResultPage(Clone)");
            p.Ok("click BtnDetail");
            string dump = p.WaitFor("talent_name label \"Offense\"");
            Assert.Contains("MatchOverPage(Clone)", dump);
            // The second record is asked for only after the first, so its request can come a while
            // after the details page shows; Settle runs frames until the count reaches 2.
            Assert.Equal(2, Settle(delegate { return mServer.Requests("player_record_get_one_info"); }, 2));
            string log = mServer.Log();
            int first = log.IndexOf("player_record_get_one_info uid=10001 player_id=10001");
            // IndexOf gives -1 for a missing line, so the check fails if either request is absent
            // or if player 10002 was asked for first.
            Assert.True(first >= 0 && first < log.IndexOf("player_record_get_one_info uid=10001 player_id=10002"));
            Assert.False(p.Has("Dialog(Clone)"));
            p.Ok("click MatchOverPage(Clone)/BtnClose");
            Assert.Contains("MatchLadderResultPage(Clone)", p.WaitFor("MatchLadderResultPage(Clone)"));
        }
    }
}
