/*
 * Controls one reward row on the invitation page. SetInfo decides from the player's invitation
 * list whether the reward is out of reach, claimable or already claimed, then sets the labels and
 * button. The button's key sends the row index to InvitationPageController.claim_b, which calls
 * claim on this row. claim sends the request only when the row is claimable. A successful reply
 * shows the rewards, adds them to the player and marks the row claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore;




public class InvitationItemController : MonoBehaviour
{


    /// <summary>
    /// UNFIT means the invite count has not reached this reward's id. FIT means it can be claimed.
    /// GETED means it is already claimed.
    /// </summary>
    private enum State
    {
        UNFIT,
        FIT,
        GETED
    }
    private State m_state;

    public UILabel LabelInventation;
    public UILabel LabelDiamond;
    public GameObject Button;
    public UILabel ButtonLabel;

    /// <summary>
    /// The reward's _id. It is both the invite threshold in SetInfo and the "num" value sent by
    /// claim.
    /// </summary>
    private int m_id;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 按钮
    /// </summary>
    public void claim()
    {
        // Only a claimable row sends request 161001. UNFIT and GETED rows just log, so a row
        // already marked claimed cannot request again.
        if (m_state == State.FIT)
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("num", m_id.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(161001, arg, calim_del, error_del);

        }
        else
        {
            Debug.Log("ClaimFail");
        }

    }

    private void calim_del(uint msgId, object msg)
    {
        NetworkFrame.MsgMgmAwardResult _mmi = (NetworkFrame.MsgMgmAwardResult)msg;
        // The reward group list is built from i1 before GameInfo.AddItems applies the same
        // rewards.
        List<NetworkFrame.AttElement> grps = GameInfo.GetAddedBankInfo(_mmi.i1);

        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl",
          (_obj) =>
          {
              ItemGroupInfoController _ic = _obj.GetComponent<ItemGroupInfoController>();
              _ic.Init().SetItems(grps, _mmi.i2, _mmi.cards);
          }
      );

        GameInfo.AddItems(_mmi.i1, _mmi.i2, _mmi.cards);

        rel_claim();
    }

    private void error_del(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(
            UIManager.DialogStyle.DS_ConfirmOnly,
            null, (err as NetworkFrame.ErrMessage).msg);
    }


    private void rel_claim()
    {
        // Marking the row GETED makes further clicks fall into the log-only branch of claim.
        m_state = State.GETED;

        ButtonLabel.text = NLocalizer.get_single().get_info(53148);
    }






    public void SetInfo(List<int> _list, NetworkFrame.MsgMgmAwardInfo _ai, int _index)
    {

        // The page's claim_b uses this key as an index into its row list. This works only while
        // the row's index matches its position in that list.
        Button.GetComponent<UIButtonKeyMessage>().target = InvitationPageController.get_single().gameObject;
        Button.GetComponent<UIButtonKeyMessage>().key = _index;
        m_id = _ai._id;

        // _list[1] is compared against this reward's id. For example, _list[1] = 3 makes id 5
        // UNFIT and id 3 FIT. Ids listed from index 2 onward turn a FIT row into GETED. _list must
        // hold at least two entries.
        if (_list[1] < _ai._id)
        {
            m_state = State.UNFIT;
        }
        else
        {
            m_state = State.FIT;

            for (int i = 2; i < _list.Count; i++)
            {
                if (_list[i] == _ai._id)
                {
                    m_state = State.GETED;
                }

            }

        }



        LabelDiamond.text = NLocalizer.get_single().get_format_info(53146, _ai.i[0].n);
        // default falls through with UNFIT, which shows the id in red and hides the button. FIT
        // and GETED show it in green with the button visible.
        switch (m_state)
        {
            case State.UNFIT:
            default:
                LabelInventation.text = NLocalizer.get_single().get_format_info(53145, GameCore.Utility.RedColor(_ai._id.ToString()));
                Button.SetActive(false);
                break;
            case State.FIT:
                LabelInventation.text = NLocalizer.get_single().get_format_info(53145, GameCore.Utility.GreenColor(_ai._id.ToString()));
                ButtonLabel.text = NLocalizer.get_single().get_info(53147);
                Button.SetActive(true);
                break;
            case State.GETED:
                LabelInventation.text = NLocalizer.get_single().get_format_info(53145, GameCore.Utility.GreenColor(_ai._id.ToString()));
                ButtonLabel.text = NLocalizer.get_single().get_info(53148);
                Button.SetActive(true);
                break;
        }
    }

}
