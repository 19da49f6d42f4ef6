using Xunit;

namespace Game.Tests
{
    // The club's training page from the guild home, and the emblem picker of a new club, in one
    // signed-in game against the server stand-in.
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
        public void TrainingListsTheSkillsAndUpgradesTheSelectedOne()
        {
            // A level 1 club trains its skills up to level 2.
            mGame.Server.SetReply("get_my_union", UnionJobTests.MyUnion);
            p.Ok("click BtnMore");
            p.Ok("click More/Union");
            p.Ok("click Cards/BtnTrain");
            p.WaitFor("UnionTrainItem(Clone)/Name");
            Assert.Equal(1, mGame.Server.Requests("union_get_train"));
            Assert.Equal("Shooting drills", p.Text("UnionTrainItem(Clone)/Name#1"));
            Assert.Equal("Lv.0/2", p.Text("UnionTrainItem(Clone)/Level#2"));
            Assert.Equal("Stamina +6", p.Text("UnionTrainItem(Clone)/Tips#3"));
            // The first skill is selected: the box offers its level 2.
            Assert.Equal("Shooting +12", p.Text("UnionTrainPage(Clone)/Offset/Upgrade/Tip"));
            Assert.Equal("120", p.Text("UnionTrainPage(Clone)/Offset/Upgrade/Cost"));

            p.Ok("click \"UnionTrainItem(Clone)#2\"");
            Assert.Equal("Defense drills", p.Text("UnionTrainPage(Clone)/Offset/Upgrade/Name"));
            Assert.Equal("100", p.Text("UnionTrainPage(Clone)/Offset/Upgrade/Cost"));
            p.Ok("click UnionTrainPage(Clone)/Offset/Upgrade/BtnUpgrade");
            Assert.Contains("POST /union_upgrade_train uid=10001 id=1 ", mGame.Server.Log());
            // The reply's level 1: the row and the box move on to level 2.
            Assert.Equal("Lv.1/2", p.Text("UnionTrainItem(Clone)/Level#2"));
            Assert.Equal("Defense +12", p.Text("UnionTrainPage(Clone)/Offset/Upgrade/Tip"));
            Assert.Equal("120", p.Text("UnionTrainPage(Clone)/Offset/Upgrade/Cost"));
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
            // A flick one logo on (a cell is 80 wide) centres the second logo: logo 2, the rest the first.
            p.Ok("drag UnionCreatePage(Clone)/Offset/FlagStyles/Lists/Logo -80 0");
            p.Ok("type UnionCreatePage(Clone)/Offset/Input \"Night Owls\"");
            p.Ok("click UnionCreatePage(Clone)/Offset/BtnCreate");
            Assert.Contains("POST /create_union uid=10001 nick=Night Owls icon=2111 ", mGame.Server.Log());
        }
    }
}
