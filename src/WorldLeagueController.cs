using System;
using UnityEngine;
using NetworkFrame;
using GameCore;

/// <summary>
/// Lazily created singleton for the world league: sign-up, replays of bracket matches and the way
/// back from a replay.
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
    /// with the player's own league control on top.
    /// </summary>
    public void ReturnFormReplay()
    {
        GameInfo.mReplayInfo = null;
        UIManager.UIHandler.Instance.ShowPage("MainPage", delegate(GameObject page)
        {
            UIManager.UIHandler.Instance.ShowControl("MyWorldLeagueControl");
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
