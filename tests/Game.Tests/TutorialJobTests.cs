using System;
using Xunit;

namespace Game.Tests
{
    // The tutorial (NaGuider and its guides) as a player meets it: the coach's board, the arrow and
    // the mask over the pages, and the taps that move each guide on and save its index.
    public class TutorialJobTests : IDisposable
    {
        private TestServer mServer;
        private PlayerSession mPlayer;

        public void Dispose()
        {
            if (mPlayer != null)
            {
                mPlayer.Dispose();
            }
            mServer.Dispose();
        }

        // Reads the coach's line on the board, then taps on until the board moves past it (a tap
        // while it types shows the whole line, the next one goes on).
        private void Talk(PlayerSession p, string line)
        {
            string shown = "Msg label \"" + line + "\"";
            string dump = p.WaitFor(shown);
            Assert.True(dump.Contains(shown), dump);
            for (int i = 0; i < 3 && p.Dump().Contains(shown); i++)
            {
                p.Ok("click \"GuideBoard(Clone)/Back\"");
            }
        }

        [Fact]
        public void AfterTheFirstLegendMatch_TheTrainGuideLeadsToTheTrainPage_ThenTheNextLegendGuideStarts()
        {
            mServer = TestServer.Start();
            PlayerSession p = mPlayer = new PlayerSession(mServer.BaseUrl);
            foreach (string line in new string[]
            {
                "type UserName tester", "type Password secret", "click BtnLogin", "click \"ServerItem(Clone)#1\"",
                "click BtnConfirm", "click \"GuideBoard(Clone)/Back\"", "click BtnContinue",
                "type TeamName \"Harbor Hawks\"", "click BtnCreate", "click \"GuideBoard(Clone)/Back\"",
                "click \"Card/Mask\"", "click \"Infoer/Button\"", "wait 6", "click B_close", "wait 4",
            })
            {
                p.Ok(line);
            }
            // The first match raised the team's level; the guides wait while its window is open.
            p.Ok("click LevelUpControl(Clone)/Offset/BtnClose");

            Talk(p, "Your players grow stronger with training.");
            Talk(p, "Let's train a player now.");
            Assert.True(p.Has("GuideArrow(Clone)"));
            p.Ok("click Bottom/BtnGrowth");
            p.Ok("click Growth/Train");
            Assert.True(p.Has("PlayerTrainPage(Clone)"));
            // The stand-in's players are already trained, so the guide closes with its last line.
            Talk(p, "Training done. Your player got stronger!");
            p.WaitFor("MainPage(Clone)");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=3 ", mServer.Log());

            // The next guide (NgLegend2) greets and points at the Legend match.
            Talk(p, "Ready for the next Legend match?");
            Assert.True(p.Has("Match/Legend"));
            Assert.True(p.Has("GuideArrow(Clone)"));
        }

        // A team whose saved tutorial index (guide_get_index) is the given one.
        private PlayerSession AtGuide(int index)
        {
            mServer = TestServer.StartWithTeam();
            mServer.EditReply("guide_get_index", r => r["data"][0] = index);
            return mPlayer = PlayerSession.SignedIn(mServer);
        }

        [Fact]
        public void TheGiftGuideLeadsThroughTheMenuToAnAchievementClaim_ThenTheEquipGuideStarts()
        {
            PlayerSession p = AtGuide(7);
            Talk(p, "You won a gift box. Let's open it.");
            p.Ok("click TopTitleControl(Clone)/TitleBar/Right/BtnMenu");
            p.Ok("wait 1.5");
            p.Ok("click TopTitleControl(Clone)/MenuBar/BtnAchieve");
            p.Ok("click \"AchieveClass(Clone)/Tab#1\"");
            p.Ok("click \"AchieveItem(Clone)/Back#1\"");
            p.Ok("click AchievePage(Clone)/Offset/Detail/Button");
            p.WaitFor("ItemGroupInfoControl(Clone)");
            p.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
            p.WaitFor("POST /guide_set_index");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=8 ", mServer.Log());

            Talk(p, "Open the box to see your reward.");
            Talk(p, "Equipment makes your players stronger.");
            Assert.True(p.Has("MainPage(Clone)"));
        }

        [Fact]
        public void TheCupGuideOpensTheMatchMenuAndTheCupPage_ThenTheLadderGuideStarts()
        {
            PlayerSession p = AtGuide(9);
            Talk(p, "The Gold Cup is open!");
            Talk(p, "Open the Gold Cup from the match menu.");
            Assert.True(p.Has("GuideArrow(Clone)"));
            p.Ok("click Match/Cup");
            Assert.True(p.Has("GoldCupPage(Clone)"));
            Talk(p, "Win cup matches to earn rewards.");
            Talk(p, "Sign up to take part in the cup.");
            Talk(p, "Open the Ladder from the match menu.");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=10 ", mServer.Log());
            Assert.True(p.Has("MainPage(Clone)"));
        }

        [Fact]
        public void TheStarUpRefineAndCoachGuides_LeadOverTheGrowthAndManageTabsToTheirPages_ThenTheTeamSkillGuideStarts()
        {
            PlayerSession p = AtGuide(11);
            Talk(p, "Rank Up is now open!");
            p.Ok("click Bottom/BtnGrowth");
            p.Ok("click Growth/Train");
            Talk(p, "Open the Rank Up tab.");
            p.Ok("click Header/Tab1");
            Assert.True(p.Has("StarUpPage(Clone)"));
            p.WaitFor("m_front texture Caption_02Rank Up");
            p.Ok("click NaGuideTexture/m_collider");

            // The refine guide follows at once over the same tabs.
            Talk(p, "Refining is now open!");
            p.Ok("click Bottom/BtnGrowth");
            p.Ok("click Growth/Train");
            Talk(p, "Open the Refine tab.");
            p.Ok("click Header/Tab2");
            Assert.True(p.Has("WashPage(Clone)"));
            p.WaitFor("m_front texture Caption_03Development");
            p.Ok("click NaGuideTexture/m_collider");

            Talk(p, "Coach training is now open!");
            p.Ok("click Bottom/BtnManage");
            p.Ok("click Manage/Coach");
            Assert.True(p.Has("CoachTrainPage(Clone)"));
            Talk(p, "Coaches make your whole team stronger.");
            Talk(p, "Pick a coach and train him.");
            Talk(p, "Team skills are now open!");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=14 ", mServer.Log());
            Assert.True(p.Has("MainPage(Clone)"));
        }

        [Fact]
        public void TheTalentAndAwakenGuides_LeadToTheTalentPageAndTheAwakenTab_ThenTheTutorialEnds()
        {
            PlayerSession p = AtGuide(15);
            Talk(p, "Talents are now open!");
            p.Ok("click Bottom/BtnManage");
            p.Ok("click Manage/Talent");
            Talk(p, "Talents raise your team's power.");
            Talk(p, "Open the talent page.");
            Talk(p, "Learn a talent.");

            Talk(p, "Awakening is now open!");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=16 ", mServer.Log());
            p.Ok("click Bottom/BtnGrowth");
            p.Ok("click Growth/Train");
            Talk(p, "Open the Awaken tab.");
            p.Ok("click Header/Tab3");
            Assert.True(p.Has("AwakePage(Clone)"));
            p.WaitFor("m_front texture Caption_");
            p.Ok("click NaGuideTexture/m_collider");
            p.Ok("wait 1");
            Assert.Null(PlayerSession.Get(p.Call("NaGuider", "get_single"), "m_current_guide"));
            Assert.False(p.Has("GuideArrow(Clone)"));
        }

        [Fact]
        public void TheEquipGuideEquipsGearAndSaves9_ThenTheLadderGuideLeadsOverTheRulesAndTheHonorShopAndSaves11()
        {
            PlayerSession p = AtGuide(8);
            Talk(p, "Equipment makes your players stronger.");
            p.Ok("click Bottom/BtnManage");
            p.Ok("click Manage/LineUp");
            p.Ok("click Equips/Equip1");
            p.Ok("click EquipMgrItem(Clone)/Btn");
            Assert.Equal(1, mServer.Requests("switch_equip"));
            // The guide's reward card flies out before the board takes taps again; the team's copy
            // of the reward card has c under 5, so the guide skips the line-up steps to the match menu.
            p.Ok("wait 4");
            Talk(p, "Equipment is ready.");
            Talk(p, "Equip your player with this item.");
            p.Ok("click Bottom/BtnMatch");
            Talk(p, "Now play a Legend match with your new gear.");
            p.WaitFor("POST /guide_set_index");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=9 ", mServer.Log());

            // The team is past the cup's level: the cup guide starts as the equip guide finishes
            // and the equip guide's own save closes it, so the ladder guide (10) comes next.
            Talk(p, "Open the Ladder from the match menu.");
            p.Ok("click Match/Ladder");
            Talk(p, "These are the Ladder rules.");
            Talk(p, "Close the rules to go on.");
            // The guide points at the rules button; the rules dialog opens and, closed, goes on.
            p.Ok("click Buttons/BtnInfo");
            p.Ok("click HelpDialog(Clone)/ButtonConfirmOnly");
            Talk(p, "Close the rules to go on.");
            p.Ok("wait 3");
            Talk(p, "Close the rewards to go on.");
            p.Ok("click TitleBar/BtnBack");
            Assert.True(p.Has("MainPage(Clone)"));
            // Back on the ladder page the guide points at the honor shop; its line saves the guide.
            p.Ok("click Match/Ladder");
            p.Ok("click Buttons/BtnAward");
            Assert.True(p.Has("CommonShopViewPage(Clone)"));
            Talk(p, "These are the Ladder rewards.");
            p.WaitFor("value=11 ");
            Assert.Contains("POST /guide_set_index uid=10001 ind=0 value=11 ", mServer.Log());
        }
    }
}
