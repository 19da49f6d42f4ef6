using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    // The shop, recharge, VIP and top-bar purchase jobs as the player joins them: the existing-user
    // path to the main page, the main page's "More" view and its market tile (MarketPage), then the
    // views tapped through with the player's commands against the server stand-in on a loopback port.
    public class ShopJobTests : MarketJobTests
    {

        [Fact]
        public void ShopBuysAPackAndAnItemAndRefusesAPackItCannotAfford()
        {
            PlayerSession p = StartAtMarket();
            p.Ok("click BtnShop");
            p.WaitFor("ShopItem(Clone)");
            // The regular tab lists four of the five rows (the fifth is on the limited tab).
            Assert.True(p.Has("ShopItem(Clone)#4") && !p.Has("ShopItem(Clone)#5"), p.Dump());

            // Starter Pack (36001): its detail lists the pack's contents; buying it pays 50 diamonds.
            p.Ok("click BtnBuy#2");
            p.WaitFor("ShopDetail(Clone)");
            Assert.True(p.Has("ShopDetail(Clone)#2") && !p.Has("ShopDetail(Clone)#3"), p.Dump());
            p.Ok("click ShopDetailPage(Clone)/BtnBuy");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Contains("/buy_item_pack uid=10001 iid=36001 count=1", Log());
            Assert.Equal("50", Diamonds(p, "50"));
            Assert.True(p.Has("ShopViewPage(Clone)"), p.Dump());
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            // Energy Drink (31001), an item: bought through buy_item_type1.
            p.Ok("click BtnBuy#1");
            p.Ok("click ShopDetailPage(Clone)/BtnBuy");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Contains("/buy_item_type1 uid=10001 iid=31001 count=1", Log());
            Assert.Equal("80", Diamonds(p, "80"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            // Champion Pack (500 diamonds) with 80: a recharge-or-cancel dialog, and nothing is sent.
            p.Ok("click BtnBuy#3");
            p.Ok("click ShopDetailPage(Clone)/BtnBuy");
            Assert.Equal("Not enough diamonds. Recharge now?", p.Text("Dialog(Clone)/Content"));
            Assert.DoesNotContain("iid=36002", Log());
            Assert.Equal("80", Diamonds(p));
        }

        [Fact]
        public void RechargeIsAnsweredUnpaidAndGivesNothing()
        {
            PlayerSession p = StartAtMarket();
            p.Ok("click BtnRecharge");
            p.WaitFor("Chest of diamonds");
            Assert.True(p.Has("PurchaseViewPage(Clone)/Scroll/Grid/Item2") && !p.Has("PurchaseViewPage(Clone)/Scroll/Grid/Item3"), p.Dump());
            Assert.Equal("$4.99", p.Text("PurchaseViewPage(Clone)/Scroll/Grid/Item1/BtnBuy/Price"));

            p.Ok("click BtnBuy#2");
            p.Run(1f);
            // The order is opened, the platform answers unpaid, and no payment is reported or paid out.
            Assert.Contains("/recharge_pay_item_init uid=10001 itemId=1", Log());
            Assert.DoesNotContain("/recharge_pay_item ", Log());
            Assert.Equal("100", Diamonds(p));
            Assert.False(p.Has("ItemGroupInfoControl(Clone)"), p.Dump());
            Assert.True(p.Has("PurchaseViewPage(Clone)"), p.Dump());
        }

        // A free row (t 0, a 2) opens the offers window; the stand-in has no video ready.
        [Fact]
        public void AFreeRowOpensTheOffersWindow()
        {
            mServer.EditReply("lanvovan_item_list", delegate(JsonNode reply)
            {
                reply["result"]["productList"].AsArray().Add(JsonNode.Parse("{\"t\": 0, \"n\": \"Free diamonds\", \"sub\": \"\", \"a\": 2, \"bc\": 0, \"br\": \"\", \"p\": 0}"));
            });
            PlayerSession p = StartAtMarket();
            p.Ok("click BtnRecharge");
            p.WaitFor("Free diamonds");
            Assert.Equal("Free", p.Text("PurchaseViewPage(Clone)/Scroll/Grid/Item3/BtnBuy/Price"));
            p.Ok("click BtnBuy#4");
            p.Expect("TapjoyController(Clone)");
            p.Ok("click TapjoyController(Clone)/Offset/BtnVideo");
            Assert.True(p.Has("Dialog(Clone)"), p.Dump());
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
            p.Ok("click TapjoyController(Clone)/Offset/BtnClose");
            Assert.False(p.Has("TapjoyController(Clone)"), p.Dump());
            Assert.True(p.Has("PurchaseViewPage(Clone)"), p.Dump());
            Assert.DoesNotContain("/recharge_pay_item_init", Log());
        }

        [Fact]
        public void VipPageShowsTheTiersAndAGiftsContents()
        {
            PlayerSession p = StartAtMarket();
            p.Ok("click BtnRecharge");
            p.WaitFor("Chest of diamonds");
            p.Ok("click BtnPremium");
            p.WaitFor("VipPage(Clone)");
            Assert.Equal("VIP 0", p.Text("VipPage(Clone)/Offset/Head/Level"));
            // One cell a tier, 0 to 15.
            Assert.True(p.Has("VipPage(Clone)/Offset/Panel/Grid/item15") && !p.Has("VipPage(Clone)/Offset/Panel/Grid/item16"), p.Dump());

            p.Ok("click VipPage(Clone)/Offset/BtnLeft");
            p.Ok("click Detail#1");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Equal("Gift contents", p.Text("ItemGroupInfoControl(Clone)/Title"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            p.Ok("click VipPage(Clone)/Offset/Head/BtnCharge");
            Assert.False(p.Has("VipPage(Clone)"), p.Dump());
            Assert.True(p.Has("PurchaseViewPage(Clone)"), p.Dump());
        }

        [Fact]
        public void TopBarBuysCoinsAndEnergyAndRefusesSpiritWhenFull()
        {
            // Energy below its top so it can be bought; spirit stays full.
            mServer.EditReply("check_in", delegate(JsonNode reply)
            {
                foreach (JsonNode item in reply["data"]["userbank"]["ii"].AsArray())
                {
                    if ((int)item["i"] == 30005)
                    {
                        item["a"] = 30;
                    }
                }
            });
            PlayerSession p = StartAtMarket();

            // The + beside coins: the sponsor's coins.
            p.Ok("click TopTitleControl(Clone)/TitleBar/Gold/BtnAdd");
            p.WaitFor("SupplyControl(Clone)");
            // The level 2 team's sponsor row (system_team_exp).
            p.WaitFor("X 3,500");
            Assert.Equal("X 3,500", p.Text("SupplyControl(Clone)/Coin/CoinLabel"));
            p.Ok("click SupplyControl(Clone)/BtnBuy");
            p.Run(1f);
            Assert.Contains("/buy_sponser_gift uid=10001", Log());
            p.Ok("click SupplyControl(Clone)/BtnClose");

            // The energy and spirit window (TopTitleController.BuyEnSp; no top-bar button calls it yet).
            TopTitle(p, "BuyEnSp");
            p.WaitFor("BuyEnegySpControl(Clone)");
            p.Ok("click BuyEnegySpControl(Clone)/Spirit/BtnBuy");
            Assert.True(p.Has("Dialog(Clone)"), p.Dump());
            Assert.DoesNotContain("iid=30007", Log());
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");

            p.Ok("click BuyEnegySpControl(Clone)/Energy/BtnBuy");
            p.Ok("click Dialog(Clone)/ButtonConfirm");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Contains("/bug_item_special uid=10001 iid=30005", Log());
            Assert.Equal("80", Diamonds(p));
            Assert.False(p.Has("BuyEnegySpControl(Clone)"), p.Dump());
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            // The diamonds-or-coins window (TopTitleController.Recharge): diamonds open the recharge page.
            TopTitle(p, "Recharge");
            p.WaitFor("BuyDiamondCoinControl(Clone)");
            p.Ok("click BuyDiamondCoinControl(Clone)/BtnDiamond");
            p.WaitFor("PurchaseViewPage(Clone)");
            Assert.False(p.Has("BuyDiamondCoinControl(Clone)"), p.Dump());
            Assert.True(p.Has("PurchaseViewPage(Clone)"), p.Dump());
        }

        private string Log()
        {
            return mServer.Log();
        }

        // The top bar's diamonds once they show the expected amount (the bank may update a few frames
        // after the reward pop-up), or as they stand after the wait.
        private static string Diamonds(PlayerSession p, string expected)
        {
            p.WaitFor("LabelDiamond label \"" + expected + "\"");
            return Diamonds(p);
        }

        private static string Diamonds(PlayerSession p)
        {
            return p.Text("TopTitleControl(Clone)/TitleBar/Diamond/LabelDiamond");
        }

        // Calls a method of the top bar's controller (for the windows no button opens yet).
        private static void TopTitle(PlayerSession p, string method)
        {
            object controller = p.Static("TopTitleController", "Instance");
            Assert.NotNull(controller);
            controller.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(controller, null);
        }

    }

    // A server whose login lists a team on server 1 (the existing-user path) and a player started
    // at the market, for the market's jobs.
    public abstract class MarketJobTests : IDisposable
    {
        protected readonly TestServer mServer = TestServer.StartWithTeam();
        protected PlayerSession mPlayer;

        public void Dispose()
        {
            if (mPlayer != null)
            {
                mPlayer.Dispose();
            }
            mServer.Dispose();
        }

        // Signs in, closes the main page's first-visit windows and opens the market from its
        // "More" view.
        protected PlayerSession StartAtMarket()
        {
            PlayerSession p = PlayerSession.SignedIn(mServer);
            mPlayer = p;
            p.Home();
            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/More/Market");
            p.WaitFor("MarketPage(Clone)");
            Assert.Equal("100", p.Text("MarketPage(Clone)/Bank/Diamond"));
            return p;
        }
    }
}
