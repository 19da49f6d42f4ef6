/*
 * Shows the world league sign-up panel: event texts plus one of three states, from the model's
 * IsJoined and IsCondidated flags. The join button forwards to WorldLeagueController, and exit
 * hides this control.
 */
using UnityEngine;

public class WorldLeagueJoinView : GUIView<WorldLeagueJoinModel>
{
    public UILabel Title;
    public UILabel JoinCount;
    public UILabel JoinPrefix;
    public UILabel StartTime;
    public UILabel IsJoined;
    public UILabel IWantJoin;
    public UILabel Condidate;
    public UIButton JoinBtn;

    public override void SyncDataToUI()
    {
        Title.text = _data.Title;
        JoinCount.text = _data.JoinCount;
        JoinPrefix.text = _data.JoinPrefix;
        StartTime.text = _data.StartTime;

        // Exactly one of the three widgets stays active: the joined label, the join button, or the
        // Condidate label.
        if (_data.IsJoined)
        {
            IsJoined.text = _data.IsJoinedStr;
            IsJoined.gameObject.SetActive(true);
            Condidate.gameObject.SetActive(false);
            JoinBtn.gameObject.SetActive(false);
        }
        else if (_data.IsCondidated)
        {
            JoinBtn.gameObject.SetActive(true);
            IsJoined.gameObject.SetActive(false);
            Condidate.gameObject.SetActive(false);
        }
        else
        {
            // Not joined and not allowed to join.
            Condidate.gameObject.SetActive(true);
            IsJoined.gameObject.SetActive(false);
            JoinBtn.gameObject.SetActive(false);
        }

        IWantJoin.text = _data.IWantJoin;
    }

    void OnExit()
    {
        UIManager.UIHandler.Instance.HideControl("WorldLeagueJoinControl");
    }

    void OnJoin()
    {

        WorldLeagueController.Instance.JoinRequest();
    }
}
