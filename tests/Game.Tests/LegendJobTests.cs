using System;
using Xunit;

namespace Game.Tests
{
    // The legend (story) campaign as a player uses it: the match tab's legend tile opens LegendPage.
    public class LegendJobTests : IDisposable
    {
        private readonly TestServer mServer;
        private readonly PlayerSession mPlayer;

        public LegendJobTests()
        {
            mServer = TestServer.StartWithTeam();
            mServer.SetReply("get_legend_chapter", "{\"code\": 0, \"msg\": \"ok\", \"czj\": 40001, \"r_id\": 0, \"ns\": 0, \"t\": []}");
            mPlayer = PlayerSession.SignedIn(mServer);
        }

        public void Dispose()
        {
            mPlayer.Dispose();
            mServer.Dispose();
        }

        [Fact]
        public void Scratch()
        {
            PlayerSession p = mPlayer;
            p.Home();
            p.Ok("click BtnMatch");
            p.Ok("click Legend");
            p.Ok("wait 2");
            p.Ok("click Unit0");
            p.Ok("wait 2");
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#3\"");
            Console.Error.WriteLine(p.Dump());
            p.Ok("click ButtonConfirmOnly");
            p.Ok("click \"LegendItemMode1(Clone)/Detail/BtnChallenge#2\"");
            p.Ok("wait 60");
            Console.Error.WriteLine("=====AFTER");
            Console.Error.WriteLine(p.WaitFor("MatchLeagueResultPage(Clone)"));
            Console.Error.WriteLine("=====CLOSE");
            p.Ok("click B_close");
            Console.Error.WriteLine(p.WaitFor("LegendChapterPage(Clone)"));
            Console.Error.WriteLine(p.Dump());
            Console.Error.WriteLine(mServer.Log());
        }
    }
}
