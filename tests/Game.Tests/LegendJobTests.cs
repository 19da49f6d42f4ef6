using System;
using Xunit;

namespace Game.Tests
{
    // The legend (story) campaign as a player uses it: signed in with a team, the match tab's
    // legend tile opens LegendPage (a carousel of the chapters in pve_legend_zhangjie), a chapter
    // opens LegendChapterPage with its stages (pve_legend_guanqia), a stage's challenge plays its
    // match through MatchReadyPage and MatchMain to the result page, and a three-star stage is
    // swept straight to LegendResultPage. The server says the player is on chapter 40001 with
    // stage 1 cleared (three stars) and stages up to 3 reached (get_legend_sections).
    public class LegendJobTests : IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        // A player on the legend page: the main page's match menu, then the legend tile.
        public LegendJobTests()
        {
            mServer = TestServer.StartWithTeam();
            mServer.SetReply("get_legend_chapter", "{\"code\": 0, \"msg\": \"ok\", \"czj\": 40001, \"r_id\": 0, \"ns\": 0, \"t\": []}");
            mPlayer = PlayerSession.SignedIn(mServer);
            PlayerSession p = mPlayer;
            p.Home();
            p.Ok("click BtnMatch");
            p.Ok("click Legend");
            Assert.Contains("LegendPage(Clone)", p.WaitFor("Star label \"3/24\""));
        }

        public void Dispose()
        {
            mPlayer.Dispose();
            mServer.Dispose();
        }

        // Opens chapter 1 from the carousel.
        private string OpenChapter()
        {
            PlayerSession p = mPlayer;
            p.Ok("click Unit0");
            return p.WaitFor("Name label \"City Stars\"");
        }

        [Fact]
        public void LegendPage_ShowsTheChapters_AChapterListsItsStages()
        {
            PlayerSession p = mPlayer;
            string dump = p.Dump();
            Assert.Contains("Label_Name label \"Rookie Road\"", dump);
            Assert.Contains("ChapterOrdinal label \"Chapter 1\"", dump);
            Assert.Contains("Label_Name label \"Downtown Duel\"", dump);
            Assert.Contains("ChapterOrdinal label \"Chapter 2\"", dump);
            Assert.Equal(1, mServer.Requests("get_legend_chapter"));
            Assert.Contains("POST /get_legend_sections uid=10001 zjid=40001", mServer.Log());

            dump = OpenChapter();
            Assert.Contains("LegendChapterPage(Clone)", dump);
            Assert.Contains("Name label \"Street Kids\"", dump);
            Assert.Contains("Name label \"School Team\"", dump);
            Assert.Contains("Des label \"Beat the City Stars.\"", dump);
            Assert.Contains("Label label \"Challenge\"", dump);
            Assert.Contains("Texture texture 10003", dump);

            // Elite stages open only with every star of the chapter (3 of 9 here).
            p.Ok("click BtnElite");
            dump = p.Dump();
            Assert.Contains("Title label \"Elite stages\"", dump);
            Assert.Contains("Earn every star of this chapter to open its elite stages.", dump);
            p.Ok("click ButtonConfirmOnly");
            // No elite progress was asked for: one request from the legend page, one from the chapter page.
            Assert.Equal(2, mServer.Requests("get_legend_sections"));

            p.Ok("click BtnBack");
            Assert.Contains("LegendPage(Clone)", p.WaitFor("LegendPage(Clone)"));
        }

        [Fact]
        public void Stage_ALevelLockedStageIsRefused_ThenAChallengePlaysToTheResult()
        {
            PlayerSession p = mPlayer;
            OpenChapter();

            // Stage 3 needs team level 20: a notice, and no request.
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#3\"");
            string dump = p.Dump();
            Assert.Contains("This stage opens at team level 20.", dump);
            p.Ok("click ButtonConfirmOnly");
            Assert.Equal(0, mServer.Requests("get_legend_challenge_info"));

            // Stage 2 (not won yet) is played.
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#2\"");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchLeagueResultPage(Clone)");
            Assert.Contains("MatchLeagueResultPage(Clone)", dump);
            Assert.Contains("POST /get_legend_challenge_info uid=10001 gkid=400012 zjid=40001", mServer.Log());
            Assert.Contains("Label label \"Victory\"", dump);
            Assert.Contains("Grade label \"Grade A\"", dump);
            Assert.Contains("Label label \"+600 (+20%)\"", dump);

            p.Ok("click B_close");
            Assert.Contains("LegendChapterPage(Clone)", p.WaitFor("LegendChapterPage(Clone)"));
        }
    
        [Fact]
        public void Sweep_AThreeStarStageGoesStraightToTheLegendResult()
        {
            PlayerSession p = mPlayer;
            OpenChapter();
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#1\"");
            p.Ok("wait 2");
            string dump = p.WaitFor("LegendResultPage(Clone)");
            Assert.Contains("LegendResultPage(Clone)", dump);
            Assert.Contains("Team label \"Rivals\"", dump);
            Assert.Contains("Label label \"+600 (+20%)\"", dump);
            Assert.Contains("MoneyOffset label \"+20%\"", dump);
            Assert.Contains("Grade label \"Grade A\"", dump);
            Assert.Contains("POST /get_legend_quick_play uid=10001 gkid=400011 zjid=40001", mServer.Log());
            Assert.Equal(0, mServer.Requests("get_legend_challenge_info"));

            p.Ok("click B_close");
            Assert.Contains("LegendChapterPage(Clone)", p.WaitFor("LegendChapterPage(Clone)"));
        }

        // Stage 1 has no attempts left today and no reset used: the reset is sold for the stage's
        // price (50 coins). Stage 2 has used the one reset a VIP 0 team has (vip_config).
        [Fact]
        public void Reset_AStageOutOfAttemptsIsResetForCoinsUntilTheVipResetsAreUsed()
        {
            PlayerSession p = mPlayer;
            // t: the day (since 1970) the counts are from.
            int today = (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalDays;
            mServer.SetReply("get_legend_sections", "{\"code\": 0, \"msg\": \"ok\", \"ugk\": ["
                + "{\"g\": 400011, \"s\": 3, \"m\": {\"m\": 0, \"c\": 0, \"t\": " + today + "}}, "
                + "{\"g\": 400012, \"s\": 3, \"m\": {\"m\": 0, \"c\": 1, \"t\": " + today + "}}], \"zdgq\": 400013, \"zdjy\": 0}");
            OpenChapter();
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#1\"");
            p.Ok("click Dialog(Clone)/ButtonConfirm");
            p.WaitFor("49,950");
            Assert.Contains("POST /get_legend_section_reset uid=10001 gkid=400011 zjid=40001", mServer.Log());
            Assert.Equal(49950, p.Bank("yb"));
            Assert.Equal(0, mServer.Requests("get_legend_quick_play"));

            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#2\"");
            Assert.Equal("No resets left", p.Text("Dialog(Clone)/Title"));
            Assert.True(p.Has("Dialog(Clone)/ButtonCharge"));
            p.Ok("click Dialog(Clone)/ButtonCancel");
            Assert.Equal(1, mServer.Requests("get_legend_section_reset"));
        }

        // Every star of the chapter: its reward row pays the diamonds and plays its claim
        // animation, and its claim button goes.
        [Fact]
        public void ChapterReward_AllStarsClaimTheDiamonds()
        {
            PlayerSession p = mPlayer;
            mServer.SetReply("get_legend_sections", "{\"code\": 0, \"msg\": \"ok\", \"ugk\": ["
                + "{\"g\": 400011, \"s\": 3, \"m\": {\"m\": 99, \"c\": 0, \"t\": 0}}, {\"g\": 400012, \"s\": 3, \"m\": {\"m\": 99, \"c\": 0, \"t\": 0}}, "
                + "{\"g\": 400013, \"s\": 3, \"m\": {\"m\": 99, \"c\": 0, \"t\": 0}}], \"zdgq\": 400013, \"zdjy\": 0}");
            OpenChapter();
            Assert.Equal("[ff8400]Stars 9/9: reward 20 diamonds[-]", p.Text("LegendItemMode2(Clone)/Des"));
            p.Ok("click LegendItemMode2(Clone)/Diamond");
            p.Ok("wait 2");
            Assert.Contains("POST /get_legend_reward_zhangjie uid=10001 zjid=40001", mServer.Log());
            Assert.Equal(120, p.Bank("jb"));
            Assert.Contains("Anim sprite legend_fx_2", p.Dump());
            p.Ok("click Dialog(Clone)/ButtonConfirmOnly");
            Assert.False(p.Has("LegendItemMode2(Clone)/Diamond"));
        }

        [Fact]
        public void NextChapter_ShowsItsIntroThenItsStages()
        {
            PlayerSession p = mPlayer;
            // Chapter 2 is past the current chapter (40001): its intro page, then its chapter page.
            p.Ok("click Unit1");
            string dump = p.WaitFor("LegendShowPage(Clone)");
            Assert.Contains("Name label \"Downtown Duel\"", dump);
            p.Ok("wait 5");
            dump = p.WaitFor("Name label \"Night Owls\"");
            Assert.Contains("LegendChapterPage(Clone)", dump);
            Assert.Contains("Name label \"Dock Workers\"", dump);
            Assert.Contains("POST /get_legend_sections uid=10001 zjid=40002", mServer.Log());
        }
}
}
