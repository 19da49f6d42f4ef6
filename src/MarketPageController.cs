/*
 * Shows the jb and fp balances from GameInfo.Bank, refreshed on enable and whenever
 * GameInfo.UpdataInfo fires; the Awake subscription is removed in OnDestroy. The other handlers
 * open pages or controls by name.
 */
using UnityEngine;

public class MarketPageController : MonoBehaviour {
	public UILabel diamond;
	public UILabel friend;
	void Awake () {
		GameCore.GameInfo.UpdataInfo+=Show;
	}
	
	void OnDestroy(){
		GameCore.GameInfo.UpdataInfo-=Show;
	}
	
	public void OnEnable()
	{
		Show();
	}
	
	void SwitchPage(int index){
		
		// Indexes 0 to 3 map to pages; any other value does nothing.
		switch (index) {
			case 0:
				UIManager.UIHandler.Instance.ShowPage("DraftViewPage", false);
				break;
            case 1:
                UIManager.UIHandler.Instance.ShowPage("VipPage", false);
                break;
			case 2:
				UIManager.UIHandler.Instance.ShowPage("ShopViewPage", false);
				break;
			case 3:
				UIManager.UIHandler.Instance.ShowPage("RechargeViewPage", false);
			break;
		}
		
	}
	
	private void OnTapJoy()
	{
		TapjoyPlugin.ShowOffers();
	}
	
	public void Show(){
		// Updates are ignored while inactive; OnEnable calls Show again, so missed changes appear
		// once shown.
		if(!gameObject.activeSelf)
			return;
		diamond.text = GameCore.GameInfo.Bank.jb+"";
		friend.text  = GameCore.GameInfo.Bank.fp+"";
	}
	
	void OnAddDiamond()
	{
		UIManager.UIHandler.Instance.ShowPage("RechargeViewPage", false);
	}
	
	void OnVip()
	{
		UIManager.UIHandler.Instance.ShowControl("VipPage");
	}
}
