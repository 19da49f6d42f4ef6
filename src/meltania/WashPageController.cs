/*
 * Runs a card "wash" page. WashMemberListSys decides which cards in a list can be picked and sorts
 * them, and picking one sets it as the current card and sends request 152002 with the user id and
 * card id. WashPageController.SetInfo sends the same request for a card passed in directly. A
 * successful reply's data goes to enter_result, which fills the result panel and hides the home
 * panel. Error code 201 returns to the home panel, and any other error shows the server message in
 * a dialog. WashPageController is a scene singleton; OnEnable checks the wash right and gates the
 * train buttons, and the button handlers forward to the WashSys and WashResult helpers built in
 * Awake.
 */
using UnityEngine;
using NetworkFrame;


namespace meltania
{
public class WashMemberListSys : IMemberList
{
	/// <summary>
	/// Parent and prefab come from the page singleton, so an active WashPageController must already
	/// be in the scene when this list is built.
	/// </summary>
	public WashMemberListSys(GameObject _root) :
		base(_root)
	{
		m_parent = WashPageController.get_single().gameObject;
		m_pref = WashPageController.get_single().HeadPref;
	}

	/// <summary>
	/// Three cases, checked in order. The card currently being washed is marked as selected and
	/// locked. A card with lv 1 gets tip 163002 and is locked. Any other card is selectable, with
	/// tip 163001 formatted with its ql.
	/// </summary>
	public override void item_check(NetworkFrame.Card _card, SelectCardUnit _scu)
	{
		if (WashPageController.get_single().get_wash_sys().get_current_card() == _card)
		{
			_scu.set_current_select();
			_scu.set_tip(string.Format(NLocalizer.get_single().get_info(163001), _card.ql), false);
			_scu.set_can_select(false);
			return;
		}
		if (_card.lv == 1)
		{
			_scu.set_tip(NLocalizer.get_single().get_info(163002), false);
			_scu.set_can_select(false);
			return;
		}
		_scu.set_tip(string.Format(NLocalizer.get_single().get_info(163001), _card.ql), false);
		_scu.set_can_select(true);
	}

	/// <summary>
	/// Writes a sort key onto every card in the shared GameCore.GameInfo.Cards list, then sorts
	/// that list in place with _compass. This reorders the global list, not a copy. With ql values
	/// 5 and 12 and a current card, the keys are 5, 12 and 999999, so the current card sorts apart
	/// from all real ql values.
	/// </summary>
	public override void sort()
	{
		foreach (NetworkFrame.Card _card in GameCore.GameInfo.Cards)
		{
			if (WashPageController.get_single().get_wash_sys().get_current_card() == _card)
			{
				_card.sort_value = 999999;
			}
			else
			{
				_card.sort_value = _card.ql;
			}
		}
		
		GameCore.GameInfo.Cards.Sort(new System.Comparison<Card>(GameCore.GameInfo._compass));
	}

	/// <summary>
	/// The row is stored before the selectability test because check and ok_del read m_current_card
	/// later. Clicks on locked rows only update the field.
	/// </summary>
	public override void mclick(int _index)
	{
		m_current_card = m_member_list[_index];
		if (m_current_card.get_can_select())
		{
			WashPageController.get_single().set_upgrade_player(m_current_card.get_raw_card());
			check();
		}
	}

	/// <summary>
	/// Opens the card info control in scan style for that row without changing the selection or
	/// sending any request.
	/// </summary>
	public override void info_click(int _index)
	{
		UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate (GameObject control) {
			control.GetComponent<CardInfoController>().SetInfo(m_member_list[_index].get_raw_card(), 
				UIManager.ControlStyle.CS_SCAN);
		});
	}

	/// <summary>
	/// Sends the same 152002 request that WashPageController.SetInfo sends, for the card in
	/// m_current_card.
	/// </summary>
	public void check()
	{
		NetworkArgument _na = new NetworkArgument();
		_na.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		_na.AddParam("ucid", m_current_card.get_raw_card()._id.ToString());
		NetworkHandler.Instance.Request(152002, _na, ok_del, fail_del);
	}

	/// <summary>
	/// Passes the card held in m_current_card at reply time, together with the reply data, to
	/// enter_result, which switches the page to the result panel.
	/// </summary>
	void ok_del(uint msgId, object msg)
	{
		NetworkFrame.WashResult _wr = (NetworkFrame.WashResult)msg;
		WashPageController.get_single().enter_result(m_current_card.get_raw_card(), _wr.data);
	}

	/// <summary>
	/// Code 201 returns to the home panel with no dialog; every other code shows the server's
	/// message.
	/// </summary>
	void fail_del(uint msgId, object err)
	{
		int _id = (err as NetworkFrame.ErrMessage).code;
		switch (_id)
		{
			case 201:
			{
				WashPageController.get_single().enter_root();
				break;
			}

			default:
			{
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
				break;
			}
		}
	}
}
}

/// <summary>
/// Scene page for washing a card. Other classes reach it only through get_single.
/// </summary>
public class WashPageController : Page
{
    private static WashPageController instance = null;
    /// <summary>
    /// Caches the first controller found in the scene. If none exists it logs an error and returns
    /// null, and callers that chain on the result will then fail.
    /// </summary>
    public static WashPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(WashPageController)) as WashPageController;
            if (!instance)
                Debug.LogError("There needs to be one active test script on a WashPageController in your scene.");
        }
        return instance;
    }

    /// <summary>
    /// Makes the card current (which also shows its price) and immediately requests 152002 for it,
    /// without going through the member list.
    /// </summary>
    public void SetInfo(NetworkFrame.Card card)
    {
        get_single().set_upgrade_player(card);

        NetworkArgument _na = new NetworkArgument();
        _na.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        _na.AddParam("ucid", card._id.ToString());
        NetworkHandler.Instance.Request(152002, _na, ok_del, fail_del);
    }

    /// <summary>
    /// Uses the card WashSys holds as current, which set_upgrade_player set in SetInfo.
    /// </summary>
    void ok_del(uint msgId, object msg)
    {
        NetworkFrame.WashResult _wr = (NetworkFrame.WashResult)msg;
        get_single().enter_result(m_wash_sys.get_current_card(), _wr.data);
    }

    void fail_del(uint msgId, object err)
    {
        int _id = (err as NetworkFrame.ErrMessage).code;
        switch (_id)
        {
            case 201:
            {
                get_single().enter_root();
                break;
            }

            default:
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
                break;
            }
        }
    }

    /// <summary>
    /// Passed to WashSys.train by the four train button handlers.
    /// </summary>
    public enum TrainType
    {
        TRAIN,
        TRAIN_10,
        AD_TRAIN,
        AD_TRAIN_10,
    }

	/// <summary>
	/// Multipliers for the bulk price labels. With xd 3, the single label reads "x 3", the 10 row
	/// "x 30" and the 20 row "x 60".
	/// </summary>
	private const int mc_mul_num = 10;
	private const int mc_mul_num2 = 20;

    public GameObject HeadPref;
    public PriceUnitController price_controller;

    /// <summary>
    /// Guards the one-time work in Start.
    /// </summary>
    private bool m_init = false;

    public UILabel wash_label;
    public UILabel wash_mlabel;
	public UISprite daimond_spirite;
	public UISprite card_sprite;

    public UILabel wash_10_label;
    public UILabel wash_10_mlabel;
	public UISprite daimond_10_spirite;
	public UISprite card_10_sprite;

	public UILabel wash_20_label;
	public UILabel wash_20_mlabel;
	public UISprite daimond_20_spirite;
	public UISprite card_20_sprite;

    public UILabel ad_wash_10_label;
    public UILabel ad_wash_10_mlabel;

    /// <summary>
    /// Created in Awake; every other method assumes Awake has run.
    /// </summary>
    meltania.WashSys m_wash_sys;
    meltania.WashResult m_wash_result;

    UILabel m_diamond_label;    // 橙钻标签

	public GameObject Header;
	public GameObject Masker;

    /// <summary>
    /// Builds the home and result helpers, then fills the price labels from TexunList.data[0]
    /// (single, ×10, ×20) and data[1] (×20), so at least two entries are required.
    /// </summary>
    void Awake()
    {
        get_single();
        
        m_wash_sys = new meltania.WashSys(transform.FindChild("Offset").FindChild("Home").gameObject);
        m_wash_result = new meltania.WashResult(transform.FindChild("Offset").FindChild("Result").gameObject);

        wash_label.text = "x " + GameCore.NewStaticData.Instance.TexunList.data[0].xd;
        wash_mlabel.text = "x " + GameCore.NewStaticData.Instance.TexunList.data[0].jb;
		wash_10_label.text = "x " + (GameCore.NewStaticData.Instance.TexunList.data[0].xd * mc_mul_num);
		wash_10_mlabel.text = "x " + (GameCore.NewStaticData.Instance.TexunList.data[0].jb * mc_mul_num);
		wash_20_label.text = "x " + (GameCore.NewStaticData.Instance.TexunList.data[0].xd * mc_mul_num2);
		wash_20_mlabel.text = "x " + (GameCore.NewStaticData.Instance.TexunList.data[0].jb * mc_mul_num2);

		// When jb is above zero, the jb labels and diamond sprites are shown and the xd labels and
		// card sprites move left (-46 / -68) to leave room. Otherwise these are hidden and the
		// others sit at -9 / -30.
		if (GameCore.NewStaticData.Instance.TexunList.data[0].jb > 0)
		{
			wash_mlabel.enabled = wash_10_mlabel.enabled = wash_20_mlabel.enabled = true;
			daimond_spirite.enabled = daimond_10_spirite.enabled = daimond_20_spirite.enabled = true;

			wash_label.transform.localPosition = new Vector3(-46, wash_label.transform.localPosition.y, wash_label.transform.localPosition.z);
			wash_10_label.transform.localPosition = new Vector3(-46, wash_10_label.transform.localPosition.y, wash_10_label.transform.localPosition.z);
			wash_20_label.transform.localPosition = new Vector3(-46, wash_20_label.transform.localPosition.y, wash_20_label.transform.localPosition.z);

			card_sprite.transform.localPosition = new Vector3(-68, card_sprite.transform.localPosition.y, card_sprite.transform.localPosition.z);
			card_10_sprite.transform.localPosition = new Vector3(-68, card_10_sprite.transform.localPosition.y, card_10_sprite.transform.localPosition.z);
			card_20_sprite.transform.localPosition = new Vector3(-68, card_20_sprite.transform.localPosition.y, card_20_sprite.transform.localPosition.z);
		}
		else
		{
			wash_mlabel.enabled = wash_10_mlabel.enabled = wash_20_mlabel.enabled = false;
			daimond_spirite.enabled = daimond_10_spirite.enabled = daimond_20_spirite.enabled = false;

			wash_label.transform.localPosition = new Vector3(-9, wash_label.transform.localPosition.y, wash_label.transform.localPosition.z);
			wash_10_label.transform.localPosition = new Vector3(-9, wash_10_label.transform.localPosition.y, wash_10_label.transform.localPosition.z);
			wash_20_label.transform.localPosition = new Vector3(-9, wash_20_label.transform.localPosition.y, wash_20_label.transform.localPosition.z);

			card_sprite.transform.localPosition = new Vector3(-30, card_sprite.transform.localPosition.y, card_sprite.transform.localPosition.z);
			card_10_sprite.transform.localPosition = new Vector3(-30, card_10_sprite.transform.localPosition.y, card_10_sprite.transform.localPosition.z);
			card_20_sprite.transform.localPosition = new Vector3(-30, card_20_sprite.transform.localPosition.y, card_20_sprite.transform.localPosition.z);
		}

		ad_wash_10_label.text = "x " + (GameCore.NewStaticData.Instance.TexunList.data[1].xd * mc_mul_num2);
		ad_wash_10_mlabel.text = "x " + (GameCore.NewStaticData.Instance.TexunList.data[1].jb * mc_mul_num2);

		m_diamond_label = transform.FindChild("Offset").FindChild("DiamondLine").FindChild("Value").GetComponent<UILabel>();

		// The masker text is formatted with the level of the wash right, taken from RightsMgr.
		Masker.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(30006), RightsMgr.GetRight((int)RightsMgr.RightsType.RIGHTS_WASH).lv);
    }

    void OnActivate(bool _flag)
    {
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Undoes OnEnable: restores the top-right widgets, tells WashSys the page is leaving, and
    /// hides the price panel that set_upgrade_player shows.
    /// </summary>
    void OnDisable()
    {
		TopTitleController.Instance.ShowRightWidgets(true);

        m_wash_sys.page_leave();
        price_controller.gameObject.SetActive(false);
    }

	/// <summary>
	/// Set on each OnEnable. The choose and train handlers return early while it is false.
	/// </summary>
	bool m_open = false;
    /// <summary>
    /// Resets to the home panel each time the page opens. Without the wash right, it hides the
    /// top-right widgets, shows Masker and disables the four train button colliders so taps never
    /// reach the handlers.
    /// </summary>
    void OnEnable()
    {
        refresh_money();

        UIManager.UIHandler.Instance.SwitchBG("juexing_picture_background", isAnim);

        m_wash_sys.switch_active(true);

        m_diamond_label.enabled = true;
        m_wash_result.switch_active(false);

		m_open = RightsMgr.HasRight((int)RightsMgr.RightsType.RIGHTS_WASH);
		if (!m_open)
		{
			TopTitleController.Instance.ShowRightWidgets(false);
		}

		Masker.SetActive(!m_open);

        transform.Find("Offset/Home/AdTrain10B").GetComponent<BoxCollider>().enabled = m_open;
        transform.Find("Offset/Home/AdTrainB").GetComponent<BoxCollider>().enabled = m_open;
        transform.Find("Offset/Home/Train10B").GetComponent<BoxCollider>().enabled = m_open;
        transform.Find("Offset/Home/TrainB").GetComponent<BoxCollider>().enabled = m_open;

		m_wash_sys.set_info(m_open);
    }

    /// <summary>
    /// Strips NLocalizeAgent components from HeadPref, the prefab WashMemberListSys uses for its
    /// rows, only on the first Start.
    /// </summary>
    void Start()
    {
        // init once
        if (!m_init)
        {
            m_init = true;

            NLocalizeAgent[] _agent_list = HeadPref.GetComponentsInChildren<NLocalizeAgent>();
            for (int i = 0; i < _agent_list.Length; ++i)
            {
                Destroy(_agent_list[i]);
            }
        }
    }

    /// <summary>
    /// Opens the player list in select mode for washing and passes the current card's _id, or 0
    /// when no card is set.
    /// </summary>
    void choose_b()
    {
		if (!m_open)
		{
			return;
		}

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_WASH_CHOOSE);

        int _index = 0;
        if (m_wash_sys.get_current_card() != null)
            _index = m_wash_sys.get_current_card()._id;

		UIManager.UIHandler.Instance.ShowPage("PlayerListPage",
			delegate (GameObject page) {
				page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, PlayerListPageController.FuncType.FUNCTYPE_WASH, _index);
			});
    }

    public void enter_root()
    {
        m_wash_result.switch_active(false);
        m_wash_sys.switch_active(true);

        m_diamond_label.enabled = true;
    }

    /// <summary>
    /// Fills the result panel before showing it, then hides the home panel.
    /// </summary>
    public void enter_result(Card _card, WashInfo _wi)
    {
        m_wash_result.set_wash_info(_card, _wi);
        m_wash_result.switch_active(true);

        m_wash_sys.switch_active(false);
    }

    /// <summary>
    /// Besides setting the WashSys card, shows the price panel with the card's price; OnDisable
    /// hides it again.
    /// </summary>
    public void set_upgrade_player(Card _card)
    {
        m_wash_sys.set_player(_card);

        price_controller.gameObject.SetActive(true);
        price_controller.SetInfo(_card.GetPrice());
    }

    /// <summary>
    /// Each train handler sends its TrainType to WashSys only when the wash right is open.
    /// </summary>
    void train_b()
    {
		if (!m_open)
		{
			return;
		}

        m_wash_sys.train(TrainType.TRAIN);
    }

    void train_10_b()
    {
		if (!m_open)
		{
			return;
		}

        m_wash_sys.train(TrainType.TRAIN_10);
    }

    void ad_train_b()
    {
		if (!m_open)
		{
			return;
		}

        m_wash_sys.train(TrainType.AD_TRAIN);
    }

    void ad_train_10_b()
    {
		if (!m_open)
		{
			return;
		}

        m_wash_sys.train(TrainType.AD_TRAIN_10);
    }

    /// <summary>
    /// Keeps the result. WashResult.ok_del returns to the home panel once the server replies.
    /// </summary>
    void wash_ok_b()
    {
        m_wash_result.wash_ok(true);
    }

    /// <summary>
    /// Only the "confirm" button sends the discard request, and this path returns to the home panel
    /// at once instead of waiting for the reply.
    /// </summary>
    void wash_cancel_b()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 205, 9000432, (string _btn)=>{
            if (_btn == "confirm")
            {
                m_wash_result.wash_ok(false);
				enter_root();
            }
        });
    }

	void aboutTraining()
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000335), NLocalizer.get_single().get_info(219),
			null, false, true, null, true);
	}

    public meltania.WashSys get_wash_sys()
    {
        return m_wash_sys;
    }

	/// <summary>
	/// Returns for XiLian, the page already shown; every other known index opens its sibling page,
	/// and unknown indices do nothing.
	/// </summary>
	public void switch_yangc(int _index)
	{
		if (_index == (int)Page.PageIndex.XiLian)
		{
			return;
		}

		switch (_index)
		{
			case (int)Page.PageIndex.YangCheng:
			{
				UIManager.UIHandler.Instance.ShowPage("PlayerTrainPage");
				break;
			}

			case (int)Page.PageIndex.ShengXing:
			{
				UIManager.UIHandler.Instance.ShowPage("StarUpPage");
				break;
			}

			case (int)Page.PageIndex.XiLian:
			{
				UIManager.UIHandler.Instance.ShowPage("WashPage");
				break;
			}

			case (int)Page.PageIndex.JueXing:
			{
				UIManager.UIHandler.Instance.ShowPage("AwakePage");
				break;
			}

			case (int)Page.PageIndex.ChuanCheng:
			{
				UIManager.UIHandler.Instance.ShowPage("InheritPage");
				break;
			}

			case (int)Page.PageIndex.HeCheng:
			{
				UIManager.UIHandler.Instance.ShowPage("SynthesisPage");
				break;
			}
		}
	}

    /// <summary>
    /// Shows Bank.jb in the diamond label and raises the bank-update event.
    /// </summary>
    public void refresh_money()
    {
        m_diamond_label.text = GameCore.GameInfo.Bank.jb.ToString();
        GameCore.GameInfo.InvokeBankInfoUpdate();
    }
}
