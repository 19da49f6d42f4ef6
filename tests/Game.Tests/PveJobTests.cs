using System;
using Xunit;

namespace Game.Tests
{
    // The PvE modes as a player reaches them: signed in with a team, from the main page's match menu.
    // The tower (PataPage): the server says the best floor is 30 and the player holds 300 tower
    // coins (check-in); the reward tabs ask for floors 20, 40, ... (pve_pata_config top_floor 100).
    public class PveJobTests : IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        public PveJobTests()
        {
            mServer = TestServer.StartWithTeam();
            mPlayer = PlayerSession.SignedIn(mServer);
            mPlayer.Home();
            mPlayer.Ok("click BtnMatch");
        }

        public void Dispose()
        {
            mPlayer.Dispose();
            mServer.Dispose();
        }

        // Runs the game until the value is the expected one (a server reply takes wall time), at most
        // ten seconds; returns the last value.
        private int Settle(Func<int> value, int expected)
        {
            for (int i = 0; i < 100 && value() != expected; i++)
            {
                System.Threading.Thread.Sleep(10);
                mPlayer.Run(0.1f);
            }
            return value();
        }

        private string OpenTower()
        {
            PlayerSession p = mPlayer;
            p.Ok("click Pata");
            return p.WaitFor("Name label \"Coin bag\"");
        }

        [Fact]
        public void Tower_ListsRewardsByFloor_ARewardIsBought_TheDoubleBonusIsBoughtOnce()
        {
            PlayerSession p = mPlayer;
            string dump = OpenTower();
            Assert.Contains("PataPage(Clone)", dump);
            Assert.Equal("300", p.Text("PataPage(Clone)/Coins"));
            Assert.Contains("Name label \"Stone chest\"", dump);
            // The chest costs more coins than the player has: its price in red, its button off.
            Assert.Contains("PointValue label \"Price: [ff0000]500[-] tower coins\"", dump);
            Assert.Equal(1, mServer.Requests("pata_get_info"));
            Assert.Equal(1, mServer.Requests("pata_get_award_info"));

            // The floor-40 tab: floor 30 is the best, so its reward's floor is red.
            p.Ok("click \"LevelUnit(Clone)/Label#1\"");
            dump = p.Dump();
            Assert.Contains("Name label \"Diamond pouch\"", dump);
            Assert.Contains("LevelValue label \"Floor [ff0000]40[-]\"", dump);
            Assert.DoesNotContain("Stone chest", dump);

            p.Ok("click \"LevelUnit/Label\"");
            p.Ok("click \"AwardUnit/Button\"");
            dump = p.WaitFor("Rewards received");
            Assert.Contains("Count label \"5000\"", dump);
            Assert.Contains("POST /pata_get_award uid=10001 iid=1", mServer.Log());
            Assert.Equal("200", p.Text("PataPage(Clone)/Coins"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");

            p.Ok("click PlayButton");
            Assert.Equal("Double rewards", p.Text("Dialog(Clone)/Title"));
            p.Ok("click ButtonConfirm");
            Assert.Equal(80, Settle(delegate { return Convert.ToInt32(PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb")); }, 80));
            Assert.Equal(1, mServer.Requests("pata_buy_double"));
            // Bought: a second tap asks nothing.
            p.Ok("click PlayButton");
            Assert.False(p.Has("Dialog(Clone)"));
        }

        [Fact]
        public void Tower_ARefusedDoubleBonusShowsTheServersReason()
        {
            PlayerSession p = mPlayer;
            OpenTower();
            mServer.SetReply("pata_buy_double", "{\"code\": 1002, \"msg\": \"Not enough diamonds.\"}");
            p.Ok("click PlayButton");
            p.Ok("click ButtonConfirm");
            p.WaitFor("ButtonConfirmOnly");
            Assert.Equal("Not enough diamonds.", p.Text("Dialog(Clone)/Content"));
            p.Ok("click ButtonConfirmOnly");
            p.Ok("click PlayButton");
            Assert.True(p.Has("Dialog(Clone)"));
        }
    }
}
