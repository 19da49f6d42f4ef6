/*
 * These tests drive one shared signed-in game through the roster and lineup pages, checking what
 * the screens show against GameCore.GameInfo's card data read through the player session. xUnit
 * builds a new RosterJobTests for each test, but IClassFixture shares a single SignedInGame across
 * all of them, so each test starts by going back to the main page. The tests can change the shared
 * game, since selling removes cards. Counts are therefore read from the data at the moment of the
 * check, not written into the test. Rows counts the list the player sees, while Cards and
 * LayoutCard read the game's own state for comparison.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    // The roster jobs as a player reaches them: one game signed in through an existing team (the
    // server stand-in's login lists it), login -> server select -> check-in -> loading -> main page,
    // then the pages through the top bar's menu and the main page's buttons.
    public class RosterJobTests : IClassFixture<SignedInGame>
    {
        /// <summary>
        /// The shared game's player; any page left open or any card sold stays for the next test.
        /// </summary>
        private readonly PlayerSession mPlayer;

        /// <summary>
        /// Home runs first in every test, because the page a previous test ended on is still open
        /// in the shared game.
        /// </summary>
        public RosterJobTests(SignedInGame session)
        {
            mPlayer = session.Player;
            mPlayer.Home();
        }

        // The roster from the top bar's menu: TopTitleControl's BtnCard.
        private void OpenRoster()
        {
            // Expect makes the test fail here if the menu button did not open the roster page.
            mPlayer.Menu("BtnCard");
            mPlayer.Expect("PlayerListPage(Clone)");
        }

        /// <summary>
        /// Counts rows by asking for the 1st, 2nd, 3rd match and so on until one is missing, so the
        /// count stops at the first gap and is 0 on an empty list. For three rows, #1 to #3 are
        /// found, #4 is not, and the result is 3.
        /// </summary>
        private int Rows()
        {
            int n = 0;
            // Rows sit under SelectCardView when the roster opens in switch style and directly
            // under Grid otherwise, so either path counts.
            while (mPlayer.Has("PlayerView/Panel/Grid/SelectCardView/CardMgrItem(Clone)#" + (n + 1))
                || mPlayer.Has("PlayerView/Panel/Grid/CardMgrItem(Clone)#" + (n + 1)))
            {
                n++;
            }
            return n;
        }

        private List<object> Cards()
        {
            // Reads the static Cards member of GameCore.GameInfo inside the running game and turns
            // it into a list, so its Count is the number of cards the player owns.
            return PlayerSession.Items(mPlayer.Static("GameCore.GameInfo", "Cards"));
        }

        private object LayoutCard(string position)
        {
            // Turns the name, such as "LayoutPosition_PF", into the game's enum value and asks
            // GameInfo for the card in that lineup slot.
            return mPlayer.Call("GameCore.GameInfo", "GetLayoutCard", mPlayer.Enum("GameCore.LayoutPosition", position));
        }

        [Fact]
        public void RosterListsEveryCardAndFiltersByQuality()
        {
            OpenRoster();
            // With no filter, every owned card has exactly one row.
            Assert.Equal(Cards().Count, Rows());
            // At least two rows are needed, or the quality filter below could not show any
            // narrowing.
            Assert.True(Rows() > 1);

            mPlayer.Ok("click QualityInfo/BtnQuality");
            mPlayer.Ok("click QualityInfo/List/Quality2");
            Assert.Equal("Purple (3)", mPlayer.Text("QualityInfo/BtnQuality/Label"));
            // The filtered list is checked against the cards whose card.q is 3, counted from the
            // data.
            int purple = Cards().FindAll(delegate(object c) { return Convert.ToInt32(PlayerSession.Get(c, "card", "q")) == 3; }).Count;
            Assert.Equal(purple, Rows());
        }

        [Fact]
        public void SellingNeedsAPickThenSellsThePickedCards()
        {
            OpenRoster();
            // The second tab lists fewer rows than there are cards, which the next checks confirm.
            mPlayer.Ok("click Tabs/Title2");
            int before = Cards().Count;
            int rows = Rows();
            Assert.True(rows > 1);
            Assert.True(rows < before);

            // Nothing picked: the confirm button is disabled and no sell summary opens.
            mPlayer.Ok("click PlayerView/Btn");
            Assert.False(mPlayer.Has("SellInfo"));

            mPlayer.Ok("click CardMgrItem(Clone)/Info");
            mPlayer.Ok("click CardMgrItem(Clone)/Info#2");
            // Picking two rows raises the picked counter to 2 before the sell summary is opened.
            Assert.Equal("2", mPlayer.Text("PlayerView/Tip1/Value"));
            mPlayer.Ok("click PlayerView/Btn");
            mPlayer.Expect("SellInfo");
            Assert.Equal("2", mPlayer.Text("SellInfo/Count/Value"));
            mPlayer.Ok("click SellInfo/BtnConfirm");
            Assert.Equal("Sell the selected players for 5 coins?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Expect("PlayerView/Btn3");

            // Both picked cards leave the data and the list.
            Assert.Equal(before - 2, Cards().Count);
            Assert.Equal(rows - 2, Rows());
            // The bank's yb value and the top bar must agree, the label showing it with a
            // thousands separator.
            Assert.Equal(50005, Convert.ToInt32(PlayerSession.Get(mPlayer.Static("GameCore.GameInfo", "Bank"), "yb")));
            Assert.Equal("50,005", mPlayer.Text("TopTitleControl(Clone)/TitleBar/Gold/LabelGold"));
            Assert.False(mPlayer.Has("SellInfo"));
        }

        [Fact]
        public void CardInfoShowsThePickedCardAndItsDetails()
        {
            OpenRoster();
            mPlayer.Ok("click CardMgrItem(Clone)/itemInfo");
            mPlayer.Expect("CardInfoControl(Clone)");
            // The first row's name is read so the card info can be matched against it.
            string name = mPlayer.Text("CardMgrItem(Clone)/Name");
            Assert.Equal(name, mPlayer.Text("CardInfoControl(Clone)/Offset/Title"));
            Assert.Equal(name, mPlayer.Text("CardInfoControl(Clone)/Offset/PlayerCard/Name"));
            Assert.Contains("Shooting touch", mPlayer.Text("AttDetailState/Offset/Label0"));
            // Only two detail lines are shown: Label0 and Label1 exist, Label2 does not.
            Assert.False(mPlayer.Has("AttDetailState/Offset/Label2"));
            // The attribute value must not be an empty coloured run.
            Assert.NotEqual("[40c0ff][-]", mPlayer.Text("Attribute/Values/Value0"));

            // Tapping the mask outside the card info closes it.
            mPlayer.Ok("click CardInfoControl(Clone)/Mask");
            Assert.False(mPlayer.Has("CardInfoControl(Clone)"));
        }

        [Fact]
        public void LineUpShowsTheSlotsCardAndTeamSkill()
        {
            // The main page's team management view: its LineUp button.
            mPlayer.Ok("click MainPage(Clone)/Bottom/BtnManage");
            mPlayer.Ok("click MainPage(Clone)/SlidePanel/Views/Manage/LineUp");
            mPlayer.Expect("LineUpPage(Clone)");
            // The lineup opens on the PG slot, and its shown name must match the card in that
            // slot.
            Assert.Equal(PlayerSession.Get(LayoutCard("LayoutPosition_PG"), "card", "n"), mPlayer.Text("LineUpPage(Clone)/Card/Name"));
            Assert.Equal("Fast Break", mPlayer.Text("LineUpPage(Clone)/TeamSkill/Label"));

            // The second position button is PF, whose team skill differs; C has none.
            mPlayer.Ok("click Positions/Pos1");
            Assert.Equal(PlayerSession.Get(LayoutCard("LayoutPosition_PF"), "card", "n"), mPlayer.Text("LineUpPage(Clone)/Card/Name"));
            Assert.Equal("Zone Defense", mPlayer.Text("LineUpPage(Clone)/TeamSkill/Label"));
            mPlayer.Ok("click Positions/Pos2");
            Assert.False(mPlayer.Has("LineUpPage(Clone)/TeamSkill"));

            // Switching the PF card: its card info, the roster in switch style (only the bench cards
            // that can play PF), pick one, and the lineup shows it.
            mPlayer.Ok("click Positions/Pos1");
            // The current PF card is kept so the switch can be proved by a change of _id.
            object old = LayoutCard("LayoutPosition_PF");
            mPlayer.Ok("click LineUpPage(Clone)/Card");
            mPlayer.Expect("CardInfoControl(Clone)/Offset/BtnSwitch");
            mPlayer.Ok("click CardInfoControl(Clone)/Offset/BtnSwitch");
            mPlayer.Expect("PlayerListPage(Clone)");
            // In switch style exactly one bench card is eligible for PF.
            Assert.Equal(1, Rows());
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect("LineUpPage(Clone)");
            object now = LayoutCard("LayoutPosition_PF");
            // Comparing _id rather than the name proves that a different card now fills the slot.
            Assert.NotEqual(PlayerSession.Get(old, "_id"), PlayerSession.Get(now, "_id"));
            Assert.Equal(PlayerSession.Get(now, "card", "n"), mPlayer.Text("LineUpPage(Clone)/Card/Name"));
        }
    }
}
