/*
 * One test loads the static data asset from the repository's Resources folder, pumping frames
 * until the load callback runs, then reads entries by id. The other scans every source file for
 * text lookups with a literal id and requires each such id to have a row in msg_list.txt.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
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
            // Reset comes before the path is set, so the load reads this Resources folder.
            EngineHost.Reset();
            EngineHost.ResourcesPath = System.IO.Path.Combine(NetworkTests.RepoDir(), "Resources");
            bool loaded = false;
            NewStaticData.Instance.Load(() => { loaded = true; });
            NetworkTests.RunFrames(() => loaded);

            Assert.True(loaded);
            // 10001 is a card entry, 32001 an equip entry, and 99001 has no row, so GetData
            // returns null for it.
            Assert.Equal(StaticDataType.Player0, NewStaticData.Instance.GetType(10001));
            Assert.IsType<NetworkFrame.CommonCardData>(NewStaticData.Instance.GetData(10001));
            Assert.IsType<NetworkFrame.CommonEquipData>(NewStaticData.Instance.GetData(32001));
            Assert.False(string.IsNullOrEmpty(NewStaticData.Instance.GetName(31001)));
            Assert.Null(NewStaticData.Instance.GetData(99001));
        }

        [Fact]
        public void EveryTextIdTheCodeReadsByNumberHasAMsgListRow()
        {
            NLocalizer localizer = new NLocalizer();
            localizer.init(Local.Local_US, File.ReadAllText(Path.Combine(NetworkTests.RepoDir(), "Resources", "msg_list.txt")));
            // Matches only a literal number as the first argument, followed by a comma or ")", so
            // get_info(77) and get_format_info(77, x) both yield 77. Calls whose id is a variable
            // are not checked.
            Regex call = new Regex(@"get_(?:format_info|info|element)\s*\(\s*(\d+)\s*[,)]");
            // A sorted set lists each missing id once, in order, in the failure message.
            SortedSet<int> missing = new SortedSet<int>();
            foreach (string file in Directory.GetFiles(Path.Combine(NetworkTests.RepoDir(), "src"), "*.cs", SearchOption.AllDirectories))
            {
                foreach (Match m in call.Matches(File.ReadAllText(file)))
                {
                    int id = int.Parse(m.Groups[1].Value);
                    if (!localizer.get_element(id).has_value())
                    {
                        missing.Add(id);
                    }
                }
            }
            Assert.Empty(missing);
        }
    }
}
