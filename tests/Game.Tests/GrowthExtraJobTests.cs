/*
 * Drives the game's remaining card and gear growth pages through a signed-in PlayerSession against
 * a TestServer that starts with a team, then checks shown text, bank values, card fields and the
 * server's request log and counts. Each test first edits the server's replies (EditReply,
 * SetReply) where it needs other data, then calls SignIn, so the sign-in loads already see the
 * edits. The session field mPlayer and the helpers GetCard, RowOf, Name and OpenFromMainPage come
 * from the GrowthJobs base class. Dispose closes the session before the server.
 */
using System;
using System.Collections;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    // The other card growth and gear growth pages as a player reaches them: refine (the main page's
    // Growth tiles), inherit, AnJin evolution, fusion, synthesis, and the gear strengthen pages from
    // the equipment list, and the armlet on its line-up slot, through the shared PlayerSession with an
    // existing team.
    public class GrowthExtraJobTests : GrowthJobs, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server with a
        /// team, and replies edited in one test do not leak into another.
        /// </summary>
        private readonly TestServer mServer = TestServer.StartWithTeam();

        // An armlet (hubi gear, id block 60) one level below its quality's max level.
        private const string Armlet = "{\"_id\": 204, \"i\": 60001, \"lv\": 4, \"s\": 0, \"num\": 1, \"data\": {\"_id\": 60001, "
            + "\"n\": \"Power Armlet\", \"q\": 1, \"c\": 7, \"i\": [60001], \"d\": \"\", \"p\": 500, \"qh\": 0, \"e\": [], \"sp\": [{\"_id\": 0, \"n\": \"\"}], \"se\": []}, "
            + "\"e\": {\"_base\": [{\"i\": 0, \"a\": [10, 0]}, {\"i\": 3, \"a\": [5, 1]}], \"ext\": [{\"ei\": 1, \"a\": [3]}]}}";

        /// <summary>
        /// Signs in and goes to the home page. A test must call this only after its reply edits,
        /// because the card and gear lists are loaded at sign-in. Until it runs, mPlayer stays
        /// null.
        /// </summary>
        private void SignIn()
        {
            mPlayer = PlayerSession.SignedIn(mServer);
            mPlayer.Home();
        }

        public void Dispose()
        {
            // The check is needed because a test can fail before SignIn, for example inside an
            // EditReply delegate, and then there is no session to close. The server is disposed in
            // either case.
            if (mPlayer != null)
            {
                mPlayer.Dispose();
            }
            mServer.Dispose();
        }

        /// <summary>
        /// Selects the card's row by its index in the list (the "#n" suffix from RowOf), taps the
        /// list's confirm button, and waits for the calling page to be back. For example,
        /// Pick(GetCard(107), "WashPage") ends on "WashPage(Clone)".
        /// </summary>
        private void Pick(object card, string page)
        {
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + RowOf(card) + "\"");
            mPlayer.Ok("click CardMgrItem(Clone)/Btn");
            mPlayer.Expect(page + "(Clone)");
        }

        [Fact]
        public void RefineMovesGrowthPointsAndKeepsTheResult()
        {
            SignIn();
            // With no card picked, the refine button must stop at the dialog below and must not
            // reach the server.
            OpenFromMainPage("Wash", "WashPage");
            // Nothing picked: refining asks for a player first.
            mPlayer.Ok("click Home/TrainB");
            Assert.Equal("Pick a player to refine first.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirmOnly");

            // Card 107 has potential 6 and growth points 4 and 3; the server has no result waiting.
            object card = GetCard(107);
            mPlayer.Ok("click Home/Head");
            mPlayer.Expect("PlayerListPage(Clone)");
            Assert.Equal("Potential: 6", mPlayer.Text("CardMgrItem(Clone)/TipRoot/Tip#" + RowOf(card)));
            Pick(card, "WashPage");
            Assert.Equal(Name(card), mPlayer.Text("Home/Head/Name"));
            // Picking a card asks the server once for a pending refine result. The default reply
            // has none, so the page stays on the card.
            Assert.Equal(1, mServer.Requests("wash_check"));

            // One refine: 3 points move from attribute 0 to attribute 2, with 2 potential spent.
            mPlayer.Ok("click Home/TrainB");
            mPlayer.Expect("Result/Cost");
            Assert.Equal("Potential-2", mPlayer.Text("Result/Cost"));
            Assert.Contains("count=1", mServer.Log());
            mPlayer.Ok("click Result/OkB");
            mPlayer.Expect("Home/Head");
            // Worked numbers: attribute 0 drops from 4 to 1 (moving 3 points), attribute 1 keeps
            // 3, and attribute 2 ends at 5. Potential "ql" falls from 6 to 4 after the 2 spent,
            // matching "Potential-2".
            IList h = (IList)PlayerSession.Get(GetCard(107), "h");
            Assert.Equal(new object[] { 1, 3, 5 }, new object[] { h[0], h[1], h[2] });
            Assert.Equal(4, (int)PlayerSession.Get(GetCard(107), "ql"));
            Assert.Equal(95, mPlayer.Bank("xd"));
            Assert.Equal("95", mPlayer.Text("Home/PointValue"));
            Assert.Contains("todo=1", mServer.Log());
        }

        [Fact]
        public void RefineResultWaitingOnTheServerShowsAndDroppingItAsksFirst()
        {
            // Set before sign-in, so picking card 107 shows a waiting result at once (Result/Cost)
            // without tapping the refine button.
            mServer.SetReply("wash_check", "{\"data\": {\"a1\": 2, \"a2\": 0, \"ql\": 2, \"av\": 3}}");
            SignIn();
            OpenFromMainPage("Wash", "WashPage");
            mPlayer.Ok("click Home/Head");
            mPlayer.Expect("PlayerListPage(Clone)");
            Pick(GetCard(107), "WashPage");
            mPlayer.Expect("Result/Cost");
            mPlayer.Ok("click Result/CancelB");
            Assert.Equal("Drop this result? The change is lost.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Expect("Home/Head");
            Assert.Contains("todo=0", mServer.Log());
            // Because the result was dropped, potential stays at 6, where keeping it in the test
            // above left 4.
            Assert.Equal(6, (int)PlayerSession.Get(GetCard(107), "ql"));
        }

        /// <summary>
        /// Opens the gear list and walks its rows from 1 for as long as row n exists. It stops at
        /// the first row whose name matches, opens that row's details and taps Upgrade. If no row
        /// matches, the test fails with a dump of the screen.
        /// </summary>
        private void OpenEquipment(string name)
        {
            mPlayer.Menu("BtnEquip");
            mPlayer.Expect("EquipListPage(Clone)");
            for (int n = 1; mPlayer.Has("EquipMgrItem(Clone)#" + n); n++)
            {
                if (mPlayer.Text("EquipMgrItem(Clone)/Name#" + n) == name)
                {
                    mPlayer.Ok("click EquipMgrItem(Clone)/Info#" + n);
                    mPlayer.Ok("click EquipView/BtnUpgrade");
                    return;
                }
            }
            Assert.Fail("no " + name + ":\n" + mPlayer.Dump());
        }

        // Court Shoes (lv 1, cap qh 10): the page previews the next level (pre_equip), strengthens
        // once for the previewed coins, then automatically to the cap, where both buttons stop and
        // the gear list shows the piece at its max level.
        [Fact]
        public void EquipmentStrengthensOnceThenAutomaticallyToTheCap()
        {
            SignIn();
            OpenEquipment("Court Shoes");
            // WaitFor holds until the pre_equip preview has filled in the cost.
            mPlayer.WaitFor("X100");
            Assert.Equal("Court Shoes", mPlayer.Text("EquipStrengthenPage(Clone)/Offset/Name"));
            Assert.Equal("Lv 1 > [ff0000]2[-]", mPlayer.Text("Offset/Level"));
            Assert.Equal("Speed +11   Defense +5   \n> [ff0000]Speed +12   Defense +6   [-]", mPlayer.Text("Offset/Att"));
            Assert.Equal("X100", mPlayer.Text("Offset/Cost"));

            // This edited reply is the preview the page asks for after the first strengthen: level
            // 3 next, costing 150 coins.
            mServer.EditReply("pre_equip", delegate(JsonNode r) { r["lv"] = 3; r["yb"] = 150; });
            mPlayer.Ok("click Offset/BtnStrengthen");
            mPlayer.WaitFor("X150");
            Assert.Equal("Lv 2 > [ff0000]3[-]", mPlayer.Text("Offset/Level"));
            // The 100 coins previewed for level 2 leave the bank at 49,900, and the title bar
            // shows the same amount with a thousands separator.
            Assert.Equal(49900, mPlayer.Bank("yb"));
            Assert.Equal("49,900", mPlayer.Text("TopTitleControl(Clone)/TitleBar/Gold/LabelGold"));

            mPlayer.Ok("click Offset/BtnAuto");
            // Auto strengthening to the cap takes the bank from 49,900 to 47,300, so 2,600 coins
            // are spent.
            mPlayer.WaitFor("47,300");
            Assert.Equal("Lv 10", mPlayer.Text("Offset/Level"));
            Assert.Equal("X0", mPlayer.Text("Offset/Cost"));
            // At the cap both buttons are off and the cost reads X0.
            Assert.False(mPlayer.Tappable("Offset/BtnStrengthen"));
            Assert.False(mPlayer.Tappable("Offset/BtnAuto"));
            Assert.Matches("POST /play_equip uid=\\d+ uiid=201 ", mServer.Log());
            Assert.Matches("POST /autoplay_equip uid=\\d+ uiid=201 ", mServer.Log());
            // No preview is asked for at the cap.
            Assert.Equal(2, mServer.Requests("pre_equip"));

            mPlayer.Ok("click Offset/BtnBack");
            mPlayer.Expect("EquipListPage(Clone)");
            Assert.Equal("Max level", mPlayer.Text("EquipMgrItem(Clone)/Tip"));
            Assert.False(mPlayer.Tappable("EquipView/BtnUpgrade"));
        }

        // A strengthen that costs more coins than the bank holds offers to buy coins and sends nothing.
        [Fact]
        public void EquipmentStrengthenShortOfCoinsSendsNothing()
        {
            // Edited before sign-in, so the first preview already asks for 60,000 coins, more than
            // the bank holds.
            mServer.EditReply("pre_equip", delegate(JsonNode r) { r["yb"] = 60000; });
            SignIn();
            OpenEquipment("Court Shoes");
            mPlayer.WaitFor("X60000");
            mPlayer.Ok("click Offset/BtnAuto");
            Assert.Equal("Not enough coins: the upgrade costs 60000.", mPlayer.Text("Dialog(Clone)/Content"));
            // The coin check happens on the page, so no autoplay_equip request goes out.
            Assert.Equal(0, mServer.Requests("autoplay_equip"));
        }

        [Fact]
        public void ArmletStrengthensAdvancesAndWashesWithALockedLine()
        {
            // Appends the armlet (gear id 204) to the sign-in gear list, so OpenEquipment can find
            // "Power Armlet". The same edit is made in the line-up test below.
            mServer.EditReply("get_equips_down", delegate(JsonNode r) { r["data"].AsArray().Add(JsonNode.Parse(Armlet)); });
            SignIn();
            OpenEquipment("Power Armlet");
            mPlayer.Expect("HubiQiangHuaPage(Clone)");
            Assert.Equal("Lv 4 > [ff0000]5[-]", mPlayer.Text("Strength/Level"));
            // Advancing below the max level is refused.
            mPlayer.Ok("click Tabs/Tab3");
            mPlayer.Ok("click Evo/BtnAdvance");
            Assert.Equal("Strengthen the gear to its max level first.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirmOnly");

            // Level 4 -> 5 costs 3 of the 5 strengthening stones; at the max level it is refused.
            mPlayer.Ok("click Tabs/Tab1");
            mPlayer.Ok("click Strength/BtnStrengthen");
            mPlayer.WaitFor("Lv 5");
            // The strengthen costs 3 stones, so 5 - 3 = 2 are left, and the page's stone total
            // shows the same.
            Assert.Equal(2, mPlayer.Bank("QiangHuaStone"));
            Assert.Equal("2", mPlayer.Text("Strength/Stone/Total"));
            mPlayer.Ok("click Strength/BtnStrengthen");
            Assert.Equal("This gear is at its max level.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirmOnly");
            // Only one hubi_qianghua request was sent: the second tap at max level was refused
            // before any request.
            Assert.Equal(1, mServer.Requests("hubi_qianghua"));

            // Advance for 2 stones: the armlet gains an extra attribute.
            mPlayer.Ok("click Tabs/Tab3");
            mPlayer.Ok("click Evo/BtnAdvance");
            mPlayer.WaitFor("Passing +4");
            // Advancing spends the 2 advance stones, leaving 0.
            Assert.Equal(0, mPlayer.Bank("JinJieStone"));
            Assert.Equal("Passing +4", mPlayer.Text("Evo/Extra/Att1"));

            // Wash with the first line locked: the first wash is free, the lock is sent.
            mPlayer.Ok("click Tabs/Tab2");
            mPlayer.Expect("Lines/Line1/Info");
            Assert.Equal("Passing+13", mPlayer.Text("Lines/Line1/Info"));
            mPlayer.Ok("click Lines/Line0/Lock");
            mPlayer.Ok("click Wash/BtnWash");
            mPlayer.WaitFor("Passing+15");
            Assert.Equal("Passing+15", mPlayer.Text("Lines/Line1/Info"));
            Assert.Contains("type=1 locks=0", mServer.Log());
            // After the free first wash, the button shows the price of the next wash.
            Assert.Equal("15", mPlayer.Text("Wash/BtnWash/Cost"));

            mPlayer.Ok("click HubiQiangHuaPage(Clone)/Offset/BtnBack");
            mPlayer.Expect("EquipListPage(Clone)");
        }

        // The line-up's armlet slot (7) takes the armlet through switch_hubi; tapped again, the
        // armlet's details have no close button there, so a tap outside closes them.
        [Fact]
        public void ArmletGoesOnTheLineUpAndItsDetailsCloseByATapOutside()
        {
            mServer.EditReply("get_equips_down", delegate(JsonNode r) { r["data"].AsArray().Add(JsonNode.Parse(Armlet)); });
            SignIn();
            mPlayer.Ok("click Bottom/BtnManage");
            mPlayer.Ok("click Manage/LineUp");
            mPlayer.Expect("LineUpPage(Clone)");
            mPlayer.Ok("click Equips/Equip7");
            mPlayer.Expect("EquipListPage(Clone)");
            mPlayer.Ok("click EquipMgrItem(Clone)/Btn");
            mPlayer.Expect("LineUpPage(Clone)");
            // slot=7 is the tapped armlet slot and uiid=204 is the armlet's "_id". career=0 is
            // checked as it is sent.
            Assert.Contains("POST /switch_hubi uid=10001 career=0 slot=7 uiid=204 ", mServer.Log());

            mPlayer.Ok("click Equips/Equip7");
            mPlayer.Expect("DetailInfoControl(Clone)");
            Assert.Equal("[3cff00]Power Armlet[-]", mPlayer.Text("DetailInfoControl(Clone)/Offset/Name"));
            Assert.False(mPlayer.Has("DetailInfoControl(Clone)/Offset/BtnClose"));
            // DetailInfoControl has no close button here, so tapping its Mask must remove it and
            // leave the line-up page open.
            mPlayer.Ok("click DetailInfoControl(Clone)/Mask");
            Assert.False(mPlayer.Has("DetailInfoControl(Clone)"));
            Assert.True(mPlayer.Has("LineUpPage(Clone)"));
        }

        [Fact]
        public void InheritPassesLevelsFromTheGiverToTheHeir()
        {
            SignIn();
            OpenFromMainPage("Train", "PlayerTrainPage");
            mPlayer.Ok("click Header/Tab4");
            mPlayer.Expect("InheritPage(Clone)");
            mPlayer.Ok("click Main/Card");
            mPlayer.Expect("PlayerListPage(Clone)");
            // Card 103 goes in the Main slot as the heir. Card 108 goes in the Data slot next as
            // the giver, and the server's preview request then lists ucid1=108 ucid2=103.
            Pick(GetCard(103), "InheritPage");
            mPlayer.Ok("click Data/Card");
            mPlayer.Expect("PlayerListPage(Clone)");
            Pick(GetCard(108), "InheritPage");
            // The giver's level row prices both modes; the server previews the points.
            Assert.Equal("X200", mPlayer.Text("PlayB/Money"));
            Assert.Equal("X2", mPlayer.Text("PlayB/Notes"));
            Assert.Equal("10", mPlayer.Text("Main/Ad/Num2"));
            Assert.Contains("ucid1=108 ucid2=103", mServer.Log());

            // No premium notes: refused before anything is sent.
            mPlayer.Ok("click AdPlayB");
            Assert.Equal("Not enough premium notes.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonCancel");
            // Lack of premium notes is caught on the page, so the "inhirent" request (named as the
            // server stub logs it) is never sent.
            Assert.Equal(0, mServer.Requests("inhirent"));

            mPlayer.Ok("click PlayB");
            // The coin mode (mode=0) costs the X200 shown, taking the money line to 49800.
            mPlayer.WaitFor("49800");
            Assert.Contains("mode=0", mServer.Log());
            // The heir rises to level 2 and the giver falls back to level 1.
            Assert.Equal(2, (int)PlayerSession.Get(GetCard(103), "lv"));
            Assert.Equal(1, (int)PlayerSession.Get(GetCard(108), "lv"));
            Assert.Equal(3, mPlayer.Bank("bj"));
            Assert.Equal(110, mPlayer.Bank("xd"));
            Assert.Equal("49800", mPlayer.Text("MoneyLine/Value"));
            Assert.False(mPlayer.Has("Inherit/PlayB"));
        }

        // Five more copies of the rare bench card 108 (ids 109 to 113).
        private void AddRareCards()
        {
            // Must run before SignIn so that the card list holds the copies. It finds card 108 in
            // the get_cards reply (if there were duplicates, the last match would win) and adds
            // five deep clones with ids 109 to 113. This relies on 108 being in the reply, because
            // rare stays null otherwise.
            mServer.EditReply("get_cards", delegate(JsonNode r)
            {
                JsonArray cards = r["data"].AsArray();
                JsonNode rare = null;
                foreach (JsonNode card in cards)
                {
                    if ((int)card["_id"] == 108)
                    {
                        rare = card;
                    }
                }
                for (int id = 109; id <= 113; id++)
                {
                    JsonNode copy = rare.DeepClone();
                    copy["_id"] = id;
                    cards.Add(copy);
                }
            });
        }

        [Fact]
        public void SynthesisPicksFiveRarePlayersAndTheFusionPageMergesThem()
        {
            AddRareCards();
            SignIn();
            OpenFromMainPage("Synthesis", "SynthesisPage");
            Assert.Equal("Synthesis", mPlayer.Text("SynthesisPage(Clone)/Offset/Title"));
            mPlayer.Ok("click \"Wheel/NewPortraitUnit(Clone)\"");
            mPlayer.Expect("PlayerListPage(Clone)");
            // Picks rows 1 to 5 of the card list, which the sixth pick must exceed.
            for (int n = 1; n <= 5; n++)
            {
                mPlayer.Ok("click \"CardMgrItem(Clone)/Info#" + n + "\"");
            }
            // A sixth pick is refused.
            mPlayer.Ok("click \"CardMgrItem(Clone)/Info#6\"");
            Assert.Equal("Pick at most five players.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirmOnly");
            // Confirms the picks. The dialog that follows opens the fusion page, which must ask
            // fusion_init once before its event label shows.
            mPlayer.Ok("click PlayerView/Btn");
            // The fusion page opens with the picks and shows them once its fusion events are in.
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Expect("FusionViewItem(Clone)/Event/Label");
            Assert.Equal(1, mServer.Requests("fusion_init"));
            // 5 x 62 = 310 reaches the 300 tier: its coins and players, one of them on event.
            Assert.Equal("310", mPlayer.Text("Preview/Score"));
            Assert.Equal("1000", mPlayer.Text("Preview/Coin"));
            Assert.Equal("Next tier at 400 points", mPlayer.Text("Preview/Next"));
            Assert.Equal("Double chance", mPlayer.Text("FusionViewItem(Clone)/Event/Label"));

            mPlayer.Ok("click Preview/BtnFuse");
            mPlayer.Expect("ItemGroupInfoControl(Clone)");
            Assert.Equal(1, mServer.Requests("fusion"));
            // After the fuse, the bank holds 51,000 coins. Copy 109 is used up, and card 120 is
            // the player the fusion gives.
            Assert.Equal(51000, mPlayer.Bank("yb"));
            Assert.Null(GetCard(109));
            Assert.Equal("Victor Hale", Name(GetCard(120)));
            mPlayer.Ok("click ItemGroupInfoControl(Clone)/BtnExit");
            mPlayer.Expect("Units/Unit0/Empty");
        }

        [Fact]
        public void AnJinAdvanceNeedsACopyThenEvolvesTheAwakenedPlayer()
        {
            // Card 114: a fully awakened quality 4 player with 8 stars and fans; 115 a copy of it.
            mServer.EditReply("get_cards", delegate(JsonNode r)
            {
                JsonArray cards = r["data"].AsArray();
                // The last card in the reply serves as the template, so both new cards keep that
                // card's other fields. Only the overwritten ones differ.
                JsonNode template = cards[cards.Count - 1];
                JsonNode awakened = template.DeepClone();
                // Card 114 becomes player 10006 with x 3, 8 stars, level 10 and 1500 fans.
                awakened["_id"] = 114;
                awakened["i"] = 10006;
                awakened["x"] = 3;
                awakened["s"] = 8;
                awakened["lv"] = 10;
                awakened["fs"] = 1500;
                cards.Add(awakened);
                // The copy changes only its id and player id, so it counts as the same player
                // while keeping the template's level and stars.
                JsonNode copy = template.DeepClone();
                copy["_id"] = 115;
                copy["i"] = 10006;
                cards.Add(copy);
            });
            SignIn();
            // The page's preview deep-copies a card through BinaryFormatter, which finds the
            // game's types by assembly name: in this session's load context.
            using (AssemblyLoadContext.GetLoadContext(mPlayer.GameType("GameCore.GameInfo").Assembly).EnterContextualReflection())
            {
                // Runs inside the contextual reflection scope, so type lookups by assembly name
                // resolve to this session's game assembly. The scope ends when the using block
                // exits.
                AdvanceAwakenedPlayer();
            }
        }

        /// <summary>
        /// Opens the advance page from the card list, picks card 114, and is refused without a
        /// material. It then picks the copy from the material list, advances, and checks the result
        /// before quitting back to an empty page.
        /// </summary>
        private void AdvanceAwakenedPlayer()
        {
            mPlayer.Menu("BtnCard");
            mPlayer.Expect("PlayerListPage(Clone)");
            mPlayer.Ok("click Btns/BtnAdvance");
            mPlayer.Expect("AnJinPage(Clone)");
            mPlayer.Ok("click Before/Card");
            mPlayer.Expect("PlayerListPage(Clone)");
            Pick(GetCard(114), "AnJinPage");
            Assert.Equal("Derek Stone AJ", mPlayer.Text("Right/CardShower/Name"));
            Assert.Equal("5/5", mPlayer.Text("Progress/Num"));
            // The Item3 material needs one copy of the player, and none is picked yet.
            Assert.Equal("0/1", mPlayer.Text("Materials/Item3/Cost"));

            // No copy picked yet: refused.
            mPlayer.Ok("click Before/BtnAdvance");
            Assert.Equal("Not enough materials to advance.", mPlayer.Text("Dialog(Clone)/Content"));
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirmOnly");

            mPlayer.Ok("click Before/Materials");
            mPlayer.Expect("PlayerListPage(Clone)");
            // Taps the first row of the material list. The log check below shows that this was
            // card 115.
            mPlayer.Ok("click CardMgrItem(Clone)/Info");
            mPlayer.Ok("click PlayerView/Btn");
            mPlayer.Ok("click Dialog(Clone)/ButtonConfirm");
            mPlayer.Expect("AnJinPage(Clone)");
            Assert.Equal("1/1", mPlayer.Text("Materials/Item3/Cost"));
            mPlayer.Ok("click Before/BtnAdvance");
            // Waits 8 before expecting the result view's quit button.
            mPlayer.Ok("wait 8");
            mPlayer.Expect("After/BtnQuit");
            Assert.Contains("ucid=114 ucids=115", mServer.Log());
            Assert.Equal("Derek Stone AJ", Name(GetCard(114)));
            // The copy was used up as material, and the advance leaves one Zhufu_Stone in the
            // bank.
            Assert.Null(GetCard(115));
            Assert.Equal(1, mPlayer.Bank("Zhufu_Stone"));
            mPlayer.Ok("click After/BtnQuit");
            mPlayer.Expect("Before/Card/Black");
        }
    }
}
