using System;
using Xunit;

namespace Game.Tests
{
    // The boot jobs as a new user plays them: the player host (stubs/Player) builds its first scene and
    // runs typed commands against the server stand-in on a loopback port. Each test gets the game in
    // a load context of its own (PlayerSession).
    public class BootJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets a fresh
        /// server and log from this initializer.
        /// </summary>
        private readonly TestServer mServer = TestServer.Start();
        /// <summary>
        /// Stays null until Start is called, which is why Dispose checks it.
        /// </summary>
        private PlayerSession mPlayer;

        /// <summary>
        /// Disposes the session before the server it was pointed at.
        /// </summary>
        public void Dispose()
        {
            if (mPlayer != null)
            {
                mPlayer.Dispose();
            }
            mServer.Dispose();
        }

        /// <summary>
        /// Settings are flag and value pairs, such as "--locale", "CN". The session is kept in
        /// mPlayer so that Dispose releases it.
        /// </summary>
        private PlayerSession Start(params string[] settings)
        {
            mPlayer = new PlayerSession(mServer.BaseUrl, settings);
            return mPlayer;
        }

        private string ServerLog()
        {
            return mServer.Log();
        }

        [Fact]
        public void LoginUs_AnEmptyPasswordIsRefused_ThenTheServerPageListsTheServers()
        {
            PlayerSession p = Start();
            Assert.Contains("LoginPage(Clone)", p.Dump());
            // The region list: Taiwan's accounts don't register here; the US form offers it again.
            p.Ok("pick RegionList TW");
            Assert.Equal("TW", p.Text("RegionList/Label"));
            Assert.False(p.Has("BtnRegister"));
            p.Ok("pick RegionList US");
            Assert.True(p.Has("BtnRegister"));

            p.Ok("type UserName tester");
            p.Ok("click BtnLogin");
            Assert.Contains("Dialog(Clone)", p.Dump());
            // The trailing space keeps this from matching other paths under /login, such as
            // /login/mobage/tempToken.
            Assert.DoesNotContain("/login ", ServerLog());

            p.Ok("click ButtonConfirmOnly");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");
            // WaitFor returns the dump once the server page appears, so the server names are
            // checked in that same dump.
            string dump = p.WaitFor("ServerPage(Clone)");
            Assert.Contains("ServerPage(Clone)", dump);
            Assert.Contains("\"Server 1\"", dump);
            Assert.Contains("\"Server 2\"", dump);
            // The log lists the method, the path, then the form fields as key=value.
            Assert.Contains("POST /login mob=tester password=secret", ServerLog());
        }

        [Fact]
        public void QuickLogin_SignsInThroughKNPlatform_RegistersAndLogsIn()
        {
            PlayerSession p = Start("--quick-login", "true", "--account", "kn_user");

            Assert.Contains("ServerPage(Clone)", p.WaitFor("ServerPage(Clone)"));
            string log = ServerLog();
            int register = log.IndexOf("POST /register mob=kn_user");
            int login = log.IndexOf("POST /login mob=kn_user");
            // IndexOf gives -1 when a line is absent. register >= 0 with login > register proves
            // both requests came, in that order, and the log is the failure message.
            Assert.True(register >= 0 && login > register, log);
        }

        [Fact]
        public void MobageLogin_CN_TempTokenThenAccessToken()
        {
            PlayerSession p = Start("--locale", "CN");

            Assert.Contains("ServerPage(Clone)", p.WaitFor("ServerPage(Clone)"));
            string log = ServerLog();
            int temp = log.IndexOf("/login/mobage/tempToken");
            int access = log.IndexOf("/get_access_token tempTokenId=");
            // The same order check as above: the temp token request must come before the access
            // token request that uses it.
            Assert.True(temp >= 0 && access > temp, log);
        }

        [Fact]
        public void Register_MismatchedPasswordsAreRefused_ThenTheAccountIsRegistered()
        {
            PlayerSession p = Start();
            p.Ok("click BtnRegister");
            p.Ok("type UserName newbie");
            p.Ok("type Password abc123");
            p.Ok("type ConfirmPassword abc124");
            p.Ok("click BtnRegister");
            Assert.Contains("Password is inconsistent!", p.Dump());
            // Because no /register request appears at all, the mismatch was refused before
            // anything was sent.
            Assert.DoesNotContain("/register", ServerLog());

            p.Ok("click ButtonConfirmOnly");
            p.Ok("type ConfirmPassword abc123");
            p.Ok("click BtnRegister");
            Assert.Contains("POST /register mob=newbie password=abc123", ServerLog());
            // After a successful registration, the login form is shown again.
            Assert.Contains("LoginPage(Clone)", p.Dump());
        }

        [Fact]
        public void ServerSelect_AFullAndAMaintainedServerAreRefused_ThenANewTeamIsAsked()
        {
            PlayerSession p = Start();
            p.Ok("type UserName tester");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");

            // "#n" picks the nth of the nodes sharing that name, counting from 1.
            p.Ok("click \"ServerItem(Clone)#3\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("This server is full", p.Dump());
            p.Ok("click ButtonConfirmOnly");

            // After each refusal, BtnChangeServer takes the player back to the server list.
            p.Ok("click BtnChangeServer");
            p.Ok("click \"ServerItem(Clone)#4\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("under maintenance", p.Dump());
            p.Ok("click ButtonConfirmOnly");

            p.Ok("click BtnChangeServer");
            p.Ok("click \"ServerItem(Clone)#1\"");
            p.Ok("click BtnConfirm");
            Assert.Contains("CreateTeamPage(Clone)", p.Dump());
        }

        [Fact]
        public void CreateTeam_RandomNamesRefusedFourTimes_LeaveThePageUnlocked()
        {
            // A new team on the second server; the page draws a random name and draws again three
            // times while the server refuses it, then lets the player type one.
            using (TestServer server = TestServer.StartWithTeam())
            using (PlayerSession p = new PlayerSession(server.BaseUrl))
            {
                // Every name check is refused, so the four requests are the first draw plus three
                // redraws.
                server.SetReply("check_name", "{\"code\": 7, \"msg\": \"name taken\"}");
                p.Ok("type UserName tester");
                p.Ok("type Password secret");
                p.Ok("click BtnLogin");
                p.Ok("click \"ServerItem(Clone)#2\"");
                p.Ok("click BtnConfirm");
                p.Ok("click \"GuideBoard(Clone)/Back\"");
                p.Ok("click BtnContinue");
                Assert.Equal(4, server.Requests("check_name"));
                // Reads lockCollider.enabled on the WaitFlower singleton. false means the page no
                // longer blocks input after the redraws stop.
                Assert.False((bool)PlayerSession.Get(p.Call("WaitFlower", "get_single"), "lockCollider", "enabled"));
            }
        }

        [Fact]
        public void CreateTeam_ATooLongNameIsRefused_ThenTheTeamIsCreatedAndTheMainPageShows()
        {
            PlayerSession p = Start();
            // The back key at boot asks whether to quit; cancelling keeps the game.
            p.Ok("key Escape");
            // ButtonCancel in the dump is the quit dialog's cancel button.
            Assert.Contains("ButtonCancel", p.Dump());
            p.Ok("click ButtonCancel");
            p.Ok("type UserName tester");
            p.Ok("type Password secret");
            p.Ok("click BtnLogin");
            p.Ok("click \"ServerItem(Clone)#1\"");
            p.Ok("click BtnConfirm");
            p.Ok("click \"GuideBoard(Clone)/Back\"");
            p.Ok("click BtnContinue");

            p.Ok("type TeamName \"The Very Long Team Name\"");
            p.Ok("click BtnCreate");
            Assert.Contains("Dialog(Clone)", p.Dump());
            // The too-long name never reaches create_team, so it is refused before sending.
            Assert.DoesNotContain("tname=The Very Long", ServerLog());
            p.Ok("click ButtonConfirmOnly");

            p.Ok("type TeamName \"Harbor Hawks\"");
            p.Ok("click BtnCreate");
            p.Ok("click \"GuideBoard(Clone)/Back\"");
            p.Ok("click \"Card/Mask\"");
            p.Ok("click \"Infoer/Button\"");
            // Eight seconds of play pass before waiting for the main page.
            p.Ok("wait 8");
            p.WaitFor("MainPage(Clone)");

            string log = ServerLog();
            Assert.Contains("POST /create_team", log);
            Assert.Contains("nick=Harbor Hawks", log);
            Assert.True(log.IndexOf("POST /check_in ") > log.IndexOf("POST /create_team"), log);
            // check_in must follow create_team, and the main info request must follow check_in.
            Assert.True(log.IndexOf("POST /player_record_get_main_info") > log.IndexOf("POST /check_in "), log);
            Assert.Contains("MainPage(Clone)", p.Dump());
        }
    }
}
