using Xunit;

namespace Game.Tests
{
    // The emblem picker of a new club, in a signed-in game against the server stand-in.
    public class UnionTrainEmblemJobTests : IClassFixture<SignedInGame>
    {
        private readonly SignedInGame mGame;
        private readonly PlayerSession p;

        public UnionTrainEmblemJobTests(SignedInGame game)
        {
            mGame = game;
            p = game.Player;
            p.Home();
        }

        [Fact]
        public void NewClubTakesTheEmblemThePickerShows()
        {
            mGame.Server.SetReply("get_my_union", "{\"data\": null, \"ii\": [], \"quit\": false}");
            p.Ok("click BtnMore");
            p.Ok("click More/Union");
            p.Ok("click BtnCreate");
            // The page's clip brings the picker in: the logos and the centred flag.
            p.Expect("UnionCreatePage(Clone)/Offset/FlagStyles/Lists/Logo/Grid/union_logo3");
            Assert.True(p.Has("Lists/Flag/Grid/flag1"));
            Assert.False(p.Has("Lists/Flag/Grid/flag2"));
            p.Ok("type UnionCreatePage(Clone)/Offset/Input \"Night Owls\"");
            p.Ok("click UnionCreatePage(Clone)/Offset/BtnCreate");
            Assert.Contains("POST /create_union uid=10001 nick=Night Owls icon=1111 ", mGame.Server.Log());
        }
    }
}
