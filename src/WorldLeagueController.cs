using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;

/// <summary>
/// Lazily created singleton for the world league: sign-up, the bracket, a series' games, the
/// player's own series, replays of bracket matches and the way back from a replay.
/// </summary>
public class WorldLeagueController
{
    WorldLeagueJoinModel _joinInfo = new WorldLeagueJoinModel();

    private static WorldLeagueController _instance = null;

    public static WorldLeagueController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WorldLeagueController();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Signs the player up, then fetches the sign-up state again so the join control shows it.
    /// </summary>
    public void JoinRequest()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(168004u, arg, JoinCallBack, ErrorMessageCallBack);
    }

    void JoinCallBack(uint msgId, object msg)
    {
        ShowJoin();
    }

    /// <summary>
    /// Fetches the sign-up state and shows it in the join control (the main page's entry).
    /// </summary>
    public void ShowJoin()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(168003u, arg, JoinInfoCallBack, ErrorMessageCallBack);
    }

    void JoinInfoCallBack(uint msgId, object msg)
    {
        WorldLeagueJoinInfo info = msg as WorldLeagueJoinInfo;
        if (info == null || info.data == null)
        {
            return;
        }
        _joinInfo.ConvertFrom(info.data);
        UIManager.UIHandler.Instance.ShowControl("WorldLeagueJoinControl", delegate(GameObject control)
        {
            WorldLeagueJoinView view = control.GetComponent<WorldLeagueJoinView>();
            if (view != null)
            {
                view.Data = _joinInfo;
            }
        });
    }

    /// <summary>
    /// The main page's entry: while sign-up is open the join control, afterwards the bracket, with
    /// the button to the player's own matches when the player is in it.
    /// </summary>
    public void ShowLeague()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(168000u, arg, MatchesCallBack, ErrorMessageCallBack);
    }

    void MatchesCallBack(uint msgId, object msg)
    {
        WorldLeagueMatchesInfo info = msg as WorldLeagueMatchesInfo;
        if (info == null || info.data == null)
        {
            return;
        }
        if (info.data.canApply != 0)
        {
            ShowJoin();
            return;
        }
        List<WorldLeagueMatchModel> matches = new List<WorldLeagueMatchModel>();
        foreach (WorldLeagueMatch match in info.data.matches)
        {
            matches.Add(new WorldLeagueMatchModel(match));
        }
        UIManager.UIHandler.Instance.ShowControl("WorldLeagueDetailControl", delegate(GameObject control)
        {
            control.GetComponent<WorldLeagueMatchMapView>().DataList = matches;
            GameObject myButton = control.transform.Find("BtnMy").gameObject;
            myButton.SetActive(info.data.hasMe != 0);
            UIEventListener.Get(myButton).onClick = delegate(GameObject go)
            {
                ShowMyLeague();
            };
        });
    }

    /// <summary>
    /// Fetches the games of one bracket slot's series and shows them under the bracket.
    /// </summary>
    public void ShowDetails(int serialId, int matchId)
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("serialId", serialId.ToString());
        arg.AddParam("matchId", matchId.ToString());
        NetworkHandler.Instance.Request(168001u, arg, DetailsCallBack, ErrorMessageCallBack);
    }

    void DetailsCallBack(uint msgId, object msg)
    {
        ShowSeries("WorldLeagueDetailControl", msg as WorldLeaguePlayoffsInfo);
    }

    /// <summary>
    /// Fetches the player's own series and shows it in the player's league control.
    /// </summary>
    public void ShowMyLeague()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(168002u, arg, MyLeagueCallBack, ErrorMessageCallBack);
    }

    void MyLeagueCallBack(uint msgId, object msg)
    {
        ShowSeries("MyWorldLeagueControl", msg as WorldLeaguePlayoffsInfo);
    }

    void ShowSeries(string controlName, WorldLeaguePlayoffsInfo info)
    {
        if (info == null || info.data == null)
        {
            return;
        }
        SemiQuarterPageModel series = new SemiQuarterPageModel();
        series.Home = NLocalizer.get_single().get_info(3000153);
        series.Away = NLocalizer.get_single().get_info(3000154);
        series.ConvertForm(info);
        UIManager.UIHandler.Instance.ShowControl(controlName, delegate(GameObject control)
        {
            control.GetComponentInChildren<SemiQuarterPageView>().Data = series;
        });
    }

    /// <summary>
    /// Fetches the replay of a finished bracket match and plays it; MatchMain comes back through
    /// ReturnFormReplay when it ends.
    /// </summary>
    public void Replay(string fightId)
    {
        if (string.IsNullOrEmpty(fightId))
        {
            return;
        }
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("fid", fightId);
        NetworkHandler.Instance.Request(168007u, arg, ReplayCallBack, ErrorMessageCallBack);
    }

    void ReplayCallBack(uint msgId, object msg)
    {
        MsgReplayInfo info = msg as MsgReplayInfo;
        if (info == null || info.replay == null)
        {
            return;
        }
        GameInfo.mReplayInfo = info.replay;
        GameInfo.mReplayType = REPLAY_TYPE.WORLD_LEAGUE;
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
    }

    /// <summary>
    /// Replays start from the league controls over the main page, so the way back is the main page
    /// with the player's own league control on top, fetched again.
    /// </summary>
    public void ReturnFormReplay()
    {
        GameInfo.mReplayInfo = null;
        UIManager.UIHandler.Instance.ShowPage("MainPage", delegate(GameObject page)
        {
            ShowMyLeague();
        });
    }

    void ErrorMessageCallBack(uint msgId, object err)
    {
        ErrMessage error = err as ErrMessage;
        if (error != null)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, error.msg);
        }
    }
}
