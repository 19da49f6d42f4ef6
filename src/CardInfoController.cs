/*
 * Shows a detail popup for one player card: its attribute values and ratings, skills, relationship
 * list and action buttons. An owned card goes through SetInfo(Card, …). That path optionally
 * fetches a replacement card with request 10206, then LateSetInfo sets the header and buttons and
 * sends request 10205. GetCardStateCallBack then fills the state rows, attributes, skills and
 * relations from the reply. A static card goes through SetInfo(CommonCardData, …), which fills the
 * same widgets at once from card data, with no request. The Stretch and click handlers expand or
 * collapse sections through shared bool flags, and OnDisable resets those flags.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using System;
using UIManager;
using NetworkFrame;
using meltania;

public class CardInfoController : MonoBehaviour {
	
	/// <summary>
	/// AttRotation and AttDetail play forward in OnEnable, are toggled together by AttributeStretch
	/// and are reset in OnDisable.
	/// </summary>
	public TweenRotation AttRotation;
	public TweenScale AttDetail;
	public GameObject StateOpen;
	public GameObject StateClose;
	/// <summary>
	/// Holds the children "Offset/Label0" to "Offset/Label11", matching "Offset/TextBar" children
	/// and a "bg1" background whose height follows the number of visible rows.
	/// </summary>
	public TweenScale AttDetailState;

	public UILabel SubTitle;
	public UISprite AttackLv;
	public UISprite DefendLv;
	public UISprite TecLv;
	/// <summary>
	/// Needs at least 8 labels; indexes 0-2 are summed for the attack rating, 3-5 for defend and
	/// 6-7 for tec.
	/// </summary>
	public List<UILabel> ValueList;
	public UILabel Title;
	public UIScrollBar scrollBar;
	
	public GameObject PlayerCard;
	public GameObject BtnSwitch;
	public GameObject BtnClose;
	public GameObject BtnInherit;
	
	public GameObject SkillObject;
	public UISprite SkillIcon;
	public UILabel SkillLabel;
	
	public UITable m_table;
	public GameObject ResourceBtn;
	public GameObject ArrowResBtn;
	
	/// <summary>
	/// Layout slot of the shown card: an index 0-4 into the league list when state &gt; 0,
	/// otherwise the card's own c value; it is passed to CardShower and used by OnSwitch.
	/// </summary>
	private int mPosition;
	private Card m_raw_card;
	private CommonCardData m_common_card;
	
	/// <summary>
	/// 0 selects normal data; any value above 0 selects the league attributes, league member list
	/// and request type "1".
	/// </summary>
	private int m_state;
	
	/// <summary>
	/// The four section flags track which parts are expanded; EmptyRelation and EmptySkill make the
	/// matching toggles do nothing.
	/// </summary>
	private bool SkillState;
	private bool RelationState;
	private bool AttributeState;
	private bool AttributeDetailState;
	private bool EmptyRelation;
	private bool EmptySkill;
	
	
	/// <summary>
	/// Kept only so OnSwitch can pass it on to PlayerListPage.
	/// </summary>
	private int switch_state;
	
	/// <summary>
	/// Copied from tmpFlag in LateSetInfo, before the reply that reads it arrives.
	/// </summary>
	private bool isAnJinKa;
	
	public List<RelationUnitController> RelationUnits;
	public List<PlayerSkillUnitController> PlayerSkillUnits;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Collapses every section and rewinds the tweens so the next showing starts with only the
	/// attribute panel open.
	/// </summary>
	void OnDisable()
	{
		scrollBar.scrollValue = 0;
		SkillState = false;
		RelationState = false;
		AttributeState = false;
		AttributeDetailState = false;
		StateOpen.SetActive(false);
		StateClose.SetActive(true);
		AttDetailState.ResetOriginal();
		AttRotation.ResetOriginal();
		AttDetail.ResetOriginal();
	}
	
	/// <summary>
	/// Snapping AttDetail to full scale and setting AttributeState keeps the flag in step with the
	/// expanded panel that AttributeStretch expects.
	/// </summary>
	void OnEnable()
	{
		if(SoundMgr.get_single()!=null){
				SoundMgr.get_single().play_se(SeType.UI_OPEN);	
			}
		AttRotation.Play(true);

		AttDetail.transform.localScale = Vector3.one;
		AttributeState = true;
	}
	
	/// <summary>
	/// Handles the reply to request 10205 sent by LateSetInfo; it reads m_raw_card, m_state and
	/// isAnJinKa, which are all set before that request.
	/// </summary>
	void GetCardStateCallBack (uint msgId, object msg)
	{
		CardStateDetail msgData = msg as CardStateDetail;
		// Shows at most 12 state rows: entries past the twelfth are ignored, and rows with no
		// entry are hidden.
		for (int i = 0; i < 12; i++)
		{
			if(i < msgData.data.Count)
			{
				AttDetailState.transform.FindChild("Offset/Label" + i).gameObject.SetActive(true);
				AttDetailState.transform.FindChild("Offset/Label" + i).GetComponent<UILabel>().text = msgData.data[i];
				AttDetailState.transform.FindChild("Offset/TextBar" + i).gameObject.SetActive(true);
			}
			else
			{
				AttDetailState.transform.FindChild("Offset/Label" + i).gameObject.SetActive(false);
				AttDetailState.transform.FindChild("Offset/TextBar" + i).gameObject.SetActive(false);
			}
			
		}
		Vector3 SconVector = AttDetailState.transform.FindChild("bg1").transform.localScale;
		if(msgData.data.Count == 0)
		{
			AttDetailState.transform.FindChild("bg1").transform.localScale = new Vector3(SconVector.x,0 ,SconVector.z);
		}
		else
		{
			// Each row adds 40 to the background height plus a 10 margin, so 3 entries give a
			// height of 130.
			AttDetailState.transform.FindChild("bg1").transform.localScale = new Vector3(SconVector.x, 40 * msgData.data.Count + 10,SconVector.z);
		}
		if(msgData.sk > 0)
		{
			SkillObject.SetActive(true);
			SkillIcon.spriteName = GameInfo.SkillList[msgData.sk].icons[0].ToString();
			SkillLabel.text = GameInfo.SkillList[msgData.sk].name;	
		}
		else
		{
			SkillObject.SetActive(false);
		}
		// Only the normal state copies e into the bank.
		if(m_state == 0)
		{
			GameInfo.Bank.e = msgData.e;
		}
		List < double > Attrs = null;
		List < double > Fixeds = null;
		// League data uses variant 1 when LeagueType is 2 or HAVE_HOME, or when m_state is exactly
		// 1, and variant 2 otherwise.
		if(m_state > 0)
		{
			if(GameInfo.Bank.LeagueType == 2 || m_state == 1|| GameInfo.Bank.LeagueType == (ushort) LeagueType.HAVE_HOME)
			{
				Attrs = m_raw_card.get_all_att_lea(1);
				Fixeds = m_raw_card.get_all_att_new_lea(1);
			}
			else
			{
				Attrs = m_raw_card.get_all_att_lea(2);
				Fixeds = m_raw_card.get_all_att_new_lea(2);
			}
			
		}
		else
		{
			Attrs = m_raw_card.get_all_att();
			Fixeds = m_raw_card.get_all_att_new();
		}
		for (int i = 0;i < 8;i++)
		{
			// Show is the part of the total above the displayed base plus h; for example Attrs 80,
			// base 70 and h 5 give Show 5, drawn in green after the total.
			int Show = Utility.RoundToInt(Attrs[i] - (m_raw_card.get_show_att_double()[i] + m_raw_card.h[i]));
			if(isAnJinKa)
			{
				// For isAnJinKa the green part is left out and that bonus is subtracted from
				// Fixeds instead, so Fixeds 90 with the numbers above shows 85.
				ValueList[i].text = Utility.BlueColor(Utility.RoundToInt(Fixeds[i] - (Attrs[i] - (m_raw_card.get_show_att_double()[i]+m_raw_card.h[i] ))).ToString("#"));;
			}
			else
			{
				if( Show > 0)
				{
					ValueList[i].text = Utility.BlueColor(Utility.RoundToInt(Fixeds[i]).ToString("#")) + Utility.GreenColor("(" + Show + ")");
				}
				else
				{
					ValueList[i].text = Utility.BlueColor(Utility.RoundToInt(Fixeds[i]).ToString("#"));
				}	
			}
		}
		
		// Ratings use floored sums, so attack values 60.4, 70.3 and 55.5 give 186.
		int attack = Mathf.FloorToInt((float)(Fixeds[0] + Fixeds[1] + Fixeds[2]));
		int defend = Mathf.FloorToInt((float)(Fixeds[3] + Fixeds[4] + Fixeds[5]));
		int tec = Mathf.FloorToInt((float)(Fixeds[6] + Fixeds[7]));
		
		AttackLv.spriteName = GameInfo.PlayerRatings(attack, PlayerRatingsType.ATTACK);
		DefendLv.spriteName = GameInfo.PlayerRatings(defend, PlayerRatingsType.DEFEND);
		TecLv.spriteName = GameInfo.PlayerRatings(tec, PlayerRatingsType.TEC);
		bool has_hubi_eff = m_raw_card.Has_hubi_eff;
		// League views take the flag from the league variant.
		if(m_state > 0 )
			has_hubi_eff = m_raw_card.Has_league_hubi_eff;
		int index = 0;
		Debug.Log(m_raw_card._id);
		// Skips skills whose i is 0 and fills units in order; skills beyond PlayerSkillUnits.Count
		// are dropped.
		foreach(Skill _skill in m_raw_card.j)
		{
			if(_skill.i == 0)
			{
				continue;
			}
			if(index < PlayerSkillUnits.Count)
			{
				PlayerSkillUnits[index].gameObject.SetActive(true);
				PlayerSkillUnits[index].SetInfo(_skill,index, has_hubi_eff);
				index++;
			}
		}
		// With no skills, slot 0 gets a null placeholder and EmptySkill blocks SkillStretch, so at
		// least one unit must exist.
		if(index == 0)
		{
			EmptySkill = true;
			PlayerSkillUnits[index].SetInfo(null, index, false);
			index++;
		}
		else
		{
			EmptySkill = false;
		}
		for (int i = index; i < PlayerSkillUnits.Count; i++)
		{
			PlayerSkillUnits[i].gameObject.SetActive(false);
		}
		// Goes through the relationships whose first group member is this card's static id, and
		// fills one RelationUnit slot for each.
		int count = 0;
		foreach(CommonCardRelationship _data in NewStaticData.Instance.CardRelationshipList)
		{
			if(_data.group[0] == m_raw_card.card._id)
			{
				// A relation with the same name n as one already placed takes no new slot. The
				// members in the lineup are counted for both, and the new one is written only if
				// it has more. For example, 3 present against 2 writes it into slot count-1, the
				// most recently filled one.
				if(count -1 < RelationUnits.Count && count > 0)
				{
					bool has_set = false;
					for (int _index = 0 ; _index < count; _index ++)
					{
						if(RelationUnits[_index].m_data.n.Equals(_data.n))
						{
							has_set = true;
							int bef = 0;
							int after = 0;
							foreach(int m_id in  _data.group)
							{
								if(m_id > 0 )
								{
									// In league state, presence means some card in the league
									// player list has that static id; otherwise HasLayoutCard
									// decides.
									if(m_state > 0)
									{
										foreach(int _uid in PlayerTrainDatar.m_leaplayer_list)
										{
											if(GameInfo.GetCard(_uid) != null)
											{
												if(GameInfo.GetCard(_uid).card._id == m_id)
													bef += 1;
											}
										}
									}
									else
									{
										if(GameInfo.HasLayoutCard(m_id))
										{
											bef += 1;
										}
									}
								}
							}
							foreach (int m_id in RelationUnits[_index].m_data.group)
							{
								if(m_id > 0)
								{
									if(m_state > 0 )
									{
										foreach(int _uid in PlayerTrainDatar.m_leaplayer_list)
										{
											if(GameInfo.GetCard(_uid) != null)
											{
												if(GameInfo.GetCard(_uid).card._id == m_id){
													after += 1;
											}}
										}
									}
									else
									{
										if(GameInfo.HasLayoutCard(m_id))
										{
											after += 1;
											
										}
									}
								}
							}
							if(bef > after)
							{
								RelationUnits[count -1].SetInfo(_data, count -1, m_state);
							}
						}
					}
					if(has_set)
						continue;
				}
				if(count < RelationUnits.Count)
				{
					// Only slots after the first are activated here; slot 0 is written but its
					// active state is left unchanged.
					if(count > 0)
						RelationUnits[count].gameObject.SetActive(true);
					RelationUnits[count].SetInfo(_data,count, m_state);
					count++;
				}
			}
		}
		// With no relations, slot 0 gets a null placeholder and EmptyRelation blocks
		// RelationStretch; otherwise every unit is collapsed and RelationState is cleared to
		// match.
		if(count == 0)
		{
			EmptyRelation = true;
			RelationUnits[count].SetInfo(null, count, 0);
			count++;
		}
		else
		{

			foreach (RelationUnitController unit in RelationUnits)
			{
				unit.OnClose();
			}
			RelationState = false;
			EmptyRelation = false;
		}
		for (int i = count; i < RelationUnits.Count; i++)
		{
			RelationUnits[i].gameObject.SetActive(false);
		}
		// Runs after all rows are shown or hidden, so the table lays out only the visible units.
		m_table.Reposition();
		
		meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_CARD_INFO);
		
		// The Attribute child is shown only on this owned-card path; the static path hides it.
		AttDetail.transform.Find("Attribute").gameObject.SetActive(true);

	}
	/// <summary>
	/// Shows the server's error text in a dialog with only a confirm button.
	/// </summary>
	void ErrorMessageCallBack (uint msgId, object msg)
	{
		ErrMessage p_data = msg as ErrMessage;
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, p_data.msg);
	}
	
	/// <summary>
	/// These fields carry SetInfo's arguments across the possible 10206 request to LateSetInfo.
	/// </summary>
	private Card tmpCard;
	private ControlStyle tmpStyle;
	private int tmpState;
	private bool tmpFlag;
	
	
	/// <summary>
	/// With isAnJinKa the server's card replaces m_raw_card before LateSetInfo runs; otherwise the
	/// passed card is used directly.
	/// </summary>
	public void SetInfo(Card card, ControlStyle style, int state = 0,bool isAnJinKa = false)
	{
		tmpCard = card;
		tmpStyle = style;
		tmpState = state;
		tmpFlag = isAnJinKa;
		
		if(isAnJinKa)
		{
			NetworkArgument param = new NetworkArgument();
			param.AddParam ("uid", GameInfo.mUserID.ToString ());
			param.AddParam ("ucid",card._id.ToString ());
			NetworkHandler.Instance.Request (10206, param, (msgId, msg) => {
				AnjinKaResult result = msg as AnjinKaResult;
				m_raw_card = result.data;
				LateSetInfo ();
			});
		}
		else
		{
			m_raw_card = card;
			LateSetInfo();
		}
	}
		
		/// <summary>
		/// Sets the header, buttons and position synchronously; values, skills and relations are
		/// filled only when the 10205 reply reaches GetCardStateCallBack.
		/// </summary>
		void LateSetInfo()
		{
		Card card=tmpCard;
		ControlStyle style=tmpStyle;
		int state=tmpState ;
		bool isAnJinKa = tmpFlag;
		this.isAnJinKa = tmpFlag;
		
		// Cards with q below 4, or of EX quality, hide the resource buttons.
		if (m_raw_card.card.q < 4 || m_raw_card.card.q == (ushort) CardQuality.EX)
		{
			ResourceBtn.SetActive(false);
			ArrowResBtn.SetActive(false);
		}
		else
		{
			ResourceBtn.SetActive(true);
			ArrowResBtn.SetActive(true);
		}
		m_common_card = m_raw_card.card;
		Title.text = m_raw_card.card.n;
		SubTitle.text = Utility.BlueColor(NLocalizer.get_single().get_info (27001)) + Utility.GreenColor("(" + NLocalizer.get_single().get_info (27002) + ")");
		switch_state = state;

		// CS_DIS shows Close, CS_SWITCH shows Switch and CS_SCAN shows neither. Inherit needs
		// BRONZE quality or better, and under CS_SWITCH it also needs state 0.
		if (style == ControlStyle.CS_DIS)
		{
			BtnSwitch.SetActive(false);
			BtnClose.SetActive(true);
			if(m_raw_card.card.q >= (ushort) CardQuality.BRONZE)
			{
				BtnInherit.SetActive(true);
			}else if(BtnInherit.activeSelf)
				BtnInherit.SetActive(false);
		}
		else if( style == ControlStyle.CS_SWITCH)
		{
			BtnClose.SetActive(false);
			BtnSwitch.SetActive(true);
			if(m_raw_card.card.q >= (ushort) CardQuality.BRONZE)
			{
				if(state == 0)
					BtnInherit.SetActive(true);
				else if(BtnInherit.activeSelf)
					BtnInherit.SetActive(false);
			}else if(BtnInherit.activeSelf)
				BtnInherit.SetActive(false);
		}
		else if(style == ControlStyle.CS_SCAN)
		{
			BtnClose.SetActive(false);
			BtnSwitch.SetActive(false);
			BtnInherit.SetActive(false);
		}
		
		// isAnJinKa hides the resource buttons whatever the quality check above decided.
		if(isAnJinKa)
		{
			ResourceBtn.SetActive(false);
			ArrowResBtn.SetActive(false);
		}
		// Checks the first five league entries; if the card's uid is not among them, mPosition
		// keeps its earlier value.
		if(state > 0)
		{
			for(int i = 0 ;i < 5; i++)
			{
				if(PlayerTrainDatar.m_leaplayer_list[i] == m_raw_card._id)
				{
					mPosition = i;
				}
			}
		}
		else
			mPosition = m_raw_card.c;//取出当前卡的位置信息
		
		
		m_state = state;
		
		PlayerCard.GetComponent<CardShower>().set_info(m_raw_card, (LayoutPosition)mPosition, GameInfo.mPlayerLogoID);
		
		NetworkArgument param = new NetworkArgument();
		param.AddParam ("uid", GameInfo.mUserID.ToString());
		if(state > 0)
			param.AddParam ("type", "1" );
		else
			param.AddParam ("type", "0" );
		// The ucid is read back from CardShower, which was just given m_raw_card.
		param.AddParam ("ucid", PlayerCard.GetComponent<CardShower>().get_card()._id.ToString());
		if(isAnJinKa)
		{
			param.AddParam ("isAnjinka", "1" );
		}
		else
		{
			param.AddParam ("isAnjinka", "0" );			
		}
		
		NetworkHandler.Instance.Request(10205, param, GetCardStateCallBack, ErrorMessageCallBack);
		}
		
	/// <summary>
	/// Fills the popup for a static card entirely from its data: integer attributes with no bonus,
	/// no server request, position 0, and m_raw_card left unchanged.
	/// </summary>
	public void SetInfo(CommonCardData card, ControlStyle style)
	{
		if (card.q < 4 || card.q == (ushort) CardQuality.EX)
		{
			ResourceBtn.SetActive(false);
			ArrowResBtn.SetActive(false);
		}
		else
		{
			ResourceBtn.SetActive(true);
			ArrowResBtn.SetActive(true);
		}
		m_common_card = card;
		Title.text = card.n;
		SubTitle.text = Utility.BlueColor(NLocalizer.get_single().get_info (27001)) + Utility.GreenColor("(" + NLocalizer.get_single().get_info (27002) + ")");
		
		if (style == ControlStyle.CS_DIS)
		{
			BtnSwitch.SetActive(false);
			BtnClose.SetActive(true);
			if(card.q >= (ushort) CardQuality.BRONZE)
			{
				BtnInherit.SetActive(true);
			}else if(BtnInherit.activeSelf)
				BtnInherit.SetActive(false);
		}
		else if( style == ControlStyle.CS_SWITCH)
		{
			BtnClose.SetActive(false);
			BtnSwitch.SetActive(true);
			if(card.q >= (ushort) CardQuality.BRONZE)
			{
				BtnInherit.SetActive(true);
			}else if(BtnInherit.activeSelf)
				BtnInherit.SetActive(false);
		}
		else if(style == ControlStyle.CS_SCAN)
		{
			BtnClose.SetActive(false);
			BtnSwitch.SetActive(false);
			BtnInherit.SetActive(false);
		}
		// The displayed position comes from the first entry of the card's c list.
		PlayerCard.GetComponent<CardShower>().set_info(card, (LayoutPosition)card.c[0],0,0,1);
		mPosition = 0; //新卡的位置信息;
		
		List<int> Attrs = card.att;
		for (int i = 0;i < 8;i++)
		{
			ValueList[i].text = Utility.BlueColor(Utility.RoundToInt(Attrs[i]).ToString());;
		}
		
		int attack = Mathf.FloorToInt((float)(Attrs[0] + Attrs[1] + Attrs[2]));
		int defend = Mathf.FloorToInt((float)(Attrs[3] + Attrs[4] + Attrs[5]));
		int tec = Mathf.FloorToInt((float)(Attrs[6] + Attrs[7]));
		AttackLv.spriteName = GameInfo.PlayerRatings(attack, PlayerRatingsType.ATTACK);
		DefendLv.spriteName = GameInfo.PlayerRatings(defend, PlayerRatingsType.DEFEND);
		TecLv.spriteName = GameInfo.PlayerRatings(tec, PlayerRatingsType.TEC);
		
		int index = 0;
		Debug.Log(card._id);
		
		foreach(Skill _skill in card.j)
		{
			if(_skill.i == 0)
			{
				continue;
			}
			if(index < PlayerSkillUnits.Count)
			{
				PlayerSkillUnits[index].gameObject.SetActive(true);
				PlayerSkillUnits[index].SetInfo(_skill,index, false,true);
				index++;
			}
		}
		if(index == 0)
		{
			EmptySkill = true;
			PlayerSkillUnits[index].SetInfo(null, index, false);
			index++;
		}
		else
		{
			EmptySkill = false;
		}
		for (int i = index; i < PlayerSkillUnits.Count; i++)
		{
			PlayerSkillUnits[i].gameObject.SetActive(false);
		}
		int count = 0;
		// Same relation placement as the owned path, but presence is always checked with
		// HasLayoutCard and units get state 0.
		foreach(CommonCardRelationship _data in NewStaticData.Instance.CardRelationshipList)
		{
			if(_data.group[0] == card._id)
			{
				if(count -1 < RelationUnits.Count && count > 0)
				{
					bool has_set = false;
					for (int _index = 0 ; _index < count; _index ++)
					{
						if(RelationUnits[_index].m_data.n.Equals(_data.n))
						{
							has_set = true;
							int bef = 0;
							int after = 0;
							foreach(int m_id in  _data.group)
							{
								if(m_id > 0 )
								{
										if(GameInfo.HasLayoutCard(m_id))
										{
											bef += 1;
										}
									
								}
							}
							foreach (int m_id in RelationUnits[_index].m_data.group)
							{
								if(m_id > 0)
								{
										if(GameInfo.HasLayoutCard(m_id))
										{
											after += 1;
											
										}
									
								}
							}
							if(bef > after)
							{
								RelationUnits[count -1].SetInfo(_data, count -1, 0);
							}
						}
					}
					if(has_set)
						continue;
				}
				if(count < RelationUnits.Count)
				{
					if(count > 0)
						RelationUnits[count].gameObject.SetActive(true);
					RelationUnits[count].SetInfo(_data,count, 0);
					count++;
				}
			}
		}
		if(count == 0)
		{
			EmptyRelation = true;
			RelationUnits[count].SetInfo(null, count, 0);
			count++;
		}
		else
		{

			foreach (RelationUnitController unit in RelationUnits)
			{
				unit.OnClose();
			}
			RelationState = false;
			EmptyRelation = false;
		}
		for (int i = count; i < RelationUnits.Count; i++)
		{
			RelationUnits[i].gameObject.SetActive(false);
		}
		m_table.Reposition();
		
		AttDetail.transform.Find("Attribute").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Refuses with a message when the card is already at its maximum level; otherwise it opens
	/// InheritPage with this card and destroys this control.
	/// </summary>
	void OnInherit()
	{
		Card card = PlayerCard.GetComponent<CardShower>().get_card();
		if (card.lv >= GameInfo.get_card_max_lv(card))
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
			                              string.Empty, NLocalizer.get_single().get_info (53277));
			return;
		}
		
		UIHandler.Instance.ShowPage("InheritPage", delegate(GameObject page) 
		                            {
			page.GetComponent<InheritPageController>().set_main_card(PlayerCard.GetComponent<CardShower>().get_card());
		});
		UIHandler.Instance.DestroyControl("CardInfoControl");
	}
	
	/// <summary>
	/// Destroys this control first. When PlayerListPage is ready, it stores 1000 under the key
	/// "Position_" + mPosition + TeamTag, then opens the list in switch mode for this slot.
	/// </summary>
	void OnSwitch()
	{
		//切换卡显示UI
		UIHandler.Instance.HideControl("BroadCastControl");
		UIHandler.Instance.DestroyControl("CardInfoControl");
		UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page) {
			PlayerPrefs.SetInt("Position_" + mPosition + Utility.TeamTag, 1000);
			page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SWITCH,mPosition, switch_state,0,false);
		});
	}
	
	void OnClose()
	{
		UIHandler.Instance.HideControl("CardInfoControl");
		UIHandler.Instance.DestroyControl("CardInfoControl");
	}
	
	/// <summary>
	/// Toggles the rotation and detail tweens together and flips AttributeState to match.
	/// </summary>
	void AttributeStretch()
	{
		if(SoundMgr.get_single()!=null){
				SoundMgr.get_single().play_se(SeType.UI_OPEN);	
			}
		if(AttributeState)
		{
			AttRotation.Play(false);
			AttDetail.Play(false);
			AttributeState = false;
		}
		else
		{
			AttRotation.Play(true);
			AttDetail.Play(true);
			AttributeState = true;
		}
	}
	
	/// <summary>
	/// The detail panel toggles only while attributes are expanded, and StateOpen and StateClose
	/// are swapped as its indicator.
	/// </summary>
	void OnClickDetail()
	{
		if(SoundMgr.get_single()!=null){
				SoundMgr.get_single().play_se(SeType.UI_OPEN);	
			}
			if(AttributeState)
		{
			if(AttributeDetailState)
			{
				AttDetailState.Play(false);
				StateOpen.SetActive(false);
				StateClose.SetActive(true);
				AttributeDetailState = false;
			}
			else
			{
				AttDetailState.Play(true);
				StateOpen.SetActive(true);
				StateClose.SetActive(false);
				AttributeDetailState = true;
			}
		}
	}
	
	/// <summary>
	/// Opens or closes every relation unit together, unless only the empty placeholder is shown.
	/// </summary>
	void RelationStretch()
	{
		if(EmptyRelation)
			return;
		if(SoundMgr.get_single()!=null){
				SoundMgr.get_single().play_se(SeType.UI_OPEN);	
			}
		if(RelationState)
		{
			foreach (RelationUnitController unit in RelationUnits)
			{
				unit.OnClose();
			}
			RelationState = false;
		}
		else
		{
			foreach (RelationUnitController unit in RelationUnits)
			{
				unit.OnOpen();
			}
			RelationState = true;
		}
	}
	
	/// <summary>
	/// Same toggle for the skill units, blocked when only the empty placeholder is shown.
	/// </summary>
	void SkillStretch()
	{
		if(EmptySkill)
			return;
		if(SoundMgr.get_single()!=null){
				SoundMgr.get_single().play_se(SeType.UI_OPEN);	
			}
		if(SkillState)
		{
			foreach (PlayerSkillUnitController unit in PlayerSkillUnits)
			{
				unit.OnClose();
			}
			SkillState = false;
		}
		else
		{
			foreach (PlayerSkillUnitController unit in PlayerSkillUnits)
			{
				unit.OnOpen();
			}
			SkillState = true;
		}
		
	}
	
	/// <summary>
	/// Uses m_common_card, which either SetInfo path sets before the button can be pressed.
	/// </summary>
	void OnPressGetPieces()
	{
		UIHandler.Instance.ShowControl("PlayerResourceControl", delegate(GameObject obj) 
		                               {
			obj.GetComponent<PlayerResourceController>().SetInfo(m_common_card);
		});
	}
}
