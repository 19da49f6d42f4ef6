using System;
using System.Collections;
using Xunit;

namespace Game.Tests
{
    // The card growth jobs as a player reaches them: the main page's Growth tiles, then taps through
    // each page's view, through the shared PlayerSession with the server stand-in on a loopback port
    // (an existing team: login -> server select -> check-in -> main page).
    public class GrowthJobTests : GrowthJobs, IClassFixture<TeamServer>, IDisposable
    {
        // A session a test: these jobs change the cards and the bank.
        public GrowthJobTests(TeamServer server)
        {
            // mPlayer is the base class's field, so every GrowthJobs helper acts on this session;
            // Home puts it on the main page that OpenFromMainPage starts from.
            mPlayer = PlayerSession.SignedIn(server.Server);
            mPlayer.Home();
        }

        public void Dispose()
        {
            // Only the session is disposed here; the server belongs to the class fixture and
            // outlives each test.
            mPlayer.Dispose();
        }

        private static int Id(object card)
        {
            // The cast to int throws if the card's _id is missing or of another type, failing the
            // test at that point.
            return (int)PlayerSession.Get(card, "_id");
        }

        private int LevelTable(int lv, int column)
        {
            // The row is picked by the level number itself, so lv must lie inside the table; the
            // training cost below reads column q*2+1, so a card of q 2 reads column 5.
            IList rows = (IList)PlayerSession.Get(mPlayer.Static("GameCore.NewStaticData", "Instance"), "UpdateLevelList", "data");
            return (int)((IList)rows[lv])[column];
        }

        private bool Training(object card)
        {
            // The training list holds card ids, so a card is checked by its _id; cards found here
            // are left out of the picks.
            return PlayerSession.Items(mPlayer.Static("PlayerTrainDatar", "m_train_list")).Contains(Id(card));
        }

        private object FindCard(Predicate<object> match)
        {
            // The first match in GameInfo.Cards order wins, so a test gets the same card each run
            // as long as that order holds.
            foreach (object card in PlayerSession.Items(mPlayer.Static("GameCore.GameInfo", "Cards")))
            {
                if (match(card))
                {
                    return card;
                }
            }
            // Assert.Fail throws, so the null below is never returned.
            Assert.Fail("no such card");
            return null;
        }

        [Fact]
        public void TrainingSeatsACardTrainsClaimsSpeedsUpAndTrainsAtOnce()
        {
            OpenFromMainPage("Train", "PlayerTrainPage");
            Assert.Equal("Tap to train", mPlayer.Text("Unit0/Tip"));
            Assert.Equal("Training done", mPlayer.Text("Unit2/Tip"));

            // An empty slot opens the roster to pick a card; a card at the team level can't be
            // picked (its row says why), one below it can.
            mPlayer.Ok("click Unit0/Clicker");
            mPlayer.Expect("PlayerListPage(Clone)");
            // high sits at or above the team level and must be refused; low is below it and not
            // already training, so it can be seated.
            object high = FindCard(delegate(object c) { return Lv(c) >= mPlayer.Bank("lv"); });
            object low = FindCard(delegate(object c) { return Lv(c) < mPlayer.Bank("lv") && !Training(c); });
            int row = RowOf(high);
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + row + "\"");
            Assert.Equal("Team level too low", mPlayer.Text("CardMgrItem(Clone)/TipRoot/Tip#" + row));
            Assert.False(mPlayer.Tappable("CardMgrItem(Clone)/Btn"));
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + RowOf(low) + "\"");
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect("PlayerTrainPage(Clone)");
            Assert.Equal("Ready to train", mPlayer.Text("Unit0/Tip"));
            Assert.Equal(Name(low), mPlayer.Text("TrainInfoer/CardShower/Name"));

            // Train it: the level's coins are paid.
            int coins = mPlayer.Bank("yb");
            // The coin cost comes from the level table: the card's current level picks the row and
            // its q value the column.
            int cost = LevelTable(Lv(low), (int)PlayerSession.Get(low, "card", "q") * 2 + 1);
            mPlayer.Ok("click Panel3/ContinueB");
            // The short wait lets the train request's reply land before the bank is read.
            mPlayer.Ok("wait 1");
            Assert.Equal(coins - cost, mPlayer.Bank("yb"));
            Assert.Equal((coins - cost).ToString(), mPlayer.Text("MoneyLine/Value"));

            // The finished slot: claim the level; the attribute change pop-up shows it.
            object done = GetCard(104);
            // The level is read before the claim and done is read again after it, so the check
            // counts on the claim updating this same card object.
            int level = Lv(done);
            mPlayer.Ok("click Unit2/Clicker");
            mPlayer.Ok("click Panel3/FinishB");
            mPlayer.Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(level + 1, Lv(done));
            Assert.Equal(Name(done), mPlayer.Text("CardAttrChangeControl(Clone)/Offset/Name"));
            mPlayer.Ok("click CardAttrChangeControl(Clone)/Offset/BtnClose");
            Assert.False(mPlayer.Has("CardAttrChangeControl(Clone)"));

            // The slot still training: speed it up for the diamonds the server charged.
            int diamonds = mPlayer.Bank("jb");
            mPlayer.Ok("click Unit3/Clicker");
            Assert.True(mPlayer.Has("Panel3/QuickB"));
            mPlayer.Ok("click Panel3/QuickB");
            mPlayer.Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(diamonds - 24, mPlayer.Bank("jb"));
            mPlayer.Ok("click CardAttrChangeControl(Clone)/Offset/BtnClose");

            // Instant training: no level picked, so confirm is off; one level up costs tokens.
            mPlayer.Ok("click Unit1/Clicker");
            mPlayer.Expect("PlayerListPage(Clone)");
            // Excluding low by id keeps the second pick off the card just seated in the first
            // slot.
            object next = FindCard(delegate(object c) { return Lv(c) < mPlayer.Bank("lv") && !Training(c) && Id(c) != Id(low); });
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + RowOf(next) + "\"");
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect("PlayerTrainPage(Clone)");
            mPlayer.Ok("click Panel3/DirectB");
            mPlayer.Expect("ProTrainView/PlayerView");
            // With no level picked the confirm button is not tappable, and the tap below must open
            // no dialog.
            Assert.False(mPlayer.Tappable("PlayerView/ConfirmButton"));
            mPlayer.Ok("click PlayerView/ConfirmButton");
            Assert.False(mPlayer.Has("Dialog(Clone)"));
            int from = Lv(next);
            mPlayer.Ok("click PlayerView/Panel/UPButton");
            Assert.Equal("Lv." + from + "->Lv." + (from + 1), mPlayer.Text("PlayerView/Lv"));
            // Column 20 at the starting level is the token price shown for one level up.
            Assert.Equal(LevelTable(from, 20).ToString(), mPlayer.Text("PlayerView/Cost/Value"));
            mPlayer.Ok("click PlayerView/ConfirmButton");
            mPlayer.Expect("Dialog(Clone)");
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(from + 1, Lv(next));
            Assert.Equal(15, mPlayer.Bank("Pro_Train_Token"));
            Assert.False(mPlayer.Has("ProTrainView"));
            mPlayer.Ok("click CardAttrChangeControl(Clone)/Offset/BtnClose");
        }

        [Fact]
        public void StarUpPicksACardRaisesItsStarAndRefusesWithoutStones()
        {
            OpenFromMainPage("StarUp", "StarUpPage");
            // Nothing picked yet: no star-up button.
            Assert.False(mPlayer.Has("Panel2/UpgradeB"));
            mPlayer.Ok("click Panel2/CardBox");
            mPlayer.Expect("PlayerListPage(Clone)");
            // The server stand-in answers the star up for card 101.
            object card = GetCard(101);
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + RowOf(card) + "\"");
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect("StarUpPage(Clone)");
            Assert.Equal(Name(card), mPlayer.Text("Panel2/CardBox/CardShower/Name"));
            Assert.Equal("Costs Blessing Stone x 2", mPlayer.Text("DataBox/Num1"));
            Assert.Equal("Success rate: 90%", mPlayer.Text("DataBox/Rate"));

            int coins = mPlayer.Bank("yb");
            int stones = mPlayer.Bank("Zhufu_Stone");
            mPlayer.Ok("click Panel2/UpgradeB");
            mPlayer.Expect("CardAttrChangeControl(Clone)");
            // One star costs 2000 coins and 2 stones here, and the card's s field goes to 2.
            Assert.Equal(coins - 2000, mPlayer.Bank("yb"));
            Assert.Equal(stones - 2, mPlayer.Bank("Zhufu_Stone"));
            Assert.Equal(2, (int)PlayerSession.Get(GetCard(101), "s"));
            Assert.Equal("Star up", mPlayer.Text("CardAttrChangeControl(Clone)/Offset/StarUpTitle"));
            Assert.Equal("[00ff00]2[-]", mPlayer.Text("CardAttrChangeControl(Clone)/Offset/To"));
            mPlayer.Ok("click CardAttrChangeControl(Clone)/Offset/BtnClose");

            // The next star costs 3 stones, more than are left: refused in a dialog, nothing sent.
            Assert.Equal("Costs [ff0000]Blessing Stone x 3[-]", mPlayer.Text("DataBox/Num1").Replace("[ff0000]Costs ", "Costs [ff0000]"));
            mPlayer.Ok("click Panel2/UpgradeB");
            mPlayer.Expect("Dialog(Clone)");
            Assert.Equal("Not enough blessing stones. Exchange for more?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonCancel");
            // The star is still 2 after the cancel, since the refusal happens before any request.
            Assert.Equal(2, (int)PlayerSession.Get(GetCard(101), "s"));
        }

        [Fact]
        public void AwakenNeedsACopyFedThenAwakensTheCard()
        {
            OpenFromMainPage("Awake", "AwakePage");
            Assert.Equal("Tap to pick a player to awaken", mPlayer.Text("Home/AddTip"));

            // Card 108 has had its copy fed (ca 1 of 1): awaken it.
            mPlayer.Ok("click Home/Main");
            mPlayer.Expect("PlayerListPage(Clone)");
            object fed = GetCard(108);
            int row = RowOf(fed);
            Assert.Equal("Copies fed: 1/1", mPlayer.Text("CardMgrItem(Clone)/TipRoot/Tip#" + row));
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + row + "\"");
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect("AwakePage(Clone)");
            Assert.Equal(Name(fed), mPlayer.Text("Home/Main/Name"));
            mPlayer.Ok("click Home/BtnUpgrade");
            // The wait covers the awakening effect before the card's x field is read.
            mPlayer.Ok("wait 8");
            Assert.Equal(1, (int)PlayerSession.Get(GetCard(108), "x"));

            // Card 103 has no copy fed: awakening sends nothing; its slot feeds the copy 108.
            mPlayer.Ok("click Home/Main");
            mPlayer.Expect("PlayerListPage(Clone)");
            object main = GetCard(103);
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + RowOf(main) + "\"");
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect("AwakePage(Clone)");
            Assert.Equal("Add a copy", mPlayer.Text("Home/Data1/AddTip"));
            mPlayer.Ok("click Home/BtnUpgrade");
            // x stays 0 and no dialog opens: with no copy fed, the tap is dropped.
            Assert.Equal(0, (int)PlayerSession.Get(GetCard(103), "x"));
            Assert.False(mPlayer.Has("Dialog(Clone)"));
            mPlayer.Ok("click Home/Data1");
            mPlayer.Expect("PlayerListPage(Clone)");
            // The first row is taken as the copy; the null card at the end shows it was card 108,
            // now gone from the game's cards.
            mPlayer.Ok("click CardMgrItem(Clone)/Info");
            mPlayer.Ok("click PlayerView/Btn");
            mPlayer.Expect("Dialog(Clone)");
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Expect("AwakePage(Clone)");
            Assert.Null(GetCard(108));
        }
    }

    // The growth pages' common steps: the main page's Growth tiles and the cards as the game holds them.
    public abstract class GrowthJobs
    {
        protected PlayerSession mPlayer;

        /// <summary>
        /// The tile is a child of Growth and the page is found by its name plus "(Clone)", so tile
        /// and page must belong together.
        /// </summary>
        protected void OpenFromMainPage(string tile, string page)
        {
            mPlayer.Ok("click BtnGrowth");
            mPlayer.Ok("click Growth/" + tile);
            mPlayer.Expect(page + "(Clone)");
        }

        protected object GetCard(int id)
        {
            // The card comes from GameInfo.GetCard by reflection; the awakening test counts on it
            // giving null for a card no longer held.
            return mPlayer.Call("GameCore.GameInfo", "GetCard", id);
        }

        protected static int Lv(object card)
        {
            return (int)PlayerSession.Get(card, "lv");
        }

        protected static string Name(object card)
        {
            // The name sits on the card's nested card object, under its n field.
            return (string)PlayerSession.Get(card, "card", "n");
        }

        // The roster row (from 1) showing the card, in the select style's list.
        protected int RowOf(object card)
        {
            // Rows are addressed from 1 with the #n suffix, and the loop stops at the first row
            // that is missing; a card matches on name and "Lv" plus its level, so of two cards
            // alike in both, the first row is returned.
            for (int n = 1; mPlayer.Has("CardMgrItem(Clone)#" + n); n++)
            {
                if (mPlayer.Text("CardMgrItem(Clone)/Name#" + n) == Name(card) && mPlayer.Text("CardMgrItem(Clone)/Level#" + n) == "Lv" + Lv(card))
                {
                    return n;
                }
            }
            // On no match the failure message carries the screen dump, to show which rows were
            // there.
            Assert.Fail("no row for " + Name(card) + ":\n" + mPlayer.Dump());
            return 0;
        }
    }
}
