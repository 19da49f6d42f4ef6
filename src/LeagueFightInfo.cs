/*
 * Controls one match row in the league fight list. The constructor finds the row's labels and
 * buttons, tags the Play and Bet buttons with the row index and hides them. `update_info` must be
 * called before `play_b`, because it stores the fight that the replay request reads. `play_b`
 * requests a replay from the server; on success the replay is placed in `GameCore.GameInfo` and
 * the match page opens, and on failure the server's message is shown.
 */
using UnityEngine;
using NetworkFrame;

public class LeagueFightInfo
{
    GameObject m_go = null;

    UILabel m_red_name;
    UILabel m_blue_name;

    UILabel m_time;

    UILabel m_lpoint;
    UILabel m_rpoint;

    GameObject m_play_button;
    GameObject m_bet_button;

    UISprite m_focus;

    LeagueFight m_lf = null;

    bool m_can_bet = false;

    public LeagueFightInfo(GameObject _go,int _index)
    {
        m_go = _go;

        m_red_name = m_go.transform.FindChild("RedTeam").GetComponent<UILabel>();
        m_blue_name = m_go.transform.FindChild("BlueTeam").GetComponent<UILabel>();

        m_time = m_go.transform.FindChild("Time").GetComponent<UILabel>();

        m_lpoint = m_go.transform.FindChild("RedPoint").GetComponent<UILabel>();
        m_rpoint = m_go.transform.FindChild("BluePoint").GetComponent<UILabel>();

        m_play_button = m_go.transform.FindChild("Play").gameObject;
        m_bet_button = m_go.transform.FindChild("Bet").gameObject;

        m_focus = m_go.transform.FindChild("Focus").GetComponent<UISprite>();

        // The row index is stored as the button key so a shared handler can tell which row was
        // pressed; the Bet key sits on a nested child, also named "Bet".
        m_play_button.GetComponent<UIButtonKeyMessage>().key = _index;
        m_bet_button.transform.FindChild("Bet").GetComponent<UIButtonKeyMessage>().key = _index;

        m_play_button.SetActive(false);
        m_bet_button.SetActive(false);

        m_blue_name.text = m_red_name.text = string.Empty;
    }

    public void update_info(LeagueFight _lf, string _time,bool _can_bet)
    {
        m_can_bet = _can_bet;
        m_lf = _lf;
        m_red_name.text = _lf.n1;
        m_blue_name.text = _lf.n2;

        m_lpoint.text = _lf.s1.ToString();
        m_rpoint.text = _lf.s2.ToString();

        m_time.text = _time;

        // A 0:0 score is treated as not yet played, so only the bet button may show. Any other
        // score shows the replay button.
        if (_lf.s1 == 0 && _lf.s2 == 0)
        {
            m_play_button.SetActive(false);
            if (m_can_bet)
            {
                m_bet_button.SetActive(true);
            }
            else
            {
                m_bet_button.SetActive(false);
            }
        }
        else
        {
            m_play_button.SetActive(true);
            m_bet_button.SetActive(false);
        }

        // The focus sprite marks rows where the local player is on either side.
        if (_lf.i1 == GameCore.GameInfo.mPlayerID || _lf.i2 == GameCore.GameInfo.mPlayerID)
        {
            m_focus.enabled = true;
        }
        else
        {
            m_focus.enabled = false;
        }

    }

    public void play_b()
    {
        NetworkFrame.NetworkArgument replay_arg = new NetworkFrame.NetworkArgument();
        replay_arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        replay_arg.AddParam("fid",m_lf.fid);

        // `uid` and `fid` identify the requesting user and this row's fight; `ok_del` expects the
        // reply to be a `MsgReplayInfo`.
        NetworkFrame.NetworkHandler.Instance.Request(155003u, replay_arg, ok_del, error_del);
    }

    public void bet_b()
    {
        // `m_can_bet` is checked again here, in case the handler is reached while betting is
        // closed.
        if (m_can_bet)
        {
            UIManager.UIHandler.Instance.ShowPage("MatchGuessPage");
        }
    }

    void ok_del(uint msgId, object msg)
    {
        MsgReplayInfo data = (MsgReplayInfo)msg;
        // The replay is stored with the league replay type and the normal field type before
        // `MatchReadyPage` opens to play it.
        GameCore.GameInfo.mReplayInfo = data.replay;
        GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.LEAGUE;
        GameCore.GameInfo.mFieldType = GameCore.FIELD_TYPE.NORMAL;

        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage",null,true);
    }

    void error_del(uint msgId, object err)
    {
        ErrMessage error = (ErrMessage)err;
        UIManager.UIHandler.Instance.ShowDialog( UIManager.DialogStyle.DS_ConfirmOnly,null,error.msg);
    }

}
