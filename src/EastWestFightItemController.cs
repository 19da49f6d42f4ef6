/*
 * Fills one challenge result row from a DksLastestMatch record. Show decides the winner from the
 * two scores and sets the logo, the east or west marker and the added score. It shows exactly one
 * of the three winAgain labels, chosen by two flags in order, and writes names and scores in an
 * order set by isEast. Completed reports whether every inspector reference is assigned.
 */
using UnityEngine;

/// <summary>
/// Battle 魔力搏擊挑戰item
/// </summary>
public class EastWestFightItemController : MonoBehaviour, ICompleted
{
    public UISprite logo;
    public GameObject east;
    public GameObject west;
    public UILabel eastName;
    public UILabel westName;
    public UILabel eastScore;
    public UILabel westScore;
    public UILabel winAgain;
    public UILabel winAgain1;
    public UILabel winAgain2;
    public UILabel addScore;

    public bool Completed
    {
        get
        {
            // True only when all eleven serialized references are non-null.
            return logo != null && east != null && west != null && eastName != null && westName != null && eastScore != null && westScore != null && winAgain != null && winAgain1 != null && winAgain2 != null && addScore != null;
        }
    }

    /// <summary>
    /// 顯示
    /// </summary>
    /// <param name="isEast">播放東營內容</param>
    /// <param name="data">資料</param>
    public void Show(bool isEast, NetworkFrame.DksLastestMatch data)
    {
        // A tie counts as an east win: es = 3 and ws = 3 shows the east logo and marker.
        bool isEastWin = data.es >= data.ws; //結果是否東營勝利

        this.LoadLogo(this.logo, isEastWin);
        // A value of p = 15 is shown as "+15".
        this.addScore.text = "+" + data.p.ToString();
        this.east.SetActive(isEastWin);
        this.west.SetActive(!isEastWin);
        // b2bF is checked first, so when both flags are non-zero only winAgain shows; when both
        // are zero winAgain2 shows.
        if (data.b2bF != 0)
        {
            winAgain.gameObject.SetActive(true);
            winAgain1.gameObject.SetActive(false); winAgain2.gameObject.SetActive(false);
        }
        else if (data.eB2bF != 0)
        {
            winAgain.gameObject.SetActive(false);
            winAgain1.gameObject.SetActive(true); winAgain2.gameObject.SetActive(false);
        }
        else
        {
            winAgain.gameObject.SetActive(false);
            winAgain1.gameObject.SetActive(false); winAgain2.gameObject.SetActive(true);
        }
        // isEast only decides which side's name and score fill the eastName and eastScore labels;
        // colour follows the data, so east values are always blue and west values red.
        if (isEast)
        {
            this.eastName.text = data.en.ToString();
            this.westName.text =  data.wn.ToString();
            this.eastScore.text = data.es.ToString();
            this.eastScore.color = Color.blue;
            this.westScore.text = data.ws.ToString();
            this.westScore.color = Color.red;
        }
        else
        {
            this.eastName.text =  data.wn.ToString();
            this.westName.text = data.en.ToString();
            this.eastScore.text = data.ws.ToString();
            this.eastScore.color = Color.red;
            this.westScore.text = data.es.ToString();
            this.westScore.color = Color.blue;
        }
    }

    /// <summary>
    /// Load logo
    /// </summary>
    /// <param name="target">logo物件</param>
    /// <param name="isEast">東營勝</param>
    private void LoadLogo(UISprite target, bool isEast)
    {
        target.spriteName = isEast ? "east-small" : "west-small";
    }
}
