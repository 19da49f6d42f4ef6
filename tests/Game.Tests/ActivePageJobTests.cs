/*
 * Each step of the task menu's activity page is driven here as a player would, against a test
 * server that already has a team. The test checks the listed tasks, the points and the chest
 * buttons through UI text and the server's request counts.
 */
using System;
using Xunit;

namespace Game.Tests
{
    public class ActivePageJobTests
    {
        [Fact]
        public void ActivityLinesPointsAndChests()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                p.Home();
                p.Menu("BtnTask");
                // WaitFor returns the UI dump once the third line exists, so the task titles are
                // checked in that dump.
                string dump = p.WaitFor("Offset/Lines/Grid/Line002");
                Assert.Equal(1, server.Requests("active_get_info"));
                Assert.Contains("League match", dump);
                Assert.Contains("Train a player", dump);
                Assert.Contains("Cheer a friend", dump);
                Assert.Equal("40", p.Text("Offset/Points/Num"));
                Assert.Equal("20", p.Text("Offset/Points/Need"));

                // Open tasks sort first; tapping a tile shows its detail.
                Assert.Equal("Train players: 1/2", p.Text("Offset/Detail/Info"));
                p.Ok("click Offset/Lines/Grid/Line001");
                Assert.Equal("Cheer friends: 2/5", p.Text("Offset/Detail/Info"));

                // Chest 60 is not reached yet: its button sends nothing.
                p.Ok("click Offset/Award/UIPanel/Grid/AwardItem(Clone)/Button");
                // Lets the session run for a second, so any request the click sent would be
                // counted before the zero is asserted.
                p.Run(1f);
                Assert.Equal(0, server.Requests("active_claim"));

                // Chest 30 is reached: it is claimed and hidden.
                p.Ok("click Offset/Award/UIPanel/Grid/AwardItem/Button");
                p.WaitFor("ItemGroupInfoControl");
                Assert.Equal(1, server.Requests("active_claim"));
                Assert.False(p.Has("Offset/Award/UIPanel/Grid/AwardItem"));
            }
        }
    }
}
