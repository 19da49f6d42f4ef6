/*
 * Drives a lineup screen for five court positions, in a normal mode (now_state 0) that reads the
 * player's regular layout and a league mode (nonzero now_state) that reads and edits the league
 * roster lists in PlayerTrainDatar. An Init overload sets the mode and buttons. SwitchView then
 * picks a position by view index, and PreUpdateView stores it in mPosition, redraws through
 * UpdateView and UpdateEuqipsView, and asks the server for team skill data that GetTeamCallback
 * shows. mPosition, now_state and curViewIndex are read by most methods, so Init must run before
 * the slot, card and confirm handlers. OnCopy fills the league roster from the normal layout, and
 * OnConfirm sends that roster to the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;
using GameCore;
using meltania;
using ResourceLoad;
public class LineUpPageController : Page
{
    /// <summary>
    /// Stride of the league equipment keys: the item for position p and slot s is stored under p *
    /// 20 + s, so position 2 slot 9 is key 49, and each position gets its own block of 20 keys.
    /// </summary>
    const int EQUIPCOUNT = 20;

    public List<GameObject> LightBtns;
    public List<EquipUnitController> Equips;
    public GameObject CardShower;
    public UILabel LabelEquip;
	/// <summary>
	/// Chooses the slot range used by SwitchSlot and whether UpdateEuqipsView draws anything; Awake
	/// sets it true.
	/// </summary>
	bool isFirstTable;
	/// <summary>
	/// Position currently shown; UpdateView, the slot handlers and the server callbacks all read
	/// it, and it is cast to int to index the league lists.
	/// </summary>
	LayoutPosition mPosition;
	
    public List<UISprite> unLockBgs;
    public List<UISprite> lockBgs;
    public List<UILabel> reflationNames;
    public List<UISprite> positionInfo;
    public List<UISprite> headBackNew;
	
	public PriceUnitController priceUnitController;

    public UISprite NewPoint;
    public GameObject Portrait;
    public UITexture TexturePortrait;

    public GameObject SkillObject;
    public GameObject gearButton;
    public GameObject confirmButton;
    public GameObject addIcon;
    public GameObject highIcon;
    public UISprite SkillIcon;
    public UILabel SkillLabel;
    public UISprite BestPlayer;
    public GameObject helpView;
    private TeamSkillInfo mSkillInfo;
    private int recordPlayerId;
    private LayoutPosition selectPos;
    public UISprite BG_OK_HL;
    public UISprite BG_OK_Dark;
    public GameObject ConfirmBtnColider;
    public GameObject CopyButton;
    public UILabel megaStarPoint;
    public UIButton SuperstarBtn;
    private Card m_raw_card;
    /// <summary>
    /// 0 means the normal lineup and any other value switches to the league lists; 1 and 2 show the
    /// confirm and copy buttons, and values above 3 make back and confirm lead to LeagueMatchPage.
    /// </summary>
    private int now_state;	
    /// <summary>
    /// View index of the highlighted position button; it stays -1 until the first SwitchView, which
    /// makes Init and OnCopy start at view 0.
    /// </summary>
    private int curViewIndex = -1;

    void Awake()
    {
        isFirstTable = true; //默认第一次点击的是第一个button
        LabelEquip.text = NLocalizer.get_single().get_element(9000416).get_info();
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("Bg14", isAnim);
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_LINE_UP_PAGE);
    }

    void OnDisable()
    {
        
        // Puts the buttons back to their normal-mode defaults and drops the back handler set by
        // PageStart, so the back key no longer routes through OnBack once the page is closed.
        SkillObject.SetActive(false);
        helpView.SetActive(false);
        gearButton.SetActive(true);
        confirmButton.SetActive(false);
        CopyButton.SetActive(true);
        Single<UIManager.UIHelper>.Instance.BackCallback = null;
    }

    public void Init(int state = 0)
    {
        // Sets the mode but keeps the current position. Any nonzero state hides the five position
        // markers and the gear button.
        now_state = state;
        if (state != 0)
        {
            for (int i = 0; i < 5; i++)
            {
                positionInfo[i].enabled = false;
            }
            gearButton.SetActive(false);
            if (state == 1 || state == 2)
            {
                confirmButton.SetActive(true);
                CopyButton.SetActive(true);
            }
            else
            {
                confirmButton.SetActive(false);
                CopyButton.SetActive(false);
            }
        }
        else
        {
            confirmButton.SetActive(false);
            CopyButton.SetActive(false);
        }
        // OnDisable does not reset curViewIndex, so a reopened page refreshes the last position
        // instead of jumping back to view 0.
        if (curViewIndex < 0)
        {
			SwitchView(0);
        }
        else
        {
			PreUpdateView(GetPosition(curViewIndex));
        }
        UpdateOK_BG();
    }

    public override void PageStart()
    {
        // The back key goes through OnBack while the page is shown; OnDisable clears this.
        Single<UIHelper>.Instance.BackCallback = OnBack;
        // Counts, per position value 0–4, the owned cards (only those whose c is at least 4) that
        // are not already in the layout, can play there and have higher quality than the card
        // already there; an empty layout slot counts nothing.
        List<int> cardsCount = new List<int>() { 0, 0, 0, 0, 0 };
        foreach (var card in GameInfo.Cards)
        {
            if (card.c >= 4)
            {
                for (int i = 5; i >= 0; i--)
                {
                    if (!GameInfo.HasLayoutCard(card.card._id) && card.card.c.Contains(i) &&
                        GameInfo.GetLayoutCard(i) != null && card.card.q > GameInfo.GetLayoutCard(i).card.q)
                    {
                        cardsCount[i]++;
                    }
                }
            }
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>cardsCount[i]:>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        for (int i = 0; i < 5; i++)
        {
            // The marker for position i shows while the count exceeds the value saved under
            // Position_i plus the team tag. Otherwise it hides and the count is saved. Example:
            // saved 2 and now 3 shows the marker and keeps 2; saved 3 and now 1 hides it and saves
            // 1, so it returns once two better cards exist.
            int count = PlayerPrefs.GetInt("Position_" + i + Utility.TeamTag, 0);
            if (now_state == 0)
            {
                if (cardsCount[i] > count)
                {
                    positionInfo[i].enabled = true;
                }
                else
                {
                    positionInfo[i].enabled = false;
                    PlayerPrefs.SetInt("Position_" + i + Utility.TeamTag, cardsCount[i]);
                }
            }
            else
            {
                // In league mode the marker instead flags a league slot that holds no card.
                Card card = GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[i]);
                
                if (card == null)
                {
                    positionInfo[i].enabled = true;
                }
                else
                {
                    positionInfo[i].enabled = false;
                }
            }
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>cardsCount[i]:" + i + ">>>>>>>>>>>>>>>>>>>>>>>>>>>>" + cardsCount[i]);
        }
        Portrait.gameObject.SetActive(false);
        // recordPlayerId is the id OnNewPoint passes to PlayerRecordPage.
        recordPlayerId = 0;
    }

    private void OnBack()
    {
        // Higher states return to the league match page, other league states to the league page,
        // and normal mode to the main page; OnConfirm uses the same threshold of 3.
        if (now_state > 3)
        {
			UIHandler.Instance.ShowPage("LeagueMatchPage");
		}else if (now_state > 0)
        {
			UIHandler.Instance.ShowPage("LeaguePage_New");
		}
        else
        {
			UIHandler.Instance.ShowPage("MainPage");
		}
    }

    //页面更新,判断OK按钮是否亮红
    private void UpdateOK_BG()
    {
        // Checks only the league roster, whatever now_state is: one empty slot out of five darkens
        // the button and deactivates its collider so it cannot be pressed.
        for (int i = 0; i < 5; i++)
        {
            if (GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[i]) == null)
            {
                BG_OK_Dark.enabled = true;
                BG_OK_HL.enabled = false;
                ConfirmBtnColider.SetActive(false);
                return;
            }
        }
        BG_OK_Dark.enabled = false;
        BG_OK_HL.enabled = true;
        ConfirmBtnColider.SetActive(true);
    }

	public void Init(LayoutPosition pos,int state = 0, bool isFirst = false)
	{
		// Same button setup as Init(int), except that the test is state above 0 rather than
		// nonzero. States 1 and 2 also open the help view when isFirst is set. The given position
		// is refreshed if it is already shown, because SwitchView would return early for it.
		int index = GetIndex(pos);
        now_state = state;
        if (state > 0)
        {
            for (int i = 0; i < 5; i++)
            {
                positionInfo[i].enabled = false;
            }
            gearButton.SetActive(false);
            if (state == 1 || state == 2)
            {
                confirmButton.SetActive(true);
                CopyButton.SetActive(true);
            }
            else
            {
                confirmButton.SetActive(false);
                CopyButton.SetActive(false);
            }
        }
        else
        {
            confirmButton.SetActive(false);
            CopyButton.SetActive(false);
        }
        if (state == 1 || state == 2)
        {
            if (isFirst)
            {
                helpView.SetActive(true);
            }
        }
		
		if (curViewIndex == index)
        {
            PreUpdateView(pos);
        }
        else
        {
            SwitchView(index);
        }
        UpdateOK_BG();
	}
	public void SwitchView(int index)
	{
        // Sent before the guard, so the event fires even when the current position is tapped
        // again.
        ClientEventSys.get_single().send_event(ClientEventType.SELECT_POSITION);
		// Reselecting the current index, or an index past the last button, does nothing; callers
		// that need a redraw must call PreUpdateView themselves.
		if(index == curViewIndex || index >= LightBtns.Count)
		{
			return;
		}
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
        }
		curViewIndex = index;
		for(int i = 0; i < LightBtns.Count; i++)
		{
			if(i != curViewIndex)
			{
				LightBtns[i].SetActive(false);
			}
			else
			{
				LightBtns[i].SetActive(true);
			}
		}
		
		PreUpdateView(GetPosition(curViewIndex));
	}

	/// <summary>
	/// Maps button order to positions: 0 PG, 1 PF, 2 C, 3 SF, 4 SG, and any other index falls back
	/// to C. GetIndex reverses this, except that unknown positions give 0.
	/// </summary>
	private LayoutPosition GetPosition(int viewIndex)
	{
		switch(viewIndex)
		{
			case 0:
				return LayoutPosition.LayoutPosition_PG;
			case 1:
				return LayoutPosition.LayoutPosition_PF;
			case 2:
				return LayoutPosition.LayoutPosition_C;
			case 3:
				return LayoutPosition.LayoutPosition_SF;
			case 4:
				return LayoutPosition.LayoutPosition_SG;
			default:
				return LayoutPosition.LayoutPosition_C;
		}
	}
	private int GetIndex(LayoutPosition pos)
	{
		switch(pos)
		{
			case LayoutPosition.LayoutPosition_PG:
			default:
				return 0;
			case LayoutPosition.LayoutPosition_PF:
				return 1;
			case LayoutPosition.LayoutPosition_C:
				return 2;
			case LayoutPosition.LayoutPosition_SF:
				return 3;
			case LayoutPosition.LayoutPosition_SG:
				return 4;
		}
	}

    private void SwitchCard()
    {
        Card card;
        if (now_state == 0)
        {
            card = GameInfo.GetLayoutCard(mPosition);
        }
        else
        {
            card = GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[(int)mPosition]);
        }
        // An empty slot, or league states 1 and 2, opens the player list to choose a card for
        // mPosition; otherwise the info control for the current card opens in switch style.
        if (card == null || now_state == 1 || now_state == 2)
        {
            UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page)
            {
                //普通情况下 now——state 为0 
                page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SWITCH, (int)(mPosition), now_state);
            });
        }
        else
        {
            UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
            {
                control.GetComponent<CardInfoController>().SetInfo(card, ControlStyle.CS_SWITCH, now_state);
            });
        }
    }

    private void SwitchSlot(int index)
    {
        // Buttons 1–8 map to slots 1–8 on the first table and to slots 7–14 otherwise; for
        // example, button 3 on the second table gives 7 + 3 - 1 = 9.
        int slotIndex = isFirstTable ? 1 : 7;
        slotIndex = slotIndex + index - 1;
        Equip equip = null;
        if (now_state > 0)
        {
            // League gear is looked up by the p * EQUIPCOUNT + slot key, and an absent key leaves
            // the slot empty.
            int key = (int)mPosition * EQUIPCOUNT + slotIndex;
            if (PlayerTrainDatar.m_leagear_list.ContainsKey(key))
            {
                equip = GameInfo.GetEquip(PlayerTrainDatar.m_leagear_list[key], slotIndex);
            }
        }
        else
        {
            equip = GameInfo.GetWearEquip(mPosition, slotIndex);
        }
        // An empty slot opens the equipment list to pick an item; a filled slot opens the detail
        // control for its item.
        if (equip == null)
        {
            UIHandler.Instance.ShowPage("EquipListPage", delegate(GameObject page)
            {
                page.GetComponent<EquipListPageController>().SetInfo(PageStyle.PS_SWITCH, mPosition, slotIndex, false, now_state);
            });
        }
        else
        {
            UIHandler.Instance.ShowControl("DetailInfoControl", delegate(GameObject control)
            {
                control.GetComponent<DetailInfoController>().SetInfo(equip, ControlStyle.CS_SWITCH, now_state);
            });
        }
    }

    /// <summary>
    /// These parameterless wrappers give each of the eight slot buttons its own slot number.
    /// </summary>
    private void SwitchSlot1()
    {
        SwitchSlot(1);
    }

    private void SwitchSlot2()
    {
        SwitchSlot(2);
    }

    private void SwitchSlot3()
    {
        SwitchSlot(3);
    }

    private void SwitchSlot4()
    {
        SwitchSlot(4);
    }

    private void SwitchSlot5()
    {
        SwitchSlot(5);
    }

    private void SwitchSlot6()
    {
        SwitchSlot(6);
    }

    private void SwitchSlot7()
    {
        SwitchSlot(7);
    }

    private void SwitchSlot8()
    {
        SwitchSlot(8);
    }
    
    private void PreUpdateView(LayoutPosition position)
    {
        // mPosition is set before drawing because UpdateView, UpdateEuqipsView and GetTeamCallback
        // read the field rather than the argument.
        mPosition = position;
        UpdateView(mPosition);
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        // Message 10600 returns team skill data. The reply is applied to whatever mPosition holds
        // when it arrives, so after a quick switch the skill of the newest position is shown.
        NetworkHandler.Instance.Request(10600u, args, GetTeamCallback, GetInfoErrorCallback);
    }
    
    private void GetTeamCallback(uint msgId, object msg)
    {
        mSkillInfo = msg as TeamSkillInfo;
        // my1 is indexed by the position value. A positive i is looked up in the skill table, and
        // the icon sprite name and the label come from the first entry found.
        if (mSkillInfo.my1[(int)mPosition].i > 0)
        {
            SkillObject.SetActive(true);
            SkillIcon.spriteName = NewStaticData.Instance.SkillDataList.GetElement(mSkillInfo.my1[(int)mPosition].i)[0].i[0].ToString();
            SkillLabel.text = NewStaticData.Instance.SkillDataList.GetElement(mSkillInfo.my1[(int)mPosition].i)[0].n;
        }
        else
        { SkillObject.SetActive(false); }
    }
    
    private void GetInfoErrorCallback(UInt32 msgId, System.Object err)
    {
        // Error handler shared by the skill request and the league-start request; it shows the
        // server's message in a confirm-only dialog.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }
    //页面刷新
    public void UpdateView(LayoutPosition position)
    { 
        TextureHandler.Instance.Clear();
        if (now_state == 0)
        {
            m_raw_card = GameInfo.GetLayoutCard(position);
        }
        else
        {
            // The argument picks the card, while the shower and the rest of the method read
            // mPosition; PreUpdateView passes mPosition, so both agree.
            m_raw_card = GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[(int)position]);
        }
        CardShower.GetComponent<CardShower>().set_info(m_raw_card, mPosition, GameInfo.mPlayerLogoID);

        // The superstar button hides and shows 0 points when the slot is empty, the account level
        // is below the superstar feature's level, or the card's quality is below the configured
        // minimum. Otherwise it shows the card's superstar level and can be clicked only once the
        // card's level reaches player_lv_min.
        if (m_raw_card == null || GameInfo.Bank.lv < NewStaticData.Instance.FeatureList.GetElement((int)UIFeatureType.FTRT_SUPERSTAR).lv || m_raw_card.card.q < NewStaticData.Instance.superStarConfig.player_q_min)
        {
            SuperstarBtn.gameObject.SetActive(false);
            megaStarPoint.text = "0";
        }
        else
        {
            SuperstarBtn.gameObject.SetActive(true);
            megaStarPoint.text = m_raw_card.SUPER_LV.ToString();
            if ((int)m_raw_card.lv < NewStaticData.Instance.superStarConfig.player_lv_min)
            {
                SuperstarBtn.isEnabled = false;
            }
            else
            {
                SuperstarBtn.isEnabled = true;
            }
        }
        UpdateEuqipsView();
        // An empty slot shows the add icon, a zero price and a placeholder in the first
        // relationship row.
        if (m_raw_card == null)
        {
            
            BestPlayer.enabled = false;
            addIcon.SetActive(true);
            priceUnitController.SetInfo(0, true);
            highIcon.SetActive(false);

            for (int i = 0; i < lockBgs.Count; i++)
            {
                lockBgs[i].enabled = false;
                unLockBgs[i].enabled = false;
                reflationNames[i].text = string.Empty;
            }
            reflationNames[0].text = NLocalizer.get_single().get_info(27009);
            Debug.Log(position + " card is null");
        }
        else
        {
            highIcon.SetActive(false);
            // Lights highIcon when some owned card that can play this position has higher quality
            // than the current card. Cards whose name matches a card at another position are
            // skipped, so the same player is not suggested twice. In league mode, cards above the
            // league's quality cap are skipped too.
            foreach (var eqCard in GameInfo.Cards)
            {

                if (!eqCard.card.c.Contains((int)mPosition))
                {
                    continue;
                }
                if (now_state == 0)
                {
                    bool isContainLayoutCard = false;
                    for (int i = 0; i < 5; i++)
                    {
                        if (i != (int)mPosition && GameInfo.GetLayoutCard(i) != null &&
                            eqCard.card.n.Equals(GameInfo.GetLayoutCard(i).card.n))
                        {
                            isContainLayoutCard = true;
                            break;
                        }
                       
                    }
                    if (isContainLayoutCard)
                    {
                        continue;
                    }
                    if (eqCard.card.q > m_raw_card.card.q)
                    {
                        highIcon.SetActive(true);
                        break;
                    }
                }
                else
                {
                    bool isConFri = false;
                    // The cap is a_card_qua for league types 2 and 4 or for state 1, and
                    // s_card_qua otherwise; the same test picks the best-player lists and the
                    // price below.
                    if (GameInfo.Bank.LeagueType == 2 || now_state == 1 || GameInfo.Bank.LeagueType == 4)
                    {
                        if (eqCard.card.q > NewStaticData.Instance.NewLeagueConfig.a_card_qua)
                        {
                            continue;
                        }
                    }
                    else
                    if (eqCard.card.q > NewStaticData.Instance.NewLeagueConfig.s_card_qua)
                    {
                        continue;
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        if (i != (int)mPosition && GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[i]) != null && eqCard.card.n.Equals(GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[i]).card.n))
                        {
                            isConFri = true;
                            break;
                        }

                    }
                    if (isConFri)
                    {
                        continue;
                    }
                    if (eqCard.card.q > m_raw_card.card.q)
                    {
                        highIcon.SetActive(true);
                        break;
                    }
                }
            }
            
            // Best-player badges appear only in league mode. The daily list is checked before the
            // weekly one, so a card on both lists gets sprite 01.
            if (now_state == 0 ||m_raw_card == null)
            {
                BestPlayer.enabled = false;
            }
            else if (GameInfo.Bank.LeagueType == 2 || now_state == 1 || GameInfo.Bank.LeagueType == 4)
            {
                if (PlayerTrainDatar.m_daily_player_a.Contains(m_raw_card.card._id))
                {
                    BestPlayer.enabled = true;
                    BestPlayer.spriteName = "LEAGUE_BestPlayer01";
                }
                else if (PlayerTrainDatar.m_weekly_player_a.Contains(m_raw_card.card._id))
                {
                    BestPlayer.enabled = true;
                    BestPlayer.spriteName = "LEAGUE_BestPlayer02";
                }
                else
                {
                    BestPlayer.enabled = false;
                }
            }
            else
            {
                if (PlayerTrainDatar.m_daily_player_s.Contains(m_raw_card.card._id))
                {
                    BestPlayer.enabled = true;
                    BestPlayer.spriteName = "LEAGUE_BestPlayer01";
                }
                else if (PlayerTrainDatar.m_weekly_player_s.Contains(m_raw_card.card._id))
                {
                    BestPlayer.enabled = true;
                    BestPlayer.spriteName = "LEAGUE_BestPlayer02";
                }
                else
                {
                    BestPlayer.enabled = false;
                }
            }
            addIcon.SetActive(false);
            // The price comes from GetPrice in normal mode, and from GetLeaPrice with 1 or 2 in
            // league mode, split by the same league test.
            if (now_state == 0)
            {
                priceUnitController.SetInfo(m_raw_card.GetPrice(), true);
            }
            else if (GameInfo.Bank.LeagueType == 2 || now_state == 1 || GameInfo.Bank.LeagueType == 4)
            {
                priceUnitController.SetInfo(m_raw_card.GetLeaPrice(1), true);
            }
            else
            {
                priceUnitController.SetInfo(m_raw_card.GetLeaPrice(2), true);
            }
            // Fills at most two relationship rows from the static entries whose first group id is
            // this card. An entry is active when every positive id in its group is in the current
            // lineup: in any league slot in league mode, in the layout otherwise. An entry whose
            // name equals the previous row reuses that row and can only unlock it. A new name
            // takes the next row, locked at alpha 0.6 or unlocked. Example: A unmet, A met, B met
            // gives row 0 A unlocked, row 1 B unlocked, count 2.
            int count = 0;
            foreach (CommonCardRelationship dara_info in NewStaticData.Instance.CardRelationshipList)
            {
                if (dara_info.group[0] == m_raw_card.card._id)
                {
                    // Once three names are counted, the next matching entry returns at once and
                    // skips the cleanup, which only acts when count is 0 or 1.
                    if (count >= 3)
                    {
                        return;
                    }
                    bool enable = true;
                    foreach (var id in dara_info.group)
                    {
                        if (now_state > 0)
                        {
                            if (id > 0)
                            {
                                PurchasedCard finded_card = null;
                                bool isFindId = false;
                                foreach (var pid in PlayerTrainDatar.m_leaplayer_list)
                                {
                                    if (GameInfo.GetCard(pid) != null)
                                    {
                                        finded_card = GameInfo.GetCard(pid);
                                        if (finded_card.card._id == id)
                                        {
                                            isFindId = true;
                                        }
                                    }
                                }
                                if (!isFindId)
                                {
                                    enable = false;
                                    break;
                                }

                            }
                        }
                        else
                        {
                            if (id > 0 && !GameInfo.HasLayoutCard(id))
                            {
                                enable = false;
                                break;
                            }
                        }
                    }
                    if (count > 0 && dara_info.n.Equals(reflationNames[count - 1].text))
                    {
                        if (enable)
                        {
                            lockBgs[count - 1].enabled = false;
                            unLockBgs[count - 1].enabled = true;
                            reflationNames[count - 1].alpha = 1f;
                        }
                    }
                    else
                    {
                        // Only the first two rows are written, but count still advances for a
                        // third name.
                        if (count < 2)
                        {

                            if (enable)
                            {
                                lockBgs[count].enabled = false;
                                unLockBgs[count].enabled = true;
                                reflationNames[count].alpha = 1f;
                            }
                            else
                            {
                                lockBgs[count].enabled = true;
                                unLockBgs[count].enabled = false;
                                reflationNames[count].alpha = 0.6f;
                            }
                            reflationNames[count].text = dara_info.n;
                        }
                        count++;
                    }
                }
            }
            // Rows are not reset before the loop, so this cleanup removes text left by the
            // previous card. No match clears every row and shows the placeholder; one match clears
            // the rows after the first.
            if (count == 0)
            {
                for (int i = 0; i < lockBgs.Count; i++)
                {
                    lockBgs[i].enabled = false;
                    unLockBgs[i].enabled = false;
                    reflationNames[i].text = string.Empty;
                }
                reflationNames[0].text = NLocalizer.get_single().get_info(27009);
            }
            else if (count == 1)
            {
                for (int i = 1; i < lockBgs.Count; i++)
                {
                    lockBgs[i].enabled = false;
                    unLockBgs[i].enabled = false;
                    reflationNames[i].text = string.Empty;
                }
            }
        }
    }

    private void UpdateEuqipsView()
    {
        // Draws equipment only for the first table, putting slots 1–8 into Equips[0..7].
        if (isFirstTable)
        {
            for (int i = 0; i < 8; i++)
            {
                Equip equip = null;
                if (now_state > 0)
                {
                    int key = (int)mPosition * EQUIPCOUNT + i + 1;
                    if (PlayerTrainDatar.m_leagear_list.ContainsKey(key))
                    {
                        equip = GameInfo.GetEquip(PlayerTrainDatar.m_leagear_list[key], i + 1);
                    }
                }
                else
                {
                    equip = GameInfo.GetWearEquip(mPosition, i + 1);
                }
                if (equip != null)
                {
                    // A filled slot gets SetState(false) and shows its marker when a better item
                    // exists for that slot. An empty slot hides the marker and passes along
                    // whether an idle item exists. SetInfo runs in both cases, with null for an
                    // empty slot.
                    Equips[i].SetState(false);
                    //当前显示的球员
                    if (now_state > 0)
                    {
                        headBackNew[i].gameObject.SetActive(GameInfo.HasHighLeagueEquip(i + 1, equip));
                    }
                    else
                    {
                        headBackNew[i].gameObject.SetActive(GameInfo.HasHighEquip(i + 1, equip));
                    }
                }
                else
                {
                    headBackNew[i].gameObject.SetActive(false);
                    if (now_state > 0)
                    {
                        Equips[i].SetState(GameInfo.HasIdleLeagueEquip(i + 1));
                    }
                    else
                    {
                        Equips[i].SetState(GameInfo.HasIdleEquip(i + 1));
                    }
                }
                Equips[i].SetInfo(equip);
            }
        }
    }

    public void OnNewPoint()
    {
        // Opens the record page after a 0.5 second wait, passing recordPlayerId, which PageStart
        // sets to 0.
        Single<TimerMgr>.Instance.Wait(0.5f, () =>
        {
            UIHandler.Instance.ShowPage("PlayerRecordPage", delegate(GameObject page)
            {
                page.GetComponent<PlayerRecordPageController>().Init(recordPlayerId);
            });
        });
    }

    public void OnMegaStar()
    {
        // Needs a card in the slot; UpdateView hides this button when there is none. It sends
        // message 197002 with the card's first position value and its owned-card id. A reply of 1
        // opens the superstar page with mPosition passed to SetOnBack, and anything else is only
        // logged.
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        args.AddParam("c", m_raw_card.card.c[0].ToString());
        args.AddParam("ucid", m_raw_card._id.ToString());
		NetworkHandler.Instance.Request(197002u, args, delegate(uint msgId, System.Object msg)
        {
            MessageData data = msg as MessageData;
            if (data.data == 1)
            {
                UIHandler.Instance.ShowPage("SuperStarPage", delegate(GameObject page)
                {
                    page.GetComponent<SuperStarPage>().SetOnBack((int)mPosition);
                });
            }
            else
            {
                Debug.Log(data.data.ToString());
            }
        });
    }

    public void OnConfirm()
    {
        // Only league type 1 sends the roster to the server; other league types go straight to the
        // league page.
        if (now_state > 3)
        {
        	UIHandler.Instance.ShowPage("LeagueMatchPage");
        }
        else if (GameInfo.Bank.LeagueType == 1)
        {

            // ucids joins the five league player ids with dashes in slot order, e.g. 12-0-7-3-9,
            // where 0 is a slot OnCopy left empty.
            string ucids = string.Empty;
            string uiids = string.Empty;
            int count = 0;
            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            args.AddParam("type", now_state.ToString());
            for (int i = 0; i < 5; i++)
            {

                if (count++ != 0)
                {
                    ucids = ucids+"-"+ PlayerTrainDatar.m_leaplayer_list[i];
                }
                else
                {
                    ucids += PlayerTrainDatar.m_leaplayer_list[i];
                }

            }
            args.AddParam("ucids", ucids);

            count = 0;
            // uiids lists the gear slot by slot, each slot covering positions 0–4, which gives 40
            // entries with e for an absent key. Example: if slot 1 has item 501 on position 0 and
            // nothing on position 1, the string starts 501-e-.
            for (int i = 1; i < 9; i++)
            {
               
                for(int j=0;j<5;j++)
                {
                    if (PlayerTrainDatar.m_leagear_list.ContainsKey(j * EQUIPCOUNT + i))
                    {
                        if (count++ != 0)
                        {
                            uiids = uiids + "-" + PlayerTrainDatar.m_leagear_list[j * EQUIPCOUNT + i];
                        }
                        else
                        {
                            uiids += PlayerTrainDatar.m_leagear_list[j * EQUIPCOUNT + i];
                        }
                    }
                    else
                    {
                        if (count++ != 0)
                        {
                            uiids += "-e";
                        }
                        else
                        {
                            uiids += "e";
                        }
                    }
                }
            }
            args.AddParam("uiids", uiids);
            // On success BeginNewLeagueCallback stores the returned league data and opens the
            // league page; on failure a dialog shows the error.
            NetworkHandler.Instance.Request(158006u, args, BeginNewLeagueCallback, GetInfoErrorCallback);   
        }
        else
        {
            UIHandler.Instance.ShowPage("LeaguePage_New");
        }

    }
    public void OnCopy()
    {
        // Rebuilds the league roster from the normal layout. Both league lists are cleared and
        // every marker is shown. Each position then gets its worn items for slots 1–8 under key i
        // * EQUIPCOUNT + j. It also gets its layout card if that card's quality passes the cap for
        // state 1 (a_card_qua) or state 2 (s_card_qua); other states apply no cap. Items are
        // copied even for a position whose card was refused.
        bool isErrLayoutIndex = false;
        int oriIndex = curViewIndex;
        PlayerTrainDatar.m_leagear_list.Clear();

        for (int i=0;i<5;i++)
        {
            PlayerTrainDatar.m_leaplayer_list[i] = 0;
            positionInfo[i].enabled = true;
        }
        for (int i = 0; i < 5; i++)  
        {
            for (int j = 1; j < 9; j++)
                    {
                        if (GameInfo.GetWearEquip(i, j) != null)
                        {
                            PlayerTrainDatar.m_leagear_list[ i* EQUIPCOUNT + j] = GameInfo.GetWearEquip(i, j)._id;
                        }
                }
            if (GameInfo.GetLayoutCard(i) != null &&
     (now_state == 1 && GameInfo.GetLayoutCard(i).card.q > NewStaticData.Instance.NewLeagueConfig.a_card_qua ||
     now_state == 2 && GameInfo.GetLayoutCard(i).card.q > NewStaticData.Instance.NewLeagueConfig.s_card_qua))
            {
                // The first refused position decides where the view jumps. Its layout index is
                // converted to a view index, e.g. slot 1 gives view 4, which GetPosition maps to
                // SG.
                if (!isErrLayoutIndex)
                {
                    switch(i)
                    {
                        case 0:
                            {
                                oriIndex = 0;
                                break;
                            }
                        case 1:
                            {
                                oriIndex = 4;
                                break;
                            }
                        case 2:
                            {
                                oriIndex = 3;
                                break;
                            }
                        case 3:
                            {
                                oriIndex = 1;
                                break;
                            }
                        case 4:
                            {
                                oriIndex = 2;
                                break;
                            }
                        default:
                            break;
                    }
                }
                isErrLayoutIndex = true;
            }
            else
                if (GameInfo.GetLayoutCard(i) != null)
                    {
                        PlayerTrainDatar.m_leaplayer_list[i] = GameInfo.GetLayoutCard(i)._id;
                        positionInfo[i].enabled = false;
                    }

        }

        if (isErrLayoutIndex)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_element(9030019).get_info(), NLocalizer.get_single().get_element(9030020).get_info());
        }
        // SwitchView returns early when oriIndex equals the current view, so the block below
        // refreshes the view either way to show the copied roster.
        if (oriIndex >= 0)
        {
			SwitchView(oriIndex);
		}

        if (curViewIndex < 0)
        {
			SwitchView(0);
        }
        else
        {
			PreUpdateView(GetPosition(curViewIndex));
        }
        UpdateOK_BG();
    }

    private void CloseHelp()
    {
        // Hides the help view that Init opens on a first visit in states 1 and 2.
        helpView.SetActive(false);
    }

    private void BeginNewLeagueCallback(UInt32 msgId, System.Object msg)
    {
        LeagueNewBegin data = msg as LeagueNewBegin;
        // Stores the server's league data on the bank before the league page opens.
        GameInfo.Bank.e_lea = data.data;
        UIHandler.Instance.ShowPage("LeaguePage_New");

    }

}
