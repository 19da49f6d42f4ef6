using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;

/// <summary>
/// Pop-up ("PlayerRecordInfoController") with one player's record bests: two- and three-point
/// shots, rebounds, assists, steals and blocks, each marked when the last match broke it, and the
/// card's best star count.
/// </summary>
public class PlayerRecordInfoController : MonoBehaviour
{
    /// <summary>
    /// Six labels in the order two-point, three-point, rebound, assist, steal, block.
    /// </summary>
    public List<UILabel> ValueList = new List<UILabel>();
    /// <summary>
    /// The "new record" marks, in the same order as ValueList.
    /// </summary>
    public List<GameObject> BreakList = new List<GameObject>();
    public UILabel StarLabel;

    public void SetInfo(RecordInfo _record, int _max_card_star)
    {
        if (_record == null)
        {
            return;
        }
        int[] values = new int[]
        {
            _record.twoPointShotSucc, _record.threePointShotSucc, _record.reboundSucc,
            _record.assist, _record.stealSucc, _record.blockSucc,
        };
        int[] breaks = new int[]
        {
            _record.twoPointShotSucc_break, _record.threePointShotSucc_break, _record.reboundSucc_break,
            _record.assist_break, _record.stealSucc_break, _record.blockSucc_break,
        };
        for (int i = 0; i < values.Length; i++)
        {
            if (i < ValueList.Count && ValueList[i] != null)
            {
                ValueList[i].text = values[i].ToString();
            }
            if (i < BreakList.Count && BreakList[i] != null)
            {
                BreakList[i].SetActive(breaks[i] != 0);
            }
        }
        if (StarLabel != null)
        {
            StarLabel.text = _max_card_star.ToString();
        }
    }

    void OnClose()
    {
        UIManager.UIHandler.Instance.HideControl("PlayerRecordInfoController");
    }
}
