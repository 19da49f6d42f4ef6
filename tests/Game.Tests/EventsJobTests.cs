/*
 * Drives the inbox, invitations, benefit codes, help, missions, news, chat, notices, profile logo
 * and home gifts through a PlayerSession, checking both the screen and the test server's request
 * log. EventsJobTests share one signed-in game through IClassFixture<SignedInGame>. xUnit makes a
 * new instance per test, and its constructor returns the shared session to the main page, while
 * reply changes and claims carry over between tests. ProfileJobTests and HomeGiftJobTests start
 * their own server and session in using blocks, so their changes end with the test. Requests
 * counts what has arrived; Sent first waits and runs the game, for taps that should send
 * something.
 */
using System;
using Xunit;

namespace Game.Tests
{
    // The inbox, invitation, news, profile, mission and gift jobs, each opened from the main page of
    // one signed-in game against the server stand-in.
    public class EventsJobTests : IClassFixture<SignedInGame>
    {
        /// <summary>
        /// The fixture outlives each test instance, and its Server and Player are the same for
        /// every test in the class.
        /// </summary>
        private readonly SignedInGame mGame;
        private readonly PlayerSession p;

        /// <summary>
        /// xUnit calls this before every test, so each one starts on the main page whatever screen
        /// the previous test left.
        /// </summary>
        public EventsJobTests(SignedInGame game)
        {
            mGame = game;
            p = game.Player;
            p.Home();
        }

        /// <summary>
        /// Counts the requests so far without waiting or running the game, which suits checks that
        /// nothing was sent.
        /// </summary>
        private int Requests(string url)
        {
            return mGame.Server.Requests(url);
        }

        /// <summary>
        /// Sent for this class's shared session and server.
        /// </summary>
        private int Sent(string url, int count)
        {
            return Sent(p, mGame.Server, url, count);
        }

        // How many POSTs the command URL got, once it has got the expected count (at most five
        // seconds of wall time; a busy machine may deliver a queued request a little later), after the
        // game has run on to take the reply.
        internal static int Sent(PlayerSession player, TestServer server, string url, int count)
        {
            // A wall-clock timer, so the five-second limit holds however much game time each pass
            // runs.
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            // Stops as soon as the count is reached, or after five seconds. It does not fail on
            // timeout, so the caller's assertion sees the short count.
            while (server.Requests(url) < count && watch.Elapsed.TotalSeconds < 5)
            {
                System.Threading.Thread.Sleep(10);
                // Each pass runs 0.05 seconds of game time, so the game can send queued requests
                // and take replies while the test waits.
                player.Run(0.05f);
            }
            // Runs the game 0.2 seconds more to take the last reply before counting.
            player.Ok("wait 0.2");
            // Counted again here, so a request beyond the expected count shows as a larger number
            // and fails an exact assertion.
            return server.Requests(url);
        }

        private void Dialog(string text)
        {
            // Checks the dialog text, then closes the dialog with its single confirm button.
            Assert.Equal(text, p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
        }

        [Fact]
        public void InboxClaimsACheerAGiftAndTheCombinedCheers()
        {
            // The top bar menu opens the inbox, and its first row's Info marks the list as loaded.
            p.Menu("BtnNotice");
            p.WaitFor("UIGrid/EventItem(Clone)/Info");
            // Btn0 opens the tab whose view is Node0.
            p.Ok("click EventPage(Clone)/Btn0");
            Assert.Equal("Mesa Comets cheered you on.", p.Text("Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Info#1"));
            // The combined cheers row sums the friends' cheers, which is 2 here.
            Assert.Equal("Your friends cheered you 2 times.", p.Text("Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Integration/text"));

            // The cheer: claimed, and no cheer back, as Mesa Comets was already cheered today.
            p.Ok("click \"Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Button#1\"");
            // Exactly one claim request is sent, and the screen then shows 20 friend points.
            Assert.Equal(1, Sent("claim_frend_encourage", 1));
            Assert.Contains("Friend Points+20", p.Dump());
            // The row's button still reads Claim afterwards.
            Assert.Equal("Claim", p.Text("Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Button/Label#1"));

            // The gift: its contents, then the claim.
            p.Ok("click \"Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/SubButton#1\"");
            Assert.Equal("Sorry for the wait!", p.Text("ItemGroupInfoControl(Clone)/Table/Description"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
            // Opening the gift's contents claims nothing.
            Assert.Equal(0, Requests("event_claim_reward"));
            p.Ok("click \"Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Button#1\"");
            // The claim sends one event_claim_reward, and its reward window shows 5000 of the
            // first item.
            Assert.Equal(1, Sent("event_claim_reward", 1));
            Assert.Equal("5000", p.Text("ItemGroupInfoControl(Clone)/Table/Items/Panel/Grid/element:0/Count"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
            // With the cheer and the gift claimed, no row keeps a Button.
            Assert.False(p.Has("Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Button"));

            // The combined cheers: claim them all, then cheer them all back.
            p.Ok("click \"Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Integration\"");
            // The combined row asks for its list once, with type=710 in the request.
            Assert.Equal(1, Sent("get_integration_event_down", 1));
            Assert.Contains("type=710", mGame.Server.Log());
            Assert.Equal("River Kings cheered you on.", p.Text("Node2/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Info#2"));
            // The view's single button first claims all the cheers at once.
            p.Ok("click Node2/View/Button");
            Assert.Equal(1, Sent("claim_all_friend_encourage", 1));
            // The same button then reads Cheer all back; it sends encourage_all_friend and
            // disappears.
            Assert.Equal("Cheer all back", p.Text("Node2/View/Button/Label"));
            p.Ok("click Node2/View/Button");
            Assert.Equal(1, Sent("encourage_all_friend", 1));
            Assert.False(p.Has("Node2/View/Button"));
            p.Ok("click Node2/View/BtnClose");

            // Btn1 switches to Node1 and hides Node0's view.
            p.Ok("click EventPage(Clone)/Btn1");
            Assert.True(p.Has("Node1/View/MemberList"));
            Assert.False(p.Has("Node0/View"));
        }

        [Fact]
        public void InboxRefusesACheerClaimWhenNoneAreLeft()
        {
            // With ct set to 10 in the cheer info, the game refuses further claims.
            mGame.Server.EditReply("get_friend_encourage_info", r => r["times"]["ct"] = 10);
            try
            {
                p.Menu("BtnNotice");
                p.WaitFor("UIGrid/EventItem(Clone)/Info");
                p.Ok("click EventPage(Clone)/Btn0");
                // Compared with the count before rather than with zero, since the shared server
                // may hold claims from earlier tests.
                int before = Requests("claim_frend_encourage");
                p.Ok("click \"Node0/View/MemberList/Window Root/UIPanel (Clipped View)/UIGrid/EventItem(Clone)/Button#1\"");
                // The refusal is a dialog and no request.
                Dialog("No cheer rewards left to claim today.");
                Assert.Equal(before, Requests("claim_frend_encourage"));
            }
            finally
            {
                // Restores the shared reply so later tests in the class see cheers left to claim.
                mGame.Server.EditReply("get_friend_encourage_info", r => r["times"]["ct"] = 0);
            }
        }

        [Fact]
        public void InvitationRewardsAndBenefitCodesFromTheSettings()
        {
            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/More/Setting");
            // The settings' invitation button opens the page with the player's code and friend
            // count.
            p.Ok("click item10/BtnInvitation");
            p.WaitFor("InventionPage(Clone)/View/Code");
            Assert.Equal("[ffff00]HAWK42[-]", p.Text("InventionPage(Clone)/View/Code"));
            Assert.Equal("3", p.Text("InventionPage(Clone)/View/Friends"));
            // The second reward, for 5 friends, has no button while 3 have joined.
            Assert.Equal("Invite [ff0000]5[-] friends", p.Text("InventionPage(Clone)/View/List/InvitationItem(Clone)/LabelInventation#2"));
            Assert.False(p.Has("InventionPage(Clone)/View/List/InvitationItem(Clone)#2/Button"));

            // The claimed reward sends nothing; the one for three friends is claimed.
            p.Ok("click InventionPage(Clone)/View/List/InvitationItem/Button");
            // The button of the already claimed row sends nothing.
            Assert.Equal(0, Requests("mgm_claim"));
            p.Ok("click \"InvitationItem(Clone)/Button#1\"");
            Assert.Equal(1, Sent("mgm_claim", 1));
            // The trailing space makes num=3 match only that exact value, not num=30.
            Assert.Contains("num=3 ", mGame.Server.Log());
            // The claimed row's button then reads Claimed.
            Assert.Equal("Claimed", p.Text("InvitationItem(Clone)/Button/Label#1"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            // Benefits: an empty invitation code is refused; a friend's code and a gift code are sent.
            p.Ok("click TabBenefits");
            p.WaitFor("BenefitsPage(Clone)/Offset/Grid/BenefitsItem(Clone)");
            Assert.Equal("Gift code", p.Text("BenefitsItem(Clone)/Title#1"));
            p.Ok("click MgmInputer/BtnInput");
            p.Ok("key Return");
            // Return with an empty code brings up the fill-in dialog and sends no mgm_put.
            Dialog("Please fill in every field.");
            Assert.Equal(0, Requests("mgm_put"));
            p.Ok("click MgmInputer/BtnInput");
            // The code the invitation page showed is entered and sent with Return.
            p.Ok("type MgmInputer/BtnInput HAWK42");
            p.Ok("key Return");
            Assert.Equal(1, Sent("mgm_put", 1));
            Assert.Contains("mgm=HAWK42", mGame.Server.Log());
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
            p.Ok("click \"BenefitsItem(Clone)/BtnInput#1\"");
            // The first benefit row takes a gift code, which goes out as invitation_code with
            // thetype=1.
            p.Ok("type \"BenefitsItem(Clone)/BtnInput#1\" GIFT2026");
            p.Ok("key Return");
            Assert.Equal(1, Sent("invitation_code", 1));
            Assert.Contains("thetype=1 code=GIFT2026", mGame.Server.Log());
            // A reward window confirms the gift.
            Assert.Equal("You received:", p.Text("ItemGroupInfoControl(Clone)/Table/Description"));
        }

        [Fact]
        public void HelpFromTheSettingsListsTopicsAndJumps()
        {
            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/More/Setting");
            p.Ok("click item10/BtnHelp");
            // The first right-hand entry marks the help page as loaded.
            p.WaitFor("BuildInRaiderPage(Clone)/Offset/Right/Panel/Grid/element:0/Title");
            Assert.Equal("Events", p.Text("Left/Panel/Grid/element:1/Root/Title"));
            Assert.Equal("Energy", p.Text("Right/Panel/Grid/element:1/Title"));
            // The second entry, Energy, has no go button.
            Assert.False(p.Has("Right/Panel/Grid/element:1/BtnGo"));
            p.Ok("click Left/Panel/Grid/element:1");
            Assert.Equal("First recharge", p.Text("Right/Panel/Grid/element:0/Title"));
            // Picking the second topic on the left shows its single entry.
            Assert.False(p.Has("Right/Panel/Grid/element:1"));
            p.Ok("click Left/Panel/Grid/element:0");
            // Back on the first topic, its first entry's go button jumps to the friend page.
            p.Ok("click Right/Panel/Grid/element:0/BtnGo");
            p.WaitFor("FriendPage(Clone)");
            Assert.True(p.Has("FriendPage(Clone)"));
        }

        [Fact]
        public void MissionsFromTheHomeViewAcceptAndClaim()
        {
            p.Ok("click Home/Mission");
            // Item2's name marks the mission list as loaded, and no detail is shown yet.
            p.WaitFor("MissionPage(Clone)/Offset/List/Item2/Name");
            Assert.Equal("Scout", p.Text("MissionPage(Clone)/Offset/List/Item1/Name"));
            Assert.Equal("CoinsX1000", p.Text("MissionPage(Clone)/Offset/List/Item0/Reward"));
            Assert.False(p.Has("MissionPage(Clone)/Offset/Detail"));

            p.Ok("click List/Item1/Accept");
            // Accepting Item1 sends accept_task once, with ind=1 after the player's mUserID.
            Assert.Equal(1, Sent("accept_task", 1));
            Assert.Contains("/accept_task uid=" + p.Static("GameCore.GameInfo", "mUserID") + " ind=1 ", mGame.Server.Log());
            // The detail view replaces the list and shows progress 2/5.
            Assert.Equal("2/5", p.Text("MissionPage(Clone)/Offset/Detail/Progress"));
            Assert.False(p.Has("MissionPage(Clone)/Offset/List"));

            p.Ok("click Detail/BtnReward");
            // The reward claim is sent once, and a dialog lists the reward and says that today's
            // missions are done.
            Assert.Equal(1, Sent("claim_task_reward", 1));
            p.WaitFor("Dialog(Clone)/Content");
            Assert.Equal("DiamondsX20\n\nAll of today's missions are done!", p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
            // Closing it brings back the list with its accept buttons.
            Assert.True(p.Has("MissionPage(Clone)/Offset/List/Item1/Accept"));
        }

        [Fact]
        public void EventsNewsTabShowsDetailsAndJumps()
        {
            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            p.Ok("click More/Events");
            // The first tag opens the news list.
            p.Ok("click Tags/Grid/Tag00/ActiveTaskTag");
            p.WaitFor("Views/News/Offset/Panel/Grid/Msg(Clone)/Title");
            Assert.Equal("Friends week", p.Text("News/Offset/Panel/Grid/Msg(Clone)/Title#2"));
            // The first entry's button reads Read; the second entry is the friends week.
            Assert.Equal("Read", p.Text("News/Offset/Panel/Grid/Msg(Clone)/Btn/Label#1"));

            p.Ok("click \"News/Offset/Panel/Grid/Msg(Clone)/Btn#1\"");
            Assert.Equal("Welcome, coach", p.Text("NewsViewControl(Clone)/Offset/Title"));
            Assert.Equal("Sign in every day and cheer your friends for gifts.", p.Text("NewsViewControl(Clone)/Offset/Detail/Content"));
            // The first entry opens a news view with title and content but no sub button, and the
            // main button closes it.
            Assert.False(p.Has("NewsViewControl(Clone)/Offset/Detail/BtnSub"));
            p.Ok("click NewsViewControl(Clone)/Offset/BtnMain");
            Assert.False(p.Has("NewsViewControl(Clone)"));

            p.Ok("click \"News/Offset/Panel/Grid/Msg(Clone)/Btn#2\"");
            // The second entry's button jumps to the friend page instead.
            p.WaitFor("FriendPage(Clone)");
            Assert.True(p.Has("FriendPage(Clone)"));
        }

        [Fact]
        public void ChatSystemMarqueeAndNotices()
        {
            // The system marquee of the main page opens the announcement board.
            p.WaitFor("Home/SystemBroadCast/Bar/LabelInfo");
            // The text comes first among the arguments, so the marquee label only has to be a part
            // of the full announcement.
            Assert.Contains(p.Text("Home/SystemBroadCast/Bar/LabelInfo"), "Server maintenance on Sunday 02:00. Double rewards this weekend!");
            // Tapping the bar opens the announcement board.
            p.Ok("click Home/SystemBroadCast/Bar");
            p.WaitFor("AnnouncementControl(Clone)/Offset/BtnExit");
            p.Ok("click AnnouncementControl(Clone)/Offset/BtnExit");

            // The chat: the server's messages, an empty message refused, a message sent.
            p.Ok("click BroadcastControl(Clone)/Bar/BtnOpen");
            // The server's message sits at Msg1 in the grid.
            Assert.Equal("[ff8400]Coach Lee[-]:\nAnyone up for a match?", p.Text("PopView/Panel/Grid/Msg1/Text"));
            p.Ok("click PopView/BtnSubmit");
            // An empty message is refused with a dialog and sends nothing.
            Dialog("Please enter a message.");
            Assert.Equal(0, Requests("broad_cast_switch_put"));
            // Quotes keep the message with its spaces as one argument.
            p.Ok("type PopView/Input \"Good game everyone\"");
            p.Ok("click PopView/BtnSubmit");
            // The send goes out once, and the message appears at Msg0 under the team name.
            Assert.Equal(1, Sent("broad_cast_switch_put", 1));
            Assert.Equal("[ff8400]Tester Team[-]:\nGood game everyone", p.Text("PopView/Panel/Grid/Msg0/Text"));
            // Not in a club: the club tab only says so.
            p.Ok("click PopView/Tabs/TabUnion");
            // Outside a club the tab shows only a note and no input.
            Assert.Equal("Join a club to chat with its members.", p.Text("PopView/Note"));
            Assert.False(p.Has("PopView/Input"));
            p.Ok("click PopView/BtnClose");

            // In a club: the club tab shows its stream and posts to it.
            mGame.Server.SetReply("get_my_union", "{\"data\": {\"_id\": \"u2001\", \"l\": 1, \"ln\": \"Tester Team\", \"u\": {\"n\": \"Night Owls\", \"i\": 1111,"
                + " \"lv\": 1, \"exp\": 150, \"mc\": 1, \"v\": 0, \"txt\": \"\"}}, \"ii\": [], \"quit\": false}");
            p.Ok("click BroadcastControl(Clone)/Bar/BtnOpen");
            p.Ok("click PopView/Tabs/TabUnion");
            // The club tab now shows the club's stream.
            Assert.Equal("[ff8400]Coach Lee[-]:\nClub practice tonight at 8!", p.Text("PopView/Panel/Grid/Msg0/Text"));
            p.Ok("type PopView/Input \"See you there\"");
            p.Ok("click PopView/BtnSubmit");
            Assert.Equal(1, Sent("put_union_stream", 1));
            // The post sends the club id and the text, and appears at the top of the stream.
            Assert.Contains("union_id=u2001 m=See you there", mGame.Server.Log());
            Assert.Equal("[ff8400]Tester Team[-]:\nSee you there", p.Text("PopView/Panel/Grid/Msg0/Text"));
            p.Ok("click PopView/BtnClose");

            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            // More's notice entry opens the notice list.
            p.Ok("click More/Notice");
            p.WaitFor("NoticeControl(Clone)/Offset/Window Root/UIPanel (Clipped View)/UIGrid/NoticeItem(Clone)/Title");
            Assert.Equal("Maintenance", p.Text("UIGrid/NoticeItem(Clone)/Title#2"));
            // The second notice is the maintenance notice.
            Assert.Equal("Servers restart on Sunday at 02:00.", p.Text("UIGrid/NoticeItem(Clone)/Info#2"));
            p.Ok("click NoticeControl(Clone)/BtnClose");
            // Its close button removes the notice control.
            Assert.False(p.Has("NoticeControl(Clone)"));
        }
    }
}

namespace Game.Tests
{
    // The profile pop-up and the team logo page in a game of their own. The logo page asks the
    // guide for its first step: that starts nothing for the stand-in's team, past all 17 guides as
    // the game saves it (17).
    public class ProfileJobTests
    {
        [Fact]
        public void ProfileFromTheTopBarOpensTheLogoPageWhichChangesTheLogo()
        {
            // Its own server and session, both disposed at the end of the using blocks.
            using (TestServer server = TestServer.StartWithTeam())
            {
                using (PlayerSession p = PlayerSession.SignedIn(server))
                {
                    p.Home();
                    p.Ok("click TitleBar/NameBar/BtnProfile");
                    // The pop-up shows the server's team name and the bank's level.
                    Assert.Equal(TestServer.TeamName, p.Text("ProfileControl(Clone)/Offset/TeamName"));
                    Assert.Equal("Lv." + p.Bank("lv"), p.Text("ProfileControl(Clone)/Offset/Level"));
                    string dump = p.Dump();
                    // Searching from the profile's part of the dump onward, and up to the line
                    // end, checks the profile's own logo id exactly.
                    Assert.Contains("Logo texture " + p.Static("GameCore.GameInfo", "mPlayerLogoID") + "\n", dump.Substring(dump.IndexOf("ProfileControl(Clone)")));

                    p.Ok("click ProfileControl(Clone)/Offset/BtnLogo");
                    p.WaitFor("ChangeTeamLogoPage(Clone)/Panel/Offset/Cost");
                    // The logo page replaces the profile pop-up and asks 50 for the change.
                    Assert.False(p.Has("ProfileControl(Clone)"));
                    Assert.Equal("50", p.Text("ChangeTeamLogoPage(Clone)/Panel/Offset/Cost"));
                    // BtnRight moves to another logo before continuing.
                    p.Ok("click Offset/BtnRight");
                    p.Ok("click Offset/BtnContinue");
                    Assert.Equal("Change your team logo?", p.Text("Dialog(Clone)/Content"));
                    p.Ok("click Dialog(Clone)/ButtonCancel");
                    // Cancelling the confirmation sends nothing.
                    Assert.Equal(0, server.Requests("change_team_logo"));
                    p.Ok("click Offset/BtnContinue");
                    p.Ok("click Dialog(Clone)/ButtonConfirm");
                    // Confirming sends exactly one change_team_logo.
                    Assert.Equal(1, EventsJobTests.Sent(p, server, "change_team_logo", 1));
                    // Read after the change, the stored logo id is the one the request sent as
                    // icon.
                    object logo = p.Static("GameCore.GameInfo", "mPlayerLogoID");
                    Assert.Contains("icon=" + logo + " ", server.Log());

                    // Back on the main page with the profile showing the new logo; it closes by its button.
                    p.Expect("ProfileControl(Clone)/Offset/BtnClose");
                    dump = p.Dump();
                    // It now shows the new logo id.
                    Assert.Contains("Logo texture " + logo + "\n", dump.Substring(dump.IndexOf("ProfileControl(Clone)")));
                    p.Ok("click ProfileControl(Clone)/Offset/BtnClose");
                    Assert.False(p.Has("ProfileControl(Clone)"));
                }
            }
        }
    }
}

namespace Game.Tests
{
    // The online-time gift and the rating gift of the home view, in a game whose player has not
    // rated the game yet and whose next online gift is due a few seconds after sign-in.
    public class HomeGiftJobTests
    {
        [Fact]
        public void OnlineGiftWaitsThenClaimsAndTheRatingGiftIsClaimedOnce()
        {
            // A separate server, so these reply changes do not reach other tests.
            using (TestServer server = TestServer.StartWithTeam())
            {
                // Sets one entry of the guide index to 0, and the rating entry checks below depend
                // on that guide state.
                server.EditReply("guide_get_index", r => r["data"][4] = 0);
                // The next online gift's time is set to now+8, so it falls due a few seconds into
                // the test.
                server.SetReply("get_count_down_reward", "{\"t\": \"{{now+8}}\", \"ind\": 0, \"data\": []}");
                using (PlayerSession p = PlayerSession.SignedIn(server))
                {
                    p.Home();
                    // Still waiting: the gift shows the time left and lists what comes.
                    // The game clock's first tick after check-in can come a second late: wait for the countdown.
                    p.WaitFor("Label label \"00:00:");
                    // Less than a minute is left.
                    Assert.StartsWith("00:00:", p.Text("Home/OnlineGift/Gift/Label"));
                    p.Ok("click Home/OnlineGift/Gift");
                    // While waiting, a tap opens the reward list and claims nothing.
                    Assert.Equal(0, server.Requests("claim_count_down_reward"));
                    Assert.Equal("x1000", p.Text("OnlineAwardViewer(Clone)/Offset/Lines/Line(Clone)/Item/Count#1"));
                    // The second line is the gift due after 40 minutes.
                    Assert.Equal("After 00:40:00", p.Text("OnlineAwardViewer(Clone)/Offset/Lines/Line(Clone)/Title#2"));
                    p.Ok("click OnlineAwardViewer(Clone)/Offset/BtnExit");

                    // Due: claimed, and the next one is asked for.
                    p.WaitFor("Label label \"Claim\"");
                    // Once due, the gift's label reads Claim.
                    Assert.Equal("Claim", p.Text("Home/OnlineGift/Gift/Label"));
                    p.Ok("click Home/OnlineGift/Gift");
                    Assert.Equal(1, EventsJobTests.Sent(p, server, "claim_count_down_reward", 1));
                    // After the claim the next gift is asked for, which makes the second
                    // get_count_down_reward request.
                    Assert.Equal(2, EventsJobTests.Sent(p, server, "get_count_down_reward", 2));
                    Assert.Equal("1000", p.Text("ItemGroupInfoControl(Clone)/Table/Items/Panel/Grid/element:0/Count"));
                    p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

                    // The guide's state hides the rating entry on the first visit; the next visit shows it.
                    Assert.False(p.Has("Home/BtnVipWelfare"));
                    p.Ok("click MainPage(Clone)/Bottom/BtnMore");
                    p.Ok("click MainPage(Clone)/SlidePanel/Views/More/Setting");
                    // Leaving for the settings and coming home again shows the rating entry.
                    p.Home();
                    p.Ok("click Home/BtnVipWelfare");
                    Assert.Equal("x50", p.Text("JudgeGiftControl(Clone)/Offset/Items/Item0/Count"));
                    // Viewing the rating gift and closing it claims nothing.
                    p.Ok("click JudgeGiftControl(Clone)/Offset/BtnExit");
                    Assert.Equal(0, server.Requests("claim_event_good_feedback_reward"));
                    p.Ok("click Home/BtnVipWelfare");
                    p.Ok("click JudgeGiftControl(Clone)/Offset/BtnJudge");
                    // Rating claims the gift once, thanks the player and removes the entry.
                    Assert.Equal(1, EventsJobTests.Sent(p, server, "claim_event_good_feedback_reward", 1));
                    Assert.Equal("Thanks for rating the game!", p.Text("ItemGroupInfoControl(Clone)/Table/Description"));
                    Assert.False(p.Has("Home/BtnVipWelfare"));
                }
            }
        }
    }
}
