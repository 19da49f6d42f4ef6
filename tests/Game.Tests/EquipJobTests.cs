using System;
using Xunit;

namespace Game.Tests
{
    // The equipment list as a player reaches it: signed in through an existing team, the top bar's
    // menu opens EquipListPage; its sell tab picks gear and sells it through sale_equip, its
    // fragments tab fuses fragments into gear.
    public class EquipJobTests : IDisposable
    {
        private readonly TestServer mServer = TestServer.StartWithTeam();
        private readonly PlayerSession mPlayer;

        public EquipJobTests()
        {
            mPlayer = PlayerSession.SignedIn(mServer);
            mPlayer.Home();
        }

        public void Dispose()
        {
            mPlayer.Dispose();
            mServer.Dispose();
        }

        private int Rows()
        {
            int n = 0;
            while (mPlayer.Has("EquipView/Panel/Grid/EquipMgrItem(Clone)#" + (n + 1)))
            {
                n++;
            }
            return n;
        }

        [Fact]
        public void EquipListSellsThePickedGear()
        {
            mPlayer.Menu("BtnEquip");
            mPlayer.WaitFor("EquipListPage(Clone)");
            Assert.Equal(3, Rows());
            Assert.Equal("Court Shoes", mPlayer.Text("EquipMgrItem(Clone)/Name"));

            // The sell tab lists each piece with its price; selling with nothing picked opens nothing.
            mPlayer.Ok("click Tabs/Title2");
            Assert.Equal("105", mPlayer.Text("EquipMgrItem(Clone)/Tip"));
            mPlayer.Ok("click EquipView/BtnSell");
            Assert.False(mPlayer.Has("SellInfo"));

            mPlayer.Ok("click EquipMgrItem(Clone)/Info");
            mPlayer.Ok("click EquipMgrItem(Clone)/Info#2");
            Assert.Equal("310", mPlayer.Text("EquipView/Tip3/Value"));
            mPlayer.Ok("click EquipView/BtnSell");
            Assert.Equal("2", mPlayer.Text("SellInfo/Count/Value"));
            mPlayer.Ok("click SellInfo/BtnConfirm");
            Assert.Equal("Sell the selected gear for 310 coins?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.WaitFor("50,310");

            Assert.Equal(1, mServer.Requests("sale_equip"));
            Assert.Contains("uiids=201-202", mServer.Log());
            Assert.Equal(1, Rows());
            Assert.Equal("Headband", mPlayer.Text("EquipMgrItem(Clone)/Name"));
            Assert.Equal("50,310", mPlayer.Text("TopTitleControl(Clone)/TitleBar/Gold/LabelGold"));
            Assert.False(mPlayer.Has("SellInfo"));
        }

        // The fragments tab: the orange row holds 12 of the 10 fragments its piece needs; fusing
        // sends its id and, after the effect, the row keeps the 2 left (too few to fuse again) and
        // the new piece is on the gear tab.
        [Fact]
        public void GearFragmentsFuseIntoAPiece()
        {
            mPlayer.Menu("BtnEquip");
            mPlayer.WaitFor("EquipListPage(Clone)");
            mPlayer.Ok("click Tabs/Title3");
            mPlayer.Expect("FragmentView/Panel/Grid/element:0");
            Assert.Equal("[ff8400]Pro Sneakers(frag)[-]", mPlayer.Text("element:0/Name"));
            Assert.Equal("12", mPlayer.Text("element:0/Num"));
            Assert.Equal("10", mPlayer.Text("element:0/Need"));

            mPlayer.Ok("click element:0/Btn");
            mPlayer.WaitFor("Num label \"2\"");
            mPlayer.Ok("wait 8");
            Assert.Contains("crumid=30501", mServer.Log());
            Assert.Equal("2", mPlayer.Text("element:0/Num"));
            Assert.False(mPlayer.Tappable("element:0/Btn"));

            mPlayer.Ok("click Tabs/Title1");
            mPlayer.WaitFor("EquipView/Panel/Grid/EquipMgrItem(Clone)#4");
            Assert.Equal(4, Rows());
            Assert.Contains("Name label \"Pro Sneakers\"", mPlayer.Dump());
        }
    }
}
