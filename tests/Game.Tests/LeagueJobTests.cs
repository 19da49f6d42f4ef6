using System;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    // The leagues, betting, east-west battle and world league as a player uses them: signed in with an
    // existing team (TestServer.StartWithTeam), from the main page's match menu. The server stand-in
    // answers from a temp copy of the replies, so a test can change an answer (e.g. the player's
    // league state) before a tap. Each test gets the game in a load context of its own.
    public class LeagueJobTests : IDisposable
    {
        /// <summary>
        /// Started by the constructor and shared by every helper; it serves the replies that
        /// SetReply and EditReply change.
        /// </summary>
        private readonly TestServer mServer;
        /// <summary>
        /// Stays null until mPlayer is first read, so a test can still change replies the sign-in
        /// depends on.
        /// </summary>
        private PlayerSession mSession;

        /// <summary>
        /// Only the server starts here. Signing in waits for mPlayer, so each test's reply edits
        /// come first.
        /// </summary>
        public LeagueJobTests()
        {
            mServer = TestServer.StartWithTeam();
        }

        public void Dispose()
        {
            // A test that failed before reading mPlayer never created a session, so nothing is
            // there to dispose.
            if (mSession != null)
            {
                mSession.Dispose();
            }
            // The server goes last, after the session that talks to it is closed.
            mServer.Dispose();
        }

        // Signed in on the main page (at the first use, after the test's changes to the replies).
        private PlayerSession mPlayer
        {
            get
            {
                // The first read signs in against the replies as they stand at that moment; later
                // edits reach only the requests sent after them.
                if (mSession == null)
                {
                    // Goes on to Home below, so every test starts from the main page with its
                    // match menu reachable.
                    mSession = PlayerSession.SignedIn(mServer);
                    mSession.Home();
                }
                return mSession;
            }
        }

        private string ServerLog()
        {
            return mServer.Log();
        }

        // Runs the game until the command URL got that many requests (at most fifteen seconds of
        // wall time), e.g. when a page already on screen asks again after a tap.
        private void WaitForRequests(string url, int count)
        {
            // Measures wall time, not game time, so a game that never sends the request still ends
            // the loop.
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            // Stops once the count is reached or fifteen seconds have passed; in the second case
            // the assertion below reports the shortfall.
            while (mServer.Requests(url) < count && watch.Elapsed.TotalSeconds < 15)
            {
                // The short sleep gives wall-time work that the page's clock depends on a chance
                // to move between game steps.
                System.Threading.Thread.Sleep(10);
                // Each pass lets the game run a 0.1 step so pending requests go out and their
                // answers are handled.
                mPlayer.Run(0.1f);
            }
            // Equal rather than at-least, so an extra request fails too. For example, a third
            // newleague_get_record request sent before this check fails a wait for two.
            Assert.Equal(count, mServer.Requests(url));
        }

        // newleague_get_info as a member of group A (type 2, group t 1) with five league players.
        private void JoinedNewLeague()
        {
            // Replaces the whole reply. Type 2 with a group object puts LeaguePage_New on its
            // member view (View2), which the tests that call this wait for.
            mServer.SetReply("newleague_get_info", "{\"data\": {\"type\": 2, \"t\": \"{{now+86400}}\", \"s\": 1, "
                + "\"config\": {\"a\": {\"w\": [10004], \"d\": [10003]}, \"s\": {\"w\": [], \"d\": []}}, "
                + "\"group\": {\"t\": 1, \"ca\": [101, 102, 103, 104, 105], \"it\": [], \"e\": []}}}");
        }

        // The match tab's league tile: LeaguePage_New.
        private string OpenNewLeague(string shows)
        {
            PlayerSession p = mPlayer;
            // From the main page the match menu holds the league tiles; League opens
            // LeaguePage_New.
            p.Ok("click BtnMatch");
            p.Ok("click League");
            // Callers pass the node of the view they expect: View0 for sign-up, View1 for the
            // countdown and View2/Root/Info for a member.
            return p.WaitFor(shows);
        }

        [Fact]
        public void NewLeague_OutsideALeagueCountsDownToTheNextOne()
        {
            PlayerSession p = mPlayer;
            // Read after sign-in and before the page opens, so the check below counts only the
            // page's own request.
            int asked = mServer.Requests("newleague_get_info");
            string dump = OpenNewLeague("View1/TimeLabel");
            // A day ahead of the reply's time: 24:00:00 while the client's clock is still on that second.
            Assert.Matches("TimeLabel label \"League opens in (23:59:|24:00:00)", dump);
            p.Ok("wait 2");
            // Two more waits add no request: the page asked once on opening and did not ask again
            // in that time.
            Assert.Equal(asked + 1, mServer.Requests("newleague_get_info"));
            // Without a group the page never asks for the main state.
            Assert.DoesNotContain("newleague_get_main_state", ServerLog());
        }

        [Fact]
        public void NewLeague_SignUpShowsTheStageRules_GroupSClosed()
        {
            // Type 1 with s 0 and a null config and group is the state that shows the sign-up view
            // with its group buttons.
            mServer.SetReply("newleague_get_info", "{\"data\": {\"type\": 1, \"t\": \"{{now+86400}}\", \"s\": 0, \"config\": null, \"group\": null}}");
            PlayerSession p = mPlayer;
            string dump = OpenNewLeague("View0/BtnA");
            // The S group is masked, which is the closed part in the test's name.
            Assert.Contains("SMask sprite LEAGUE_Mask", dump);
            Assert.Contains("UpRank label \"Top 3 go up a stage\"", dump);
            Assert.Contains("DownRank label \"From rank 8 down a stage\"", dump);
            // The right arrow moves the help to the next stage's rules, where the promotion count
            // drops from three to two.
            p.Ok("click HelpView/RightArrow");
            Assert.Contains("UpRank label \"Top 2 go up a stage\"", p.Dump());
            p.Ok("click HelpView/BtnClose");
            // Closing the help removes its panel, not only hides the arrow.
            Assert.False(p.Has("HelpView/Panel"));

            p.Ok("click View0/BtnA");
            // Joining asks first; the dialog's text names the tapped group.
            Assert.Contains("Join group A with a team of your players?", p.Dump());
            p.Ok("click ButtonCancel");
            // Cancelling leaves the sign-up view as it was, and the log shows no league state
            // request was sent.
            Assert.True(p.Has("View0/BtnA"));
            Assert.DoesNotContain("newleague_get_main_state", ServerLog());
        }

        [Fact]
        public void NewLeague_ShowsStandingRanksAndRecords_ARecordReplaysToTheLeagueResult()
        {
            // Set before mPlayer signs in, so the page opens on the member view.
            JoinedNewLeague();
            PlayerSession p = mPlayer;
            string dump = OpenNewLeague("View2/Root/Info");
            Assert.Contains("Group label \"Group A\"", dump);
            Assert.Contains("Stage label \"Bronze stage\"", dump);
            Assert.Contains("Rank label \"5\"", dump);
            Assert.Contains("Status label \"Promotion zone\"", dump);
            // Label text keeps its colour tags as written, so the assertions include them.
            Assert.Contains("Name label \"[3cff00]Jamal Price[-]\"", dump);
            Assert.Contains("Type label \"[b69200]D\"", dump);
            Assert.Contains("Text label \"Find a match\"", dump);

            // The league team: the five players the league info lists.
            p.Ok("click View2/Root/BtnPlayers");
            dump = p.Dump();
            Assert.Contains("Name label \"Marcus Reed\"", dump);
            Assert.Contains("Position sprite mainUI_Cards_C", dump);
            p.Ok("click PlayerView/BtnClose");

            p.Ok("click BtnRank");
            dump = p.Dump();
            Assert.Contains("Name label \"Sky Walkers\"", dump);
            Assert.Contains("Name label \"[00ff00]Tester Team\"", dump);
            // A row with "..." separates the top of the table from the player's part of it.
            Assert.Contains("Name label \"...\"", dump);
            Assert.Contains("Info sprite LEAGUE_Icon_Relegation", dump);
            p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            // The title bar's back button closes the rank list, so no rank rows are left in the
            // dump.
            Assert.DoesNotContain("RankItem(Clone)", p.Dump());

            p.Ok("click BtnHistory");
            dump = p.WaitFor("HistoryItem(Clone)");
            Assert.Contains("Date label \"2026-12-12\"", dump);
            Assert.Contains("Date label \"2026-12-11\"", dump);
            // The quoted name with a "#1" suffix picks one of several same-named buttons as the
            // session driver counts them.
            p.Ok("click \"HistoryItem(Clone)/MatchButton#1\"");
            dump = p.Dump();
            Assert.Contains("Name label \"Bay Sharks\"", dump);
            Assert.Contains("Score label \"75 - 81\"", dump);
            // The match detail shows the opponent, the score and a loss icon for the chosen
            // record.
            Assert.Contains("WL sprite LEAGUE_ICON_loss", dump);

            p.Ok("click HistoryView/Fight1/Replay");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchNewLeagueResultPage(Clone)");
            // The replay request carries the record's index and the team id from the chosen match.
            Assert.Contains("POST /newleague_get_record_replay uid=10001 index=7 tid=1", ServerLog());
            Assert.Contains("Team label \"Tester Team\"", dump);
            Assert.Contains("Label label \"Victory\"", dump);

            // Back from a record's replay, the page opens on the records again.
            p.Ok("click B_close");
            // A second newleague_get_record request shows that the records were asked for again
            // after the replay closed.
            WaitForRequests("newleague_get_record", 2);
            Assert.Contains("HistoryItem(Clone)", p.WaitFor("HistoryItem(Clone)"));

            // Leaving the league asks first, then reloads the page.
            p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            // BtnExit is reached after leaving the records view; it asks before doing anything.
            p.Ok("click BtnExit");
            Assert.Contains("Leave the league? Your league team is released.", p.Dump());
            p.Ok("click ButtonConfirm");
            WaitForRequests("newleague_quit", 1);
            // Three main-state requests in all; the last shows the page reloading after the quit.
            WaitForRequests("newleague_get_main_state", 3);
        }

        [Fact]
        public void NewLeagueMatch_RefreshAndPlayAllAreRefused_ThenAMatchPlaysToTheLeagueResult()
        {
            JoinedNewLeague();
            PlayerSession p = mPlayer;
            OpenNewLeague("View2/Root/Info");
            p.Ok("click SearchButton");
            string dump = p.WaitFor("LeagueMatchPage(Clone)/Teams");
            // One search request opens the match page with four opponent teams.
            Assert.Equal(1, mServer.Requests("newleague_search_fight"));
            Assert.Contains("Name label \"Sky Walkers\"", dump);
            Assert.Contains("Name label \"Harbor Hawks\"", dump);
            Assert.Contains("Score label \"88 - 80\"", dump);
            Assert.Contains("Point label \"24\"", dump);

            // New opponents cost 200 diamonds (the team has 100); play all needs VIP 3.
            p.Ok("click BtnRefresh");
            Assert.Contains("Not enough to refresh the opponents.", p.Dump());
            p.Ok("click ButtonCancel");
            p.Ok("click BtnPlayAll");
            Assert.Contains("Play all needs a higher VIP level.", p.Dump());
            p.Ok("click ButtonCancel");
            Assert.Equal(1, mServer.Requests("newleague_search_fight"));
            Assert.Equal(0, mServer.Requests("newleague_fight_all"));

            // An opponent's team.
            p.Ok("click Team3/TeamInfo");
            dump = p.WaitFor("FriendDetailBox(Clone)");
            // The opponent box is filled from newleague_get_team_info for that team's id (3 for
            // Team3).
            Assert.Contains("POST /newleague_get_team_info uid=10001 tid=3", ServerLog());
            Assert.Contains("Desert Kings", dump);
            p.Ok("click FriendDetailBox(Clone)/CloseButton");
            Assert.False(p.Has("FriendDetailBox(Clone)"));

            // A played match's points.
            p.Ok("click Team0/PlayInfo/itemInfo");
            dump = p.Dump();
            Assert.Contains("P0 label \"6\"", dump);
            Assert.Contains("P3 label \"16\"", dump);
            p.Ok("click ReplayView/BtnClose");

            p.Ok("click Team2/StartButton");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchNewLeagueResultPage(Clone)");
            // Starting one match sends a single newleague_fight_one request before the result
            // page.
            Assert.Equal(1, mServer.Requests("newleague_fight_one"));
            Assert.Contains("Team label \"Rivals\"", dump);
            p.Ok("click B_close");
            // Back from the result, the match page asks for the fight state a second time.
            WaitForRequests("newleague_get_fight_state", 2);
            Assert.Contains("LeagueMatchPage(Clone)", p.WaitFor("LeagueMatchPage(Clone)/Teams"));
        }

        [Fact]
        public void NewLeagueMatch_PlayAllAtVip3PlaysTheRestOfTheDay_ToANewBest()
        {
            // Set before sign-in, so the check-in reply carries VIP 3 and play-all is not refused.
            mServer.EditReply("check_in", delegate(JsonNode reply) { reply["data"]["vip"][0] = 3; });
            JoinedNewLeague();
            PlayerSession p = mPlayer;
            OpenNewLeague("View2/Root/Info");
            p.Ok("click SearchButton");
            p.WaitFor("LeagueMatchPage(Clone)/Teams");

            // After the run the server has all eight played and a new best.
            mServer.EditReply("newleague_get_fight_state", delegate(JsonNode reply)
            {
                JsonNode data = reply["data"];
                data["fight"]["n"] = 8;
                // tp and bp both 80 give the "New best: 80 points!" line checked below.
                data["rank"]["tp"] = 80;
                data["rank"]["bp"] = 80;
                JsonArray points = new JsonArray();
                // Eight identical point rows, one per match played.
                for (int i = 0; i < 8; i++)
                {
                    points.Add(JsonNode.Parse("[1, 90, 80, 10, 4, 3, 3]"));
                }
                data["rank"]["p"] = points;
                data["scoreF"] = 1;
            });
            p.Ok("click BtnPlayAll");
            // The run and the reload that follows it need game time before the record view shows.
            p.Ok("wait 12");
            string dump = p.WaitFor("RecordView/Points");
            Assert.Equal(1, mServer.Requests("newleague_fight_all"));
            Assert.Contains("Points label \"New best: 80 points!\"", dump);
            Assert.Contains("Label label \"[342217]Play all\"", dump);
            // Exactly two fight-state requests: one on opening the match page and one after
            // play-all.
            Assert.Equal(2, mServer.Requests("newleague_get_fight_state"));
            p.Ok("click RecordView/BtnClose");
        }

        [Fact]
        public void NewLeagueRewards_ClaimTheSeasonReward_AndListTheRewardTable()
        {
            JoinedNewLeague();
            PlayerSession p = mPlayer;
            OpenNewLeague("View2/Root/Info");
            p.Ok("click BtnReward");
            // The reward view asks for the reward state with rankS 1, the s value from the league
            // info.
            string dump = p.WaitFor("RewardView/Reward0");
            Assert.Contains("POST /newleague_get_reward_state uid=10001 rankS=1", ServerLog());
            Assert.Contains("Label label \"Earned this season: 120 A coins\"", dump);
            Assert.Contains("Label label \"Claimed\"", dump);

            // Claiming the first reward row sends iid 0; the item box then shows the reward and
            // the new gold total.
            p.Ok("click Reward0/offset/Buttons/Claim");
            dump = p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Contains("POST /newleague_get_reward uid=10001 iid=0", ServerLog());
            Assert.Contains("Count label \"5000\"", dump);
            Assert.Contains("LabelGold label \"55,000\"", dump);
            p.Ok("click ItemGroupInfoControl(Clone)/BtnRight");

            // BtnCheck opens the reward table, one row per rank band with its value.
            p.Ok("click BtnCheck");
            dump = p.Dump();
            Assert.Contains("LabelState1 label \"2-3\"", dump);
            Assert.Contains("Label1Value label \"800\"", dump);
            p.Ok("click RewardCheckView/BtnClose");
            p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            // The title bar's back button returns to LeaguePage_New's member view.
            Assert.Contains("LeaguePage_New(Clone)", p.WaitFor("View2/Root/Info"));
        }

        // The match tab's National League tile: LeaguePage on today's schedule of the player's group.
        private string OpenNationalLeague(string shows)
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnMatch");
            // NationalLeague opens LeaguePage, which asks for the fight list of the player's
            // group.
            p.Ok("click NationalLeague");
            return p.WaitFor(shows);
        }

        [Fact]
        public void NationalLeague_ShowsScheduleStandingsAndRewards_AFightReplaysToItsResult()
        {
            PlayerSession p = mPlayer;
            // Waiting for an InfoBand row means the schedule is already on screen when the dump is
            // taken.
            string dump = OpenNationalLeague("InfoBand(Clone)");
            Assert.Contains("LeagueName label \"League week 1\"", dump);
            Assert.Contains("GroupName label \"S league\"", dump);
            Assert.Contains("PosInfo label \"Group 3\"", dump);
            Assert.Contains("RedTeam label \"Tester Team\"", dump);
            Assert.Contains("RedPoint label \"90\"", dump);
            Assert.Contains("Label label \"Sun\"", dump);
            // The group in the fight request comes from the league_get_my_info reply.
            Assert.Contains("POST /league_get_fight uid=10001 group=2", ServerLog());

            // SwitchButton flips from the schedule to the standings and back.
            p.Ok("click SwitchButton");
            dump = p.Dump();
            Assert.Contains("Name label \"Sky Walkers\"", dump);
            Assert.Contains("Name label \"2.   Tester Team\"", dump);
            Assert.Contains("Win label \"W 6 / L 1\"", dump);
            p.Ok("click \"Rank/Element(Clone)/Collider#1\"");
            p.WaitFor("FriendDetailBox(Clone)");
            // A standings row opens the friend box, requested with that team's twuid.
            Assert.Contains("POST /get_friend_info uid=10001 twuid=2002", ServerLog());
            p.Ok("click FriendDetailBox(Clone)/CloseButton");
            p.Ok("click SwitchButton");

            // Another league's group, then back to the player's own.
            p.Ok("click Grade1");
            p.Ok("click SelfButton");
            Assert.Contains("POST /league_get_fight uid=10001 group=4", ServerLog());
            // Three rank requests in all after these switches.
            WaitForRequests("league_get_rank", 3);

            p.Ok("click AwardButton");
            dump = p.WaitFor("AwardItem(Clone)");
            Assert.Contains("Champion label \"Desert Kings\"", dump);
            Assert.Contains("League label \"-C league-\"", dump);
            Assert.Contains("Win label \"10000\"", dump);
            // BtnLeague leaves the award list.
            p.Ok("click BtnLeague");

            p.Ok("click GetAwardButton");
            dump = p.WaitFor("Dialog(Clone)");
            Assert.Contains("Your league reward was claimed.", dump);
            Assert.Contains("LabelGold label \"55,000\"", dump);
            // The claim answer is shown in a dialog with the new gold total.
            p.Ok("click ButtonConfirmOnly");

            p.Ok("click \"InfoBand(Clone)/Play#1\"");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchNewLeagueResultPage(Clone)");
            // Only the fid's prefix is checked, so the assertion holds for any replay id that
            // starts with it.
            Assert.Contains("POST /view_replay uid=10001 fid=lg", ServerLog());
            Assert.Contains("Team label \"Rivals\"", dump);
        }

        [Fact]
        public void NationalLeague_OutsideTheLeagueMyGroupIsRefused()
        {
            // A group of -1 is what the page treats as not being in the league.
            mServer.EditReply("league_get_my_info", delegate(JsonNode reply) { reply["group"] = -1; });
            PlayerSession p = mPlayer;
            string dump = OpenNationalLeague("InfoBand(Clone)");
            Assert.Contains("PosInfo label \"Not in the league\"", dump);
            Assert.Contains("Label label \"Join\"", dump);
            // With no group of its own the page refuses SelfButton with a dialog instead of
            // switching.
            p.Ok("click SelfButton");
            Assert.Contains("You are not in the league this week.", p.Dump());
            p.Ok("click ButtonConfirmOnly");
            // The fight request is still sent, with group 0.
            Assert.Contains("POST /league_get_fight uid=10001 group=0", ServerLog());
        }

        [Fact]
        public void NationalLeague_WithNoScheduleShowsTheWaitUntilTheNextLeague()
        {
            // Without a schedule the page opens LeagueDummyPage instead of the schedule view.
            mServer.EditReply("league_get_my_info", delegate(JsonNode reply) { reply["schedule"] = null; });
            // Moves the reply's time 93000 seconds ahead: 86400 seconds is one day and the other
            // 6600 seconds are 1 h 50 min, which shows as "1 days 1 h".
            mServer.SetReply("league_get_info", System.IO.File.ReadAllText(System.IO.Path.Combine(NetworkTests.RepoDir(),
                "stubs", "GameServer", "replies", "league_get_info.json")).Replace("\"{{now}}\"", "\"{{now+93000}}\""));
            string dump = OpenNationalLeague("LeagueDummyPage(Clone)");
            Assert.Contains("The next league starts in 1 days 1 h", dump);
            Assert.Contains("LadderName label \"4 groups\"", dump);
            Assert.Contains("Name label \"S league\"", dump);
            // With no schedule the page never asks for fights.
            Assert.DoesNotContain("league_get_fight", ServerLog());
        }

        // A server with betting switched on (conf 1 and 7), a check-in at 09:00 server time (so the
        // afternoon's league matches are open to bets) and 100 tickets.
        private void BettingMorning()
        {
            // Every server entry in both login lists gets the same switch array, so the flags hold
            // whichever server the session picks.
            mServer.EditReply("login", delegate(JsonNode reply)
            {
                foreach (string list in new string[] { "worldList", "gameUserList" })
                {
                    foreach (JsonNode server in reply["data"][list].AsArray())
                    {
                        // The array replaces the entry's sw value entirely.
                        server["sw"] = JsonNode.Parse("[0, 1, 0, 0, 1, 0, 0, 1]");
                    }
                }
            });
            mServer.EditReply("check_in", delegate(JsonNode reply)
            {
                // Replaces the check-in's time array, which sets the server clock the betting page
                // reads.
                reply["data"]["t"] = JsonNode.Parse("[1797238800, 0]");
                // Only bank entries whose i is 30014 change; the others stay as they were, and
                // with no such entry nothing changes.
                foreach (JsonNode item in reply["data"]["userbank"]["ii"].AsArray())
                {
                    if ((int)item["i"] == 30014)
                    {
                        item["a"] = 100;
                    }
                }
            });
        }

        [Fact]
        public void MatchBetting_FromALeagueMatchOpenToBets_ANonNumberIsRefused_ThenABetIsPlaced()
        {
            // Called before mPlayer, because both edited replies are read during sign-in.
            BettingMorning();
            PlayerSession p = mPlayer;
            OpenNationalLeague("InfoBand(Clone)/Bet/Bet");
            // The bet button is reached through its InfoBand row; the quoted name and "#1" pick
            // one of several same-named nodes.
            p.Ok("click \"InfoBand(Clone)/Bet/Bet#1\"");
            string dump = p.WaitFor("Item1/Right/Name");
            Assert.Contains("Name label \"Bay Sharks\"", dump);
            // The opponent's name carries its server tag and a line break, written as they appear
            // in the label.
            Assert.Contains("Name label \"[S2]\\nStorm Riders\"", dump);
            Assert.Contains("Benefits label \"Odds x2.1\"", dump);
            Assert.Contains("Bets label \"40 tickets bet\"", dump);
            Assert.Contains("Frame sprite metal0003", dump);

            p.Ok("click Item0/Right/BtnSupport");
            p.Ok("click AddTicketsControl(Clone)/Offset/Input");
            // Letters in the ticket field are refused when Return is pressed, with a dialog and no
            // bet.
            p.Ok("type AddTicketsControl(Clone)/Offset/Input abc");
            p.Ok("key Return");
            Assert.Contains("Please enter a number.", p.Dump());
            p.Ok("click ButtonConfirmOnly");
            p.Ok("click AddTicketsControl(Clone)/Offset/Input");
            p.Ok("type AddTicketsControl(Clone)/Offset/Input 30");
            p.Ok("key Return");
            dump = p.Dump();
            Assert.Contains("Support label \"Bet: 30 tickets\"", dump);
            // The win shown is the bet times the odds: 30 tickets at x2.1 gives 63.
            Assert.Contains("Income label \"Win: 63 tickets\"", dump);
            p.Ok("click AddTicketsControl(Clone)/Offset/BtnConfirm");
            // After the bet the page asks for the match list a second time.
            WaitForRequests("get_match_list", 2);
            // The bet request carries the match id, the supported team and the ticket count typed.
            Assert.Contains("POST /bet_create_bet uid=10001 matchId=bet0 betTeam=2 ticketNumber=30", ServerLog());
            Assert.DoesNotContain("AddTicketsControl(Clone)", p.Dump());
        }

        // The match tab's East-West tile: EastWestFightPage on dks_index's state.
        private string OpenEastWest(string shows)
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnMatch");
            // EastWest opens EastWestFightPage, which reads its state from dks_index.
            p.Ok("click EastWest");
            return p.WaitFor(shows);
        }

        [Fact]
        public void EastWest_PickASide_ABoostIsRefused_ThenAFightPlaysToItsResult()
        {
            PlayerSession p = mPlayer;
            // The first dks_index answer has no side, so the page opens on the side picker.
            OpenEastWest("Select/Fx/East");
            // Edited after the picker shows, so the next dks_index answer, read once West is
            // chosen, has side 2 and 36 points.
            mServer.EditReply("dks_index", delegate(JsonNode reply) { reply["data"]["sideId"] = 2; reply["data"]["point"] = 36; });
            p.Ok("click Select/Fx/West");
            string dump = p.WaitFor("Views/Fight/Matches");
            // Choosing West sends dks_initside with sideId 2.
            Assert.Contains("POST /dks_initside uid=10001 sideId=2", ServerLog());
            Assert.Contains("ScoreEast label \"1240\"", dump);
            Assert.Contains("Side sprite west-small", dump);
            Assert.Contains("Point label \"36\"", dump);
            // The news and latest fights scroll in on the page's clock (wall time).
            dump = p.WaitFor("Notifies/Notify1");
            Assert.Contains("Name label \"Sky Walkers won 5 in a row\"", dump);
            Assert.Contains("EastName label \"Bay Sharks\"", dump);
            Assert.Contains("WinAgain1 label \"Streak ended!\"", dump);
            Assert.Contains("Left label \"3 boosts left\"", dump);

            // A boost costs 200 diamonds; the team has 100.
            p.Ok("click BtnBuy");
            Assert.Contains("Not enough diamonds.", p.Dump());
            p.Ok("click ButtonCancel");
            // No dks_buyam request, so the refusal came from the client.
            Assert.Equal(0, mServer.Requests("dks_buyam"));

            // Joined, the page asks for a fight on its ten-second beat (wall time).
            p.Ok("click BtnJoin");
            // The search counter starts at 0s straight after joining.
            Assert.Contains("State1 label \"Searching... 0s\"", p.Dump());
            p.WaitFor("MatchReadyPage(Clone)");
            p.Ok("wait 60");
            dump = p.WaitFor("EastWestResultPage(Clone)");
            // A single dks_fight request leads to the match and its result page.
            Assert.Equal(1, mServer.Requests("dks_fight"));
            Assert.Contains("Team label \"Rivals\"", dump);
            Assert.Contains("Label label \"+1000\"", dump);
            p.Ok("click B_close");
            // Back from the result, the page returns to its fight view.
            Assert.Contains("EastWestFightPage(Clone)", p.WaitFor("Views/Fight/Matches"));
        }

        [Fact]
        public void EastWest_AfterTheBattleTheRewardIsClaimed_AndTheTiersListed()
        {
            // Set before sign-in and opening. eventStatus 3 with a side and counters opens the
            // result view, and the reward list shows each entry's amount with an x prefix.
            mServer.EditReply("dks_index", delegate(JsonNode reply)
            {
                reply["data"]["eventStatus"] = 3;
                reply["data"]["sideId"] = 1;
                reply["data"]["winCounter"] = 7;
                reply["data"]["lostCounter"] = 2;
                reply["data"]["maxB2bWins"] = 4;
                reply["data"]["EventReward"] = JsonNode.Parse("[{\"a\": 5000, \"n\": \"Coins\", \"icon\": [30003], \"q\": 1}]");
            });
            PlayerSession p = mPlayer;
            string dump = OpenEastWest("Views/Result/Rewards");
            Assert.Contains("Win label \"Your side won!\"", dump);
            Assert.Contains("Record label \"W 7 / L 2\"", dump);
            Assert.Contains("Streak label \"Best streak 4\"", dump);
            Assert.Contains("Count label \"x5000\"", dump);

            p.Ok("click BtnAccept");
            dump = p.WaitFor("ItemGroupInfoControl(Clone)");
            // Accepting sends one dks_redeem request, and the item box shows the new gold total.
            Assert.Equal(1, mServer.Requests("dks_redeem"));
            Assert.Contains("LabelGold label \"55,000\"", dump);
            p.Ok("click ItemGroupInfoControl(Clone)/BtnRight");

            // BtnDetail opens the reward tiers; its back button returns to the waiting view.
            p.Ok("click Views/Result/BtnDetail");
            dump = p.Dump();
            Assert.Contains("Title label \"0-99\"", dump);
            Assert.Contains("Title label \"100\"", dump);
            Assert.Contains("DrawTitle label \"Draw\"", dump);
            p.Ok("click Views/Rewards/BtnBack");
            Assert.True(p.Has("Views/Wait/BtnAbout"));
        }

        // world_league_join_get: whether the team may sign up and whether it has (the start time a
        // placeholder, so the text is written as it is); world_league_matches: sign-up is open.
        private void JoinState(int canApply, int isApplied)
        {
            // Every call sets canApply to 1 in world_league_matches, whatever the arguments; only
            // the join_get reply carries them.
            mServer.EditReply("world_league_matches", delegate(JsonNode reply)
            {
                reply["data"]["canApply"] = 1;
            });
            // The reply is rebuilt on every call, so the next request to world_league_join_get
            // sees the latest arguments.
            mServer.SetReply("world_league_join_get", "{\"code\": 0, \"data\": {\"nextEventStartDate\": \"{{now+172800}}\", "
                + "\"totalApplyCount\": 37, \"isApplied\": " + isApplied + ", \"canApply\": " + canApply + "}}");
        }

        [Fact]
        public void WorldLeague_ANonCandidateCannotSignUp_ACandidateSignsUp()
        {
            // Neither a candidate nor signed up: the join control shows the count but no join
            // button.
            JoinState(0, 0);
            PlayerSession p = mPlayer;
            p.Ok("click BtnMatch");
            p.Ok("click WorldLeague");
            string dump = p.WaitFor("WorldLeagueJoinControl(Clone)/Condidate");
            Assert.Contains("Title label \"World League\"", dump);
            Assert.Contains("JoinPrefix label \"Teams signed up:\"", dump);
            Assert.Contains("JoinCount label \"37\"", dump);
            Assert.False(p.Has("WorldLeagueJoinControl(Clone)/BtnJoin"));
            p.Ok("click WorldLeagueJoinControl(Clone)/BtnExit");
            Assert.False(p.Has("WorldLeagueJoinControl(Clone)"));

            // A candidate not yet signed up gets the join button labelled "Sign up".
            JoinState(1, 0);
            p.Ok("click WorldLeague");
            p.WaitFor("WorldLeagueJoinControl(Clone)/BtnJoin");
            Assert.Equal("Sign up", p.Text("WorldLeagueJoinControl(Clone)/BtnJoin/Label"));
            // Set before the tap, so the join state read after the claim already says signed up.
            JoinState(1, 1);
            p.Ok("click WorldLeagueJoinControl(Clone)/BtnJoin");
            p.WaitFor("WorldLeagueJoinControl(Clone)/IsJoined");
            Assert.Equal("You are signed up.", p.Text("WorldLeagueJoinControl(Clone)/IsJoined"));
            Assert.Equal(1, mServer.Requests("world_league_join_claim"));
            // Three join_get requests: one for each opening and one after the claim.
            Assert.Equal(3, mServer.Requests("world_league_join_get"));
            Assert.False(p.Has("WorldLeagueJoinControl(Clone)/BtnJoin"));
        }

        /// <summary>
        /// Replaces hasMe in world_league_matches, which decides whether the bracket offers BtnMy.
        /// </summary>
        private void HasMe(int hasMe)
        {
            mServer.EditReply("world_league_matches", delegate(JsonNode reply)
            {
                reply["data"]["hasMe"] = hasMe;
            });
        }

        [Fact]
        public void WorldLeague_TheBracket_ASlotsSeries_TheOwnSeriesAndAGamesReplayBackToIt()
        {
            // Without the player's team in the bracket the detail control opens without BtnMy.
            HasMe(0);
            PlayerSession p = mPlayer;
            p.Ok("click BtnMatch");
            p.Ok("click WorldLeague");
            p.Expect("WorldLeagueDetailControl(Clone)/Final");
            Assert.False(p.Has("WorldLeagueDetailControl(Clone)/BtnMy"));
            p.Ok("click WorldLeagueDetailControl(Clone)/BtnExit");

            HasMe(1);
            p.Ok("click WorldLeague");
            p.Expect("WorldLeagueDetailControl(Clone)/BtnMy");
            // With the team in the bracket, the detail control opens directly and no join control
            // is shown.
            Assert.False(p.Has("WorldLeagueJoinControl(Clone)"));
            Assert.Equal("[S3]Desert Kings", p.Text("Semi1/Away"));
            Assert.Equal("1", p.Text("Semi1/AwayWin"));

            // A slot without a fixture has no series; a slot's series shows its games under the bracket.
            p.Ok("click Final");
            p.Ok("click Quarter2");
            string dump = p.WaitFor("Detail/Grid/Row(Clone)");
            Assert.Equal(1, mServer.Requests("world_league_details"));
            // A slot's series is requested by serialId and matchId.
            Assert.Contains("POST /world_league_details uid=10001 serialId=1 matchId=2", ServerLog());
            Assert.Equal("Iron Giants", p.Text("Detail/AwayName"));
            Assert.Equal("Games played: 3", p.Text("Detail/PassTimes"));
            Assert.Contains("HomeScore label \"101\"", dump);

            p.Ok("click BtnMy");
            dump = p.WaitFor("MyWorldLeagueControl(Clone)/Grid/Row(Clone)");
            Assert.Equal("Tester Team", p.Text("MyWorldLeagueControl(Clone)/HomeName"));
            Assert.Equal("Desert Kings", p.Text("MyWorldLeagueControl(Clone)/AwayName"));
            // Wins and losses keep their colour tags in the label text.
            Assert.Contains("WinLose label \"[0097FF]Win\"", dump);
            Assert.Contains("WinLose label \"[FF0000]Loss\"", dump);

            // The quoted path picks the PlayBtn of a row in the player's own series.
            p.Ok("click \"MyWorldLeagueControl(Clone)/Grid/Row/PlayBtn\"");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchSimpleResultPage(Clone)");
            Assert.Contains("Team label \"Desert Kings\"", dump);
            Assert.Contains("POST /world_league_replay uid=10001 fid=wl2101", ServerLog());
            p.Ok("click B_close");
            // The replay returns to the player's series over the main page.
            p.Expect("MyWorldLeagueControl(Clone)/Grid/Row(Clone)");
            Assert.True(p.Has("MainPage(Clone)"));
            // my_world_league asked twice: once on opening the series, once after the replay.
            Assert.Equal(2, mServer.Requests("my_world_league"));
        }

        [Fact]
        public void EastWest_BoostsAreBoughtUpToTheDailyLimit()
        {
            // Sets the amount of bank item 30004 to 1000 before sign-in; with one boost bought the
            // page expects the LabelDiamond 800 checked below.
            mServer.EditReply("check_in", delegate(JsonNode reply)
            {
                foreach (JsonNode item in reply["data"]["userbank"]["ii"].AsArray())
                {
                    if ((int)item["i"] == 30004)
                    {
                        item["a"] = 1000;
                    }
                }
            });
            // With amCounter 2 the page shows 1 boost left, and with 3 it shows 0.
            mServer.EditReply("dks_index", delegate(JsonNode reply) { reply["data"]["sideId"] = 1; reply["data"]["amCounter"] = 2; });
            PlayerSession p = mPlayer;
            string dump = OpenEastWest("Views/Fight/Matches");
            Assert.Contains("Left label \"1 boosts left\"", dump);

            // Edited before the tap, so the dks_index answer after the purchase reports three
            // bought.
            mServer.EditReply("dks_index", delegate(JsonNode reply) { reply["data"]["amCounter"] = 3; });
            p.Ok("click BtnBuy");
            dump = p.WaitFor("0 boosts left");
            Assert.Equal(1, mServer.Requests("dks_buyam"));
            Assert.Contains("LabelDiamond label \"800\"", dump);
            Assert.Contains("Bought label \"3\"", dump);

            p.Ok("click BtnBuy");
            // At the limit the refusal is local: the dks_buyam count stays at one.
            Assert.Contains("No more boosts today.", p.Dump());
            p.Ok("click ButtonConfirmOnly");
            Assert.Equal(1, mServer.Requests("dks_buyam"));
        }
    }
}
