/*
 * Drives the training page. It builds a TrainRootSys over five training slots and asks the server
 * for the player's training state whenever the page starts or the app regains focus, then passes
 * the reply to the slots. The reply also rebuilds PlayerTrainDatar.m_train_list, the shared set of
 * card ids in training, which is_in_train reads. A separate direct-train panel lets the player pay
 * tokens to raise the selected card several levels at once: priTrainlv holds the step count,
 * refreshProView prices it and gates the buttons, and OnConfirmDire sends the request. A card
 * stored by SetPatchCard is placed into the current slot after the next train-info reply, whether
 * it succeeded or failed.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;

public class TrainPageController : Page
{
	/// <summary>
	/// Guards res_init so the root system and labels are built once; Update returns early until
	/// this is set, so PageStart must run before the slots tick.
	/// </summary>
	private bool m_res_init = false;
	private void res_init()
	{
		if (m_res_init)
			return;
		m_res_init = true;
		// Building the root creates the slots, whose constructors call back into get_single, which
		// Awake has already cached.
		m_root_sys = new meltania.TrainRootSys(gameObject.transform.FindChild("Offset").FindChild("Home").gameObject, rightID);
		m_coin_label = transform.FindChild("Offset").FindChild("MoneyLine").FindChild("Value").GetComponent<UILabel>();
		m_diamond_label = transform.FindChild("Offset").FindChild("DiamondLine").FindChild("Value").GetComponent<UILabel>();
	}

    /// <summary>
    /// Set after the first successful train-info reply; until then PageStart leaves activating the
    /// root and sending ENTER_TRAIN to get_train_info_del.
    /// </summary>
    private bool m_init = false;

    private static TrainPageController instance = null;
    /// <summary>
    /// Lazy singleton: finds a TrainPageController in the scene on first use and caches it, and
    /// logs an error and returns null when none exists.
    /// </summary>
    public static TrainPageController get_single()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(TrainPageController)) as TrainPageController;
            if (instance == null)
            {
                Debug.LogError ("There needs to be one active test script on a TrainPageController in your scene.");
            }
        }

        return instance;
    }

    /// <summary>
    /// On leaving, hides the direct-train panel, closes the info panel, removes IDLE slots' cards
    /// from the shared train list, then empties every slot that holds a card and re-shows the money
    /// labels.
    /// </summary>
    void OnDisable()
    {
		ProTrainView.SetActive(false);
        m_root_sys.page_leave();
        m_root_sys.clear_all_ready_player();
		m_coin_label.enabled = m_diamond_label.enabled = true;
		m_root_sys.clear_all_ready_player();
    }

    /// <summary>
    /// clear_train_player must run before set_ready because it reads the slot's previous card.
    /// clear_ready_player then frees any other IDLE slot holding this same card, so the card ends
    /// up in one slot, and set_ready opens the info panel for it.
    /// </summary>
    public void SetInfo(Card card)
    {
        TrainPageController.get_single().clear_train_player();
        TrainPageController.get_single().clear_ready_player(card);
        TrainPageController.get_single().back_enter_root();
        TrainPageController.get_single().g_current_op_player.set_ready(card);
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CHOOSE_TRAINER);
    }

    /// <summary>
    /// Re-syncs with the server on regaining focus, except during the guide, so countdowns are
    /// recomputed from server timestamps after time spent in the background.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus && !NaGuider.get_single().is_in_guide())
        {
            back_enter_root();
            refresh_data();
        }
    }

    /// <summary>
    /// Caches the singleton early, before TrainPlayer constructors look it up.
    /// </summary>
    void Awake()
    {
        TrainPageController.get_single();
    }

    public override void PageStart()
    {
		res_init();
        // On repeat visits the root already exists from an earlier reply, so it is reactivated
        // here; the first visit does this in get_train_info_del instead.
        if (m_init)
        {
            m_root_sys.close_infoer();
            m_root_sys.switch_active(true);
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_TRAIN);
        }
        refresh_data();
        refresh_money();
    }

	void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("juexing_picture_background", isAnim);
    }
	
    public void refresh_data()
    {
        // Request 150000 with the user id; a reply goes to get_train_info_del and an error to
        // get_train_info_fail_del.
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(150000u, arg, get_train_info_del, get_train_info_fail_del);
    }

    private void get_train_info_del(uint msgId, object msg)
    {
        MsgTrainInfo info = msg as MsgTrainInfo;
        // Rebuilds the shared list from scratch. A place counts as training only when t is neither
        // 0 nor int.MaxValue; for places with t = 0, 500 and int.MaxValue, only the second place's
        // k is added. This runs before update_info, which may overwrite t.
        PlayerTrainDatar.m_train_list.Clear();
        foreach (MsgTrainPlace place in info.place)
        {
            if (place.t > 0 && place.t < int.MaxValue)
            {
                PlayerTrainDatar.m_train_list.Add(place.k);
            }
        }
        if (!m_init)
        {
            // First reply only: removes the NLocalizeAgent components under the head prefab, then
            // activates the root and fires ENTER_TRAIN once.
            foreach (NLocalizeAgent agent in TrainHeadPref.GetComponentsInChildren<NLocalizeAgent>())
            {
                Object.Destroy(agent);
            }
            m_init = true;
            m_root_sys.switch_active(true);
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_TRAIN);
        }
        // The slots refresh before HandlePatchCard, so a pending card is placed into slots that
        // reflect the reply.
        m_root_sys.update_info(info);
        HandlePatchCard();
    }

    public void clear_train_player()
    {
        // Removes the current slot's card id from the train list; nothing happens when the slot
        // holds no card.
        if (g_current_op_player.get_card() != null)
        {
            PlayerTrainDatar.m_train_list.Remove(g_current_op_player.get_card()._id);
        }
    }

    private void get_train_info_fail_del(uint msgId, object err)
    {
        // Shows the server's message but still places any card waiting from SetPatchCard.
        ErrMessage info = err as ErrMessage;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, info.msg);
        HandlePatchCard();
    }

    private void pro_fail_del(uint msgId, object err)
    {
        ErrMessage info = err as ErrMessage;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, info.msg);
    }

    /// <summary>
    /// Each frame ticks every slot's countdown and the info panel, once the resources exist.
    /// </summary>
    void Update()
    {
        if (!m_res_init)
            return;
        m_root_sys.update();
    }

    /// <summary>
    /// Each slot's clicker sends its own index here (UIButtonKeyMessage key and target are set in
    /// the TrainPlayer constructor); the click is forwarded to that slot.
    /// </summary>
    void pclick(int _v)
    {
        m_root_sys.pclick(_v);
    }
	/// <summary>
	/// Writes the same token balance into every TokenNum label; refreshProView later overwrites
	/// TokenNum[2] with the cost.
	/// </summary>
	public void refreashTokenNum ()
	{
		for (int i=0;i<TokenNum.Count;i++)
		{
			TokenNum[i].text = GameCore.GameInfo.Bank.Pro_Train_Token.ToString();
		}
	}
    public void back_enter_root()
    {
        m_root_sys.switch_active(true);
        m_coin_label.enabled = m_diamond_label.enabled = true;
    }
    public void show_train_infoer(float _time, float _mtime, Card _c, int _index)
    {
        m_root_sys.show_infoer(_time, _mtime, _c, _index);
    }
    public void close_infoer()
    {
        m_root_sys.close_infoer();
    }
    private void cancel_train()
    {
        m_root_sys.cancel_train();
    }
    private void quick_train()
    {
        m_root_sys.quick_train();
    }

    private void aboutTraining()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000333), (NLocalizer.get_single().get_info(204)), null, false, true);
    }
    /// <summary>
    /// Opens the panel at zero extra levels, so refreshProView starts with confirm and DOWN
    /// disabled.
    /// </summary>
    private void direct_train()
    {
		ProTrainView.SetActive(true);
		priTrainlv = 0;
		refreshProView ();
    }
	void CloseDirect()
	{
		ProTrainView.SetActive(false);
	}
    private void OnDOWN()
    {
		// No bounds check here; refreshProView disables DOWN at 0 and UP at the level cap.
		priTrainlv--;
        refreshProView();
    }
    private void OnUP()
    {
		priTrainlv++;
		refreshProView();
    }
    private void OnConfirmDire()
    {
		// The confirmation shows TokenNum[2], the cost refreshProView last wrote. On "confirm" it
		// sends request 150005 with the card id, the target level lv + priTrainlv and the infoer's
		// place.
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000604), (string.Format(NLocalizer.get_single().get_info(9000605), TokenNum[2].text)), (string msg) =>
		{
			if (msg == "confirm")
			{
				NetworkArgument arg = new NetworkArgument();
				arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				arg.AddParam("ucid", m_root_sys.get_infoer().get_raw_card()._id.ToString());
				arg.AddParam("tlv", (m_root_sys.get_infoer().get_raw_card().lv+priTrainlv).ToString());
				arg.AddParam("place", m_root_sys.get_infoer().get_place().ToString());

				NetworkHandler.Instance.Request(150005u, arg, pro_train_del, pro_fail_del);
			}
		});

    }

	/// <summary>
	/// Extra levels chosen in the direct-train panel; reset to 0 each time the panel opens.
	/// </summary>
	private int priTrainlv;
	public UILabel ProLvLabel;
	public UILabel ProNameLabel;
	public UITexture ProHeadTex;
    /// <summary>
    /// Applies a successful direct train: updates the bank and the token labels, snapshots
    /// attributes before and after raising the level, shows the change popup, adds the returned ql,
    /// and returns the slot and info panel to a resting state before closing the panel.
    /// </summary>
    private void pro_train_del(uint msgId, object msg)
    {
        MsgProTrainResultData info = msg as MsgProTrainResultData;

		GameCore.GameInfo.SetBankInfo(info.ii);
		GameCore.GameInfo.InvokeBankInfoUpdate();
		refreashTokenNum ();
		Card nowcard = m_root_sys.get_infoer().get_raw_card();
        if (nowcard != null)
        {
            //获取改变前属性
            List<double> listBefore = new List<double>();
            List<double> listAfter = new List<double>();
            var list = nowcard.get_all_att();
            list = nowcard.get_all_att_new();
            for(int i = 0; i < list.Count; ++i)
            {
                listBefore.Add(list[i]);
            }
			// The level is raised between the two snapshots so that the after list reflects it;
			// with lv 10 and priTrainlv 3 the card becomes 13, and the popup is given 13 - 3 = 10
			// as the old level.
			nowcard.lv += priTrainlv;

            //获取改变后属性
            list = nowcard.get_all_att();
			list = nowcard.get_all_att_new();
            for(int i = 0; i < list.Count; ++i)
            {
                listAfter.Add(list[i]);
            }

			UIManager.UIHandler.Instance.ShowControl("CardAttrChangeControl", (go =>{
                cardAttrChangeController = go.transform.GetComponent<CardAttrChangeController>();
                cardAttrChangeController.SetInfo(nowcard.lv - priTrainlv, nowcard.lv, nowcard, listBefore, listAfter);
                cardAttrChangeController.Show();
            }));
            nowcard.ql += info.ql;
            nowcard.refresh();

            // Per-attribute gain for the level-up effect: each growth value b[i] times the levels
            // gained, so b[i] = 4 with 3 levels gives 12.
            List<double> bonus = new List<double>();
            for (int i = 0; i < nowcard.get_show_att().Count; i++)
            {
                bonus.Add(nowcard.card.b[i] * priTrainlv);
            }
            m_root_sys.get_infoer().level_up_fx(bonus);
            m_root_sys.get_infoer().m_shower.SetUnit(nowcard, -1);
            // Puts the card's slot back to IDLE and switches the info panel to CONTINUE.
            get_train_player(m_root_sys.get_infoer().get_place()).finish();
			price_controller.SetInfo(nowcard.GetPrice(), true);
            m_root_sys.get_infoer().m_state = meltania.TrainInfoer.state.CONTINUE;
            m_root_sys.get_infoer().switch_state();
        }
        CloseDirect();

    }

    private CardAttrChangeController cardAttrChangeController;
	/// <summary>
	/// Redraws the direct-train panel for the infoer's card and decides which buttons are usable.
	/// </summary>
	void refreshProView()
	{
		Card nowcard = m_root_sys.get_infoer().get_raw_card();
		ResourceLoad.TextureHandler.Instance.LoadPortrait(nowcard.card._id.ToString(), texture => {
			ProHeadTex.mainTexture = texture;
			ProHeadTex.MakePixelPerfect();
		});
		ProNameLabel.text = nowcard.card.n.ToString();
		ProLvLabel.text = "Lv."+nowcard.lv.ToString()+"->Lv."+(nowcard.lv+priTrainlv).ToString();
		// Cost sums column 20 of the level table for each level crossed; from lv 10 with
		// priTrainlv 2 it adds rows 10 and 11.
		int cost = 0;
		for (int i=0;i<priTrainlv;i++)
		{
			cost += GameCore.NewStaticData.Instance.UpdateLevelList.data[nowcard.lv+i][20];
		}
		// When the cost exceeds the token balance, the cost turns red and confirm is disabled.
		if (cost > GameCore.GameInfo.Bank.Pro_Train_Token)
		{
			TokenNum[2].text = "[ff0000]"+cost;
			ProTrainView.transform.Find("PlayerView/ConfirmButton").GetComponent<BoxCollider>().enabled = false;
			ProTrainView.transform.Find("PlayerView/ConfirmButton/Back").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f);
		}
		else
		{
			TokenNum[2].text = cost.ToString();
			ProTrainView.transform.Find("PlayerView/ConfirmButton").GetComponent<BoxCollider>().enabled = true;
			ProTrainView.transform.Find("PlayerView/ConfirmButton/Back").GetComponent<UISprite>().color = new Color(1f,1f,1f);
		}
		//down
		if (priTrainlv <= 0)
		{
			// This check runs after the cost check, so at zero extra levels confirm stays disabled
			// even when affordable.
			ProTrainView.transform.Find("PlayerView/ConfirmButton").GetComponent<BoxCollider>().enabled = false;
			ProTrainView.transform.Find("PlayerView/ConfirmButton/Back").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f);
			ProTrainView.transform.Find("PlayerView/Panel/DOWNButton").GetComponent<BoxCollider>().enabled = false;
			ProTrainView.transform.Find("PlayerView/Panel/DOWNButton/Back").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f);
		}
		else
		{
			ProTrainView.transform.Find("PlayerView/Panel/DOWNButton").GetComponent<BoxCollider>().enabled = true;
			ProTrainView.transform.Find("PlayerView/Panel/DOWNButton/Back").GetComponent<UISprite>().color = new Color(1f,1f,1f);
		}
		//up
		if (priTrainlv+nowcard.lv >= GameCore.GameInfo.get_card_max_lv(nowcard) || priTrainlv+nowcard.lv >= GameCore.GameInfo.Bank.lv)
		{
			// UP stops at the lower of the card's max level and Bank.lv; at lv 10 with a card cap
			// of 20 and Bank.lv 15, UP turns off once priTrainlv reaches 5.
			ProTrainView.transform.Find("PlayerView/Panel/UPButton").GetComponent<BoxCollider>().enabled = false;
			ProTrainView.transform.Find("PlayerView/Panel/UPButton/Back").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f);
		}
		else
		{
			ProTrainView.transform.Find("PlayerView/Panel/UPButton").GetComponent<BoxCollider>().enabled = true;
			ProTrainView.transform.Find("PlayerView/Panel/UPButton/Back").GetComponent<UISprite>().color = new Color(1f,1f,1f);
		}
	}

    public void finish_train()
    {
        m_root_sys.finish_train();
    }

    public void begin_train()
    {
        m_root_sys.begin_train();
    }

    /// <summary>
    /// Reads the shared list that get_train_info_del filled from the server and that SetInfo and
    /// page_leave trim.
    /// </summary>
    public bool is_in_train(int _id)
    {
        return PlayerTrainDatar.m_train_list.Contains(_id);
    }

    /// <summary>
    /// True when any slot holds the card, whatever that slot's state.
    /// </summary>
    public bool is_in_ready(int _id)
    {
        return m_root_sys.is_in_ready(_id);
    }

    /// <summary>
    /// Base right id; slot i checks right rightID + i to decide whether it is unlocked.
    /// </summary>
    public int rightID;

    public meltania.TrainPlayer get_train_player(int _id)
    {
        return m_root_sys.get_train_player(_id);
    }

    public void clear_ready_player(Card _c)
    {
        m_root_sys.clear_ready_player(_c);
    }

    /// <summary>
    /// 界面跳转
    /// </summary>
    /// <param name="_index"></param>
    public void switch_yangc(int _index)
    {
        // Index 0 and any value outside 1 to 5 open nothing; 1 to 5 each open one named page.
        if (_index == 0)
        {
            return;
        }
        switch (_index)
        {
            case 1:
                UIManager.UIHandler.Instance.ShowPage("StarUpPage", false);
                break;
            case 2:
                UIManager.UIHandler.Instance.ShowPage("WashPage", false);
                break;
            case 3:
                UIManager.UIHandler.Instance.ShowPage("AwakePage", false);
                break;
            case 4:
                UIManager.UIHandler.Instance.ShowPage("InheritPage", false);
                break;
            case 5:
                UIManager.UIHandler.Instance.ShowPage("SynthesisPage", false);
                break;
        }
    }

    /// <summary>
    /// Copies Bank.yb into the coin label and Bank.jb into the diamond label, then raises the bank
    /// update event.
    /// </summary>
    public void refresh_money()
    {
        m_coin_label.text = GameCore.GameInfo.Bank.yb.ToString();
        m_diamond_label.text = GameCore.GameInfo.Bank.jb.ToString();
        GameCore.GameInfo.InvokeBankInfoUpdate();
    }

    /// <summary>
    /// Slot last clicked in any state but FORBIRD; SetInfo and clear_train_player act on it, so it
    /// must be set before a card is chosen.
    /// </summary>
    public meltania.TrainPlayer g_current_op_player;

    public GameObject TrainUnitPref;
    public GameObject TrainHeadPref;
    public PriceUnitController price_controller;
    meltania.TrainRootSys m_root_sys;
	public GameObject Infoer;
	UILabel m_coin_label;
	UILabel m_diamond_label;
	public GameObject Header;
	public List<UILabel> TokenNum;
	
	public GameObject ProTrainView;
	
    /// <summary>
    /// Card waiting to be placed after the next train-info reply or failure; HandlePatchCard clears
    /// it after use.
    /// </summary>
    private Card m_patchCard = null;
    public void SetPatchCard(Card card)
    {
        m_patchCard = card;
    }

    public void HandlePatchCard()
    {
        if(m_patchCard != null)
        {
            SetInfo (m_patchCard);
            m_patchCard = null;
        }
    }

    /// <summary>
    /// Opens the same popup as pro_train_del, but as LEVEL_UP with a parameter supplied by the
    /// caller.
    /// </summary>
    public void ShowCardAttrChanges(Card _card, int _param, List<double> _before, List<double> _after)
    {
        UIManager.UIHandler.Instance.ShowControl("CardAttrChangeControl", (go =>{
            cardAttrChangeController = go.transform.GetComponent<CardAttrChangeController>();
            cardAttrChangeController.SetInfo(CardAttrChangeController.CardAttrChangeType.LEVEL_UP, _param, _card, _before, _after);
            cardAttrChangeController.Show();
        }));
    }
}
