using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    // The roster's side screens and pop-ups as a player reaches them: one game signed in through an
    // existing team, then the pages from the main page, the top bar's menu or the page that opens them.
    public class RosterExtraJobTests : IClassFixture<SignedInGame>
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        public RosterExtraJobTests(SignedInGame session)
        {
            mServer = session.Server;
            mPlayer = session.Player;
            mPlayer.Home();
        }

        // The card fragments owned: id -> count.
        private Dictionary<int, int> Fragments()
        {
            Dictionary<int, int> fragments = new Dictionary<int, int>();
            foreach (object pair in PlayerSession.Items(mPlayer.Call("GameCore.GameInfo", "GetFlagmentGroup")))
            {
                fragments[Convert.ToInt32(PlayerSession.Get(pair, "Key"))] = Convert.ToInt32(PlayerSession.Get(pair, "Value"));
            }
            return fragments;
        }

        // The ladder page's trend button: the most used players of a position, a tab for each.
        [Fact]
        public void TrendPlayersListsEachPositionsRank()
        {
            mPlayer.Ok("click BtnMatch");
            mPlayer.Ok("click Ladder");
            mPlayer.Expect("RankSelf");
            mPlayer.Ok("click BtnTrend");
            mPlayer.Expect("TrendPlayerPage(Clone)/Panel/Grid/Unit(Clone)#3");
            Assert.Equal("Ladder trending players", mPlayer.Text("TrendPlayerPage(Clone)/Title"));
            Assert.Equal("Most used PG players this week", mPlayer.Text("TrendPlayerPage(Clone)/Tip"));
            Assert.Equal("Andre Cole", mPlayer.Text("Grid/Unit(Clone)/Name#1"));
            Assert.Equal("3", mPlayer.Text("Grid/Unit(Clone)/Rank#3"));

            int before = mServer.Requests("player_record_get_trend_rank");
            mPlayer.Ok("click TrendPlayerPage(Clone)/Tabs/Tab2");
            Assert.Equal("Most used SF players this week", mPlayer.Text("TrendPlayerPage(Clone)/Tip"));
            Assert.Contains("position=2", mServer.Log());
            // The tab already shown asks nothing again.
            mPlayer.Ok("click TrendPlayerPage(Clone)/Tabs/Tab2");
            Assert.Equal(before + 1, mServer.Requests("player_record_get_trend_rank"));
            Assert.False(mPlayer.Has("Grid/Unit(Clone)#4"));

            // The server refuses a rank: its message in a dialog.
            string ranks = System.IO.File.ReadAllText(System.IO.Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies", "player_record_get_trend_rank.json"));
            mServer.SetReply("player_record_get_trend_rank", "{\"code\": 3, \"msg\": \"The ranks are being counted.\"}");
            mPlayer.Ok("click TrendPlayerPage(Clone)/Tabs/Tab4");
            Assert.Equal("The ranks are being counted.", mPlayer.Text("Dialog(Clone)/Content"));
            mServer.SetReply("player_record_get_trend_rank", ranks);
        }
            // The roster's fragments tab: owned fragments first (orange's bar topped up by the universal
        // orange fragments), then the shown unowned ones; a row short of fragments hides the fuse
        // button; the full row fuses into its card after the effect.
        [Fact]
        public void CardFragmentsFuseIntoACard()
        {
            mPlayer.Menu("BtnCard");
            mPlayer.Expect("PlayerListPage(Clone)");
            mPlayer.Ok("click Tabs/Title3");
            mPlayer.Expect("FragmentView/Panel/Grid/element:2");
            Assert.Equal("5", mPlayer.Text("FragmentView/Spec/Orange"));
            Assert.Equal("Derek Stone", mPlayer.Text("element:0/Name"));
            Assert.Equal("6+4 / 10", mPlayer.Text("element:0/Total"));
            Assert.Equal("Andre Cole", mPlayer.Text("element:1/Name"));
            Assert.Equal("0 / 10", mPlayer.Text("element:2/Total"));

            mPlayer.Ok("click Grid/element:1");
            Assert.False(mPlayer.Has("FragmentView/BtnFuse"));
            mPlayer.Ok("click Grid/element:0");
            mPlayer.Ok("click FragmentView/BtnFuse");
            Assert.Equal("Fuse the fragments into Derek Stone?", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.WaitFor("Orange label \"1\"");
            mPlayer.Ok("wait 8");
            Assert.Equal("crumid=30201", System.Text.RegularExpressions.Regex.Match(mServer.Log(), "crumid=\\d+").Value);
            Assert.Contains(PlayerSession.Items(mPlayer.Static("GameCore.GameInfo", "Cards")), delegate(object c) { return Convert.ToInt32(PlayerSession.Get(c, "_id")) == 109; });
            Assert.Equal("1", mPlayer.Text("FragmentView/Spec/Orange"));
            Assert.Equal("Andre Cole", mPlayer.Text("element:0/Name"));
            Assert.Equal("Derek Stone", mPlayer.Text("element:1/Name"));
            Assert.Equal("0 / 10", mPlayer.Text("element:1/Total"));
            Assert.False(mPlayer.Has("element:1/Btn"));
        }
            // The gear list's info button: the gear's details (base and special bonuses at its level),
        // read-only with a close button.
        [Fact]
        public void GearDetailsShowTheBonusesAndClose()
        {
            mPlayer.Menu("BtnEquip");
            mPlayer.Expect("EquipListPage(Clone)");
            mPlayer.Ok("click \"EquipMgrItem(Clone)/itemInfo#3\"");
            mPlayer.Expect("DetailInfoControl(Clone)");
            Assert.Equal("Gear details", mPlayer.Text("DetailInfoControl(Clone)/Offset/Title"));
            Assert.Equal("[c600ff]Headband[-]", mPlayer.Text("DetailInfoControl(Clone)/Offset/Name"));
            Assert.Equal("Base: Shooting +17   Defense +9   ", mPlayer.Text("EquipInfo/Base"));
            Assert.Equal("Special: [00ff00]Block +4[-]", mPlayer.Text("EquipInfo/Special"));
            Assert.False(mPlayer.Has("DetailInfoControl(Clone)/Offset/BtnSwitch"));
            Assert.False(mPlayer.Has("DetailInfoControl(Clone)/Offset/ItemInfo"));
            mPlayer.Ok("click DetailInfoControl(Clone)/Offset/BtnClose");
            Assert.False(mPlayer.Has("DetailInfoControl(Clone)"));
        }
            // The lineup's record button: the position's records as cards (best quality in the centre),
        // a card's record bests, the portrait of the player whose record broke, its points claimed
        // (red points for a purple player), orange points exchanged; too few red points -> dialog.
        [Fact]
        public void PlayerRecordsClaimAndExchangePoints()
        {
            mPlayer.Ok("click MainPage(Clone)/Bottom/BtnManage");
            mPlayer.Ok("click MainPage(Clone)/SlidePanel/Views/Manage/LineUp");
            mPlayer.Expect("LineUpPage(Clone)");
            mPlayer.Ok("click LineUpPage(Clone)/BtnPoint");
            mPlayer.Expect("PlayerRecordPage(Clone)/Cards/Card6/Name");
            Assert.Equal("Derek Stone", mPlayer.Text("Cards/Card4/Name"));
            Assert.Equal("Andre Cole", mPlayer.Text("Cards/Card5/Name"));
            Assert.True(mPlayer.Has("Cards/Card5/BreakVfxTrans"));
            Assert.Equal("120", mPlayer.Text("PlayerRecordPage(Clone)/OrangePoint"));

            mPlayer.Ok("click Cards/Card4");
            mPlayer.Expect("PlayerRecordInfoController(Clone)");
            Assert.Equal("2", mPlayer.Text("Values/Value0"));
            Assert.True(mPlayer.Has("Values/Value0/New"));
            Assert.False(mPlayer.Has("Values/Value1/New"));
            mPlayer.Ok("click PlayerRecordInfoController(Clone)/Offset/BtnClose");

            // The portrait goes to the broken record's player: Andre Cole, a small forward.
            mPlayer.Ok("click PlayerRecordPage(Clone)/Portrait");
            Assert.Contains("pos=2", mServer.Log());
            Assert.Equal("Andre Cole", mPlayer.Text("Cards/Card4/Name"));
            mPlayer.Ok("click PlayerRecordPage(Clone)/Break");
            Assert.Contains("player_record_get_point uid=10001 player_id=10003", mServer.Log());
            Assert.Equal("40", mPlayer.Text("PlayerRecordPage(Clone)/RedPoint"));
            Assert.False(mPlayer.Has("Portrait/Offset"));

            // The exchange's reward: 5 Andre Cole fragments (3 -> 8); a fragment's tap shows its details.
            mPlayer.Ok("click OrangePoint/changeButton");
            mPlayer.Expect("ItemGroupInfoControl(Clone)");
            Assert.Equal("20", mPlayer.Text("PlayerRecordPage(Clone)/OrangePoint"));
            Assert.Equal(8, Fragments()[30202]);
            Assert.Equal("[c600ff]Andre Cole Fragment[-]", mPlayer.Text("Grid/element:0/Name"));
            Assert.Equal("5", mPlayer.Text("Grid/element:0/Count"));
            mPlayer.Ok("click ItemGroupInfoControl(Clone)/Table/Items/Panel/Grid/element:0");
            mPlayer.Expect("DetailInfoControl(Clone)/Offset/ItemInfo");
            Assert.Equal("Twenty fragments make Andre Cole.", mPlayer.Text("ItemInfo/Description"));
            Assert.False(mPlayer.Has("DetailInfoControl(Clone)/Offset/EquipInfo"));
            mPlayer.Ok("click DetailInfoControl(Clone)/Offset/BtnClose");

            int exchanges = mServer.Requests("player_record_exchange_point");
            mPlayer.Ok("click RedPoint/changeButton");
            Assert.Equal("Not enough points to exchange.", mPlayer.Text("Dialog(Clone)/Content"));
            Assert.Equal(exchanges, mServer.Requests("player_record_exchange_point"));
        }
            // A fragment row's info on an orange player: the card's details, then where to get its
        // pieces: the fragments owned against those needed; no chapter drops this one.
        [Fact]
        public void PlayerResourceShowsTheFragmentsOfAnOrangeCard()
        {
            mPlayer.Menu("BtnCard");
            mPlayer.Expect("PlayerListPage(Clone)");
            mPlayer.Ok("click Tabs/Title3");
            mPlayer.Expect("FragmentView/Panel/Grid/element:2");
            string row = mPlayer.Text("element:0/Name") == "Derek Stone" ? "element:0" : "element:1";
            mPlayer.Ok("click " + row + "/Info");
            mPlayer.Expect("CardInfoControl(Clone)/Offset/BtnResource");
            int chapters = mServer.Requests("get_legend_chapter");
            mPlayer.Ok("click CardInfoControl(Clone)/Offset/BtnResource");
            mPlayer.Expect("PlayerResourceControl(Clone)/Offset/NoResource");
            Assert.Equal(chapters + 1, mServer.Requests("get_legend_chapter"));
            Dictionary<int, int> fragments = Fragments();
            int owned = fragments.ContainsKey(30201) ? fragments[30201] : 0;
            Assert.Equal(owned + "/10", mPlayer.Text("PlayerResourceControl(Clone)/Offset/Percent"));
            Assert.Equal("[ff8400]Derek Stone[-]", mPlayer.Text("Offset/Portrait/Name"));
            Assert.False(mPlayer.Has("PlayerResourceControl(Clone)/Offset/Root"));
            mPlayer.Ok("click PlayerResourceControl(Clone)/Offset/BtnClose");
            Assert.False(mPlayer.Has("PlayerResourceControl(Clone)"));
            mPlayer.Ok("click CardInfoControl(Clone)/Mask");
        }
            // A legend stage swept for enough team exp: the team levels up (2 -> 3) and the level-up
        // pop-up shows the new level until the player closes it.
        [Fact]
        public void LevelUpPopsUpWhenTheTeamLevelRises()
        {
            Assert.Equal(2, Convert.ToInt32(PlayerSession.Get(mPlayer.Static("GameCore.GameInfo", "Bank"), "lv")));
            mServer.EditReply("get_legend_quick_play", delegate(System.Text.Json.Nodes.JsonNode reply)
            {
                reply["data"]["i1"][1]["a"] = 320;
            });
            mPlayer.Ok("click BtnMatch");
            mPlayer.Ok("click Legend");
            mPlayer.WaitFor("Unit0");
            mPlayer.Ok("click Unit0");
            mPlayer.WaitFor("LegendItemMode1(Clone)");
            mPlayer.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#1\"");
            mPlayer.Expect("LegendResultPage(Clone)");
            mPlayer.Ok("click B_close");
            mPlayer.Expect("LevelUpControl(Clone)");
            Assert.Equal("3", mPlayer.Text("LevelUpControl(Clone)/Offset/Level"));
            mPlayer.Ok("click LevelUpControl(Clone)/Offset/BtnClose");
            Assert.False(mPlayer.Has("LevelUpControl(Clone)"));
            mPlayer.Ok("wait 1");
            Assert.False(mPlayer.Has("LevelUpControl(Clone)"));
        }

        // The album from the main page's More menu: every card of the static data, highest quality
        // first, those missing from the team's viewed cards (10001 to 10005) greyed out; its filter
        // shows one position's cards.
        [Fact]
        public void CardAlbumShowsEveryCardAndGreysTheOnesNotCollected()
        {
            mPlayer.Ok("click MainPage(Clone)/Bottom/BtnMore");
            mPlayer.Ok("click More/Album");
            mPlayer.Expect("CardCollectPage(Clone)/List/Panel/Table/Item(Clone)6");
            Assert.Contains("/get_card_viewed uid=" + mPlayer.Static("GameCore.GameInfo", "mUserID") + " ", mServer.Log());
            Assert.Equal("5", mPlayer.Text("Table/Item(Clone)0/Quality"));
            Assert.Equal("4", mPlayer.Text("Table/Item(Clone)1/Quality"));
            Assert.True(mPlayer.Has("Table/Item(Clone)0/Gray"));
            Assert.True(mPlayer.Has("Table/Item(Clone)1/Gray"));
            Assert.Equal("3", mPlayer.Text("Table/Item(Clone)2/Quality"));
            Assert.False(mPlayer.Has("Table/Item(Clone)2/Gray"));
            Assert.False(mPlayer.Has("Table/Item(Clone)6/Gray"));

            // The position filter: centres (c holds 4) are the tiles 0, 1 and 3; All shows every tile again.
            mPlayer.Ok("pick CardCollectPage(Clone)/List/Filter CenterForward");
            Assert.Equal("CenterForward", mPlayer.Text("List/Filter/Label"));
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal(i == 0 || i == 1 || i == 3, mPlayer.Has("Table/Item(Clone)" + i));
            }
            mPlayer.Ok("pick CardCollectPage(Clone)/List/Filter All");
            for (int i = 0; i < 7; i++)
            {
                Assert.True(mPlayer.Has("Table/Item(Clone)" + i));
            }
        }
    }
}
