using Xunit;

namespace Game.Tests
{
    // The events page's other panels (drink cart, recharge gifts, recharge rank, master class, lucky
    // ring, news), each opened from its tab as a player would, against the server stand-in.
    public class ActiveTaskPanelJobTests
    {
        private static void Dialog(PlayerSession p, string text)
        {
            Assert.Equal(text, p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
        }

        // The count of this command's requests once it reaches count (a timed request), at most five
        // seconds of wall time.
        private static int Requests(TestServer server, PlayerSession p, string url, int count)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (server.Requests(url) < count && watch.Elapsed.TotalSeconds < 5)
            {
                System.Threading.Thread.Sleep(50);
                p.Run(0.1f);
            }
            return server.Requests(url);
        }

        // The events page from the announcement board's events entry, on the tab of this name.
        private static void OpenTab(PlayerSession p, string tab, string panel)
        {
            p.WaitFor("AnnouncementControl(Clone)/Offset/Dynamic/Offset/Right/Grid2/Picture0");
            p.Ok("click Right/Grid2/Picture0");
            p.WaitFor("ActiveTaskPage(Clone)/Offset/Views/FirstRecharge/Offset/BtnRecharge");
            p.Ok("click " + tab + "/ActiveTaskTag");
            p.WaitFor(panel);
        }

        [Fact]
        public void DrinkCartServesOneDrinkADay()
        {
            using (TestServer server = TestServer.StartWithTeam())
            {
                // Only the all-day cart, so that the evening one's hours (18 to 20) can't offer a
                // second drink when the test runs then.
                server.EditReply("get_cart_list", r => r["data"].AsArray().RemoveAt(1));
                using (PlayerSession p = PlayerSession.SignedIn(server))
                {
                    // The all-day cart is here, so its drink is offered.
                    OpenTab(p, "Tag04", "Drink/Offset/Car/Title");
                    Assert.True(p.Has("Tag04/ActiveTaskTag/Gift"));
                    Assert.True(p.Has("Drink/Offset/Car/Cup"));
                    Assert.Equal("00:00:00", p.Text("Drink/Offset/Car/TimeLeft"));

                    // The server refuses a drink already had: its message, and the drink is still offered.
                    server.SetReply("claim_cart_list", "{\"code\": 1501, \"msg\": \"You have had this drink today.\"}");
                    p.Ok("click Drink/Offset/Car/BtnDrink");
                    Dialog(p, "You have had this drink today.");
                    Assert.True(p.Has("Drink/Offset/Car/Title"));

                    // The drink: the cart's energy (the coins are not shown), then the cart is done for today.
                    server.SetReply("claim_cart_list", System.IO.File.ReadAllText(System.IO.Path.Combine(NetworkTests.RepoDir(), "stubs/GameServer/replies/claim_cart_list.json")));
                    p.Ok("click Drink/Offset/Car/BtnDrink");
                    Assert.Equal(2, server.Requests("claim_cart_list"));
                    Assert.Contains("eid=1 ", server.Log());
                    string popup = p.WaitFor("ItemGroupInfoControl(Clone)");
                    Assert.Contains("A refreshing drink!", popup);
                    Assert.Contains("Energy", popup);
                    Assert.DoesNotContain("Coins", popup);
                    p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
                    Assert.Equal("You have had today's drink. See you next time!", p.Text("Drink/Offset/Car/Title1"));
                    Assert.False(p.Has("Drink/Offset/Car/Cup"));
                    Assert.False(p.Has("Tag04/ActiveTaskTag/Gift"));
                    p.Ok("click Drink/Offset/Car/BtnDrink");
                    Assert.Equal(2, server.Requests("claim_cart_list"));
                }
            }
        }

        [Fact]
        public void DrinkCartWithNoHoursIsOpenAllDay()
        {
            using (TestServer server = TestServer.StartWithTeam())
            {
                // A cart without hours serves all day, as the all-day one does.
                server.EditReply("get_cart_list", r => r["data"][0]["time"] = new System.Text.Json.Nodes.JsonArray());
                using (PlayerSession p = PlayerSession.SignedIn(server))
                {
                    OpenTab(p, "Tag04", "Drink/Offset/Car/Title");
                    Assert.True(p.Has("Drink/Offset/Car/Cup"));
                    Assert.Equal("00:00:00", p.Text("Drink/Offset/Car/TimeLeft"));
                }
            }
        }

        [Fact]
        public void AFailedEventListStillLetsTheOtherEventsOpen()
        {
            using (TestServer server = TestServer.StartWithTeam())
            {
                // The drink carts' list fails: its message shows, and the other events still open.
                server.SetReply("get_cart_list", "{\"code\": 1, \"msg\": \"The carts are away.\"}");
                using (PlayerSession p = PlayerSession.SignedIn(server))
                {
                    OpenTab(p, "Tag06", "RechargeRank/Offset/Ranks/Grid");
                    Assert.Equal(1, server.Requests("get_cart_list"));
                    Dialog(p, "The carts are away.");
                }
            }
        }

        [Fact]
        public void RechargeGiftsClaimTheReachedStep()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // 50 recharged: the x30 step is open, the x100 one locked.
                OpenTab(p, "Tag05", "RechargeGift/Offset/Gifts/Gift0/Item");
                Assert.Equal("50", p.Text("RechargeGift/Offset/CurCount"));
                Assert.Equal("x30", p.Text("Gifts/Gift0/Description"));
                Assert.Equal("x100", p.Text("Gifts/Gift1/Description"));
                Assert.False(p.Has("Gifts/Gift0/Item/Lock"));
                Assert.True(p.Has("Gifts/Gift1/Item/Lock"));
                Assert.False(p.Has("Gifts/Gift2"));
                p.WaitFor("Event time:");
                Assert.Equal("Event time: December 1 - December 31", p.Text("RechargeGift/Offset/LeftTime"));

                // The locked step only shows what its pack holds.
                p.Ok("click Gifts/Gift1/Item");
                string pack = p.WaitFor("ItemGroupInfoControl(Clone)");
                Assert.Contains("Recharge Gift", pack);
                Assert.Contains("Value Pack: diamonds and coins", pack);
                Assert.Equal(0, server.Requests("claim_recharge_gift"));
                p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

                // The reached step is claimed, then shows as done.
                p.Ok("click Gifts/Gift0/Item");
                Assert.Equal(1, server.Requests("claim_recharge_gift"));
                Assert.Contains("eid=1101 iid=3", server.Log());
                Assert.Contains("2000", p.WaitFor("ItemGroupInfoControl(Clone)"));
                p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
                Assert.True(p.Has("Gifts/Gift0/Item/Done"));
                Assert.False(p.Has("Gifts/Gift0/Item/Lock"));
                Assert.False(p.Has("Tag05/ActiveTaskTag/Gift"));
            }
        }

        [Fact]
        public void RechargeRankListsTheTopAndTheRewards()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // The player is second of three; the others' totals are hidden.
                OpenTab(p, "Tag06", "RechargeRank/Offset/Ranks/Grid");
                Assert.Equal("Top spenders this week win prizes.", p.Text("RechargeRank/Offset/Description"));
                Assert.Equal("120", p.Text("RechargeRank/Offset/CurCount"));
                Assert.Equal("No.2", p.Text("RechargeRank/Offset/CurRank"));
                Assert.False(p.Has("RechargeRank/Offset/CurRank1"));
                Assert.Equal("Coach Lee", p.Text("Ranks/Grid/element:0/Name"));
                Assert.Equal("Tester Team", p.Text("Ranks/Grid/element:1/Name"));
                Assert.Equal("120", p.Text("Ranks/Grid/element:1/Number"));
                Assert.Equal("??????", p.Text("Ranks/Grid/element:2/Number"));
                Assert.True(p.Has("Ranks/Grid/element:1/Light2"));

                // The rewards by place; the page asks for the ranking again while it is shown.
                Assert.Equal("No.1", p.Text("Rewards/Grid/element:0/Rank"));
                Assert.Equal("No.2-3", p.Text("Rewards/Grid/element:1/Rank1"));
                Assert.Equal("No.4-10", p.Text("Rewards/Grid/element:2/Rank1"));
                p.WaitFor("Ends in ");
                Assert.StartsWith("Ends in ", p.Text("RechargeRank/Offset/LeftTime"));
                Assert.Equal(2, Requests(server, p, "recharge_rank", 2));

                // A pack's contents open from its icon; a plain item's icon opens nothing.
                p.Ok("click Rewards/Grid/element:0/Icon");
                string pack = p.WaitFor("ItemGroupInfoControl(Clone)");
                Assert.Contains("Rank Reward", pack);
                Assert.Contains("Value Pack: diamonds and coins", pack);
                p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
                p.Ok("click Rewards/Grid/element:2/Icon");
                Assert.False(p.Has("ItemGroupInfoControl(Clone)"));
            }
        }

        [Fact]
        public void MasterClassRerollsAndTrainsAPlayer()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // Three sessions left, the master at the first of four moods, no player chosen yet (its
                // card field holds the empty card Unity's serializer gives it).
                OpenTab(p, "Tag07", "Teach/Offset/Life");
                Assert.Equal("Training sessions left today: 3", p.Text("Teach/Offset/Life"));
                Assert.Equal("Potential+80", p.Text("Tiers/Tier4/Cost"));
                Assert.Equal("10", p.Text("Teach/Offset/Refresh/Money"));

                // A reroll for 10 diamonds raises the mood; the next one costs more than is left.
                object bank = p.Static("GameCore.GameInfo", "Bank");
                int diamonds = (int)PlayerSession.Get(bank, "jb");
                p.Ok("click Teach/Offset/Refresh/BtnRefresh");
                Assert.Equal(1, server.Requests("master_teach_refresh"));
                Assert.Contains("sprite t2a", p.Dump());
                Assert.True(p.Has("Teach/Offset/Effect/Up"));
                Assert.Equal(diamonds - 10, (int)PlayerSession.Get(bank, "jb"));
                Assert.Equal("200", p.Text("Teach/Offset/Refresh/Money"));
                p.Ok("click Teach/Offset/Refresh/BtnRefresh");
                Dialog(p, "Not enough diamonds. Recharge now?");
                Assert.Equal(1, server.Requests("master_teach_refresh"));

                // The player picker lists the roster; the first player is chosen, then trained once.
                p.Ok("click Teach/Offset/BtnSelect");
                Assert.Equal("Andre Cole", p.Text("UIGrid/Head(Clone)/Name#1"));
                Assert.True(p.Has("UIGrid/Head(Clone)/Name#2"));
                p.Ok("click UIGrid/Head(Clone)/Info#1");
                Assert.False(p.Has("Teach/MemberList"));
                Assert.Equal("[c600ff]Andre Cole[-]", p.Text("Teach/Offset/Player/Name"));
                Assert.Equal("Potential+80", p.Text("Tiers/Tier4/Cost"));
                string left = p.Text("Teach/Offset/Player/Ql");
                p.Ok("click Teach/Offset/BtnTrain");
                Assert.Equal(1, server.Requests("master_teach_claim"));
                Assert.Contains("card_id=", server.Log());
                Assert.Equal("Training sessions left today: 2", p.Text("Teach/Offset/Life"));
                Assert.Equal((int.Parse(left) - 20).ToString(), p.Text("Teach/Offset/Player/Ql"));
                Assert.Contains("Potential+20", p.Dump());
            }
        }

        [Fact]
        public void LuckyRingRefreshesAndSpins()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // Six prizes, the top ones marked; a spin costs 10 diamonds, a refresh 50.
                OpenTab(p, "Tag08", "Turntable/Offset/Cells/Cell5/Item/Name");
                Assert.Equal("[3cff00]Coins[-]", p.Text("Cells/Cell0/Item/Name"));
                Assert.Equal("x50", p.Text("Cells/Cell2/Item/Count"));
                Assert.True(p.Has("Cells/Cell2/Top"));
                Assert.False(p.Has("Cells/Cell0/Top"));
                Assert.Equal("Ends on December 31", p.Text("Turntable/Offset/EndTime"));
                Assert.Equal("Free refresh in 60 min", p.Text("Turntable/Offset/RefreshTime"));
                Assert.Equal("10", p.Text("Turntable/Offset/Play/Money"));
                Assert.Equal("50", p.Text("Turntable/Offset/Refresh/Money"));

                // A refresh for 50 diamonds deals new prizes.
                p.Ok("click Turntable/Offset/Refresh/BtnRefresh");
                Assert.Equal(1, server.Requests("ring_refresh"));
                Assert.Equal("x10000", p.Text("Cells/Cell0/Item/Count"));
                object bank = p.Static("GameCore.GameInfo", "Bank");
                Assert.Equal(50, (int)PlayerSession.Get(bank, "jb"));

                // A spin: the ring turns, stops on the first prize and shows what was won.
                p.Ok("click Turntable/Offset/Play/BtnPlay");
                Assert.Equal(1, server.Requests("ring_draw"));
                Assert.False(p.Has("Turntable/Offset/Play/BtnPlay"));
                p.Ok("wait 12");
                Assert.Equal("x10000", p.Text("Turntable/Offset/Gotted/Item/Count"));
                Assert.True(p.Has("Cells/Cell0/Gotted"));
                p.Ok("click Turntable/Offset/Gotted/BtnOk");
                Assert.Equal("20", p.Text("Turntable/Offset/Play/Money"));
                Assert.Equal(60000, (int)PlayerSession.Get(bank, "yb"));

                // 40 diamonds left: a refresh is refused with the recharge offer, and nothing is sent.
                p.Ok("click Turntable/Offset/Refresh/BtnRefresh");
                Assert.Equal("Not enough diamonds. Recharge now?", p.Text("Dialog(Clone)/Content"));
                p.Ok("click Dialog(Clone)/ButtonCancel");
                Assert.Equal(1, server.Requests("ring_refresh"));
            }
        }

        [Fact]
        public void NewsTabListsNewsAndJumpsToAnEvent()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // A sale that ends in two hours and links to the energy supply, and one that is over.
                server.SetReply("get_news_list", "{\"data\": ["
                    + "{\"id\": 3, \"ti\": \"Energy sale\", \"co\": \"Energy drinks at half price.\", \"bn\": \"Go\", \"bt\": 1, \"bp\": \"1011_12\","
                    + " \"sbp\": \"\", \"sht\": 1, \"st\": 0, \"et\": 0, \"eet\": \"{{now+7200}}\"},"
                    + "{\"id\": 4, \"ti\": \"Spring draft\", \"co\": \"Double stars in the draft.\", \"bn\": \"Go\", \"bt\": 1, \"bp\": \"1011_2\","
                    + " \"sbp\": \"\", \"sht\": 2, \"st\": 0, \"et\": 0, \"eet\": 1700000000}]}");
                OpenTab(p, "Tag00", "News/Offset/Panel/Grid/Msg(Clone)/Title");
                Assert.Equal(1, server.Requests("get_news_list"));
                Assert.Contains("type=2", server.Log());
                Assert.Equal("Energy sale", p.Text("Grid/Msg(Clone)/Title#1"));
                Assert.Equal("Double stars in the draft.", p.Text("Grid/Msg(Clone)/Content#2"));
                Assert.False(p.Has("Tag00/ActiveTaskTag/New"));
                p.WaitFor("Ends in ");
                Assert.StartsWith("Ends in ", p.Text("Grid/Msg(Clone)/LeftTime/Label#1"));
                Assert.Equal("This event has ended.", p.Text("Grid/Msg(Clone)/LeftTime/Label#2"));

                // The ended one's button goes nowhere; the sale's opens the energy supply.
                p.Ok("click Grid/Msg(Clone)/Btn#2");
                Assert.False(p.Has("SupplyControl(Clone)"));
                p.Ok("click Grid/Msg(Clone)/Btn#1");
                Assert.Contains("SupplyControl(Clone)", p.WaitFor("SupplyControl(Clone)"));
            }
        }
    }
}
