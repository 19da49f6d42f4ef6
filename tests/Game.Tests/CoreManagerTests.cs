/*
 * Exercises the managers and helpers the game runs each frame: TimerMgr waits that fire only when
 * an Update sees enough engine time, ProcessManager's start, update and end calls, GetElement
 * lookups that give null, and UIButtonKeyMessage turning a click into a key sent to a target.
 * TimerMgr and ProcessManager come from Single<T>.Instance and outlive a test. The timer tests
 * therefore reset the engine clock and the manager first, then move time only with EngineHost.Tick
 * ahead of each Update.
 */
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The core managers that MainMgr ticks every frame, the table lookups and the key button.
    public class CoreManagerTests
    {
        [Fact]
        public void TimerWaitZeroRunsOnTheNextUpdate()
        {
            EngineHost.Reset();
            TimerMgr timers = Single<TimerMgr>.Instance;
            // Reset drops every timer left on the shared instance by an earlier test, kept ones
            // included.
            timers.Reset();
            int runs = 0;
            timers.Wait(0, () => { runs++; });
            // A zero wait does not run inside Wait itself.
            Assert.Equal(0, runs);
            EngineHost.Tick(0.02f);
            timers.Update();
            Assert.Equal(1, runs);
            // A second Update runs nothing more: the wait fires once.
            timers.Update();
            Assert.Equal(1, runs);
        }

        [Fact]
        public void KeptTimersSurviveClearButNotReset()
        {
            EngineHost.Reset();
            TimerMgr timers = Single<TimerMgr>.Instance;
            timers.Reset();
            int kept = 0;
            int dropped = 0;
            // Only the fifth argument sets this wait apart from the "page" one, and this is the
            // one that survives Clear below.
            timers.Wait(1f, () => { kept++; }, true, "RefreshToken", true);
            timers.Wait(1f, () => { dropped++; }, true, "page");
            timers.Clear();
            EngineHost.Tick(1.5f);
            timers.Update();
            Assert.Equal(1, kept);
            Assert.Equal(0, dropped);

            // Stopped by its key, it does not fire after a further 1.5 seconds.
            timers.Stop("RefreshToken");
            EngineHost.Tick(1.5f);
            timers.Update();
            Assert.Equal(1, kept);
            timers.Resume("RefreshToken");
            // After Resume, the time set to 3 seconds is not reached by a 1.5-second tick.
            timers.ResetTime(3f, "RefreshToken");
            EngineHost.Tick(1.5f);
            timers.Update();
            Assert.Equal(1, kept);

            // Reset, unlike Clear, also drops the kept timer: 5 seconds later nothing runs.
            timers.Reset();
            EngineHost.Tick(5f);
            timers.Update();
            Assert.Equal(1, kept);
        }

        class CountingProcess : IProcess
        {
            public int starts;
            public int updates;
            public int ends;
            public int finishAfter = 2;

            public void Start() { starts++; }
            public void Update() { updates++; }
            public void End() { ends++; }
            /// <summary>
            /// Finished once two Update calls have been counted.
            /// </summary>
            public bool IsFinished() { return updates >= finishAfter; }
        }

        [Fact]
        public void ProcessesStartOnceAndEndWhenFinished()
        {
            ProcessManager manager = Single<ProcessManager>.Instance;
            CountingProcess p = new CountingProcess();
            manager.Add(p);
            // The same instance added twice is started only once.
            manager.Add(p);
            Assert.Equal(1, p.starts);
            manager.Update();
            Assert.Equal(0, p.ends);
            manager.Update();
            Assert.Equal(1, p.ends);
            // Once it is finished and ended, the process gets no further Update.
            manager.Update();
            Assert.Equal(2, p.updates);
        }

        [Fact]
        public void GetElementGivesNullForAMissingKey()
        {
            Dictionary<int, string> table = new Dictionary<int, string>();
            table[1] = "one";
            Assert.Equal("one", table.GetElement(1));
            // A missing key, and below an index past the list's one item, both give null.
            Assert.Null(table.GetElement(2));
            BetterList<string> list = new BetterList<string>();
            list.Add("a");
            Assert.Equal("a", list.GetElement<string>(0));
            Assert.Null(list.GetElement<string>(3));
        }

        class KeyReceiver : MonoBehaviour
        {
            /// <summary>
            /// -1 marks that no key has arrived yet.
            /// </summary>
            public int got = -1;

            void OnKey(int key)
            {
                got = key;
            }
        }

        [Fact]
        public void KeyButtonSendsItsKeyToTheTarget()
        {
            EngineHost.Reset();
            GameObject target = new GameObject("Target");
            KeyReceiver receiver = target.AddComponent<KeyReceiver>();
            GameObject button = new GameObject("Button");
            UIButtonKeyMessage message = button.AddComponent<UIButtonKeyMessage>();
            message.target = target;
            message.functionName = "OnKey";
            message.key = 7;
            // The button's OnClick sends key 7 to the target's OnKey by name.
            button.SendMessage("OnClick");
            Assert.Equal(7, receiver.got);

            // A filter that returns true stops the send, so key 9 never reaches the target.
            message.filterAction += () => true;
            message.key = 9;
            button.SendMessage("OnClick");
            Assert.Equal(7, receiver.got);
        }
    }
}
