/*
 * These tests open the friends, daily sign-in, achievement and settings windows of one shared
 * signed-in game. Each checks both the labels on screen and how many requests the test server
 * received for a given URL name. A zero count proves that a tap was refused on the client. Each
 * test counts only URLs that no other test in this class asks for. Label, Do and Requests are
 * short wrappers over the player session and the server.
 */
using System;
using Xunit;

namespace Game.Tests
{
    // The social jobs, each opened from the main page of one signed-in game against the server stand-in.
    public class SocialJobTests : IClassFixture<SignedInGame>
    {
        /// <summary>
        /// Kept for its Server, whose request counts the tests read.
        /// </summary>
        private readonly SignedInGame mGame;
        private readonly PlayerSession mPlayer;

        /// <summary>
        /// Returns to the main page first, because the shared game may still show a previous test's
        /// window.
        /// </summary>
        public SocialJobTests(SignedInGame game)
        {
            mGame = game;
            mPlayer = game.Player;
            mPlayer.Home();
        }

        private string Label(string path)
        {
            return mPlayer.Text(path);
        }

        private void Do(string line)
        {
            mPlayer.Ok(line);
        }

        /// <summary>
        /// How many requests the test server has had for this URL name.
        /// </summary>
        private int Requests(string url)
        {
            return mGame.Server.Requests(url);
        }

        [Fact]
        public void FriendsListCheerRecommendSearchAndApply()
        {
            mPlayer.Menu("BtnAlly");
            Assert.Equal("Harbor Hawks", Label("Root/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Name#1"));
            Assert.Equal("Mesa Comets", Label("Root/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Name#2"));
            // The friend counter agrees with the two friend rows listed above.
            Assert.Equal("2/20", Label("Offset/Root/Num"));

            // Cheering the first friend sends one encourage_friend request and relabels its
            // button.
            Do("click UIGrid/FriendUnit(Clone)/Button#1");
            Assert.Equal(1, Requests("encourage_friend"));
            Assert.Contains("Cheered", Label("UIGrid/FriendUnit(Clone)/Button/Label#1"));

            // A friend's details name their buttons.
            Do("click \"UIGrid/FriendUnit(Clone)/HeadBack#1\"");
            Assert.Equal("Delete", Label("FriendDetailBox(Clone)/TeamRoot/DeleteButton/Label"));
            Assert.Equal("Gift", Label("FriendDetailBox(Clone)/TeamRoot/GiftButton/Label"));
            Assert.Equal("Challenge", Label("FriendDetailBox(Clone)/TeamRoot/FightButton/Label"));
            Do("click FriendDetailBox(Clone)/CloseButton");

            // The apply tab's dump must name two of the teams and leave out the third.
            Do("click TabApply");
            string dump = mPlayer.Dump();
            Assert.Contains("River Kings", dump);
            Assert.Contains("Desert Owls", dump);
            Assert.DoesNotContain("Coast Rangers", dump);

            // An empty name sends nothing.
            Do("click BtnSearch");
            Assert.Equal(0, Requests("search_friend_by_name"));

            // With a name typed, the search goes out once and its result can be applied to.
            Do("type Offset/Apply/Input Night Owls");
            Do("click BtnSearch");
            Assert.Equal(1, Requests("search_friend_by_name"));
            Assert.Equal("Night Owls", Label("Apply/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Name#1"));
            Do("click \"Apply/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Button#1\"");
            Assert.Equal(1, Requests("apply_friend"));
            Assert.Contains("Applied", Label("Apply/Window Root/UIPanel (Clipped View)/UIGrid/FriendUnit(Clone)/Button/Label#1"));
        }

        [Fact]
        public void DailySignInClaimsTodayOnly()
        {
            // The sign-in window's first cell shows a reward of 1000.
            Do("click TitleBar/Right/BtnSign");
            Assert.Equal("X1000", Label("DailyAttendControl(Clone)/ClipPanel/Grid/Day/LabelCount"));

            // Tomorrow's cell: refused without a request.
            Do("click Grid/Day(Clone)#1");
            Assert.Equal("Only today's reward can be claimed.", Label("Dialog(Clone)/Content"));
            Assert.Equal(0, Requests("dailyattend_claim"));
            Do("click Dialog(Clone)/ButtonConfirmOnly");

            // The cell named plain Day, unlike the Day(Clone) copies, is the one that can be
            // claimed.
            Do("click Grid/Day");
            Assert.Equal(1, Requests("dailyattend_claim"));
            Assert.Contains("1 [FFFFFF]", Label("DailyAttendControl(Clone)/AttendTimes"));
            // The reward pop-up's first item shows the same 1000 as the sign-in cell.
            Assert.Equal("1000", Label("ItemGroupInfoControl(Clone)/Table/Items/Panel/Grid/element:0/Count"));
        }

        [Fact]
        public void AchievementsListAndClaim()
        {
            mPlayer.Menu("BtnAchieve");
            Assert.Equal("Rookie Manager", Label("List/Panel/AchieveItem(Clone)/Name#1"));
            Assert.Equal("Scout", Label("List/Panel/AchieveItem(Clone)/Name#2"));
            Assert.Equal("Claim", Label("Detail/Button/Label"));

            // Claiming the finished achievement sends one request, and the first row then moves on
            // to the next achievement.
            Do("click Detail/Button");
            Assert.Equal(1, Requests("achievement_claim"));
            Assert.Equal("Reward received.", Label("ItemGroupInfoControl(Clone)/Table/Description"));
            Assert.Equal("Regular Manager", Label("List/Panel/AchieveItem(Clone)/Name#1"));
            Do("click ItemGroupInfoControl(Clone)/BtnExit");

            // An unfinished achievement can't be picked.
            Do("click AchieveItem(Clone)/Back#2");
            Assert.False(mPlayer.Has("Offset/Detail"));

            // The second class tab lists a different set, starting with First Wins.
            Do("click AchieveClass(Clone)/Tab#2");
            Assert.Equal("First Wins", Label("List/Panel/AchieveItem(Clone)/Name#1"));
        }

        [Fact]
        public void SettingsSwitchMusicAndEffectsAndCancelClearingTheCache()
        {
            Do("click MainPage(Clone)/Bottom/BtnMore");
            Do("click MainPage(Clone)/SlidePanel/Views/More/Setting");
            // The settings page shows GameInfo's mPlayerID as item4's value, and the list stops
            // before item9.
            Assert.Equal(mPlayer.Static("GameCore.GameInfo", "mPlayerID").ToString(), Label("SettingPage(Clone)/Offset/View/DraggablePanel/View0/item4/Value"));
            Assert.False(mPlayer.Has("View0/item9"));

            // Two taps on the music bar turn music off and then back on. The setting is read with
            // a fallback of 1, so a missing key counts as on.
            Do("click item1/Bar");
            Assert.Equal(0, PlayerPrefsInt("music", 1));
            Do("click item1/Bar");
            Assert.Equal(1, PlayerPrefsInt("music", 1));
            // The effects setting is read before the tap, because the shared game may have left it
            // either way; the tap must flip it.
            int fx = PlayerPrefsInt("fx_open", 0);
            Do("click item3/Bar");
            Assert.Equal(fx == 1 ? 0 : 1, PlayerPrefsInt("fx_open", 0));

            // Clearing the cache asks first, and cancel closes the dialog.
            Do("click BtnFix");
            Assert.True(mPlayer.Has("Dialog(Clone)/ButtonCancel"));
            Do("click Dialog(Clone)/ButtonCancel");
            Assert.False(mPlayer.Has("Dialog(Clone)"));
        }

        /// <summary>
        /// Calls PlayerPrefs.GetInt inside the game, which returns the fallback when the key is
        /// absent.
        /// </summary>
        private int PlayerPrefsInt(string key, int fallback)
        {
            return (int)mPlayer.Call("UnityEngine.PlayerPrefs", "GetInt", key, fallback);
        }
    }
}
