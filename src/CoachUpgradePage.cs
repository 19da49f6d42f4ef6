/*
 * Shows a coach's level, experience and description, lets the player fill card slots, and sends
 * the chosen cards to the server to upgrade the coach. SetInfo must run first: it fills the
 * labels, stores the position later sent as career, and empties every slot. An AddCard method
 * records the slot being filled and opens the player list in select mode, and SetCard writes a
 * card into that slot. UpGrade sends the filled slots; on success those cards are removed from
 * GameInfo and the team page is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;

public class CoachUpgradePage : MonoBehaviour
{
    public List<CardShower> BaseCards;
	
    public UILabel Label_Name;
    public UILabel Label_Des;
    public UILabel Label_ex_val;
    public UILabel Label_lv;
    public UISlider Slider_ex;

	private int mPosition;
	/// <summary>
	/// Slot picked by the last AddCard call; SetInfo resets it to -1, so SetCard needs an AddCard
	/// call in between.
	/// </summary>
	private int mIndex;
	
	public CoachUpgradePage()
	{

	}

	// Use this for initialization
	void Awake()
	{
	}
	
	void Start () 
	{	
	}
		
	void Update ()
	{
	}
	
	public void OnEnable()
	{
	}
	
	public void SetInfo(CoachData coachData, CoachInfo coach, int lv, int ex, int pos)
	{
		Debug.Log("SetInfo>>>>>>>>>>>>>>>>>>>>>>>>>" + coachData.d);
		
		Label_lv.text = "lv " + lv;
		Label_Des.text = coachData.d;
		Label_ex_val.text = ex + "/" + coach.ex;
		// Float division makes the fill a fraction: 30 of 120 gives 0.25.
		Slider_ex.sliderValue = (float)ex/(float)coach.ex;
		Label_Name.text =  coachData.n;
		
		mIndex = -1;
		mPosition = pos;
		
		foreach (CardShower card in BaseCards)
		{
			card.set_info(null);
		}
	}
	
	public void SetCard( Card card)
	{
		BaseCards[mIndex].set_info(card);
	}
	
	public void UpGrade()
	{
		NetworkArgument param = new NetworkArgument();
		param.AddParam("uid", GameInfo.mUserID.ToString());
		
		string cardIDs = string.Empty;
		int index = 0;
		foreach(CardShower shower in BaseCards)
		{
			if (shower.get_card() != null)
			{
				// index counts only filled slots, so a dash goes only between ids: slots holding
				// 11 and 42 give "11-42", and no cards give an empty string.
				if (index != 0)
				{
					cardIDs += "-";
				}
				cardIDs += shower.get_card()._id;
				++index;
			}
		}
		
		param.AddParam("ucids", cardIDs);
		
		param.AddParam("career", mPosition.ToString());
		
		NetworkHandler.Instance.Request(10608, param, new NetworkCallback(GetCoachPlayCallback),new NetworkErrorCallback (GetCoachPlayErrorCallback));
	}
	
	 void GetCoachPlayCallback(uint msgId, object msg)
	{
		 Debug.Log("TestNetWork: success!");
		
		// Removes exactly the cards that UpGrade sent, read again from the slots.
		foreach(CardShower shower in BaseCards)
		{
			if (shower.get_card() != null)
			{
				GameInfo.RemoveCard(shower.get_card()._id);
			}
		}
		
		UIHandler.Instance.ShowPage("TeamPage");
	}
	
	void GetCoachPlayErrorCallback(uint msgId, object err )
	{
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
	}
	void AddCard0()
	{
		mIndex = 0;
		
		UIHandler.Instance.ShowPage("PlayerListPage",(GameObject page)=>{
			page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, 0, 0, 0, false);
		});
	}
	
	void AddCard1()
	{
		mIndex = 1;
		
		UIHandler.Instance.ShowPage("PlayerListPage",(GameObject page)=>{
			page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, 0, 0, 0, false);
		});
	}
	
	void AddCard2()
	{
		mIndex = 2;
		
		UIHandler.Instance.ShowPage("PlayerListPage",(GameObject page)=>{
			page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, 0, 0, 0, false);
		});
	}
	
	void AddCard3()
	{
		mIndex = 3;
		
		UIHandler.Instance.ShowPage("PlayerListPage",(GameObject page)=>{
			page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, 0, 0, 0, false);
		});
	}
}
