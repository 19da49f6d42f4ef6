/*
 * UnionJobTests drives the guild pages of a player who leads a club, using typed commands in a
 * PlayerSession against a TestServer that already holds a team. OpenUnion installs MyUnion as the
 * get_my_union reply, so the club is led by the player's team, and then opens the guild home. Each
 * step is a command sent through Ok. Checks read the UI through Text, Has and Dump, the server
 * through Requests and Log, and client state through Static, Get and Enum. A reply swapped with
 * SetReply or EditReply only answers later requests, so every swap sits before the click or reopen
 * that should read it.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    // The guild pages that open from the guild home (UnionMainPage) of a player who leads a club,
    // through the player's typed commands against the server stand-in.
    public class UnionJobTests
    {
        // The player's club, led by the player's own team (1001).
        internal const string MyUnion = "{\"data\": {\"_id\": \"u2001\", \"l\": 1001, \"ln\": \"Tester Team\", \"u\": {\"n\": \"Night Owls\", \"i\": 1111,"
            + " \"lv\": 1, \"exp\": 150, \"mc\": 2, \"v\": 300, \"txt\": \"Welcome to the club!\"}}, \"ii\": [], \"quit\": false}";

        /// <summary>
        /// Checks only the dialog's text and leaves it open, so each caller decides which button to
        /// press next: ButtonConfirm, ButtonCancel, ButtonConfirmOnly, or none when the test ends
        /// there.
        /// </summary>
        private static void Dialog(PlayerSession p, string text)
        {
            Assert.Equal(text, p.Text("Dialog(Clone)/Content"));
        }

        /// <summary>
        /// Sets the club reply first because opening More/Union asks the server for get_my_union.
        /// It then waits for the name label, which every test uses as the sign that the guild home
        /// is showing.
        /// </summary>
        private static void OpenUnion(TestServer server, PlayerSession p)
        {
            // The reply stays in place for the rest of the test, so a test that edits it
            // afterwards (a new leader, more club points) must leave and reopen the guild home
            // before the page reads the change.
            server.SetReply("get_my_union", MyUnion);
            p.Home();
            p.Ok("click BtnMore");
            p.Ok("click More/Union");
            p.WaitFor("UnionMainPage(Clone)/Root/Name");
        }

        [Fact]
        public void LeaderChangesTheClubEmblemUntilTheDiamondsRunShort()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                // Opens the emblem picker from the home page; the page shows the change's cost
                // before anything is sent.
                p.Ok("click Emblem/ChangeCollider");
                Assert.Equal("50", p.Text("ChangeUnionLogoPage(Clone)/Offset/Cost/Label"));
                p.Ok("click ChangeUnionLogoPage(Clone)/Offset/BtnConfirm");
                Dialog(p, "Change the club emblem?");
                p.Ok("click Dialog(Clone)/ButtonConfirm");
                Assert.Equal(1, server.Requests("change_union_logo"));
                // 1111 is the club's "i" value in MyUnion, so the request carries the club's
                // current icon.
                Assert.Contains("icon=1111 ", server.Log());
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                // After the 50-diamond change, the Bank's jb field reads 30. The next step relies
                // on 30 being too few for a second change at the same cost.
                Assert.Equal(30, PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb"));

                // 30 diamonds left: the next change asks for a recharge and sends nothing.
                p.Ok("click Emblem/ChangeCollider");
                p.Ok("click ChangeUnionLogoPage(Clone)/Offset/BtnConfirm");
                Dialog(p, "Not enough diamonds to change the emblem.");
                Assert.True(p.Has("Dialog(Clone)/ButtonCharge"));
                // The count stays at 1 because the client refuses the second change itself,
                // without a request.
                Assert.Equal(1, server.Requests("change_union_logo"));
            }
        }

        [Fact]
        public void LeaderViewsMembersInvitesCancelsAnExpulsionAndAcceptsApplicants()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                p.Ok("click Root/BtnMember");
                p.WaitFor("UnionMemberItem(Clone)/Member/Name");
                // The leader first, then by club points; the expelled member's row takes the expulsion back.
                Assert.Equal("4/15", p.Text("UnionMemberPage(Clone)/Offset/Members/Num"));
                Assert.Equal("Tester Team", p.Text("UnionMemberItem(Clone)/Member/Name#1"));
                Assert.Equal("Leader", p.Text("UnionMemberItem(Clone)/Member/Identity#1"));
                Assert.Equal("Mesa Comets", p.Text("UnionMemberItem(Clone)/Member/Name#2"));
                Assert.Equal("3 days ago", p.Text("UnionMemberItem(Clone)/Member/LastLog#3"));
                Assert.Equal("Cancel expulsion", p.Text("UnionMemberItem(Clone)/Member/BtnView/Label#3"));

                // Lake Lions: neither a friend nor asked, so the leader may add them.
                p.Ok("click \"UnionMemberItem(Clone)/Member/BtnView#2\"");
                Assert.Equal("Lake Lions", p.Text("MemberDetailBox/Name"));
                Assert.True(p.Has("MemberDetailBox/BtnTransfer"));
                p.Ok("click MemberDetailBox/BtnInvite");
                // 2006 is the id the request carries for row 2's member, Lake Lions. After the
                // invite, the detail box hides its invite button.
                Assert.Contains("POST /apply_friend uid=10001 twuid=2006 ", server.Log());
                Assert.False(p.Has("MemberDetailBox/BtnInvite"));
                p.Ok("click MemberDetailBox/BtnDismiss");
                Dialog(p, "Expel this member?");
                p.Ok("click Dialog(Clone)/ButtonConfirm");
                // The expel request names the same member, 2006, and confirming it closes the
                // detail box.
                Assert.Contains("POST /union_fire_member uid=10001 union_member_id=2006 ", server.Log());
                Assert.False(p.Has("MemberDetailBox"));
                // Row 3's button reads "Cancel expulsion", so this click sends cancel_fire for
                // member 2003 at once, with no dialog.
                p.Ok("click \"UnionMemberItem(Clone)/Member/BtnView#3\"");
                Assert.Contains("POST /cancel_fire uid=10001 union_member_id=2003 ", server.Log());

                // Applications: the higher team value first; the second accept finds the club full.
                p.Ok("click BtnApproval");
                p.WaitFor("UnionMemberItem(Clone)/Applicant/Name");
                Assert.Equal("Bay Bulls", p.Text("UnionMemberItem(Clone)/Applicant/Name#1"));
                p.Ok("click \"UnionMemberItem(Clone)/Applicant/BtnAccept#1\"");
                // The first accept goes to Bay Bulls, the top applicant, whose id is 3001. The
                // test checks the status value the request carries as given.
                Assert.Contains("union_member_id=3001 status=3 ", server.Log());
                // The stub's answer to this one request type changes before the second accept;
                // with the data-2 reply, the client shows the full-club dialog instead of adding
                // the member.
                server.SetReply("checkout_union_apply", "{\"data\": 2}");
                p.Ok("click \"UnionMemberItem(Clone)/Applicant/BtnAccept#2\"");
                Dialog(p, "The club is full.");
                // Both accepts reached the server, so the count is 2; the full-club refusal comes
                // from the reply, not from a client-side check.
                Assert.Equal(2, server.Requests("checkout_union_apply"));
                p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
                p.Ok("click Applicants/BtnRejectAll");
                // Rejecting all applicants sends a single union_all_reject request, not one
                // request per applicant.
                Assert.Equal(1, server.Requests("union_all_reject"));

                // Handing the club to Mesa Comets takes the leader's buttons away at once.
                p.Ok("click BtnMembers");
                p.WaitFor("UnionMemberItem(Clone)/Member/Name");
                // The resign request below names member 2002, Mesa Comets, so the row picked here
                // opens that member's detail box.
                p.Ok("click \"UnionMemberItem(Clone)/Member/BtnView#1\"");
                p.Ok("click MemberDetailBox/BtnTransfer");
                Dialog(p, "Hand the club over to this member?");
                p.Ok("click Dialog(Clone)/ButtonConfirm");
                Assert.Contains("POST /union_resign uid=10001 union_member_id=2002 union_member_name=Mesa Comets ", server.Log());
                // The transfer button disappears right after the confirm, before the member list
                // is read again.
                Assert.False(p.Has("MemberDetailBox/BtnTransfer"));
                // A friendly match with a member.
                p.Ok("click MemberDetailBox/BtnChallenge");
                Assert.Contains("POST /fighting_friend uid=10001 twuid=2002 ", server.Log());
                // A friendly challenge sets GameInfo.mReplayType; the test reads the expected
                // value of the REPLAY_TYPE enum through Enum and compares it.
                Assert.Equal(p.Enum("GameCore.REPLAY_TYPE", "UNION"), p.Static("GameCore.GameInfo", "mReplayType"));
            }
        }

        [Fact]
        public void MemberLeavesTheClubAndTakesItBack()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                // Moving the leader to member 2002 turns the player into an ordinary member. The
                // page only sees this after leaving and reopening, which the next four lines do.
                server.EditReply("get_my_union", r => r["data"]["l"] = 2002);
                p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
                p.Ok("click BtnMore");
                p.Ok("click More/Union");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                // Without the leader's role, the emblem change collider is absent from the home
                // page.
                Assert.False(p.Has("Emblem/ChangeCollider"));
                p.Ok("click Root/BtnMember");
                p.WaitFor("UnionMemberItem(Clone)/Member/Name");
                // The player's own row is second here, and its button offers leaving, so the click
                // raises the leave dialog.
                p.Ok("click \"UnionMemberItem(Clone)/Member/BtnView#2\"");
                Dialog(p, "Leave the club?");
                p.Ok("click Dialog(Clone)/ButtonCancel");
                // Cancelling the leave dialog sends nothing.
                Assert.Equal(0, server.Requests("union_quit"));

                // (The reply is edited as text: its time placeholders hold a '+'.)
                string members = File.ReadAllText(Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies", "get_union_memeber_list.json"));
                // Adds an entry for the player's team, 1001, to the front of the reply's quit
                // array, so the list read after the quit marks the player as having left.
                server.SetReply("get_union_memeber_list", members.Replace("\"quit\": [", "\"quit\": [{\"_id\": 1001, \"isFired\": false}, "));
                p.Ok("click \"UnionMemberItem(Clone)/Member/BtnView#2\"");
                p.Ok("click Dialog(Clone)/ButtonConfirm");
                Assert.Equal(1, server.Requests("union_quit"));
                // Waits for the label text itself, because the list is reloaded after the quit and
                // the row is only relabelled once that reply arrives.
                p.WaitFor("Take back");
                Assert.Equal("Take back", p.Text("UnionMemberItem(Clone)/Member/BtnView/Label#2"));
                p.Ok("click \"UnionMemberItem(Clone)/Member/BtnView#2\"");
                // Taking the quit back sends cancel_quit for the player's own team id, 1001.
                Assert.Contains("POST /cancel_quit uid=10001 union_member_id=1001 ", server.Log());
            }
        }

        [Fact]
        public void LeaderEditsTheClubNotice()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                Assert.Equal("Welcome to the club!", p.Text("Notice/Text"));
                // The same button toggles the notice: the first click opens the input and the
                // second, after typing, sends the text.
                p.Ok("click Notice/BtnEdit");
                p.Ok("type Notice/Input \"Practice at eight\"");
                p.Ok("click Notice/BtnEdit");
                // One second of game time lets the union_do_text request and its reply go through
                // before the log and label are read.
                p.Ok("wait 1");
                Assert.Contains("POST /union_do_text uid=10001 txt=Practice at eight ", server.Log());
                Assert.Equal("Practice at eight", p.Text("Notice/Text"));
                // A save that succeeds shows the new notice without raising any dialog; Dump is
                // attached to explain a failure.
                Assert.False(p.Has("Dialog(Clone)"), p.Dump());
            }
        }

        [Fact]
        public void DonationsTrainingRankingAndDailyTasks()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                p.Ok("click Cards/BtnBuild");
                p.WaitFor("UnionBuildPage(Clone)/Root");
                // The bar shows the club's build progress as current over target.
                Assert.Equal("50/200", p.Text("UnionBuildPage(Clone)/Root/Bar/Label"));
                // Two diamond donations made today: the third and last one is offered.
                Assert.Equal("x 100", p.Text("Items/Item1/Num"));
                Assert.Equal("1", p.Text("Items/Item1/Left"));
                // Item0's donation goes out as c=1. It lifts the bar from 50 to 60, sets the
                // player's points to 10 and changes the item's next cost to 2000.
                p.Ok("click Items/Item0/BtnDonate");
                Assert.Contains("POST /union_do_donate uid=10001 c=1 ", server.Log());
                Assert.Equal("60/200", p.Text("UnionBuildPage(Clone)/Root/Bar/Label"));
                Assert.Equal("10", p.Text("UnionBuildPage(Clone)/Root/Points/Label"));
                Assert.Equal("x 2000", p.Text("Items/Item0/Num"));
                Assert.Equal(49000, PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "yb"));
                // No tickets: that donation is refused without a request.
                p.Ok("click Items/Item2/BtnDonate");
                Dialog(p, "Not enough tickets.");
                // The count stays at 1 because the ticket check happens on the client.
                Assert.Equal(1, server.Requests("union_do_donate"));
                p.Ok("click Dialog(Clone)/ButtonConfirmOnly");

                p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                // Training: its page holds the upgrade box its skill rows fill.
                p.Ok("click Cards/BtnTrain");
                // The training page only gets its title checked, then the test goes back to the
                // home page.
                Assert.Equal("Club training", p.Text("UnionTrainPage(Clone)/Offset/Title"));
                p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                p.Ok("click Root/BtnRanking");
                // Waits for the leaderboard rows, which fill after the ranking reply.
                p.WaitFor("UnionLeaderboardItem(Clone)/Name");
                Assert.Equal("Harbor Ballers", p.Text("UnionLeaderboardItem(Clone)/Name#1"));
                Assert.Equal("3", p.Text("UnionLeaderboardItem(Clone)/Rank#3"));

                // Daily tasks: one of four done; a task's detail jumps to where it is played.
                p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                p.Ok("click Root/BtnDonation");
                p.WaitFor("DetailActiveItem/Name");
                // The header counts done tasks against all four daily tasks.
                Assert.Equal("1/4", p.Text("UnionDailyTaskPage(Clone)/Offset/Boss/Done"));
                Assert.Equal("Play 3 legend matches (0/3)", p.Text("DetailActiveItem/InfoDetail"));
                // Task 1 is the donation task, already done by the donation above (1/1), so its
                // detail has no jump button.
                p.Ok("click \"ActiveItem(Clone)#1\"");
                Assert.Equal("Donate to the club 1 time (1/1)", p.Text("DetailActiveItem/InfoDetail"));
                Assert.False(p.Has("DetailActiveItem/Button"));
                p.Ok("click \"ActiveItem(Clone)#2\"");
                Assert.Equal("Reward: Club Points x15, Club Exp x10", p.Text("DetailActiveItem/Num"));
                // Task 2's jump button leaves the guild pages for the friend page, where that task
                // is played.
                p.Ok("click DetailActiveItem/Button");
                p.WaitFor("FriendPage(Clone)");
                Assert.True(p.Has("FriendPage(Clone)"));
            }
        }

        // The campaign as the server tells it once the club has picked stage 2 and the player fought it once today.
        private const string PveFighting = "{\"data\": {\"unionInfo\": {\"pveGk\": 2, \"selPveGk\": 2, \"pvePreGkId\": 1},"
            + " \"pveResult\": {\"_id\": \"r1\", \"eId\": 1, \"unId\": \"u2001\", \"gkId\": 2, \"p\": 1500}, \"pveUser\": {\"d\": 0, \"c\": 1, \"p\": 300}}}";

        [Fact]
        public void LeaderPicksACampaignStageThenMembersFightIt()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                p.Ok("click Cards/BtnPve");
                p.WaitFor("UnionPveMapPage(Clone)/Offset/State/Label");
                // Stages up to the club's progress (2) open; the leader is asked to pick one.
                Assert.Equal("Pick the club's next stage.", p.Text("UnionPveMapPage(Clone)/Offset/State/Label"));
                // Stage 2, the club's progress, is marked with the arrow, while stage 3 is beyond
                // it and not highlighted.
                Assert.True(p.Has("Stage2/Arrow"));
                Assert.False(p.Has("Stage3/Highlight"));
                p.Ok("click Stage2/Logo");
                Assert.Equal("Stage: Iron Giants", p.Text("UnionPveStagePage(Clone)/Offset/Title"));
                // The stage page lists the rewards for stage 2, Iron Giants.
                Assert.Equal("x2000", p.Text("StageRewards/Grid/Item(Clone)/Count"));
                p.Ok("click UnionPveStagePage(Clone)/Offset/BtnFight");
                Dialog(p, "Make Iron Giants the club's stage?");
                // The stage reply is swapped before the confirm, so the map reload that follows
                // union_pve_set_stage reads the state in which stage 2 is picked and fought once.
                server.SetReply("union_pve_get_stage", PveFighting);
                p.Ok("click Dialog(Clone)/ButtonConfirm");
                Assert.Contains("POST /union_pve_set_stage uid=10001 gkId=2 ", server.Log());
                p.WaitFor("UnionPveMapPage(Clone)/Offset/State");

                // Stage 2 is the club's: its page counts the points and today's challenges.
                p.Ok("click Stage2/Logo");
                // 1/3 comes from "c": 1 in PveFighting's pveUser, and the 1500 club points from
                // pveResult's "p".
                p.WaitFor("Challenges: 1/3");
                Assert.Equal("Club points: 1500", p.Text("UnionPveStagePage(Clone)/Offset/UnionPoint"));
                p.Ok("click UnionPveStagePage(Clone)/Offset/BtnRank");
                Assert.Equal("Tester Team", p.Text("UnionPveRankViewControl(Clone)/Offset/Panel/Grid/Item/Name"));
                // The rank view lists the player's team with its role in the club.
                Assert.Equal("Leader", p.Text("UnionPveRankViewControl(Clone)/Offset/Panel/Grid/Item/Degree"));
                p.Ok("click UnionPveRankViewControl(Clone)/Offset/BtnExit");
                p.Ok("click UnionPveStagePage(Clone)/Offset/BtnFight");
                // With challenges left, the fight button sends union_pve_fight and sets the replay
                // type to UNION_TOUR.
                Assert.Equal(1, server.Requests("union_pve_fight"));
                Assert.Equal(p.Enum("GameCore.REPLAY_TYPE", "UNION_TOUR"), p.Static("GameCore.GameInfo", "mReplayType"));
            }
        }

        [Fact]
        public void NoCampaignFightOnceTodaysChallengesAreUsed()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // Raising "c" from 1 to 3 uses up all three challenges. The reply is set before
                // the map opens because the map asks for it on opening.
                server.SetReply("union_pve_get_stage", PveFighting.Replace("\"c\": 1", "\"c\": 3"));
                OpenUnion(server, p);
                p.Ok("click Cards/BtnPve");
                p.WaitFor("UnionPveMapPage(Clone)/Offset/State");
                p.Ok("click Stage2/Logo");
                p.WaitFor("Challenges: 3/3");
                p.Ok("click UnionPveStagePage(Clone)/Offset/BtnFight");
                Dialog(p, "No challenges left today.");
                // The client refuses the fight itself, so no union_pve_fight request is sent.
                Assert.Equal(0, server.Requests("union_pve_fight"));
            }
        }

        [Fact]
        public void BettingBoardTakesABidClampedToTheClubPoints()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // The club's reply carries the player's 500 club points.
                OpenUnion(server, p);
                // OpenUnion installs plain MyUnion, so the version with an ii entry of 500 is set
                // only after it, and the guild home is left and reopened so the page reads it.
                server.SetReply("get_my_union", MyUnion.Replace("\"ii\": []", "\"ii\": [{\"i\": 30026, \"t\": 0, \"a\": 500}]"));
                p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
                p.Ok("click BtnMore");
                p.Ok("click More/Union");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                p.Ok("click Cards/BtnPve");
                p.WaitFor("UnionPveMapPage(Clone)/Offset/BtnAH");
                p.Ok("click UnionPveMapPage(Clone)/Offset/BtnAH");
                p.WaitFor("UnionAHPage(Clone)/Offset/Points/Label");
                // The points label shows the 500 from the ii entry's "a".
                Assert.Equal("500", p.Text("UnionAHPage(Clone)/Offset/Points/Label"));
                Assert.Equal("Bid 110", p.Text("UnionAHPage(Clone)/Offset/Panel/Grid/Item/BtnBet/Label"));
                // Mesa Comets' 600 needs more points than the player has: that bid can't be opened.
                Assert.Equal("Mesa Comets", p.Text("Grid/Item(Clone)/NewOwner"));
                // The regex reads the raw dump because the Bid 610 label lies under a button other
                // than the first grid item's. The label shows while the bid can't be opened.
                Assert.Matches("BtnBet\\n *Label label \"Bid 610\"", p.Dump());

                p.Ok("click UnionAHPage(Clone)/Offset/Panel/Grid/Item/BtnBet");
                // The input starts at 120, ten above the listed bid of 110.
                Assert.Equal("120", p.Text("NumberInputView(Clone)/Offset/Input/Label"));
                // A bid over the player's points is cut to them.
                p.Ok("type NumberInputView(Clone)/Offset/Input 9999");
                p.Ok("click NumberInputView(Clone)/Offset/BtnLeft");
                // The typed 9999 goes out as p=500, the player's whole club points, with the test
                // checking the rest of the request as given.
                Assert.Contains("POST /union_pve_set_bet uid=10001 _id=b1 cp=100 p=500 ", server.Log());
                // Waits for the points label to reload; the page asks for the bid list again after
                // the bid, which gives two union_pve_get_bet requests in all.
                p.WaitFor("\"380\"");
                Assert.Equal("380", p.Text("UnionAHPage(Clone)/Offset/Points/Label"));
                Assert.Equal(2, server.Requests("union_pve_get_bet"));
            }
        }

        [Fact]
        public void StrongholdsRankingRewardsCooldownResetAndChallenge()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                p.Ok("click Cards/BtnPvp");
                // The page asks for the strongholds once a minute, the first time a minute after it opens.
                p.Ok("wait 61");
                // After 61 seconds the first scheduled request has gone out, and the count is
                // exactly 1.
                Assert.Equal(1, server.Requests("union_pvp_index"));
                Assert.Equal("Night Owls", p.Text("Points/Point0/Union"));
                // Point0 belongs to the player's club, Night Owls, so it carries the Mine marker.
                Assert.True(p.Has("Points/Point0/Mine"));
                Assert.Equal("Robot Club 3", p.Text("Points/Point1/Union"));

                p.Ok("click UnionPVPPage(Clone)/Offset/BtnRank");
                Assert.Equal("Harbor Ballers", p.Text("UnionPVPRankControl(Clone)/Offset/Panel/Grid/Line(Clone)/Name#1"));
                Assert.Equal("Your club's rank: 2", p.Text("UnionPVPRankControl(Clone)/Offset/Self/Label"));
                p.Ok("click UnionPVPRankControl(Clone)/Offset/BtnExit");
                p.Ok("click UnionPVPPage(Clone)/Offset/BtnAward");
                Assert.Equal("4", p.Text("UnionPvpAwardControl(Clone)/Offset/Panel/Grid/Line(Clone)/Rank#4"));
                p.Ok("click UnionPvpAwardControl(Clone)/Offset/BtnExit");
                p.Ok("click UnionPVPPage(Clone)/Offset/BtnShowAward");
                Assert.Equal("1000", p.Text("UnionPvpAwardViewer(Clone)/Offset/Panel/Grid/Line(Clone)/Items/Item(Clone)/Count"));
                // Redeeming sends one union_pvp_redeem request and shows the reward window that
                // the next step closes; the Bank's yb field then reads 51000.
                p.Ok("click UnionPvpAwardViewer(Clone)/Offset/BtnRedeem");
                Assert.Equal(1, server.Requests("union_pvp_redeem"));
                Assert.Equal(51000, PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "yb"));
                p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

                // A stronghold's five arenas: three teams and two robots; the player's challenge is cooling down.
                p.Ok("click Points/Point0");
                p.Ok("wait 11");
                Assert.Equal("Harbor Gate", p.Text("UnionPvpSubPage(Clone)/Offset/Title"));
                Assert.Equal("Bay Bulls", p.Text("Units/Unit2/Team"));
                Assert.Equal("Robot Club 4", p.Text("Units/Unit3/Union"));
                // The reset button's cost label reads 30.
                Assert.Equal("30", p.Text("Root/BtnReset/Cost"));
                p.Ok("click Units/Unit2");
                Assert.Equal("Team: Bay Bulls", p.Text("PvpChallengeControl(Clone)/Offset/Team"));
                p.Ok("click PvpChallengeControl(Clone)/Offset/BtnChallenge");
                // The stub's index reply sets cdTime to {{now+300}}, so the challenge is still
                // cooling down and the client refuses it without a request.
                Dialog(p, "Your challenge is cooling down.");
                Assert.Equal(0, server.Requests("union_pvp_fighting"));
                p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
                p.Ok("click PvpChallengeControl(Clone)/Offset/BtnClose");

                // 30 diamonds end the cooldown; then the challenge is fought.
                string index = File.ReadAllText(Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies", "union_pvp_index.json"));
                // The index reply is rewritten as text with cdTime 0 before the reset. The reload
                // after union_pvp_reset_cd then finds no cooldown.
                server.SetReply("union_pvp_index", index.Replace("\"cdTime\": \"{{now+300}}\"", "\"cdTime\": 0"));
                p.Ok("click Root/BtnReset");
                Assert.Equal(1, server.Requests("union_pvp_reset_cd"));
                // jb reads 70 after the 30-diamond reset.
                Assert.Equal(70, PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb"));
                p.Ok("click Units/Unit2");
                p.Ok("click PvpChallengeControl(Clone)/Offset/BtnChallenge");
                // id=2 is the arena clicked, Unit2, and wuid=3001 is the id the request carries
                // for its team, Bay Bulls.
                Assert.Contains("POST /union_pvp_fighting uid=10001 id=2 wuid=3001 ", server.Log());
                Assert.Equal(p.Enum("GameCore.REPLAY_TYPE", "UNION_PVP"), p.Static("GameCore.GameInfo", "mReplayType"));
            }
        }
    }
}
