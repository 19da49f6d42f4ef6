using Xunit;

namespace Game.Tests
{
    // The guild pages that open from the guild home (UnionMainPage) of a player who leads a club,
    // through the player's typed commands against the server stand-in.
    public class UnionJobTests
    {
        // The player's club, led by the player's own team (1001).
        private const string MyUnion = "{\"data\": {\"_id\": \"u2001\", \"l\": 1001, \"ln\": \"Tester Team\", \"u\": {\"n\": \"Night Owls\", \"i\": 1111,"
            + " \"lv\": 1, \"exp\": 150, \"mc\": 2, \"v\": 300, \"txt\": \"Welcome to the club!\"}}, \"ii\": [], \"quit\": false}";

        private static void Dialog(PlayerSession p, string text)
        {
            Assert.Equal(text, p.Text("Dialog(Clone)/Content"));
        }

        private static void OpenUnion(TestServer server, PlayerSession p)
        {
            server.SetReply("get_my_union", MyUnion);
            p.Home();
            p.Ok("click BtnMore");
            p.Ok("click More/Union");
            p.WaitFor("UnionMainPage(Clone)/Root/Name");
        }

        [Fact]
        public void LeaderChangesTheClubEmblemUntilTheDiamondsRunShort()
        {
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = PlayerSession.SignedIn(server))
            {
                OpenUnion(server, p);
                p.Ok("click Emblem/ChangeCollider");
                Assert.Equal("50", p.Text("ChangeUnionLogoPage(Clone)/Offset/Cost/Label"));
                p.Ok("click ChangeUnionLogoPage(Clone)/Offset/BtnConfirm");
                Dialog(p, "Change the club emblem?");
                p.Ok("click Dialog(Clone)/ButtonConfirm");
                Assert.Equal(1, server.Requests("change_union_logo"));
                Assert.Contains("icon=1111 ", server.Log());
                p.WaitFor("UnionMainPage(Clone)/Root/Name");
                Assert.Equal(30, PlayerSession.Get(p.Static("GameCore.GameInfo", "Bank"), "jb"));

                // 30 diamonds left: the next change asks for a recharge and sends nothing.
                p.Ok("click Emblem/ChangeCollider");
                p.Ok("click ChangeUnionLogoPage(Clone)/Offset/BtnConfirm");
                Dialog(p, "Not enough diamonds to change the emblem.");
                Assert.True(p.Has("Dialog(Clone)/ButtonCharge"));
                Assert.Equal(1, server.Requests("change_union_logo"));
            }
        }
    }
}
