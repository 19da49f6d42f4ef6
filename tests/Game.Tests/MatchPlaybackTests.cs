using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using UnityEngine;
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

            EngineHost.Reset();
            EngineHost.ResourcesPath = resources;
            string data = Path.Combine(Path.GetTempPath(), "match_playback_" + Guid.NewGuid().ToString("N"));
            Player.Settings settings = Player.Settings.Parse(new string[] { "--tool", "TestMatch", "--data-path", data });
            settings.ApplyEnvironment();
            Player.SceneBuilder.Build(settings);
            Player.Tools.Add(settings);

            Run(2f);
            Assert.Contains("Button: Local", EngineHost.GuiLines);
            EngineHost.ClickGui("Local");

            string left = null;
            string right = null;
            bool sawBoard = false;
            MatchMain main = null;
            for (float t = 0f; t < 60f; t += 0.05f)
            {
                EngineHost.Tick(0.05f);
                main = MatchMain.get_single();
                if (main != null && main.match_board_root != null)
                {
                    sawBoard = true;
                    left = main.match_board_root.transform.FindChild("LeftPoint").GetComponent<UILabel>().text;
                    right = main.match_board_root.transform.FindChild("RightPoint").GetComponent<UILabel>().text;
                }
                else if (sawBoard)
                {
                    break;
                }
            }

            Assert.True(sawBoard, "the match board never showed");
            Assert.True(main != null && main.match_ui_root == null && main.field_root == null, "the match did not reach its end");
            Assert.Equal(red.ToString(), left);
            Assert.Equal(blue.ToString(), right);
            Assert.NotEqual(0, red + blue);
        }

        private static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += 0.05f)
            {
                EngineHost.Tick(0.05f);
            }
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
