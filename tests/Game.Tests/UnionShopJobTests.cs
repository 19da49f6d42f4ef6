using Xunit;

namespace Game.Tests
{
    // The club shop (CommonShopViewPage of the club type) as a club member reaches it from the
    // guild home's card ring, against the server stand-in on a loopback port.
    public class UnionShopJobTests
    {
        // The player's club, with the player's 25 club points.
        private const string MyUnion = "{\"data\": {\"_id\": \"u2001\", \"l\": 1001, \"ln\": \"Tester Team\", \"u\": {\"n\": \"Night Owls\", \"i\": 1111,"
            + " \"lv\": 1, \"exp\": 150, \"mc\": 2, \"v\": 300, \"txt\": \"Welcome to the club!\"}}, \"ii\": [{\"i\": 30026, \"t\": 0, \"a\": 25}], \"quit\": false}";

        // The club shop's stock (rows 3 and 4 of shop_item_list); the ladder shop's reply is the file's.
        private const string ClubStock = "{\"data\": {\"t\": \"{{now+3600}}\", \"p\": 0, \"refresh_c\": 0,"
            + " \"infoList\": [{\"id\": 3, \"curr_c\": 0}, {\"id\": 4, \"curr_c\": 0}]}}";

        [Fact]
        public void ClubShopBuysForClubPointsAndShowsWhyTheServerRefusesABuy()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                server.SetReply("get_my_union", MyUnion);
                server.SetReply("common_shop_get_market_info", ClubStock);
                server.EditReply("common_shop_buy_item", r => r["data"]["i1"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"i\": 30026, \"t\": 0, \"a\": 15}")));
                p.Home();
                p.Ok("click BtnMore");
                p.Ok("click More/Union");
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                p.Ok("click Cards/BtnShop");
                p.WaitFor("CommonShopItem(Clone)#2");
                Assert.Contains("/common_shop_get_market_info uid=10001 type=5", server.Log());
                Assert.Equal("25", p.Text("CommonShopViewPage(Clone)/Main/Currency/Label"));
                Assert.Equal("Protein Bar", p.Text("CommonShopItem(Clone)/Name#2"));
                Assert.Equal("5", p.Text("CommonShopViewPage(Clone)/Main/BtnRefresh/Cost"));

                // One energy drink for 10 club points: 15 are left.
                p.Ok("click \"CommonShopItem(Clone)/BtnBuy#1\"");
                p.WaitFor("CommonShopDetailControl(Clone)/Root");
                Assert.Equal("Club shop", p.Text("CommonShopDetailControl(Clone)/Root/Title"));
                Assert.Equal("10", p.Text("CommonShopDetailControl(Clone)/Root/Cost/Label"));
                p.Ok("click CommonShopDetailControl(Clone)/Root/BtnBuy");
                p.WaitFor("ItemGroupInfoControl(Clone)");
                Assert.Contains("/common_shop_buy_item uid=10001 id=3 n=1 type=5", server.Log());
                p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
                p.WaitFor("CommonShopItem(Clone)#2");
                Assert.Equal("15", p.Text("CommonShopViewPage(Clone)/Main/Currency/Label"));

                // The protein bar costs 30: the server refuses and its message shows in a dialog.
                server.SetReply("common_shop_buy_item", "{\"code\": 1, \"msg\": \"Not enough club points.\"}");
                p.Ok("click \"CommonShopItem(Clone)/BtnBuy#2\"");
                p.WaitFor("CommonShopDetailControl(Clone)/Root");
                p.Ok("click CommonShopDetailControl(Clone)/Root/BtnBuy");
                p.WaitFor("Dialog(Clone)");
                Assert.Equal("Not enough club points.", p.Text("Dialog(Clone)/Content"));
                Assert.Equal("15", p.Text("CommonShopViewPage(Clone)/Main/Currency/Label"));
            }
        }
    }
}
