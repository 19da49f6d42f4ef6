using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using GameCore;
using NetworkFrame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Requests as the game sends them: NetworkHandler posts through NetworkMsgRoutine to the server
    // stand-in on a loopback port, and MainMgr's frame loop (ProcessManager) drives the routine.
    public class NetworkTests : IDisposable
    {
        private readonly GameServer.StandInServer mServer;
        private readonly string mReplies;

        public NetworkTests()
        {
            EngineHost.Reset();
            WaitFlower flower = new GameObject("WaitFlower").AddComponent<WaitFlower>();
            flower.bCollider = flower.gameObject.AddComponent<BoxCollider>();
            flower.lockCollider = new GameObject("Lock").AddComponent<BoxCollider>();
            flower.m_flower = flower.gameObject.AddComponent<UIAnimation>();
            flower.flower_back = flower.gameObject.AddComponent<UISprite>();
            flower.flower_sprite = flower.flower_back;
            flower.flower_label = flower.gameObject.AddComponent<UILabel>();
            // A fresh GUID folder per test lets a test overwrite a reply without touching the
            // repo's stubs, and CopyDir's File.Copy never meets an existing file.
            mReplies = Path.Combine(Path.GetTempPath(), "replies_" + Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(RepoDir(), "stubs", "GameServer", "replies"), mReplies);
            // Port 0 lets the OS pick a free port, which test one reads back through mServer.Port.
            mServer = new GameServer.StandInServer(0, mReplies, TextWriter.Null);
            mServer.Start();
            PlayerPrefs.SetString("LoginServer", mServer.BaseUrl);
            NetworkInitializer.GameURL = mServer.BaseUrl;
        }

        public void Dispose()
        {
            mServer.Stop();
            PlayerPrefs.DeleteKey("LoginServer");
            Directory.Delete(mReplies, true);
        }

        internal static string RepoDir([CallerFilePath] string source = "")
        {
            // CallerFilePath supplies this source file's path at compile time; two levels up from
            // tests/Game.Tests is the repository root.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        internal static void CopyDir(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // GetRelativePath keeps each file's subfolder, so the copy has the same layout as
                // the source.
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        // Runs frames as MainMgr does until done() or five seconds have passed.
        internal static void RunFrames(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The five-second cap ends the loop even if no callback fires, so the test's asserts
            // fail instead of hanging.
            while (!done() && watch.Elapsed.TotalSeconds < 5)
            {
                EngineHost.Tick(0.02f);
                Single<ProcessManager>.Instance.Update();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void LoginReplyIsDecodedIntoItsClassAndListsThisServer()
        {
            object reply = null;
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("username", "test_user");
            NetworkHandler.Instance.Request(10007, arg, (id, msg) => { reply = msg; }, (id, err) => { reply = err; });
            RunFrames(() => reply != null);

            LoginResult login = Assert.IsType<LoginResult>(reply);
            Assert.NotEmpty(login.data.worldList);
            Assert.Equal(mServer.Port, login.data.worldList[0].game.p);
        }

        [Fact]
        public void AnErrorReplyReachesTheErrorCallbackWithItsCode()
        {
            // Only the temp copy changes, so command 10004's reply here is an error with code 7.
            File.WriteAllText(Path.Combine(mReplies, "check_name.json"), "{\"code\":7,\"msg\":\"name taken\"}");
            object success = null;
            ErrMessage error = null;
            NetworkHandler.Instance.Request(10004, new NetworkArgument(), (id, msg) => { success = msg; }, (id, err) => { error = err as ErrMessage; });
            // Stopping on either callback lets a wrong success end the wait at once and fail
            // Assert.Null.
            RunFrames(() => error != null || success != null);

            Assert.Null(success);
            Assert.Equal(7, error.code);
            Assert.Equal("name taken", error.msg);
        }

        [Fact]
        public void AFailedRequestReachesTheErrorCallback()
        {
            // With the server stopped, the request fails without any reply, yet must still reach
            // the error callback with a nonzero code.
            mServer.Stop();
            ErrMessage error = null;
            NetworkHandler.Instance.Request(10004, new NetworkArgument(), (id, msg) => { }, (id, err) => { error = err as ErrMessage; });
            RunFrames(() => error != null);

            Assert.NotNull(error);
            Assert.NotEqual(0, error.code);
        }
    }
}
