/*
 * Drives the draft, shop selector, honor shop, ticket, bet and market VIP screens through a
 * signed-in PlayerSession, checking both what the screen shows and which requests the test server
 * logged. Tests that need other data change a reply with EditReply or SetReply before signing in,
 * so the session reads it at check-in. mServer, mPlayer and StartAtMarket come from
 * MarketJobTests, and every test here that signs in by itself stores its session in mPlayer. A
 * path suffix #n picks the nth match, so "X#2 present, X#3 absent" means exactly two rows; a
 * refused action shows as a request count that stays at zero.
 */
using System;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    // The draft (scouting), shop selector, token shop, ticket and market VIP jobs as the player
    // joins them from the main page, against the server stand-in on a loopback port.
    public class DraftShopJobTests : MarketJobTests
    {

        [Fact]
        public void DraftRefusesADraftItCannotAffordThenDraftsAndKeepsThePickedCard()
        {
            PlayerSession p = StartAtMarket();
            // Card count before drafting, compared after the pick to show that exactly one card
            // was added.
            int cards = PlayerSession.Items(p.Static("GameCore.GameInfo", "Cards")).Count;
            p.Ok("click MarketPage(Clone)/Entries/BtnDraft");
            p.WaitFor("DraftItem(Clone)");
            // The draft list has exactly two entries.
            Assert.True(p.Has("DraftItem(Clone)#2") && !p.Has("DraftItem(Clone)#3"), p.Dump());
            Assert.Equal("Lucky points: 0/10", p.Text("DraftViewPage(Clone)/Luck/Label"));

            // Star Draft (300 diamonds) with 100: a recharge-or-cancel dialog, and nothing is drafted.
            p.Ok("click \"DraftItem(Clone)/BtnDraft#2\"");
            // The star draft's detail page is open.
            p.WaitFor("DraftDetailItem(Clone)");
            // Its bonus: two energy drinks.
            Assert.Equal("Bonus", p.Text("DraftDetailPage(Clone)/Gift/Activity/Label"));
            p.Ok("click DraftDetailPage(Clone)/Gift");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            Assert.Equal("Draft bonus", p.Text("ItemGroupInfoControl(Clone)/Title"));
            // The bonus window closes before the draft is tried.
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
            p.Ok("click DraftDetailPage(Clone)/BtnDraft");
            Assert.Equal("Not enough diamonds. Recharge now?", p.Text("Dialog(Clone)/Content"));
            // The refusal happens in the game: 100 diamonds is short of 300, and no draft_card
            // request reaches the server.
            Assert.Equal(0, mServer.Requests("draft_card"));
            p.Ok("click Dialog(Clone)/ButtonCancel");
            // The title bar's back button returns to the draft list.
            p.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            p.WaitFor("DraftItem(Clone)");

            // Rookie Draft (30): its detail lists the three players it may give; five cards come up
            // and the third is picked.
            p.Ok("click \"DraftItem(Clone)/BtnDraft#1\"");
            // Waiting for the third detail row shows that the page has loaded all three players.
            p.WaitFor("DraftDetailItem(Clone)#3");
            Assert.Equal("Andre Cole", p.Text("DraftDetailItem(Clone)/Name#3"));
            p.Ok("click DraftDetailPage(Clone)/BtnDraft");
            // Waits for the dump to show Card4, the fifth card as they count from Card0, marked
            // [tap].
            p.WaitFor("Card4 [tap]");
            Assert.Contains("/draft_card uid=10001 iid=1 count=1 price=30", mServer.Log());
            // 100 diamonds less the 30-diamond price leaves 70.
            Assert.Equal("70", p.Text("ShowCardsPage(Clone)/Bank/Diamond"));
            // Card2 is the third card, so the confirm request carries ci=2.
            p.Ok("click ShowCardsPage(Clone)/Cards/Card2");
            p.WaitFor("BtnOk [tap]");
            Assert.Contains("/draft_card_confirm uid=10001 ci=2", mServer.Log());
            Assert.Equal(cards + 1, PlayerSession.Items(p.Static("GameCore.GameInfo", "Cards")).Count);
            // A re-pick would cost the same 30 diamonds as the draft.
            Assert.Equal("30", p.Text("ShowCardsPage(Clone)/Buttons/BtnRePick/Cost/Label"));
            p.Ok("click ShowCardsPage(Clone)/Buttons/BtnOk");
            p.WaitFor("DraftItem(Clone)");
            // OK returns to the draft list and closes the card view.
            Assert.True(p.Has("DraftViewPage(Clone)") && !p.Has("ShowCardsPage(Clone)"), p.Dump());
        }

        [Fact]
        public void LegendStageWithoutEnergyOrCoinsOffersTheDraftPickPage()
        {
            // Zeroing the amounts of items 30005 and 30003 in the check-in bank is what makes the
            // challenge below fail for lack of energy or coins.
            mServer.EditReply("check_in", delegate(JsonNode reply)
            {
                foreach (JsonNode item in reply["data"]["userbank"]["ii"].AsArray())
                {
                    if ((int)item["i"] == 30005 || (int)item["i"] == 30003)
                    {
                        item["a"] = 0;
                    }
                }
            });
            // A fixed legend chapter reply, set before sign-in like the bank change.
            mServer.SetReply("get_legend_chapter", "{\"code\": 0, \"msg\": \"ok\", \"czj\": 40001, \"r_id\": 0, \"ns\": 0, \"t\": []}");
            PlayerSession p = PlayerSession.SignedIn(mServer);
            mPlayer = p;
            p.Home();
            p.Ok("click MainPage(Clone)/Bottom/BtnMatch");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/Match/Legend");
            p.WaitFor("Unit0");
            // Unit0 opens the legend stages.
            p.Ok("click Unit0");
            p.WaitFor("LegendItemMode1(Clone)");
            // The second stage's challenge button; with the zeroed bank it asks whether to draft
            // instead.
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#2\"");
            Assert.Equal("Not enough energy or coins. Draft new players instead?", p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonConfirm");
            p.WaitFor("PickItem(Clone)#2");
            Assert.Equal("Jamal Price", p.Text("PickItem(Clone)/Card/Name#2"));

            // The second pick costs more than the session's diamonds, and cancelling the recharge
            // prompt drafts nothing.
            p.Ok("click \"PickItem(Clone)/BtnPick#2\"");
            Assert.Equal("Not enough diamonds. Recharge?", p.Text("Dialog(Clone)/Content"));
            p.Ok("click Dialog(Clone)/ButtonCancel");
            Assert.Equal(0, mServer.Requests("draft_card"));
            // The first pick is affordable and sends the same draft_card request as the rookie
            // draft: iid=1 at 30 diamonds.
            p.Ok("click \"PickItem(Clone)/BtnPick#1\"");
            p.WaitFor("ShowCardsPage(Clone)");
            Assert.Contains("/draft_card uid=10001 iid=1 count=1 price=30", mServer.Log());
        }

        [Fact]
        public void ACashDraftIsAnsweredUnpaidAndDraftsNothing()
        {
            // Turns the second draft entry (index 1) into a cash draft priced 4.99, which the list
            // shows as $4.99 on item #2 and the request sends as iid=2.
            mServer.EditReply("pick_data", delegate(JsonNode reply)
            {
                reply["data"][1]["en_nt"] = 1;
                reply["data"][1]["en_c"] = 4.99;
            });
            PlayerSession p = StartAtMarket();
            p.Ok("click MarketPage(Clone)/Entries/BtnDraft");
            p.WaitFor("DraftItem(Clone)#2");
            Assert.Equal("$4.99", p.Text("DraftItem(Clone)/BtnDraft/Cash/Label"));
            p.Ok("click \"DraftItem(Clone)/BtnDraft#2\"");
            p.WaitFor("DraftDetailItem(Clone)");
            p.Ok("click DraftDetailPage(Clone)/BtnDraft");
            // A second of game time lets the payment start request go out.
            p.Run(1f);
            Assert.Contains("/recharge_pay_draftitem_init uid=10001 iid=2", mServer.Log());
            // Only the payment start is sent: no payment, no draft, and the detail page stays
            // open.
            Assert.Equal(0, mServer.Requests("recharge_pay_draftitem"));
            Assert.Equal(0, mServer.Requests("draft_card"));
            Assert.True(p.Has("DraftDetailPage(Clone)"), p.Dump());
        }

        [Fact]
        public void ShopSelectorOpensTheDraftAndTheShop()
        {
            PlayerSession p = PlayerSession.SignedIn(mServer);
            mPlayer = p;
            p.Home();
            // The shop selector sits under the main page's More view.
            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/More/Shop");
            p.WaitFor("ShopSelectionPage(Clone)");
            p.Ok("click ShopSelectionPage(Clone)/BtnDraft");
            p.WaitFor("DraftItem(Clone)");
            // Choosing the draft closes the selector.
            Assert.False(p.Has("ShopSelectionPage(Clone)"), p.Dump());

            // Back home to open the selector a second time, now for the market.
            p.Home();
            p.Ok("click MainPage(Clone)/Bottom/BtnMore");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/More/Shop");
            p.WaitFor("ShopSelectionPage(Clone)");
            p.Ok("click ShopSelectionPage(Clone)/BtnMarket");
            p.WaitFor("ShopItem(Clone)");
            // The market also closes the selector.
            Assert.False(p.Has("ShopSelectionPage(Clone)"), p.Dump());
        }

        [Fact]
        public void HonorShopBuysTwoOfAnItemAndRefreshesItsStock()
        {
            PlayerSession p = StartAtLadderShop();
            // The shop starts with 120 honor and exactly two items.
            Assert.Equal("120", p.Text("CommonShopViewPage(Clone)/Main/Currency/Label"));
            Assert.True(p.Has("CommonShopItem(Clone)#2") && !p.Has("CommonShopItem(Clone)#3"), p.Dump());
            Assert.Equal("Energy Drink", p.Text("CommonShopItem(Clone)/Name#1"));

            // Two of the three energy drinks left: 40 honor.
            p.Ok("click \"CommonShopItem(Clone)/BtnBuy#1\"");
            p.WaitFor("CommonShopDetailControl(Clone)/Root");
            Assert.Equal("Honor shop", p.Text("CommonShopDetailControl(Clone)/Root/Title"));
            // The plus button raises the count from 1 to 2; at 20 honor each, the cost reads 40.
            p.Ok("click CommonShopDetailControl(Clone)/Root/Count/BtnPlus");
            Assert.Equal("40", p.Text("CommonShopDetailControl(Clone)/Root/Cost/Label"));
            p.Ok("click CommonShopDetailControl(Clone)/Root/BtnBuy");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            // The buy request carries the item id, the count of 2 and shop type 1, and the detail
            // window then closes.
            Assert.Contains("/common_shop_buy_item uid=10001 id=1 n=2 type=1", mServer.Log());
            Assert.False(p.Has("CommonShopDetailControl(Clone)/Root"), p.Dump());
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            // The refresh costs 10 diamonds and brings the stock in a new order.
            Assert.Equal("10", p.Text("CommonShopViewPage(Clone)/Main/BtnRefresh/Cost"));
            p.Ok("click CommonShopViewPage(Clone)/Main/BtnRefresh");
            // The refresh is done once the diamond label reads 90, which is 100 less the
            // 10-diamond cost.
            p.WaitFor("TopTitleControl(Clone)/TitleBar/Diamond/LabelDiamond label \"90\"");
            Assert.Contains("/common_shop_refresh_market_info uid=10001 type=1", mServer.Log());
            Assert.Equal("Protein Bar", p.Text("CommonShopItem(Clone)/Name#1"));
            // The next refresh costs more: 20 instead of 10.
            Assert.Equal("20", p.Text("CommonShopViewPage(Clone)/Main/BtnRefresh/Cost"));
        }

        [Fact]
        public void HonorShopListsWhatEachShopLevelUnlocks()
        {
            PlayerSession p = StartAtLadderShop();
            // The unlock button lists one template per shop level, exactly two here.
            p.Ok("click CommonShopViewPage(Clone)/Main/BtnUnlock");
            p.WaitFor("Template(Clone)");
            Assert.True(p.Has("Template(Clone)#2") && !p.Has("Template(Clone)#3"), p.Dump());
            Assert.Equal("At 1500 ladder points", p.Text("Template(Clone)/Title#2"));
            Assert.Equal("Training Manual", p.Text("Template(Clone)/Item0/Name#2"));
            // The 1500-point level unlocks a single item: it has Item0 but no Item1.
            Assert.False(p.Has("Template(Clone)/Item1#2"), p.Dump());
            p.Ok("click CommonShopUnlockControl(Clone)/Root/BtnClose");
            // Its close button removes the unlock window.
            Assert.False(p.Has("CommonShopUnlockControl(Clone)/Root"), p.Dump());
        }

        [Fact]
        public void HonorShopRefreshRefusedByTheServerShowsWhyAndKeepsTheStock()
        {
            // A refusing reply with code 1; its msg text is shown as it stands.
            mServer.SetReply("common_shop_refresh_market_info", "{\"code\": 1, \"msg\": \"Not enough diamonds.\"}");
            PlayerSession p = StartAtLadderShop();
            p.Ok("click CommonShopViewPage(Clone)/Main/BtnRefresh");
            p.WaitFor("Dialog(Clone)");
            Assert.Equal("Not enough diamonds.", p.Text("Dialog(Clone)/Content"));
            // The stock is not replaced: the first item is still the energy drink.
            Assert.Equal("Energy Drink", p.Text("CommonShopItem(Clone)/Name#1"));
            Assert.True(p.Has("CommonShopViewPage(Clone)/Main"), p.Dump());
        }

        [Fact]
        public void TicketWindowBuysTheTicketsTheSliderPicksForDiamonds()
        {
            // The purchase reply gives 50 each of items 30004 and 30014.
            mServer.SetReply("buy_item_type1", "{\"i1\": [{\"i\": 30004, \"t\": 0, \"a\": 50}, {\"i\": 30014, \"t\": 0, \"a\": 50}], \"i2\": [], \"cards\": []}");
            PlayerSession p = StartAtMarket();
            // The market's exchange dialog and the betting shop open it (no main-page button yet).
            p.Show("ShowControl", "BuyTicketsControl");
            p.WaitFor("BuyTicketsControl(Clone)");
            // No tickets chosen: the buy button takes no tap.
            p.Ok("click BuyTicketsControl(Clone)/Offset/BtnConfirm");
            // With no tickets picked, no purchase request is sent.
            Assert.Equal(0, mServer.Requests("buy_item_type1"));

            // A tap at the middle of the slider: half of the 100 diamonds, one ticket a diamond.
            p.Ok("click BuyTicketsControl(Clone)/Offset/Slider");
            // A fifth of a second lets the slider and its label settle.
            p.Run(0.2f);
            Assert.Equal("50", p.Text("BuyTicketsControl(Clone)/Offset/Ticket/Label"));
            p.Ok("click BuyTicketsControl(Clone)/Offset/BtnConfirm");
            p.Run(1f);
            // The purchase sends item 30014 with the 50 the slider picked.
            Assert.Contains("/buy_item_type1 uid=10001 iid=30014 count=50", mServer.Log());
            // The bank's QiuPiao field then reads 50, the amount of item 30014 in the reply set
            // above.
            Assert.Equal(50, (int)PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "QiuPiao"));
            // A finished purchase closes the window.
            Assert.False(p.Has("BuyTicketsControl(Clone)"), p.Dump());
        }

        [Fact]
        public void BetWindowStakesTheTicketsTheSliderPicks()
        {
            // Gives the player 40 of item 30014 at check-in, and the bet slider works from that
            // amount.
            mServer.EditReply("check_in", delegate(JsonNode reply)
            {
                foreach (JsonNode item in reply["data"]["userbank"]["ii"].AsArray())
                {
                    if ((int)item["i"] == 30014)
                    {
                        item["a"] = 40;
                    }
                }
            });
            PlayerSession p = StartAtMarket();
            // A match's bet button on the betting page opens it.
            p.Show("ShowControl", "AddTicketsControl");
            p.WaitFor("AddTicketsControl(Clone)");
            p.Ok("click AddTicketsControl(Clone)/Offset/BtnConfirm");
            // Confirming with nothing staked sends no bet.
            Assert.Equal(0, mServer.Requests("bet_create_bet"));

            p.Ok("click AddTicketsControl(Clone)/Offset/Slider");
            p.Run(0.2f);
            // A tap at the slider's middle stakes half of the 40, which is 20 tickets.
            Assert.Equal("Bet: 20 tickets", p.Text("AddTicketsControl(Clone)/Offset/Support"));
            p.Ok("click AddTicketsControl(Clone)/Offset/BtnConfirm");
            p.Run(1f);
            // The bet request carries the 20 tickets.
            Assert.Contains("ticketNumber=20", mServer.Log());
            Assert.False(p.Has("AddTicketsControl(Clone)"), p.Dump());
        }

        [Fact]
        public void MarketVipButtonShowsTheVipWindowFromTheMainPagesVipData()
        {
            PlayerSession p = StartAtMarket();
            // Reaching the market has asked for the VIP data once.
            Assert.Equal(1, mServer.Requests("vip_data"));
            p.Ok("click MarketPage(Clone)/BtnVip");
            p.WaitFor("VipPage(Clone)");
            // The VIP page opens at level 0.
            Assert.Equal("VIP 0", p.Text("VipPage(Clone)/Offset/Head/Level"));
        }

        // The ladder page from the main page's match view, then its honor shop button.
        private PlayerSession StartAtLadderShop()
        {
            // Signs in afresh and keeps the session in mPlayer.
            PlayerSession p = PlayerSession.SignedIn(mServer);
            mPlayer = p;
            p.Home();
            p.Ok("click MainPage(Clone)/Bottom/BtnMatch");
            p.Ok("click MainPage(Clone)/SlidePanel/Views/Match/Ladder");
            // RankSelf appears once the ladder page has loaded.
            p.WaitFor("RankSelf");
            // BtnAward opens the honor shop, and the helper returns once its items are listed.
            p.Ok("click BtnAward");
            p.WaitFor("CommonShopItem(Clone)");
            return p;
        }
    }
}
