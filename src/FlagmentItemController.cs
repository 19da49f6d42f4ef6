/*
 * Fills one row of a fragment list. Show looks up the fragment's static data and the card it
 * belongs to, loads its icons, lights stars by quality, lists its positions, and shows how many
 * fragments are owned against how many are needed. Progress has two layers: the owned count, and a
 * second bar that adds a spare count for orange, red or silver cards. isEnough records whether the
 * two together reach the requirement. Rows alternate a dark background by index, and setSelected
 * uses the same stored index to restore it.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using UnityEngine;

public class FlagmentItemController : MonoBehaviour,ICompleted {

	public UISprite card;
	public UILabel nName;
	public UISprite quality;
	public UILabel curNum;
	public UILabel totalNum;
	public UILabel needNum;
    public UILabel score;
	
	public UISprite m_logo;
	public UISprite m_mask;
	
	public UISlider curProgress;
	public UISlider curTotalProgress_orange;
    public UISlider curTotalProgress_red;
	public UISlider curToTalProgress_gold;

	public UIButton synthetic;
    public UIButtonKeyMessage buttonKey;
    public UIButtonKeyMessage buttonKey1;

	public int thisindex;
	public bool isEnough;

    private int mIndex;

	/// <summary>
	/// Checks only the listed serialized references; score, curNum, m_logo and m_mask are not part
	/// of the check.
	/// </summary>
	public bool Completed
	{
		get
		{
			return card
				&& nName && quality && totalNum
				&& needNum
				&& curProgress && curTotalProgress_orange
				&& curTotalProgress_red && curToTalProgress_gold
				&& synthetic && buttonKey && buttonKey1;
		}
	}

    /// <summary>
    /// cNum is the owned fragment count. Of sNum_orange, sNum_red and sNum_gold, only the one
    /// matching the card's quality is used. index drives the row striping and the second button
    /// key.
    /// </summary>
    public void Show(int flagmentID,int cNum,int sNum_orange,int sNum_red,int sNum_gold,int index)
	{
        mIndex = index;

        MeltaniaCardCrumbData crumb = NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(flagmentID);

        CommonCardData cData = NewStaticData.Instance.PlayerDataList.GetElement(crumb.pid);
        score.text = cData.sc.ToString();

        thisindex = flagmentID;

        SpriteHandler.Instance.LoadIcon(cData.t.ToString(),logo_load);
        SpriteHandler.Instance.LoadIcon(crumb.pid,(_atals,_icon)=>
        {
            card.atlas = _atals;
            card.spriteName = _icon.name;
            card.MakePixelPerfect();
        });
        
        List<UISprite> stars = new List<UISprite>();
        {
            // All ten StarRoot children are found and hidden first, so lit stars left over from an
            // earlier Show call do not linger.
            for(int i=1;i<=10;++i)
            {
                stars.Add(transform.FindChild("StarRoot").FindChild("Star"+i).GetComponent<UISprite>());
                stars[i-1].enabled = false;
            }
            int l = 0;
            // The star count is the quality value plus one for white, green and blue, and plus
            // four for purple, orange and red. Any other quality leaves it at zero, so no star is
            // lit.
            switch (cData.q)
            {
                case (int)ItemQuality.IQ_White:
                case (int)ItemQuality.Iq_Green:
                case (int)ItemQuality.Iq_Blue:
                    {
                        l = cData.q + 1;
                    }
                    break;
                case (int)ItemQuality.Iq_Purple:
                case (int)ItemQuality.Iq_Orange:
                case (int)ItemQuality.Iq_Red:
                    {
                        l = cData.q + 4;
                    }
                    break;
                default: break;
            }

            for (int i = 0; i < 10; i++)
            {
                if (i < l)
                {
                    stars[i].enabled = true;
                    stars[i].SetAtlasSprite(stars[i].atlas.GetSprite("starnone"));
                }
            }
        }
        transform.FindChild("Level").GetComponent<UILabel>().text = "Lv1";
        
        // Even indexes get the dark background sprite and odd ones get none, which gives striped
        // rows.
        if (index % 2 == 0)
        {
            transform.Find("Back").GetComponent<UISprite>().enabled = true;
            transform.Find("Back").GetComponent<UISprite>().spriteName = "bgdark";
        }
        else
        {
            transform.Find("Back").GetComponent<UISprite>().enabled = false;
        }

        // Joins the layout names of the card's non-negative position entries with slashes and
        // drops the trailing slash; with no valid entry the label is empty.
        string pos = string.Empty;
        foreach (var i in cData.c)
        {
            if(i<0)
            {
                continue;
            }
            pos = pos + GameInfo.GetLayoutName(i) + "/";
        }
        transform.FindChild("Pos").GetComponent<UILabel>().text = pos==string.Empty ? string.Empty : pos.Substring(0, pos.Length - 1);
        // Drops the last six characters of the fragment name, so the name must be at least six
        // characters long or Substring throws.
        nName.text = (crumb.n as string).Substring(0, (crumb.n as string).Length - 6);

        string qualityStr = GameInfo.GetPlayerListQuality(cData.q);
        if (string.IsNullOrEmpty(qualityStr))
        {
            quality.gameObject.SetActive(false);
        }
        else
        {
            quality.gameObject.SetActive(true);
            quality.spriteName = qualityStr;
        }

        // The first key carries the fragment ID and the second carries the row index, so a click
        // handler can tell both the fragment and the row.
        buttonKey.key = flagmentID;
        buttonKey1.key = index;

        needNum.text = " / " + crumb.c.ToString();
        curProgress.sliderValue = (float)cNum/crumb.c;
		// With nothing owned, every spare bar is hidden and the label shows the raw count, for
		// example "0 / 10". The row is never marked enough here, even if spare fragments exist.
		if(cNum <= 0)
		{
			curTotalProgress_orange.gameObject.SetActive(false);
			curTotalProgress_red.gameObject.SetActive(false);
			curToTalProgress_gold.gameObject.SetActive(false);
            int t = Mathf.Min(cNum, crumb.c);
            totalNum.text = t.ToString()  + needNum.text;
			isEnough = false;
			m_mask.enabled = false;
		}else
		{
			m_mask.enabled = false;
			// Only the spare bar matching the card's quality is shown. For any quality other than
			// orange, red or silver, no spare bar appears and totalNum and isEnough keep their
			// previous values.
			curTotalProgress_orange.gameObject.SetActive(cData.q==(int)ItemQuality.Iq_Orange);
			curTotalProgress_red.gameObject.SetActive(cData.q==(int)ItemQuality.Iq_Red);
			curToTalProgress_gold.gameObject.SetActive(cData.q==(int)ItemQuality.Iq_Silver);

            // Example with 10 needed, 6 owned and 7 spare: t1 = 6 and t2 = min(4, 7) = 4, so the
            // label reads "6+4 / 10". The spare bar gets 0.6 + 0.7 = 1.3, and isEnough is true
            // because 13 >= 10.
            if (cData.q == (int)ItemQuality.Iq_Orange)
            {
                int t1 = Mathf.Min(cNum, crumb.c);
                int t2 = Mathf.Min(crumb.c - t1, sNum_orange);
                totalNum.text = t1.ToString() + "+" + t2.ToString() + needNum.text;
                curTotalProgress_orange.sliderValue = curProgress.sliderValue + (float)sNum_orange / crumb.c;
                isEnough = (cNum + sNum_orange) >= crumb.c;
            }
            else if (cData.q == (int)ItemQuality.Iq_Red)
            {
                int t1 = Mathf.Min(cNum, crumb.c);
                int t2 = Mathf.Min(crumb.c - t1, sNum_red);
                totalNum.text = t1.ToString() + "+" + t2.ToString() + needNum.text;
                curTotalProgress_red.sliderValue = curProgress.sliderValue + (float)sNum_red / crumb.c;
                isEnough = (cNum + sNum_red) >= crumb.c;
            }
            else if (cData.q == (int)ItemQuality.Iq_Silver)
            {
                int t1 = Mathf.Min(cNum, crumb.c);
                int t2 = Mathf.Min(crumb.c - t1, sNum_gold);
                totalNum.text = t1.ToString() + "+" + t2.ToString() + needNum.text;

                curToTalProgress_gold.sliderValue = curProgress.sliderValue + (float)sNum_gold / crumb.c;
                isEnough = (cNum + sNum_gold) >= crumb.c;
            }
		}
	}
	void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
	{
		m_logo.atlas = _atals;
		m_logo.spriteName = _logo.name;
		m_logo.MakePixelPerfect();
	}

    /// <summary>
    /// Selecting shows the Select highlight and the Btn child and hides the background. Deselecting
    /// restores the striping from the index stored by Show.
    /// </summary>
    public void setSelected(bool isSelected)
    {
        transform.FindChild("Select").GetComponent<UISprite>().enabled = isSelected;
        transform.FindChild("Btn").gameObject.SetActive(isSelected);
        if(isSelected)
        {
            transform.Find("Back").GetComponent<UISprite>().enabled = false;
        }
        else
        {
            transform.Find("Back").GetComponent<UISprite>().enabled = (mIndex % 2 == 0);
        }
    }

    /// <summary>
    /// Assigns a loaded atlas and sprite to the card image and resizes it to the sprite's pixel
    /// size, the same steps as the inline callback in Show.
    /// </summary>
    private void card_load(UIAtlas _atals, UIAtlas.Sprite _icon)
    {
        card.atlas = _atals;
        card.spriteName = _icon.name;
        card.MakePixelPerfect();
    }
}
