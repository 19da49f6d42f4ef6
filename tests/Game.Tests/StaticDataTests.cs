using GameCore;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The static data asset as MainMgr.load_res loads it, then tables read by id.
    public class StaticDataTests
    {
        [Fact]
        public void LoadedTablesAreReadByIdAndSortedByIdRange()
        {
            EngineHost.Reset();
            EngineHost.ResourcesPath = System.IO.Path.Combine(NetworkTests.RepoDir(), "Resources");
            bool loaded = false;
            NewStaticData.Instance.Load(() => { loaded = true; });
            NetworkTests.RunFrames(() => loaded);

            Assert.True(loaded);
            Assert.Equal(StaticDataType.Player0, NewStaticData.Instance.GetType(10001));
            Assert.IsType<NetworkFrame.CommonCardData>(NewStaticData.Instance.GetData(10001));
            Assert.IsType<NetworkFrame.CommonEquipData>(NewStaticData.Instance.GetData(32001));
            Assert.False(string.IsNullOrEmpty(NewStaticData.Instance.GetName(31001)));
            Assert.Null(NewStaticData.Instance.GetData(99001));
        }
    }
}
