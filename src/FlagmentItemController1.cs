/*
 * Fills one fragment row from static data: the equipment piece the fragment builds, its icon,
 * quality-coloured name and badge, the owned and required counts, and the progress bars. The icon
 * arrives through an asynchronous load callback, so the sprite may update after Show returns. The
 * quality code picks one of three total-progress bars and the spare-count argument that feeds it.
 * The same sum decides whether the synthesis button is enabled.
 */
using UnityEngine;
using GameCore;

public class FlagmentItemController1 : MonoBehaviour, ICompleted 
{
	public UISprite card;
	public UILabel nName;
	public UISprite quality;
	public UILabel curNum;
	public UILabel totalNum;
	public UILabel needNum;
	public UISlider curProgress;
	public UISlider curTotalProgress_orange;
	public UISlider curTotalProgress_red;
	public UISlider curToTalProgress_gold;
	public UIButton synthetic;
	public UIButtonKeyMessage buttonKey;
	public UIButtonKeyMessage buttonKey1;
	
	public bool Completed 
	{
		get
		{
			return card && nName && quality && curNum && totalNum && needNum && curProgress && curTotalProgress_orange && curTotalProgress_red && curToTalProgress_gold && synthetic && buttonKey && buttonKey1;
		}
	}
	
	/// <summary>
	/// cNum is this fragment's own count. Of the three sNum arguments, only the one matching the
	/// item's quality code is read.
	/// </summary>
	public void Show(int flagmentID,int cNum,int sNum_orange, int sNum_red, int sNum_gold)
	{
		NetworkFrame.MeltaniaEquipCrumb nec = GameCore.NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(flagmentID);
		NetworkFrame.CommonEquipData data = GameCore.NewStaticData.Instance.EquipDataList.GetElement(nec.pid);
				
		ResourceLoad.SpriteHandler.Instance.LoadIcon(GameCore.NewStaticData.Instance.GetIconID(nec.pid), delegate(UIAtlas atlas, UIAtlas.Sprite sp)
		{
			card.atlas = atlas;
			card.spriteName = sp.name;
			card.MakePixelPerfect();
		});
		nName.text = Utility.QualityColorFonts(nec.n, data.q);
		string qString = GameCore.GameInfo.GetEquipQuality(data.q);
		if(!string.IsNullOrEmpty(qString))
		{
			quality.gameObject.SetActive(true);
			quality.spriteName = qString;
		}
		else
		{
			quality.gameObject.SetActive(false);
		}
		buttonKey.key = flagmentID;
		buttonKey1.key = flagmentID;
		
		NLocalizeElement element = NLocalizer.get_single().get_element(curNum.ID);
		element.SetText(curNum, cNum);
	    element = NLocalizer.get_single().get_element(needNum.ID);
		element.SetText(needNum, nec.c);
		// The float casts keep the ratio from truncating to zero, e.g. 3 of 10 gives 0.3 rather
		// than 0.
		curProgress.sliderValue = (float)cNum / (float)nec.c;
		// Only the bar for quality code 4, 5 or 6 stays visible. Any other code hides all three
		// bars and leaves totalNum and the button as they were.
		curTotalProgress_orange.gameObject.SetActive(data.q == 4);
		curTotalProgress_red.gameObject.SetActive(data.q == 5);
		curToTalProgress_gold.gameObject.SetActive(data.q == 6);
		// Example with q 4, cNum 3, nec.c 10 and sNum_orange 5: totalNum shows 3, the orange bar
		// sits at 0.3 + 0.5 = 0.8, and the button stays disabled because 3 + 5 < 10.
		if(data.q == 4)
		{
			int usedNum = Mathf.Min(cNum, nec.c);
			int usingNum = Mathf.Min(nec.c - usedNum, sNum_orange);
			totalNum.text = usedNum.ToString();
			curTotalProgress_orange.sliderValue = curProgress.sliderValue + (float)sNum_orange / (float)nec.c;
			synthetic.isEnabled = (cNum + sNum_orange) >= nec.c;
		}
		else if(data.q == 5)
		{
			int usedNum = Mathf.Min(cNum, nec.c);
			int usingNum = Mathf.Min(nec.c - usedNum, sNum_red);
			totalNum.text = usedNum.ToString();
			curTotalProgress_red.sliderValue = curProgress.sliderValue + (float)sNum_red / (float)nec.c;
			synthetic.isEnabled = (cNum + sNum_red) >= nec.c;
		}
		else if(data.q == 6)
		{
			int usedNum = Mathf.Min(cNum, nec.c);
			int usingNum = Mathf.Min(nec.c - usedNum, sNum_gold);
			totalNum.text = usedNum.ToString();
			curToTalProgress_gold.sliderValue = curProgress.sliderValue + (float)sNum_gold / (float)nec.c;	
			synthetic.isEnabled = (cNum + sNum_gold) >= nec.c;
		}		
	}
}
