using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    // The roster jobs as a player reaches them: one game signed in through an existing team (the
    // server stand-in's login lists it), login -> server select -> check-in -> loading -> main page,
    // then the pages through the top bar's menu and the main page's buttons.
    public class RosterJobTests : IClassFixture<RosterJobTests.Session>
    {
        public sealed class Session : IDisposable
        {
            public readonly TestServer Server = TestServer.StartWithTeam();
            public readonly PlayerSession Player;

            public Session()
            {
                Player = PlayerSession.SignedIn(Server);
            }

            public void Dispose()
            {
                Player.Dispose();
                Server.Dispose();
            }
        }

        private readonly PlayerSession mPlayer;

        public RosterJobTests(Session session)
        {
            mPlayer = session.Player;
            mPlayer.Home();
        }

        // The roster from the top bar's menu: TopTitleControl's BtnCard.
        private void OpenRoster()
        {
            mPlayer.Menu("BtnCard");
            Expect("PlayerListPage(Clone)");
        }

        private void Expect(string path)
        {
            mPlayer.WaitFor(path);
            Assert.True(mPlayer.Has(path), "no " + path + ":\n" + mPlayer.Dump());
        }

        private int Rows()
        {
            int n = 0;
            while (mPlayer.Has("PlayerView/Panel/Grid/SelectCardView/CardMgrItem(Clone)#" + (n + 1))
                || mPlayer.Has("PlayerView/Panel/Grid/CardMgrItem(Clone)#" + (n + 1)))
            {
                n++;
            }
            return n;
        }

        private string Text(string path)
        {
            return mPlayer.Text(path);
        }

        private List<object> Cards()
        {
            return PlayerSession.Items(mPlayer.Static("GameCore.GameInfo", "Cards"));
        }

        private object LayoutCard(string position)
        {
            return mPlayer.Call("GameCore.GameInfo", "GetLayoutCard", mPlayer.Enum("GameCore.LayoutPosition", position));
        }

        [Fact]
        public void RosterListsEveryCardAndFiltersByQuality()
        {
            OpenRoster();
            Assert.Equal(Cards().Count, Rows());
            Assert.True(Rows() > 1);

            mPlayer.Ok("click QualityInfo/BtnQuality");
            mPlayer.Ok("click QualityInfo/List/Quality2");
            Assert.Equal("Purple (3)", Text("QualityInfo/BtnQuality/Label"));
            int purple = Cards().FindAll(delegate(object c) { return Convert.ToInt32(PlayerSession.Get(c, "card", "q")) == 3; }).Count;
            Assert.Equal(purple, Rows());
        }

        [Fact]
        public void SellingNeedsAPickThenSellsThePickedCards()
        {
            OpenRoster();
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
            Assert.Equal("2", Text("PlayerView/Tip1/Value"));
            mPlayer.Ok("click PlayerView/Btn");
            Expect("SellInfo");
            Assert.Equal("2", Text("SellInfo/Count/Value"));
            mPlayer.Ok("click SellInfo/BtnConfirm");
            Assert.Equal("Sell the selected players for 5 coins?", Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            Expect("PlayerView/Btn3");

            Assert.Equal(before - 2, Cards().Count);
            Assert.Equal(rows - 2, Rows());
            Assert.Equal(50005, Convert.ToInt32(PlayerSession.Get(mPlayer.Static("GameCore.GameInfo", "Bank"), "yb")));
            Assert.Equal("50,005", Text("TopTitleControl(Clone)/TitleBar/Gold/LabelGold"));
            Assert.False(mPlayer.Has("SellInfo"));
        }

        [Fact]
        public void CardInfoShowsThePickedCardAndItsDetails()
        {
            OpenRoster();
            mPlayer.Ok("click CardMgrItem(Clone)/itemInfo");
            Expect("CardInfoControl(Clone)");
            string name = Text("CardMgrItem(Clone)/Name");
            Assert.Equal(name, Text("CardInfoControl(Clone)/Offset/Title"));
            Assert.Equal(name, Text("CardInfoControl(Clone)/Offset/PlayerCard/Name"));
            Assert.Contains("Shooting touch", Text("AttDetailState/Offset/Label0"));
            Assert.False(mPlayer.Has("AttDetailState/Offset/Label2"));
            Assert.NotEqual("[40c0ff][-]", Text("Attribute/Values/Value0"));

            mPlayer.Ok("click CardInfoControl(Clone)/Mask");
            Assert.False(mPlayer.Has("CardInfoControl(Clone)"));
        }

        [Fact]
        public void LineUpShowsTheSlotsCardAndTeamSkill()
        {
            // The main page's team management view: its LineUp button.
            mPlayer.Ok("click MainPage(Clone)/Bottom/BtnManage");
            mPlayer.Ok("click MainPage(Clone)/SlidePanel/Views/Manage/LineUp");
            Expect("LineUpPage(Clone)");
            Assert.Equal(PlayerSession.Get(LayoutCard("LayoutPosition_PG"), "card", "n"), Text("LineUpPage(Clone)/Card/Name"));
            Assert.Equal("Fast Break", Text("LineUpPage(Clone)/TeamSkill/Label"));

            // The second position button is PF, whose team skill differs; C has none.
            mPlayer.Ok("click Positions/Pos1");
            Assert.Equal(PlayerSession.Get(LayoutCard("LayoutPosition_PF"), "card", "n"), Text("LineUpPage(Clone)/Card/Name"));
            Assert.Equal("Zone Defense", Text("LineUpPage(Clone)/TeamSkill/Label"));
            mPlayer.Ok("click Positions/Pos2");
            Assert.False(mPlayer.Has("LineUpPage(Clone)/TeamSkill"));

            // Switching the PF card: its card info, the roster in switch style (only the bench cards
            // that can play PF), pick one, and the lineup shows it.
            mPlayer.Ok("click Positions/Pos1");
            object old = LayoutCard("LayoutPosition_PF");
            mPlayer.Ok("click LineUpPage(Clone)/Card");
            Expect("CardInfoControl(Clone)/Offset/BtnSwitch");
            mPlayer.Ok("click CardInfoControl(Clone)/Offset/BtnSwitch");
            Expect("PlayerListPage(Clone)");
            Assert.Equal(1, Rows());
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            Expect("LineUpPage(Clone)");
            object now = LayoutCard("LayoutPosition_PF");
            Assert.NotEqual(PlayerSession.Get(old, "_id"), PlayerSession.Get(now, "_id"));
            Assert.Equal(PlayerSession.Get(now, "card", "n"), Text("LineUpPage(Clone)/Card/Name"));
        }
    }
}
