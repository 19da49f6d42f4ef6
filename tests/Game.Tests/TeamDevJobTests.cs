using System;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    // The team development jobs as a player reaches them: the main page's Manage tiles (the hub,
    // coach, talents, team skills), through the shared PlayerSession with the server stand-in on a
    // loopback port (an existing team: login -> server select -> check-in -> main page).
    public class TeamDevJobTests : IClassFixture<TeamServer>, IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test signs in again and starts from
        /// the main page that Home reaches.
        /// </summary>
        public TeamDevJobTests(TeamServer server)
        {
            mServer = server.Server;
            mPlayer = PlayerSession.SignedIn(mServer);
            mPlayer.Home();
        }

        /// <summary>
        /// Runs after each test and closes only the player session; the server belongs to the
        /// fixture and is not disposed here.
        /// </summary>
        public void Dispose()
        {
            mPlayer.Dispose();
        }

        /// <summary>
        /// Opens a Manage tile from the main page's bottom bar and waits for the page's clone, e.g.
        /// ("Coach", "CoachTrainPage") waits for "CoachTrainPage(Clone)". It only works from the
        /// main page.
        /// </summary>
        private void OpenFromMainPage(string tile, string page)
        {
            mPlayer.Ok("click BtnManage");
            mPlayer.Ok("click Manage/" + tile);
            mPlayer.Expect(page + "(Clone)");
        }

        /// <summary>
        /// Waits for a dialog, checks its text and dismisses it with the single confirm button, so
        /// it fits only dialogs that show ButtonConfirmOnly.
        /// </summary>
        private void CloseDialog(string text)
        {
            mPlayer.Expect("Dialog(Clone)");
            Assert.Equal(text, mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirmOnly");
        }

        [Fact]
        public void HubOpensTheTeamPages()
        {
            // The hub must show no Lock cover for its entries to be usable.
            OpenFromMainPage("Team", "TeamPage");
            Assert.False(mPlayer.Has("TeamPage(Clone)/Lock"));
            mPlayer.Ok("click Entries/BtnCoach");
            mPlayer.Expect("CoachTrainPage(Clone)");
            // Back to the main page first, because OpenFromMainPage starts by tapping the bottom
            // bar's Manage button.
            mPlayer.Home();
            OpenFromMainPage("Team", "TeamPage");
            mPlayer.Ok("click Entries/BtnTeamSkill");
            mPlayer.Expect("TeamSkillPage(Clone)");
        }

        [Fact]
        public void CoachTrainsWithBenchPlayersAndLevelsUp()
        {
            OpenFromMainPage("Coach", "CoachTrainPage");
            Assert.Equal("Lv.1", mPlayer.Text("Coach0/Lv"));
            Assert.Equal("Lv.3", mPlayer.Text("Coach4/Lv"));

            // The center coach is at the top level: no training.
            mPlayer.Ok("click Coach4");
            // A coach at the top level keeps the training button but it takes no taps.
            Assert.False(mPlayer.Tappable("TrainBtn"));
            // The back button returns from the coach's detail view to the coach list view.
            mPlayer.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            Assert.True(mPlayer.Has("CoachTrainPage(Clone)/View01"));

            mPlayer.Ok("click Coach0");
            Assert.Equal("LV.1", mPlayer.Text("View02/TipLeft"));
            Assert.Equal("Speed +2", mPlayer.Text("Now/Plus0/Label"));
            Assert.Equal("Shooting +2", mPlayer.Text("Next/Tip2/Label"));
            mPlayer.Ok("click TrainBtn");
            mPlayer.Expect("CoachTrainSelectPage(Clone)");

            // Nothing picked yet.
            mPlayer.Ok("click BtnConfirm");
            CloseDialog("Pick at least one player to train with.");

            // The three bench players are listed; two of them (20 and 40 experience) lift the
            // coach from 30 to 90, level 2.
            Assert.Equal("Tyler Grant", mPlayer.Text("PlayerUnit(Clone)(Clone)/PlayerName#1"));
            Assert.Equal("Andre Cole", mPlayer.Text("PlayerUnit(Clone)(Clone)/PlayerName#2"));
            mPlayer.Ok("click \"PlayerUnit(Clone)(Clone)#1\"");
            mPlayer.Ok("click \"PlayerUnit(Clone)(Clone)#2\"");
            mPlayer.Ok("wait 2");
            // Two players picked: 30 + 20 + 40 = 90 experience, which the preview already shows as
            // level 2 before anything is sent.
            Assert.Equal("2", mPlayer.Text("Info/Count"));
            Assert.Equal("LV.2", mPlayer.Text("Info/CurLV"));

            // Andre Cole is of high quality: confirmed in a dialog first.
            mServer.EditReply("get_team_coach", delegate(JsonNode reply) { reply["my"][0] = 90; });
            // The coach reply now holds 90 experience, set just above before this tap, so the
            // coach data read back after training shows level 2.
            mPlayer.Ok("click BtnConfirm");
            // Accepting the high-quality warning is what lets the training request go out.
            CloseDialog("A picked player is of high quality. Train with it anyway?");
            mPlayer.Expect("CoachTrainPage(Clone)");
            mPlayer.Ok("wait 3");
            // The two used cards are sent joined by '-', with career 0 for the first coach.
            Assert.Contains("ucids=107-108 career=0", mServer.Log());
            // A card spent on training is gone from the client's card list.
            Assert.Null(mPlayer.Call("GameCore.GameInfo", "GetCard", 107));
            Assert.Equal("LV.2", mPlayer.Text("View02/TipLeft"));
            Assert.Equal("Shooting +2", mPlayer.Text("Now/Plus2/Label"));
        }

        [Fact]
        public void TeamSkillsUpgradeForCoinsAndShowTheSlots()
        {
            OpenFromMainPage("TeamSkill", "TeamSkillPage");
            Assert.Equal("Fast Break", mPlayer.Text("Top/SkillItem(Clone)/Name#1"));
            Assert.Equal("1 / 3", mPlayer.Text("Top/SkillItem(Clone)/Lv#1"));
            Assert.Equal("Full Court Press", mPlayer.Text("Center/SkillItem(Clone)/Name"));

            // Level 1 to 2 of Fast Break costs 100 x 10 coins.
            mPlayer.Ok("click \"SkillItem(Clone)#1\"");
            Assert.Equal("Now: The team runs the floor: +5% speed.", mPlayer.Text("Des/Des2"));
            mPlayer.Ok("click BtnUpgrade");
            mPlayer.Expect("Dialog(Clone)");
            // The price is 100 x 10 = 1000 coins.
            Assert.Equal("Upgrade the skill for 1000 coins?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Ok("wait 2");
            Assert.Equal(1, mServer.Requests("up_team_skill"));
            // After the single 1000-coin upgrade the bank reads 49000 in the client and on the
            // page.
            Assert.Equal(49000, mPlayer.Bank("yb"));
            Assert.Equal("49000", mPlayer.Text("Gold/Value"));
            Assert.Equal("2 / 3", mPlayer.Text("Top/SkillItem(Clone)/Lv#1"));

            // Full Court Press costs 100 x 1000 coins, more than the bank holds; Triangle Offense
            // is locked below team level 30.
            mPlayer.Ok("click \"SkillItem(Clone)#3\"");
            mPlayer.Ok("click BtnUpgrade");
            mPlayer.Expect("Dialog(Clone)");
            // 100 x 1000 = 100000 coins against 49000 held, so the upgrade is refused in a dialog.
            Assert.Equal("Not enough coins: the upgrade costs 100000.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonCancel");
            mPlayer.Ok("click \"SkillItem(Clone)#4\"");
            mPlayer.Ok("click BtnUpgrade");
            CloseDialog("Unlocks at team level 30.");
            // Neither refused upgrade reached the server; the count is still the one successful
            // upgrade.
            Assert.Equal(1, mServer.Requests("up_team_skill"));

            // Unselected, the tab button shows the skills set on the line-up slots.
            mPlayer.Ok("click \"SkillItem(Clone)#4\"");
            // With no skill selected, the panel's button switches from the skill list to the slot
            // view.
            mPlayer.Ok("click Panel/Button");
            Assert.Equal("Fast Break", mPlayer.Text("SetView/Slot0/Name"));
            Assert.Equal("Zone Defense", mPlayer.Text("SetView/Slot3/Name"));
            // An empty slot shows a plus in place of a skill name.
            Assert.True(mPlayer.Has("SetView/Slot1/Plus"));
            // In the slot view the same button now leads back to the skill list.
            Assert.Equal("Skill list", mPlayer.Text("Panel/Button/Label"));
        }

        [Fact]
        public void TeamSkillSlotsSwitchAndUpgradeFromTheTalentPage()
        {
            OpenFromMainPage("Talent", "TalentPage");
            mPlayer.Ok("click SelectView/ConfirmBtn");
            mPlayer.Expect("SkillMgrItem(Clone)");
            Assert.Equal("Zone Defense", mPlayer.Text("SkillMgrItem(Clone)/Name#2"));
            Assert.Equal("PF", mPlayer.Text("SkillMgrItem(Clone)/Checkbox/Pos#2"));

            // Zone Defense goes onto the shooting guard's slot.
            mPlayer.Ok("click \"SkillMgrItem(Clone)/Info#2\"");
            Assert.Equal("2000", mPlayer.Text("Tip3/Num"));
            mPlayer.Ok("click BtnConfirm");
            Assert.Equal("Tyler Grant", mPlayer.Text("Heads/Head1/Name"));
            mPlayer.Ok("click Heads/Head1");
            mPlayer.Ok("wait 1");
            // The shooting guard's slot is career 1, the second head; Zone Defense is skill 15002.
            Assert.Contains("switch_team_skill uid=10001 sid=15002 career=1", mServer.Log());
            Assert.False(mPlayer.Has("SkillListPage(Clone)/PlayerView"));
            // The list row now shows the skill's new position without reopening the page.
            Assert.Equal("SG", mPlayer.Text("SkillMgrItem(Clone)/Checkbox/Pos#2"));

            mPlayer.Ok("click BtnUpgrade");
            mPlayer.Expect("Dialog(Clone)");
            Assert.Equal("Upgrade the skill for 2000 coins?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Ok("wait 1");
            Assert.Equal("2/3", mPlayer.Text("SkillMgrItem(Clone)/Level#2"));
            Assert.Equal(49000, mPlayer.Bank("yb"));
        }

        [Fact]
        public void TalentsTakePointsResetAndChooseAType()
        {
            OpenFromMainPage("Talent", "TalentPage");
            // Offense is the chosen type; one of the six points is on Sharp Shooter.
            Assert.Equal("Shooting +2", mPlayer.Text("Btn0/Talent0/LabelDes"));
            Assert.False(mPlayer.Has("Btn0/filter"));
            Assert.True(mPlayer.Has("Btn1/filter"));
            Assert.Equal("Talent points: [ffff00]6[-]", mPlayer.Text("SelectView/TalentPoints"));
            mPlayer.Ok("click Btn0");
            mPlayer.Expect("SkillMgrItem(Clone)");
            // 6 points, 1 of them already on Sharp Shooter, leaves 5.
            Assert.Equal("5", mPlayer.Text("Tip1/Value"));

            // A second point on Sharp Shooter, a first one on Quick Hands.
            mPlayer.Ok("click Btn/BtnConfirm");
            mPlayer.Ok("wait 1");
            Assert.Equal("2/3", mPlayer.Text("SkillMgrItem(Clone)/Level#1"));
            mPlayer.Ok("click \"SkillMgrItem(Clone)/Info#2\"");
            mPlayer.Ok("click Btn/BtnConfirm");
            mPlayer.Ok("wait 1");
            Assert.Equal("1/3", mPlayer.Text("SkillMgrItem(Clone)/Level#2"));
            // Two more points spent: 6 - 1 - 2 = 3 left.
            Assert.Equal("3", mPlayer.Text("Tip1/Value"));
            // The two points went out as two different requests, one of each.
            Assert.Equal(1, mServer.Requests("get_talent_add_point"));
            Assert.Equal(1, mServer.Requests("active_talent"));

            // Row 2: Help Side needs 20 points spent.
            mPlayer.Ok("click Tabs/Title2");
            mPlayer.Ok("click \"SkillMgrItem(Clone)/Info#2\"");
            Assert.Equal("Needs 20 points spent", mPlayer.Text("SkillMgrItem(Clone)/Cover/Des"));
            // A row not yet reached keeps its confirm button untappable.
            Assert.False(mPlayer.Tappable("BtnConfirm"));

            // The points come back for 1000 coins.
            mPlayer.Ok("click Btn/BtnReset");
            mPlayer.Expect("Dialog(Clone)");
            Assert.Equal("Reset the points for 1000 coins?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Ok("wait 1");
            // The reset returns every point: back to 6.
            Assert.Equal("6", mPlayer.Text("Tip1/Value"));
            Assert.Equal(49000, mPlayer.Bank("yb"));

            // Back on the talent page the type is reset for 60 diamonds.
            mPlayer.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            mPlayer.Expect("TalentPage(Clone)");
            mPlayer.Ok("click SelectView/ResetBtn");
            mPlayer.Expect("Dialog(Clone)");
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Ok("wait 1");
            // The type reset costs 60 diamonds and leaves 40.
            Assert.Equal(40, mPlayer.Bank("jb"));
            Assert.False(mPlayer.Has("SelectView/ResetBtn"));
            // With no type chosen, neither type is greyed out and there is nothing left to reset.
            Assert.False(mPlayer.Has("Btn1/filter"));

            // With no type chosen, Defense's first point asks to choose it first.
            mServer.EditReply("talent_settings", delegate(JsonNode reply) { reply["data"]["settings"] = JsonNode.Parse("{\"t\": 0, \"MyTalents\": {}}"); });
            // The talent settings were changed to type 0 before this tap, so the skill list opened
            // by it loads with no type chosen.
            mPlayer.Ok("click Btn1");
            mPlayer.Expect("SkillListPage(Clone)");
            mPlayer.Ok("wait 1");
            Assert.Equal("Lockdown", mPlayer.Text("Tip2/Name"));
            mPlayer.Ok("click Btn/BtnConfirm");
            mPlayer.Expect("Dialog(Clone)");
            Assert.Equal("Choose this talent type for 60 diamonds: Defense?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Ok("wait 1");
            // Defense is type 2.
            Assert.Contains("init_talent_type uid=10001 typeId=2", mServer.Log());
            // After the type is chosen, its first point is sent as a second activation.
            Assert.Equal(2, mServer.Requests("active_talent"));
            // One point is now spent on Defense: 6 - 1 = 5.
            Assert.Equal("5", mPlayer.Text("Tip1/Value"));

            // Defense chosen: another type reset needs 60 diamonds, 40 are left.
            mServer.EditReply("talent_settings", delegate(JsonNode reply) { reply["data"]["settings"] = JsonNode.Parse("{\"t\": 2, \"MyTalents\": {\"46\": {\"i\": 46, \"p\": 1}}}"); });
            // The settings now hold Defense with one point before going back, so the talent page
            // reloads with a type chosen and its reset button shown.
            mPlayer.Ok("click TopTitleControl(Clone)/TitleBar/BtnBack");
            mPlayer.Expect("SelectView/ResetBtn");
            mPlayer.Ok("click SelectView/ResetBtn");
            mPlayer.Expect("Dialog(Clone)");
            // 40 diamonds are short of the 60 a type reset needs.
            Assert.Equal("Not enough diamonds. Recharge?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonCancel");
            // Only the coin reset and the first type reset were sent; the refused one was not.
            Assert.Equal(2, mServer.Requests("get_talent_reset"));
        }

        [Fact]
        public void SkillSlotsShowALowQualityCardItsDefaultPortrait()
        {
            OpenFromMainPage("TeamSkill", "TeamSkillPage");
            mPlayer.Ok("click View2/Panel/Button");
            // Slot 0 holds the PG card 10001, of quality 1 and c[0] = 0: below quality 2 the
            // portrait is the default one of entry 0 + 1 * 5, not the card's own. Card 10003 is of
            // quality 3 and keeps its own.
            string dump = mPlayer.WaitFor("Portrait texture 10003");
            // WaitFor returns the scene dump once card 10003's portrait is loaded. In the dump a
            // slot's child sits on the next, deeper-indented line, so the slot name followed by
            // that line ties each portrait to its slot.
            Assert.Contains("Slot0\n                    Portrait texture 10309", dump);
            Assert.Contains("Slot2\n                    Portrait texture 10003", dump);
        }
    }
}
