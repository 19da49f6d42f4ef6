using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using Xunit;

namespace Game.Tests
{
    public class MatchPlaybackTests
    {
        private static string RepoResources([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "Resources"));
        }

        /// <summary>
        /// The player's TestMatch scene (--tool TestMatch): the "Local" button plays the bundled
        /// report (Resources xml "replay") through MatchMain until the match is over and its court
        /// and board are released; the last score the board showed is the report's.
        /// </summary>
        [Fact]
        public void BundledReportPlaysToItsEndWithTheReportsScore()
        {
            string resources = RepoResources();
            string report = ReadBundledReport(Path.Combine(resources, "xml", "replay.txt"));
            int red;
            int blue;
            ReportScore(report, out red, out blue);

            using (PlayerSession p = PlayerSession.Tool("TestMatch", "--max-settle", "1", "--idle", "0.2"))
            {
                p.ClickGui("Local");

                // The board is read every frame (the click settles for at most a second of the match).
                string left = null;
                string right = null;
                bool sawBoard = false;
                bool ended = false;
                for (float t = 0f; t < 60f; t += 0.05f)
                {
                    p.Run(0.05f);
                    object main = p.Call("MatchMain", "get_single");
                    object board = main != null ? PlayerSession.Get(main, "match_board_root") : null;
                    if (board != null && !board.Equals(null))
                    {
                        sawBoard = true;
                        left = Point(p, board, "LeftPoint");
                        right = Point(p, board, "RightPoint");
                    }
                    else if (sawBoard)
                    {
                        ended = main != null && IsNull(PlayerSession.Get(main, "match_ui_root")) && IsNull(PlayerSession.Get(main, "field_root"));
                        break;
                    }
                }

                Assert.True(sawBoard, "the match board never showed");
                Assert.True(ended, "the match did not reach its end");
                Assert.Equal(red.ToString(), left);
                Assert.Equal(blue.ToString(), right);
                Assert.NotEqual(0, red + blue);
            }
        }

        // A destroyed engine object compares equal to null, as in Unity.
        private static bool IsNull(object o)
        {
            return o == null || o.Equals(null);
        }

        private static string Point(PlayerSession p, object board, string child)
        {
            object transform = PlayerSession.Get(board, "transform");
            object label = transform.GetType().GetMethod("FindChild").Invoke(transform, new object[] { child });
            object go = PlayerSession.Get(label, "gameObject");
            object component = go.GetType().GetMethod("GetComponent", new Type[] { typeof(Type) }).Invoke(go, new object[] { p.GameType("UILabel") });
            return (string)PlayerSession.Get(component, "text");
        }
        private static string ReadBundledReport(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(File.ReadAllText(file));
            return doc.SelectSingleNode("data").SelectNodes("msg")[0].InnerText;
        }

        /// <summary>
        /// Points of the report by side: a made shot ("id|x,z|5:point,1,...") or a dunk
        /// ("6:point,...") scores for players 1-5 (red, left) or 6-10 (blue, right), unless a
        /// successful block ("7:target,1") stands in the same round.
        /// </summary>
        private static void ReportScore(string report, out int red, out int blue)
        {
            red = 0;
            blue = 0;
            foreach (string round in report.Split('\n'))
            {
                if (round.Length == 0)
                {
                    continue;
                }
                bool blocked = false;
                foreach (string entry in round.Split(';'))
                {
                    string[] part = entry.Split('|');
                    blocked |= part.Length > 2 && part[2].StartsWith("7:") && part[2].EndsWith(",1");
                }
                foreach (string entry in round.Split(';'))
                {
                    string[] part = entry.Split('|');
                    if (part.Length < 3 || part[0] == "0" || part[0] == "11")
                    {
                        continue;
                    }
                    string[] action = part[2].Split(':');
                    string[] args = action.Length > 1 ? action[1].Split(',') : new string[0];
                    int points = 0;
                    if (action[0] == "5" && args.Length > 1 && args[1] == "1" && !blocked)
                    {
                        points = int.Parse(args[0]);
                    }
                    else if (action[0] == "6")
                    {
                        points = args.Length > 0 ? int.Parse(args[0]) : 2;
                    }
                    if (int.Parse(part[0]) <= 5)
                    {
                        red += points;
                    }
                    else
                    {
                        blue += points;
                    }
                }
            }
        }
    }
}
