/*
 * Analytics facade in which every method has an empty body. Account, currency, item, mission and
 * event calls record nothing, and IsTalkingDataEnabled always returns false. Callers such as
 * KNPlatformHandler reach it through Single and get no effect.
 */
using UnityEngine;

public class TalkingDataMgr : Single<TalkingDataMgr>
{
	private TDGAAccount m_account;

	public bool IsTalkingDataEnabled() { return false; }

	public void OnStart(string appId, string channelId) { }
	
	public void OnEnd() { }

	public void AccountSetAccount(string s) { }

	public void AccountSetAccountName(string s) { }
	
	public void AccountSetGameServer(string gameServer) { }
	
	public void AccountSetLevel(int level) { }

	/// <summary>
	/// Takes the order, product, amounts and payment type, and does nothing with any of them.
	/// </summary>
	public void VirtualCurrencyOnChargeRequest(
	        string orderId, 
	        string iapId, 
	        double currencyAmount, 
	        string currencyType, 
	        double virtualCurrencyAmount, 
	        string paymentType
	    ) { }
	
	//IAP successful transaction
	public void VirtualCurrencyOnChargeSuccess(string orderId) { }
	
	/// <summary>
	/// Takes the item, quantity and virtual price, and does nothing with them.
	/// </summary>
	public void ItemOnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
	}
	
	
	public void MissionOnBegin(string missionId)
	{
	}
	
	public void MissionOnCompleted(string missionId)
	{
	}
	
	public void MissionOnFailed(string missionId, string failedCause)
	{
	}
	
	//TD events
	public void EventOnEvent(string actionId, System.Collections.Generic.Dictionary<string, object> parameters) { }
}
