using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one global scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The login reply's server time, as MonoTimer reads it: seconds since 1970 and the zone in minutes.
    public class MonoTimerTests
    {
        [Fact]
        public void InitTakesLoginSecondsAndZoneMinutes()
        {
            EngineHost.Reset();
            MonoTimer timer = MonoTimer.Instance;
            timer.Init(new List<int> { 3600, 480 });

            Assert.Equal(new DateTime(1969, 12, 31, 17, 0, 0), MonoTimer.LoginServerTime);
            Assert.Equal(new DateTime(1969, 12, 31, 16, 1, 0), MonoTimer.ServerTimeToClientTimeBySecond(60));
            Assert.Equal(new DateTime(1970, 1, 3), MonoTimer.ServerTimeToClientTimeByDay(2));
        }

        [Fact]
        public void InitRefusesAListThatIsNotSecondsAndZone()
        {
            EngineHost.Reset();
            Assert.Throws<Exception>(() => MonoTimer.Instance.Init(new List<int> { 3600 }));
        }
    }
}
