/*
 * Builds display models for world-league playoff matches. SemiQuarterPageModel makes one
 * WorldLeagueMatchDetailModel per match. It then gathers the distinct participants by wuid and
 * fills the home and away name, world and logo from them. WorldLeagueMatchDetailModel formats one
 * match's time, names, scores and a localized win or lose text. When either side's wuid is 0 it
 * switches to a one-sided layout.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using System;
using System.Linq;

public class SemiQuarterPageModel
{
    public string Title;
    public string Home;
    public string Away;
    public string HomeLogo;
    public string HomeWorld;
    public string AwayLogo;
    public string AwayWorld;
    public string PassTimes;
    public bool ResetListPosition;
    public int HomeWuid;
    public int AwayWuid;
    public string HomeName = string.Empty;
    public string AwayName = string.Empty;
    public List<WorldLeagueMatchDetailModel> Matches = new List<WorldLeagueMatchDetailModel>();
    public bool NoOpponent;

    /// <summary>
    /// One participant's display data, parsed from a bracketed name.
    /// </summary>
    private class MatchPlayerInfo
    {
        public string Name;
        public string World;
        public string Logo;
        public long Wuid;
    }

    public void ConvertForm(WorldLeaguePlayoffsInfo playoffsInfo)
    {
        // Any exception is logged and swallowed, so fields assigned before the failure keep their
        // new values.
        try
        {
            Matches.Clear();
            foreach (WorldLeaguePlayoffs playoffInfo in playoffsInfo.data.matches)
            {
                Matches.Add(new WorldLeagueMatchDetailModel(playoffInfo));
            }
            // Keyed by wuid so each participant appears once; a wuid of 0 marks an empty side and
            // is skipped. Within each match the away side is checked before the home side.
            Dictionary<long, MatchPlayerInfo> players = new Dictionary<long, MatchPlayerInfo>(2);
            for (int i = 0; i < playoffsInfo.data.matches.Count; i++)
            {
                if (!players.ContainsKey(playoffsInfo.data.matches[i].awayWuid) && playoffsInfo.data.matches[i].awayWuid != 0)
                {
                    MatchPlayerInfo playerInfo = new MatchPlayerInfo();
                    // Names have the form "[world]name". Splitting on ']' gives "[world" and
                    // "name", and the '[' is then removed: "[A]B" gives World "A" and Name "B".
                    playerInfo.Name = playoffsInfo.data.matches[i].awayName.Split(']')[1];
                    playerInfo.World = playoffsInfo.data.matches[i].awayName.Split(']')[0].Replace("[", string.Empty);
                    playerInfo.Logo = playoffsInfo.data.matches[i].awayLogo.ToString();
                    playerInfo.Wuid = playoffsInfo.data.matches[i].awayWuid;
                    players.Add(playerInfo.Wuid, playerInfo);
                }
                if (!players.ContainsKey(playoffsInfo.data.matches[i].homeWuid) && playoffsInfo.data.matches[i].homeWuid != 0)
                {
                    MatchPlayerInfo playerInfo = new MatchPlayerInfo();
                    playerInfo.Name = playoffsInfo.data.matches[i].homeName.Split(']')[1];
                    playerInfo.World = playoffsInfo.data.matches[i].homeName.Split(']')[0].Replace("[", string.Empty);
                    playerInfo.Logo = playoffsInfo.data.matches[i].homeLogo.ToString();
                    playerInfo.Wuid = playoffsInfo.data.matches[i].homeWuid;
                    players.Add(playerInfo.Wuid, playerInfo);
                }
            }

            // One participant means nobody to face, so that player goes home, the away fields are
            // emptied and NoOpponent is set. With no participants, ElementAt(0) below throws and
            // the catch logs it.
            if (players.Count == 1)
            {
                HomeName = players.ElementAt(0).Value.Name;
                HomeWorld = players.ElementAt(0).Value.World;
                HomeLogo = players.ElementAt(0).Value.Logo;
                AwayName = string.Empty;
                AwayWorld = string.Empty;
                AwayLogo = string.Empty;
                NoOpponent = true;
            }
            else if (players.ElementAt(0).Value.Wuid == GameInfo.mPlayerID)
            {
                // The first entry goes home when its wuid equals GameInfo.mPlayerID. Otherwise the
                // second entry goes home. Entries past the second are not used.
                HomeName = players.ElementAt(0).Value.Name;
                HomeWorld = players.ElementAt(0).Value.World;
                HomeLogo = players.ElementAt(0).Value.Logo;
                AwayName = players.ElementAt(1).Value.Name;
                AwayWorld = players.ElementAt(1).Value.World;
                AwayLogo = players.ElementAt(1).Value.Logo;
            }
            else
            {
                HomeName = players.ElementAt(1).Value.Name;
                HomeWorld = players.ElementAt(1).Value.World;
                HomeLogo = players.ElementAt(1).Value.Logo;
                AwayName = players.ElementAt(0).Value.Name;
                AwayWorld = players.ElementAt(0).Value.World;
                AwayLogo = players.ElementAt(0).Value.Logo;
            }
            // Fills localized format 3000138 with the number of matches.
            PassTimes = string.Format(NLocalizer.get_single().get_info(3000138), Matches.Count);
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("{0}\n{1}", ex.Message,ex.StackTrace));
        }
    }
}

public class WorldLeagueMatchDetailModel
{
    public string Time;
    public string Home;
    public string HomeScore;
    public string AwayScore;
    public string Away;
    public string BtnLabel;
    public string SkipMatch;
    public bool IsFinished;
    public string IsWin;
    public string FightId;
    public bool NoOpponent;

    public WorldLeagueMatchDetailModel(WorldLeaguePlayoffs playoffInfo)
    {
        // A wuid of 0 on either side means the match has no opponent.
        NoOpponent = playoffInfo.awayWuid == 0 || playoffInfo.homeWuid == 0;
        // Converts the server start time to client time and formats it as "MM/dd HH:mm" behind a
        // white color tag.
        Time =
            "[FFFFFF]" + MonoTimer.ServerTimeToClientTimeBySecond(playoffInfo.matchStartTime).ToString("MM/dd HH:mm");
        if (!NoOpponent)
        {
            Home = playoffInfo.homeName;
            HomeScore = playoffInfo.homeScore.ToString();
            Away = playoffInfo.awayName;
            AwayScore = playoffInfo.awayScore.ToString();
            // IWin reads HomeScore and AwayScore, so both must be set above first. The local
            // player counts as away unless their id equals homeWuid. A tie shows the red 51032
            // text.
            IsWin = IWin(GameInfo.mPlayerID == playoffInfo.homeWuid)
                        ? "[0097FF]" + NLocalizer.get_single().get_info(51031)
                        : "[FF0000]" + NLocalizer.get_single().get_info(51032);
            // A match counts as finished once it has a fight id.
            IsFinished = !string.IsNullOrEmpty(playoffInfo.fid);
        }
        else
        {
            if (playoffInfo.awayWuid != 0)
            {
                // The side that exists is shown as Home whichever slot it came from; Away and
                // AwayScore stay null.
                Home = playoffInfo.awayName;
                HomeScore = playoffInfo.awayScore.ToString();
            }
            else
            {
                Home = playoffInfo.homeName;
                HomeScore = playoffInfo.homeScore.ToString();
            }
            IsWin = NLocalizer.get_single().get_info(3000167);
            SkipMatch = NLocalizer.get_single().get_info(3000168);
            IsFinished = false;
        }
       
        FightId = playoffInfo.fid;
        BtnLabel = NLocalizer.get_single().get_info(3000136);
    }

    /// <summary>
    /// Parses the stored score strings with Convert.ToInt32 and returns true only on a strictly
    /// higher score for the chosen side.
    /// </summary>
    private bool IWin(bool isHome)
    {
        if (isHome)
        {
            return Convert.ToInt32(HomeScore) > Convert.ToInt32(AwayScore);
        }
        return Convert.ToInt32(AwayScore) > Convert.ToInt32(HomeScore);
    }
}
