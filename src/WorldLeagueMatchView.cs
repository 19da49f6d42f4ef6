using UnityEngine;

/// <summary>
/// One bracket slot on the league map; SerialID and MatchID are set in the prefab and name the slot.
/// A tap on a slot with a fixture shows that series' games.
/// </summary>
public class WorldLeagueMatchView : GUIView<WorldLeagueMatchModel>
{
    public int SerialID;
    public int MatchID;

    public UILabel Home;
    public UILabel Away;
    public UILabel HomeWin;
    public UILabel AwayWin;

    public override void SyncDataToUI()
    {
        if (Home != null)
        {
            Home.text = _data.Home;
        }
        if (Away != null)
        {
            Away.text = _data.Away;
        }
        if (HomeWin != null)
        {
            HomeWin.text = _data.IsEmpty ? string.Empty : _data.HomeWin;
        }
        if (AwayWin != null)
        {
            AwayWin.text = _data.IsEmpty ? string.Empty : _data.AwayWin;
        }
    }

    void OnClick()
    {
        if (!_data.IsEmpty)
        {
            WorldLeagueController.Instance.ShowDetails(_data.SerialID, _data.MatchID);
        }
    }
}
