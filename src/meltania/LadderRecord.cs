/*
 * Shows one ladder match from the history. The constructor clones LadderPageController's record
 * prefab under a root and finds its labels. update_info fills and places the record and wires its
 * button back to the controller. click asks the server for that match's replay and opens
 * MatchReadyPage with it. update_info must run before click, because click reads the stored match
 * info.
 */
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class LadderRecord
    {
        Transform m_root;
        UnityEngine.GameObject m_go;
        UILabel m_red_team;
        UILabel m_red_point;
        UILabel m_blue_team;
        UILabel m_blue_point;
        UISprite m_win_corner;
        UISprite m_lose_corner;
        UILabel m_change_point;
        LadderHistoryInfo m_info;
        GameObject m_button;
        int m_change_point_num;

        public LadderRecord(Transform _root)
        {
            m_root = _root;
            m_go = Object.Instantiate(LadderPageController.get_single().LadderRecordPref) as GameObject;
            m_go.transform.parent = m_root;
            m_go.transform.localScale = Vector3.one;
            m_red_team = m_go.transform.FindChild("RedTeam").GetComponent<UILabel>();
            m_blue_team = m_go.transform.FindChild("BlueTeam").GetComponent<UILabel>();
            m_red_point = m_go.transform.FindChild("RedNum").GetComponent<UILabel>();
            m_blue_point = m_go.transform.FindChild("BlueNum").GetComponent<UILabel>();
            m_win_corner = m_go.transform.FindChild("WinCorner").GetComponent<UISprite>();
            m_lose_corner = m_go.transform.FindChild("LoseCorner").GetComponent<UISprite>();
  
            m_change_point = m_go.transform.FindChild("Point").GetComponent<UILabel>();
        }

        public void set_enable(bool _active)
        {
            m_go.SetActive(_active);
        }

        public void update_info(int _index, LadderHistoryInfo _info)
        {
            m_info = _info;
            LadderHistroy left;
            LadderHistroy right;
            // The first participant goes on the left (red) side when it is the local player;
            // otherwise the second one does.
            if (_info.p[0].u == GameCore.GameInfo.mPlayerID)
            {
                left = _info.p[0];
                right = _info.p[1];
            }
            else
            {
                left = _info.p[1];
                right = _info.p[0];
            }
            // The left side's change value is kept for the replay, and ok_del hands it on as
            // magic_num.
            m_change_point_num = left.p;
            m_red_team.text = left.n;
            m_red_point.text = left.s.ToString();
            m_blue_team.text = right.n;
            m_blue_point.text = right.s.ToString();
            
            // Records sit 250 units apart on x, so index 3 sits at 750.
            m_go.transform.localPosition = new Vector3(_index * 250, 0, 0);

            // A tie counts as a loss here. Only a win gets an added plus sign; otherwise the value
            // is printed as it is.
            if (left.s > right.s)
            {
                m_win_corner.enabled = true;
                m_lose_corner.enabled = false;
                m_change_point.text = "+" + left.p;
            }
            else
            {
                m_win_corner.enabled = false;
                m_lose_corner.enabled = true;
                m_change_point.text = left.p.ToString();
            }
            

            m_button = m_go.transform.FindChild("Button").gameObject;
            UIButtonKeyMessage button = m_button.GetComponent<UIButtonKeyMessage>();
            button.target = LadderPageController.get_single().gameObject;
            button.functionName = "histroy_click";
            // The key tells the controller's histroy_click which record was pressed.
            button.key = _index;
            set_enable(true);
        }

        public void click()
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("fid", m_info.t);
            NetworkHandler.Instance.Request(155003, arg, ok_del, error_del);
        }

        /// <summary>
        /// Stores the replay data, replay type, field type and point change in GameInfo before
        /// MatchReadyPage is shown.
        /// </summary>
        void ok_del(uint msgId, object msg)
        {
            MsgReplayInfo _msg = (MsgReplayInfo)msg;
            GameCore.GameInfo.mReplayInfo = _msg.replay;
            GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.LADDER;
            GameCore.GameInfo.mFieldType = GameCore.FIELD_TYPE.ALL_STAR;
            GameCore.GameInfo.mRewardInfo.magic_num = m_change_point_num;
            UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
        }

        void error_del(uint msgId, object err)
        {
            ErrMessage msg = (ErrMessage)err;
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, msg.msg);
        }
    }
}
