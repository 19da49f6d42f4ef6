using Xunit;

namespace Game.Tests
{
    // The events page's other panels (drink cart, recharge gifts, recharge rank...), each opened from
    // its tab as a player would, against the server stand-in.
    public class ActiveTaskPanelJobTests
    {
        private static void Dialog(PlayerSession p, string text)
        {
            Assert.Equal(text, p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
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
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                // Two carts today: the all-day one is here, so its drink is offered.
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
}
