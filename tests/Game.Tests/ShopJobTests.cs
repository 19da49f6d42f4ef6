using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using GameCore;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shop, recharge, VIP and top-bar purchase jobs as the player joins them: the existing-user
    // path to the main page (login, server select with a team, check-in), then the market hub the
    // main page's market tile opens (UIHandler.ShowPage("MarketPage")), and the views tapped through
    // with the player's commands against the server stand-in on a loopback port.
    public class ShopJobTests : IDisposable
    {
        private readonly string mReplies;
        private readonly string mData;
        private readonly StringWriter mLog = new StringWriter();
        private readonly TextWriter mSyncLog;
        private GameServer.StandInServer mServer;
        private StringWriter mOutput;

        public ShopJobTests()
        {
            mReplies = Path.Combine(Path.GetTempPath(), "replies_shops_" + Guid.NewGuid().ToString("N"));
            mData = Path.Combine(Path.GetTempPath(), "gamedata_shops_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mData);
            string source = Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(mReplies, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The login lists a team on server 1, so the player takes the existing-user path.
            string login = Path.Combine(mReplies, "login.json");
            JsonNode reply = JsonNode.Parse(File.ReadAllText(login));
            JsonNode server = reply["data"]["worldList"][0].DeepClone();
            server["wuid"] = 5001;
            server["TeamNames"] = JsonNode.Parse("{\"5001\": {\"_id\": 5001, \"n\": \"Shop Testers\"}}");
            reply["data"]["gameUserList"] = new JsonArray(server);
            File.WriteAllText(login, reply.ToJsonString());
            mSyncLog = TextWriter.Synchronized(mLog);
        }

        public void Dispose()
        {
            // UIHandler outlives the scene: its pages and controls go, as when the game goes back to
            // login, so the next test's scene starts without them.
            UIManager.UIHandler.Instance.Reset(true);
            // The session's first main-page visit (announcements, sign-in) comes again in the next test.
            GameInfo.init = false;
            if (mServer != null)
            {
                mServer.Stop();
            }
            PlayerPrefs.DeleteAll();
            Directory.Delete(mReplies, true);
            Directory.Delete(mData, true);
        }

        [Fact]
        public void ShopBuysAPackAndAnItemAndRefusesAPackItCannotAfford()
        {
            Commands commands = StartAtMarket();
            commands.Execute("click BtnShop");
            GameObject shop = Commands.Find("ShopViewPage(Clone)");
            Assert.NotNull(shop);
            // The regular tab lists four of the five rows (the fifth is on the limited tab).
            Assert.Equal(4, shop.GetComponentsInChildren<ShopItemController>().Length);

            // Starter Pack (36001): its detail lists the pack's contents; buying it pays 50 diamonds.
            commands.Execute("click BtnBuy#2");
            GameObject detail = Commands.Find("ShopDetailPage(Clone)");
            Assert.NotNull(detail);
            Assert.Equal(2, detail.GetComponentsInChildren<ShopDetailController>().Length);
            commands.Execute("click ShopDetailPage(Clone)/BtnBuy");
            Assert.Contains("/buy_item_pack uid=10001 iid=36001 count=1", Log());
            Assert.Equal(50, GameInfo.Bank.jb);
            Assert.NotNull(Commands.Find("ItemGroupInfoControl(Clone)"));
            Assert.NotNull(Commands.Find("ShopViewPage(Clone)"));
            commands.Execute("click ItemGroupInfoControl(Clone)/BtnExit");

            // Energy Drink (31001), an item: bought through buy_item_type1.
            commands.Execute("click BtnBuy#1");
            commands.Execute("click ShopDetailPage(Clone)/BtnBuy");
            Assert.Contains("/buy_item_type1 uid=10001 iid=31001 count=1", Log());
            Assert.Equal(80, GameInfo.Bank.jb);
            commands.Execute("click ItemGroupInfoControl(Clone)/BtnExit");

            // Champion Pack (500 diamonds) with 80: a recharge-or-cancel dialog, and nothing is sent.
            commands.Execute("click BtnBuy#3");
            commands.Execute("click ShopDetailPage(Clone)/BtnBuy");
            GameObject dialog = Commands.Find("Dialog(Clone)");
            Assert.NotNull(dialog);
            Assert.Equal("Not enough diamonds. Recharge now?", dialog.GetComponent<DialogController>().LabelContent.text);
            Assert.DoesNotContain("iid=36002", Log());
            Assert.Equal(80, GameInfo.Bank.jb);
            Assert.DoesNotContain("error", mOutput.ToString());
        }

        [Fact]
        public void RechargeIsAnsweredUnpaidAndGivesNothing()
        {
            Commands commands = StartAtMarket();
            commands.Execute("click BtnRecharge");
            GameObject page = Commands.Find("PurchaseViewPage(Clone)");
            Assert.NotNull(page);
            Assert.Equal(3, page.GetComponentsInChildren<PurchaseItemController>().Length);
            Assert.Equal("$4.99", Commands.Find("PurchaseViewPage(Clone)/Scroll/Grid/Item1/BtnBuy/Price").GetComponent<UILabel>().text);

            commands.Execute("click BtnBuy#2");
            // The order is opened, the platform answers unpaid, and no payment is reported or paid out.
            Assert.Contains("/recharge_pay_item_init uid=10001 itemId=1", Log());
            Assert.DoesNotContain("/recharge_pay_item ", Log());
            Assert.Equal(100, GameInfo.Bank.jb);
            Assert.Null(Commands.Find("ItemGroupInfoControl(Clone)"));
            Assert.False(WaitFlower.get_single().is_active());
            Assert.NotNull(Commands.Find("PurchaseViewPage(Clone)"));
            Assert.DoesNotContain("error", mOutput.ToString());
        }

        [Fact]
        public void VipPageShowsTheTiersAndAGiftsContents()
        {
            Commands commands = StartAtMarket();
            commands.Execute("click BtnRecharge");
            commands.Execute("click BtnPremium");
            GameObject vip = Commands.Find("VipPage(Clone)");
            Assert.NotNull(vip);
            Assert.Equal("VIP 0", Commands.Find("VipPage(Clone)/Offset/Head/Level").GetComponent<UILabel>().text);
            Assert.Equal(17, vip.GetComponentsInChildren<VipViewItemController>(true).Length);

            commands.Execute("click VipPage(Clone)/Offset/BtnLeft");
            commands.Execute("click Detail#1");
            GameObject info = Commands.Find("ItemGroupInfoControl(Clone)");
            Assert.NotNull(info);
            Assert.Equal("Gift contents", info.GetComponent<ItemGroupInfoController>().Title);
            commands.Execute("click ItemGroupInfoControl(Clone)/BtnExit");

            commands.Execute("click VipPage(Clone)/Offset/Head/BtnCharge");
            Assert.Null(Commands.Find("VipPage(Clone)"));
            Assert.NotNull(Commands.Find("PurchaseViewPage(Clone)"));
            Assert.DoesNotContain("error", mOutput.ToString());
        }

        [Fact]
        public void TopBarBuysCoinsAndEnergyAndRefusesSpiritWhenFull()
        {
            // Energy below its top so it can be bought; spirit stays full.
            string checkIn = Path.Combine(mReplies, "check_in.json");
            JsonNode reply = JsonNode.Parse(File.ReadAllText(checkIn));
            foreach (JsonNode item in reply["data"]["userbank"]["ii"].AsArray())
            {
                if ((int)item["i"] == 30005)
                {
                    item["a"] = 30;
                }
            }
            File.WriteAllText(checkIn, reply.ToJsonString());

            Commands commands = StartAtMarket();

            // The + beside coins: the sponsor's coins.
            commands.Execute("click TitleBar/Gold/BtnAdd");
            Assert.NotNull(Commands.Find("SupplyControl(Clone)"));
            commands.Execute("click SupplyControl(Clone)/BtnBuy");
            Assert.Contains("/buy_sponser_gift uid=10001", Log());
            commands.Execute("click SupplyControl(Clone)/BtnClose");

            // The energy and spirit window (TopTitleController.BuyEnSp; no top-bar button calls it yet).
            TopTitleController.Instance.BuyEnSp();
            commands.Settle();
            Assert.NotNull(Commands.Find("BuyEnegySpControl(Clone)"));
            commands.Execute("click BuyEnegySpControl(Clone)/Spirit/BtnBuy");
            Assert.NotNull(Commands.Find("Dialog(Clone)"));
            Assert.DoesNotContain("iid=30007", Log());
            commands.Execute("click Dialog(Clone)/ButtonConfirmOnly");

            commands.Execute("click BuyEnegySpControl(Clone)/Energy/BtnBuy");
            commands.Execute("click Dialog(Clone)/ButtonConfirm");
            Assert.Contains("/bug_item_special uid=10001 iid=30005", Log());
            Assert.Equal(80, GameInfo.Bank.jb);
            Assert.Null(Commands.Find("BuyEnegySpControl(Clone)"));
            commands.Execute("click ItemGroupInfoControl(Clone)/BtnExit");

            // The diamonds-or-coins window (TopTitleController.Recharge): diamonds open the recharge page.
            TopTitleController.Instance.Recharge();
            commands.Settle();
            commands.Execute("click BuyDiamondCoinControl(Clone)/BtnDiamond");
            Assert.Null(Commands.Find("BuyDiamondCoinControl(Clone)"));
            Assert.NotNull(Commands.Find("PurchaseViewPage(Clone)"));
            Assert.DoesNotContain("error", mOutput.ToString());
        }

        private string Log()
        {
            return mLog.ToString();
        }

        // Starts the server and the player, takes the existing-user path to the main page, closes
        // its first-visit windows and opens the market hub.
        private Commands StartAtMarket()
        {
            mServer = new GameServer.StandInServer(0, mReplies, mSyncLog);
            mServer.Start();
            Settings settings = Settings.Parse(new string[] {
                "--login-server", mServer.BaseUrl,
                "--resources", Path.Combine(NetworkTests.RepoDir(), "Resources"),
                "--data-path", mData,
                "--speed", "20", "--idle", "0.5", "--start-wait", "0" });
            settings.ApplyEnvironment();
            // A test before this one may have left its pages and controls in UIHandler.
            UIManager.UIHandler.Instance.Reset(true);
            EngineHost.Reset();
            SceneBuilder.Build(settings);
            mOutput = new StringWriter();
            Commands commands = new Commands(settings, mOutput);
            RunUntil(commands, delegate() { return Commands.Find("LoginPage(Clone)") != null; });

            commands.Execute("type UserName tester");
            commands.Execute("type Password secret");
            commands.Execute("click BtnLogin");
            commands.Execute("click ServerItem(Clone)#1");
            commands.Execute("click BtnConfirm");
            RunUntil(commands, delegate() { return Commands.Find("MainPage(Clone)") != null; });
            commands.Settle();
            Assert.NotNull(Commands.Find("MainPage(Clone)"));
            // The first visit of a session opens these; a later test in the same process may not see them.
            if (Commands.Find("AnnouncementControl(Clone)") != null)
            {
                commands.Execute("click AnnouncementControl(Clone)/Offset/BtnExit");
            }
            if (Commands.Find("DailyAttendControl(Clone)") != null)
            {
                commands.Execute("click DailyAttendControl(Clone)/BtnExit");
            }

            // The main page keeps the top bar up (MainPageController shows it on start once the
            // main page's work is in); pages such as the recharge page expect it to be there.
            UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
            commands.Settle();
            UIManager.UIHandler.Instance.ShowPage("MarketPage");
            commands.Settle();
            Assert.NotNull(Commands.Find("MarketPage(Clone)"));
            Assert.Equal("100", Commands.Find("MarketPage(Clone)/Bank/Diamond").GetComponent<UILabel>().text);
            return commands;
        }

        private static void RunUntil(Commands commands, Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 20)
            {
                commands.Run(0.1f);
                Thread.Sleep(5);
            }
        }
    }
}
