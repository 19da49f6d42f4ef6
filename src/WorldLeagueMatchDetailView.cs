/*
 * Shows one match row: time, teams, scores, result and button text. A replay button appears for
 * finished matches and, when clicked, asks WorldLeagueController to replay the match's fight id.
 */
using UnityEngine;

public class WorldLeagueMatchDetailView : GUIView<WorldLeagueMatchDetailModel>
{
    public UILabel Time;
    public UILabel Home;
    public UILabel HomeScore;
    public UILabel AwayScore;
    public UILabel Away;
    public UILabel BtnLabel;
    public UILabel WinLose;
    public UILabel SkipMatch;
    public UISprite VsSprite;

    public GameObject PlayBtn;

	void Awake()
	{
		// The click handler is registered once in Awake and reads _data at click time, so it
		// always replays the most recently bound match.
		UIEventListener.Get(PlayBtn).onClick = delegate(GameObject go)
		{
			Replay();
		};
	}
	
    public override void SyncDataToUI()
	{
        if (Time != null)
        {
            Time.text = _data.Time;
        }

        if(WinLose != null)
        {
            WinLose.text = _data.IsWin;
        }
            Home.text = _data.Home;
		HomeScore.text = _data.HomeScore;
		AwayScore.text = _data.AwayScore;
		Away.text = _data.Away;
		BtnLabel.text = _data.BtnLabel;

        if(SkipMatch != null)
        {
            SkipMatch.text = _data.SkipMatch;
        }

        PlayBtn.SetActive(_data.IsFinished);
        // With no opponent, the scores and VS sprite are hidden and the skip text, when present,
        // is shown instead.
        HomeScore.enabled = !_data.NoOpponent;
        AwayScore.enabled = !_data.NoOpponent;
        VsSprite.enabled = !_data.NoOpponent;
        

        if(SkipMatch != null)
        {
            SkipMatch.enabled =_data.NoOpponent;
        }
    }
	
	void Replay()
	{
		WorldLeagueController.Instance.Replay(_data.FightId);
	}
}
