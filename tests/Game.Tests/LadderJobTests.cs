using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    // The ranked ladder as a player uses it: signed in with an existing team (login lists it, server
    // select, check-in, loading, main page), the match tab's ladder tile opens LadderPage. The
    // server stand-in answers from a temp copy of the replies, so a test can change one answer
    // (ladder_join) between taps. Each test gets the game in a load context of its own.
    public class LadderJobTests : IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        // A player with a team on the ladder page: the main page's match menu, then the ladder tile.
        public LadderJobTests()
        {
            mServer = TestServer.StartWithTeam();
            mPlayer = PlayerSession.SignedIn(mServer);
            PlayerSession p = mPlayer;
            p.Home();
            p.Ok("click BtnMatch");
            p.Ok("click Ladder");
            Assert.Contains("LadderPage(Clone)", p.WaitFor("RankSelf"));
        }

        public void Dispose()
        {
            mPlayer.Dispose();
            mServer.Dispose();
        }

        private int Requests(string url)
        {
            return mServer.Requests(url);
        }

        private string ServerLog()
        {
            return mServer.Log();
        }

        private string mFight;

        // The server's next answers to ladder_join: an error reply, or (code 0) the fight again.
        private void JoinAnswers(int code, string msg)
        {
            if (mFight == null)
            {
                mFight = File.ReadAllText(Path.Combine(NetworkTests.RepoDir(), "stubs", "GameServer", "replies", "ladder_join.json"));
            }
            mServer.SetReply("ladder_join", code == 0 ? mFight : "{\"code\": " + code + ", \"msg\": \"" + msg + "\"}");
        }

        [Fact]
        public void LadderPage_ShowsSeasonRanksAndRecords_ASearchWithoutOpponentIsCancelled()
        {
            PlayerSession p = mPlayer;
            string dump = p.Dump();
            Assert.Contains("SeasonTip label \"Season 1\"", dump);
            Assert.Contains("PointValue label \"Points: 1280\"", dump);
            Assert.Contains("RateValue label \"Win rate: 70%\"", dump);
            Assert.Contains("Name label \"Sky Walkers\"", dump);
            Assert.Contains("Name label \"Bay Sharks\"", dump);
            Assert.Contains("Index label \"No.42\"", dump);
            Assert.Contains("BlueTeam label \"Desert Kings\"", dump);
            Assert.Contains("BlueTeam label \"Harbor Hawks\"", dump);
            Assert.Contains("Name label \"Jamal Price\"", dump);
            Assert.Equal(1, Requests("ladder_check"));

            // A rank row opens that team's box.
            p.Ok("click \"LadderRank(Clone)/Collider#2\"");
            dump = p.WaitFor("Portrait texture 10003");
            Assert.Contains("Name label \"Iron Giants\"", dump);
            Assert.Contains("Name label \"Andre Cole\"", dump);
            Assert.Contains("POST /get_friend_info uid=10001 twuid=2011", ServerLog());
            p.Ok("click FriendDetailBox(Clone)/CloseButton");
            Assert.DoesNotContain("FriendDetailBox(Clone)", p.Dump());

            p.Ok("click BtnInfo");
            Assert.Contains("Ladder rules", p.Dump());
            p.Ok("click ButtonConfirmOnly");

            // No opponent yet (code 201): the page keeps asking, and a second tap offers to stop.
            JoinAnswers(201, "No opponent yet");
            p.Ok("click JoinButton");
            p.Ok("wait 12");
            Assert.True(Requests("ladder_join") >= 2);
            Assert.Contains("Searching for an opponent", p.Dump());
            p.Ok("click JoinButton");
            Assert.Contains("Stop searching for a match?", p.Dump());
            p.Ok("click ButtonConfirm");
            Assert.Equal(1, Requests("ladder_cancel"));
            Assert.Contains("Label label \"Find a match\"", p.Dump());

            // A record replays its fight (the newest record comes first).
            p.Ok("click \"LadderRecord(Clone)/Button#1\"");
            p.Ok("wait 60");
            Assert.Contains("MatchLadderResultPage(Clone)", p.WaitFor("MatchLadderResultPage(Clone)"));
            Assert.Contains("POST /view_replay uid=10001 fid=lf1003", ServerLog());
        }

        [Fact]
        public void LadderFight_NoneLeftIsRefused_ThenAFightPlaysToTheLadderResult()
        {
            PlayerSession p = mPlayer;
            JoinAnswers(1003, "No ranked matches left today.");
            p.Ok("click JoinButton");
            string dump = p.WaitFor("Dialog(Clone)");
            Assert.Contains("Title label \"Ranked match\"", dump);
            Assert.Contains("No ranked matches left today.", dump);
            p.Ok("click ButtonConfirmOnly");
            Assert.DoesNotContain("MatchReadyPage(Clone)", p.Dump());

            JoinAnswers(0, null);
            p.Ok("click JoinButton");
            p.Ok("wait 60");
            dump = p.WaitFor("MatchLadderResultPage(Clone)");
            Assert.Contains("MatchLadderResultPage(Clone)", dump);
            Assert.Contains("Team label \"Tester Team\"", dump);
            Assert.Contains("Team label \"Rivals\"", dump);
            Assert.Contains("Label label \"Victory\"", dump);
            Assert.Contains("Flag sprite add", dump);

            // Sharing the result posts it and pays the share bonus.
            p.Ok("click B_share");
            Assert.Contains("ItemGroupInfoControl(Clone)", p.WaitFor("ItemGroupInfoControl(Clone)"));
            Assert.Equal(1, Requests("facebook_share_success_bonus"));
            p.Ok("click ItemGroupInfoControl(Clone)/BtnRight");

            p.Ok("click B_close");
            Assert.Contains("LadderPage(Clone)", p.WaitFor("LadderPage(Clone)"));
        }

        [Fact]
        public void SeasonRewards_ListThisSeasonsTiersAndLastSeasons()
        {
            PlayerSession p = mPlayer;
            p.Ok("click BtnSeasonAward");
            string dump = p.Dump();
            Assert.Contains("LadderSeasonAwardPage(Clone)", dump);
            Assert.Contains("RankNum label \"2-3\"", dump);
            Assert.Contains("RankNum label \"11-50\"", dump);
            Assert.Contains("Count label \"x100000\"", dump);

            p.Ok("click \"SeasonAward(Clone)/Items/Item1#1\"");
            Assert.Contains("CardInfoControl(Clone)", p.Dump());
            p.Ok("click CardInfoControl(Clone)/Mask");

            p.Ok("click Tab1");
            dump = p.WaitFor("LastReward(Clone)");
            Assert.Equal(1, Requests("ladder_last_rewards"));
            Assert.Contains("RankNum label \"50\"", dump);
            Assert.Contains("RankNum label \"100\"", dump);
            Assert.Contains("Label label \"Season 0\"", dump);

            p.Ok("click BtnBack");
            Assert.Contains("LadderPage(Clone)", p.WaitFor("LadderPage(Clone)"));
        }
    }
}
