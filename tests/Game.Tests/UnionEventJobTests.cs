using Xunit;

namespace Game.Tests
{
    // The union entry (join, search, create, guild home) and the events page, from the main page of a
    // player with a team, through the player's typed commands against the server stand-in.
    public class UnionEventJobTests
    {
        private static void Dialog(PlayerSession p, string text)
        {
            Assert.Equal(text, p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
        }

        private static void OpenUnion(PlayerSession p)
        {
            p.Home();
            p.Ok("click BtnMore");
            p.Ok("click More/Union");
        }

        [Fact]
        public void UnionJoinListSearchCreateAndGuildHome()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(p);
                Assert.Equal("Found a club from Lv.1 for 10000 gold.", p.Text("UnionInitPage(Clone)/Offset/Create/Tip"));

                // Join: three clubs listed, one full; apply to the first.
                p.Ok("click BtnJoin");
                Assert.Equal("Harbor Ballers", p.Text("Join/Panel/Grid/UnionJoinGuildItem(Clone)/Name#1"));
                Assert.Equal("Members: 15/15 (full)", p.Text("Join/Panel/Grid/UnionJoinGuildItem(Clone)/Members#2"));
                Assert.Equal("River Kings", p.Text("Join/Panel/Grid/UnionJoinGuildItem(Clone)/Name#3"));
                Assert.False(p.Has("Join/Panel/Grid/UnionJoinGuildItem(Clone)#2/BtnApply"));
                p.Ok("click UnionJoinGuildItem(Clone)/BtnApply#1");
                Assert.Equal(1, server.Requests("apply_union_member"));
                Assert.Equal("Applications: 1/3", p.Text("Join/Remaining"));
                Assert.True(p.Has("Join/Panel/Grid/UnionJoinGuildItem(Clone)/BtnCancel"));

                // Searching with an empty name asks for one and sends nothing.
                p.Ok("click BtnSearch");
                Dialog(p, "Enter a club name to search.");
                Assert.Equal(0, server.Requests("search_union"));

                // Create: the empty name and a too long one are refused without a request.
                OpenUnion(p);
                p.Ok("click BtnCreate");
                Assert.Equal(PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "yb").ToString(), p.Text("UnionCreatePage(Clone)/Offset/Gold/Label"));
                p.Ok("click UnionCreatePage(Clone)/Offset/BtnCreate");
                Dialog(p, "Enter a club name.");
                p.Ok("type UnionCreatePage(Clone)/Offset/Input \"The Very Long Club Name\"");
                p.Ok("click UnionCreatePage(Clone)/Offset/BtnCreate");
                Dialog(p, "The club name is too long.");
                Assert.Equal(0, server.Requests("create_union"));

                // From now on the server knows the player's club.
                server.SetReply("get_my_union", "{\"data\": {\"_id\": \"u2001\", \"l\": 1, \"ln\": \"Tester Team\", \"u\": {\"n\": \"Night Owls\", \"i\": 1111,"
                    + " \"lv\": 1, \"exp\": 150, \"mc\": 1, \"v\": 0, \"txt\": \"Welcome to the club!\"}}, \"ii\": [], \"quit\": false}");
                p.Ok("type UnionCreatePage(Clone)/Offset/Input \"Night Owls\"");
                p.Ok("click UnionCreatePage(Clone)/Offset/BtnCreate");
                Assert.Equal(1, server.Requests("create_union"));
                Assert.Contains("nick=Night Owls", server.Log());
                Dialog(p, "Your club is founded!");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                Assert.Equal("Night Owls", p.Text("UnionMainPage(Clone)/Root/Name"));
                Assert.Equal("Club Lv.1", p.Text("UnionMainPage(Clone)/Root/Level"));
                Assert.Equal("1 / 15", p.Text("UnionMainPage(Clone)/Root/BtnMember/Num"));
            }
        }

        [Fact]
        public void EventsPageFromTheAnnouncementBoardClaimsALevelGift()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // The announcement board shows on the first visit; its third entry links to the events.
                p.WaitFor("AnnouncementControl(Clone)/Offset/Dynamic/Offset/Right/Grid2/Picture0");
                p.Ok("click Right/Grid2/Picture0");
                p.WaitFor("ActiveTaskPage(Clone)/Offset/Views/FirstRecharge/Offset/BtnRecharge");

                // The first-recharge tab: its pack, and no claim before a recharge.
                Assert.Equal("First Recharge", p.Text("Tag01/ActiveTaskTag/Name"));
                Assert.True(p.Has("Tag01/ActiveTaskTag/Mask"));
                Assert.Equal("x20000", p.Text("FirstRecharge/Offset/Items/Item2/Count"));
                Assert.False(p.Has("FirstRecharge/Offset/BtnAccept"));

                // Level gifts: the Lv.5 one is out of reach; the Lv.1 one is claimed.
                p.Ok("click Tag02/ActiveTaskTag");
                Assert.Equal("Reach Lv.5 to claim this gift.", p.Text("LevelUp/Offset/Panel/Grid/element:1/Description"));
                p.Ok("click element:1/BtnAccept");
                Assert.Equal(0, server.Requests("claim_level_gift"));
                p.Ok("click element:0/BtnAccept");
                Assert.Equal(1, server.Requests("claim_level_gift"));
                Assert.Contains("lv=1 ", server.Log());
                Assert.Contains("5000", p.WaitFor("ItemGroupInfoControl(Clone)"));
                // The list is asked for again after the claim; its answer takes wall time.
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                while (p.Text("LevelUp/Offset/Panel/Grid/element:0/Title") != "Level\n5" && watch.Elapsed.TotalSeconds < 15)
                {
                    System.Threading.Thread.Sleep(10);
                    p.Run(0.1f);
                }
                Assert.Equal("Level\n5", p.Text("LevelUp/Offset/Panel/Grid/element:0/Title"));
                p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

                // Month card: not bought yet, so its price and the buy button show.
                p.Ok("click Tag03/ActiveTaskTag");
                Assert.Equal("$5", p.Text("MonthCard/Offset/BtnBuy/Price"));
                Assert.Equal("x100", p.Text("MonthCard/Offset/Daily/Item0/Count"));
            }
        }
    }
}
