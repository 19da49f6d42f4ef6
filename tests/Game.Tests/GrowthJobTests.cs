using System;
using GameCore;
using UIManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The card growth jobs as a player reaches them: the main page's Growth tiles, then taps through
    // each page's view, with the server stand-in on a loopback port (the roster tests' session: an
    // existing team, so login -> server select -> check-in -> main page).
    public class GrowthJobTests : IClassFixture<RosterJobTests.Session>, IDisposable
    {
        private readonly RosterJobTests.Session mSession;

        public GrowthJobTests(RosterJobTests.Session session)
        {
            mSession = session;
            ReloadCards();
        }

        // The card list outlives a session in this process (the boot skips a load it has done), and
        // these jobs change cards: each test starts from, and leaves, the server stand-in's list.
        public void Dispose()
        {
            ReloadCards();
        }

        private void ReloadCards()
        {
            bool done = false;
            Single<GameInfoMgr>.Instance.LoadedData.Remove(10200u);
            Single<GameInfoMgr>.Instance.CheckCardInfo(delegate() { done = true; });
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done && watch.Elapsed.TotalSeconds < 10)
            {
                mSession.Commands.Run(0.1f);
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done, "the cards did not load");
        }

        private void OpenFromMainPage(string tile, string page)
        {
            if (Player.Commands.Find("MainPage(Clone)") == null)
            {
                UIHandler.Instance.ShowPage("MainPage");
                Expect("MainPage(Clone)");
            }
            mSession.Do("click BtnGrowth");
            mSession.Do("click Growth/" + tile);
            Expect(page + "(Clone)");
        }

        private GameObject Expect(string path)
        {
            GameObject go = mSession.WaitFor(path);
            Assert.True(go != null, "no " + path + ":\n" + mSession.Output + Player.Commands.Dump());
            return go;
        }

        private static string Text(string path)
        {
            GameObject go = Player.Commands.Find(path);
            Assert.True(go != null, "no " + path + ":\n" + Player.Commands.Dump());
            return go.GetComponent<UILabel>().text;
        }

        // The roster row (from 1) showing the card, in the select style's list.
        private static int RowOf(NetworkFrame.Card card)
        {
            for (int n = 1; Player.Commands.Find("CardMgrItem(Clone)#" + n) != null; n++)
            {
                if (Text("CardMgrItem(Clone)/Name#" + n) == card.card.n && Text("CardMgrItem(Clone)/Level#" + n) == "Lv" + card.lv)
                {
                    return n;
                }
            }
            Assert.Fail("no row for " + card.card.n + ":\n" + Player.Commands.Dump());
            return 0;
        }

        private static bool Tappable(string path)
        {
            GameObject go = Player.Commands.Find(path);
            return go != null && go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled;
        }

        [Fact]
        public void TrainingSeatsACardTrainsClaimsSpeedsUpAndTrainsAtOnce()
        {
            OpenFromMainPage("Train", "PlayerTrainPage");
            Assert.Equal("Tap to train", Text("Unit0/Tip"));
            Assert.Equal("Training done", Text("Unit2/Tip"));

            // An empty slot opens the roster to pick a card; a card at the team level can't be
            // picked (its row says why), one below it can.
            mSession.Do("click Unit0/Clicker");
            Expect("PlayerListPage(Clone)");
            NetworkFrame.Card high = GameInfo.Cards.Find(delegate(NetworkFrame.Card c) { return c.lv >= GameInfo.Bank.lv; });
            NetworkFrame.Card low = GameInfo.Cards.Find(delegate(NetworkFrame.Card c) { return c.lv < GameInfo.Bank.lv && !PlayerTrainDatar.m_train_list.Contains(c._id); });
            int row = RowOf(high);
            mSession.Do("click \"CardMgrItem(Clone)/Info#" + row + "\"");
            Assert.Equal("Team level too low", Text("CardMgrItem(Clone)/TipRoot/Tip#" + row));
            Assert.False(Tappable("CardMgrItem(Clone)/Btn"));
            mSession.Do("click \"CardMgrItem(Clone)/Info#" + RowOf(low) + "\"");
            mSession.Do("click CardMgrItem(Clone)/Btn");
            Expect("PlayerTrainPage(Clone)");
            Assert.Equal("Ready to train", Text("Unit0/Tip"));
            Assert.Equal(low.card.n, Text("TrainInfoer/CardShower/Name"));

            // Train it: the level's coins are paid.
            int coins = GameInfo.Bank.yb;
            int cost = NewStaticData.Instance.UpdateLevelList.data[low.lv][low.card.q * 2 + 1];
            mSession.Do("click Panel3/ContinueB");
            mSession.Do("wait 1");
            Assert.Equal(coins - cost, GameInfo.Bank.yb);
            Assert.Equal((coins - cost).ToString(), Text("MoneyLine/Value"));

            // The finished slot: claim the level; the attribute change pop-up shows it.
            NetworkFrame.Card done = GameInfo.GetCard(104);
            int level = done.lv;
            mSession.Do("click Unit2/Clicker");
            mSession.Do("click Panel3/FinishB");
            Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(level + 1, done.lv);
            Assert.Equal(done.card.n, Text("CardAttrChangeControl(Clone)/Offset/Name"));
            mSession.Do("click CardAttrChangeControl(Clone)/Offset/BtnClose");
            Assert.Null(Player.Commands.Find("CardAttrChangeControl(Clone)"));

            // The slot still training: speed it up for the diamonds the server charged.
            int diamonds = GameInfo.Bank.jb;
            mSession.Do("click Unit3/Clicker");
            Assert.True(Player.Commands.Find("Panel3/QuickB") != null);
            mSession.Do("click Panel3/QuickB");
            Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(diamonds - 24, GameInfo.Bank.jb);
            mSession.Do("click CardAttrChangeControl(Clone)/Offset/BtnClose");

            // Instant training: no level picked, so confirm is off; one level up costs tokens.
            mSession.Do("click Unit1/Clicker");
            Expect("PlayerListPage(Clone)");
            NetworkFrame.Card next = GameInfo.Cards.Find(delegate(NetworkFrame.Card c) { return c.lv < GameInfo.Bank.lv && !PlayerTrainDatar.m_train_list.Contains(c._id) && c != low; });
            mSession.Do("click \"CardMgrItem(Clone)/Info#" + RowOf(next) + "\"");
            mSession.Do("click CardMgrItem(Clone)/Btn");
            Expect("PlayerTrainPage(Clone)");
            mSession.Do("click Panel3/DirectB");
            Expect("ProTrainView/PlayerView");
            Assert.False(Tappable("PlayerView/ConfirmButton"));
            mSession.Do("click PlayerView/ConfirmButton");
            Assert.Null(Player.Commands.Find("Dialog(Clone)"));
            int from = next.lv;
            mSession.Do("click PlayerView/Panel/UPButton");
            Assert.Equal("Lv." + from + "->Lv." + (from + 1), Text("PlayerView/Lv"));
            Assert.Equal(NewStaticData.Instance.UpdateLevelList.data[from][20].ToString(), Text("PlayerView/Cost/Value"));
            mSession.Do("click PlayerView/ConfirmButton");
            Expect("Dialog(Clone)");
            mSession.Do("click Dialog(Clone)/ButtonConfirm");
            Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(from + 1, next.lv);
            Assert.Equal(15, GameInfo.Bank.Pro_Train_Token);
            Assert.Null(Player.Commands.Find("ProTrainView"));
            mSession.Do("click CardAttrChangeControl(Clone)/Offset/BtnClose");
        }

        [Fact]
        public void StarUpPicksACardRaisesItsStarAndRefusesWithoutStones()
        {
            OpenFromMainPage("StarUp", "StarUpPage");
            // Nothing picked yet: no star-up button.
            Assert.Null(Player.Commands.Find("Panel2/UpgradeB"));
            mSession.Do("click Panel2/CardBox");
            Expect("PlayerListPage(Clone)");
            // The server stand-in answers the star up for card 101.
            NetworkFrame.Card card = GameInfo.GetCard(101);
            mSession.Do("click \"CardMgrItem(Clone)/Info#" + RowOf(card) + "\"");
            mSession.Do("click CardMgrItem(Clone)/Btn");
            Expect("StarUpPage(Clone)");
            Assert.Equal(card.card.n, Text("Panel2/CardBox/CardShower/Name"));
            Assert.Equal("Costs Blessing Stone x 2", Text("DataBox/Num1"));
            Assert.Equal("Success rate: 90%", Text("DataBox/Rate"));

            int coins = GameInfo.Bank.yb;
            int stones = GameInfo.Bank.Zhufu_Stone;
            mSession.Do("click Panel2/UpgradeB");
            Expect("CardAttrChangeControl(Clone)");
            Assert.Equal(coins - 2000, GameInfo.Bank.yb);
            Assert.Equal(stones - 2, GameInfo.Bank.Zhufu_Stone);
            Assert.Equal(2, GameInfo.GetCard(101).s);
            Assert.Equal("Star up", Text("CardAttrChangeControl(Clone)/Offset/StarUpTitle"));
            Assert.Equal("[00ff00]2[-]", Text("CardAttrChangeControl(Clone)/Offset/To"));
            mSession.Do("click CardAttrChangeControl(Clone)/Offset/BtnClose");

            // The next star costs 3 stones, more than are left: refused in a dialog, nothing sent.
            Assert.Equal("Costs [ff0000]Blessing Stone x 3[-]", Text("DataBox/Num1").Replace("[ff0000]Costs ", "Costs [ff0000]"));
            mSession.Do("click Panel2/UpgradeB");
            Expect("Dialog(Clone)");
            Assert.Equal("Not enough blessing stones. Exchange for more?", Text("Dialog(Clone)/Content"));
            mSession.Do("click Dialog(Clone)/ButtonCancel");
            Assert.Equal(2, GameInfo.GetCard(101).s);
        }

        [Fact]
        public void AwakenNeedsACopyFedThenAwakensTheCard()
        {
            OpenFromMainPage("Awake", "AwakePage");
            Assert.Equal("Tap to pick a player to awaken", Text("Home/AddTip"));

            // Card 108 has had its copy fed (ca 1 of 1): awaken it.
            mSession.Do("click Home/Main");
            Expect("PlayerListPage(Clone)");
            NetworkFrame.Card fed = GameInfo.GetCard(108);
            int row = RowOf(fed);
            Assert.Equal("Copies fed: 1/1", Text("CardMgrItem(Clone)/TipRoot/Tip#" + row));
            mSession.Do("click \"CardMgrItem(Clone)/Info#" + row + "\"");
            mSession.Do("click CardMgrItem(Clone)/Btn");
            Expect("AwakePage(Clone)");
            Assert.Equal(fed.card.n, Text("Home/Main/Name"));
            mSession.Do("click Home/BtnUpgrade");
            mSession.Do("wait 8");
            Assert.Equal(1, GameInfo.GetCard(108).x);

            // Card 103 has no copy fed: awakening sends nothing; its slot feeds the copy 108.
            mSession.Do("click Home/Main");
            Expect("PlayerListPage(Clone)");
            NetworkFrame.Card main = GameInfo.GetCard(103);
            mSession.Do("click \"CardMgrItem(Clone)/Info#" + RowOf(main) + "\"");
            mSession.Do("click CardMgrItem(Clone)/Btn");
            Expect("AwakePage(Clone)");
            Assert.Equal("Add a copy", Text("Home/Data1/AddTip"));
            mSession.Do("click Home/BtnUpgrade");
            Assert.Equal(0, GameInfo.GetCard(103).x);
            Assert.Null(Player.Commands.Find("Dialog(Clone)"));
            mSession.Do("click Home/Data1");
            Expect("PlayerListPage(Clone)");
            mSession.Do("click CardMgrItem(Clone)/Info");
            mSession.Do("click PlayerView/Btn");
            Expect("Dialog(Clone)");
            mSession.Do("click Dialog(Clone)/ButtonConfirm");
            Expect("AwakePage(Clone)");
            Assert.Null(GameInfo.GetCard(108));
        }
    }
}
