using System;
using Xunit;

namespace Game.Tests
{
    // The existing-user path as the player joins it: login, server select with a team on the server,
    // check-in, loading, then the main page with its top bar; the top bar's sign-in button opens the
    // monthly sign-in window again after it was closed, and its + beside energy the supply window.
    public class MainPageTests : IDisposable
    {
        private readonly TestServer mServer = TestServer.StartWithTeam();
        private PlayerSession mPlayer;

        public void Dispose()
        {
            if (mPlayer != null)
            {
                mPlayer.Dispose();
            }
            mServer.Dispose();
        }

        [Fact]
        public void TheExistingUserReachesTheMainPageWhoseTopBarOpensItsWindows()
        {
            PlayerSession p = mPlayer = PlayerSession.SignedIn(mServer);
            p.WaitFor("DailyAttendControl(Clone)");

            Assert.True(p.Has("MainPage(Clone)"));
            Assert.True(p.Has("TopTitleControl(Clone)"));
            Assert.Equal(TestServer.TeamName, p.Text("TopTitleControl(Clone)/TitleBar/NameBar/BtnProfile/TeamName"));

            p.Ok("click DailyAttendControl(Clone)/BtnExit");
            Assert.False(p.Has("DailyAttendControl(Clone)"));
            p.Ok("click TopTitleControl(Clone)/TitleBar/Right/BtnSign");
            Assert.Contains("DailyAttendControl(Clone)", p.WaitFor("DailyAttendControl(Clone)"));

            // The + beside energy opens the supply window; buying with full energy is refused in a dialog.
            p.Ok("click DailyAttendControl(Clone)/BtnExit");
            p.Ok("click TitleBar/En/BtnAdd");
            p.Ok("click SupplyControl(Clone)/BtnBuy");
            Assert.Equal("Your energy is already full.", p.Text("Dialog(Clone)/Content"));
        }
    }
}
