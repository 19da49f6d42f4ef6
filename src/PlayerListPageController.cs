/*
 * Lists the user's player cards in a scroll view in one of several modes that SetInfo selects:
 * scan (browse), sell, switch (fill a lineup slot), select (pick cards for another page's
 * operation, told apart by mSelectType 0 to 12) and a default fragment view. SetInfo stores the
 * mode and its arguments, then rebuilds the list at once via UpdateView or sets init so that
 * Update rebuilds it on the next frame. UpdateView clears the selection, writes sort_value on
 * GameInfo.Cards, sorts them, builds PlayerCardModel rows from one of four list properties and
 * hands them to a pooled view. Row clicks arrive in mclick (marking), infoClick (the row's action
 * button) and detailClick; multi-selections are kept in mSelectedTable keyed by row index, single
 * selections in mSelectedIndex. Confirm handlers open another page with a setup callback or send a
 * network request whose callbacks update GameInfo and navigate, and OnBack maps the mode and
 * select type back to the page that opened this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using GameCore;

/// <summary>
/// Page controller whose serialized fields are the widgets of the player list prefab; most
/// behaviour is driven by mPageStyle and, in select mode, mSelectType.
/// </summary>
public class PlayerListPageController : Page
{
    /// <summary>
    /// Select types passed to SetInfo by the pages that come back here (3 returns to WashPage).
    /// </summary>
    public static class FuncType
    {
        public const int FUNCTYPE_WASH = 3;
    }

    public GameObject FragmentView;
    public GameObject PlayerView;

    public int count;
    /// <summary>
    /// Index into QualityLabel and the filter used by every list builder: 0 keeps card.q 5, 1 keeps
    /// 4, 2 keeps 3, 3 keeps q 2 or less, 5 keeps 6, and any other value, including the default 4,
    /// keeps every card. OnDisable resets it to 4, and so does SetInfo unless called with
    /// isQualitySelect.
    /// </summary>
    private int QualitySelect = 4;
    /// <summary>
    /// Number of star sprites, named Star1 to Star10 under StarRoot, that UpdateCurrentCard looks
    /// up and toggles.
    /// </summary>
    private const int maxCount = 10;
    /// <summary>
    /// Summary labels shared by all modes; SetInfo rewrites their names per mode, Label1_Value
    /// usually shows a selection count and Label4_Value a running total or progress such as "2 /
    /// 5".
    /// </summary>
    public UILabel Label1_Name;
    public UILabel Label1_Value;
    public UILabel Label2_Name;
    public UILabel Label2_Value;
    public UILabel Label4_Name;
    public UISprite Label4_Sprite;
    public UILabel Label4_Value;
    public UILabel Label_Tip;
    public UILabel Label_Tip5;
    /// <summary>
    /// Tip containers that SetInfo shows or hides per mode; Tip4 holds the Label4 total row.
    /// </summary>
    public GameObject Tip1;
    public GameObject Tip2;
    public GameObject Tip4;

    /// <summary>
    /// Row of shortcut buttons (OnTrain, OnDev, OnRank, OnEvo, OnTra, OnAdvance) shown in scan mode
    /// and hidden in the other modes.
    /// </summary>
    public GameObject Btns;
    public GameObject Btn2;
    /// <summary>
    /// Select-all button of sell mode; UpdateView enables it only when the sell list has rows.
    /// </summary>
    public GameObject Btn3;

    /// <summary>
    /// Pop-ups hidden on every OnEnable; SellInfo is the sale summary filled by OnConfirm and
    /// InitSellInfo, QualityInfo the quality filter dropdown.
    /// </summary>
    public GameObject DetailInfo;
    public GameObject SellInfo;
    public GameObject QualityInfo;

    /// <summary>
    /// Open/close tween of the quality dropdown; openState tracks which way it last played and
    /// Clear collapses it directly through localScale.
    /// </summary>
    public TweenScale QualityScale;
    public List<UILabel> QualityLabel;

    public UILabel NowQuality;
    public UILabel SellCountValue;
    public UILabel SellPriceValue;

    /// <summary>
    /// Parent grid for the sale summary items that InitSellInfo creates or reuses.
    /// </summary>
    public Transform SellTable;
    public UIScrollBar SellScrollBar;
    /// <summary>
    /// Parent of the pooled list views; the template view is attached here and its parent must
    /// carry the UIDraggablePanel the pool uses.
    /// </summary>
    public Transform Grid;

    public UIScrollBar ScrollBar;

    public GameObject Title2;
    public GameObject Title3;

    /// <summary>
    /// Tab highlight sprites; every SetInfo branch disables all three.
    /// </summary>
    public UISprite ActiveGround1;
    public UISprite ActiveGround2;
    public UISprite ActiveGround3;
    /// <summary>
    /// Main confirm button wired to OnConfirm; sell mode enables or disables it, select mode shows
    /// or hides it depending on how many cards are picked.
    /// </summary>
    public GameObject Btn;
    public UILabel Label_Btn;
    public UILabel Label_Btn3;

    /// <summary>
    /// Tab captions in plain and bold pairs; SetInfo enables exactly one label of each pair so the
    /// current tab shows bold.
    /// </summary>
    public UILabel Label_Title1;
    public UILabel Label_Title2;
    public UILabel Label_Title3;
    public UILabel Label_Title1_Bold;
    public UILabel Label_Title2_Bold;
    public UILabel Label_Title3_Bold;

    /// <summary>
    /// In switch mode, the lineup slot being filled; SetInfo takes it from its selectType argument,
    /// and list building and Replace compare it with card.card.c and index layout data with it.
    /// </summary>
    private int mPosition;

    /// <summary>
    /// Current mode; SetInfo is the only method that writes it.
    /// </summary>
    private UIManager.PageStyle mPageStyle;
    /// <summary>
    /// Select-mode operation, 0 to 12; each value has its own list rules in SelectPlayerCardList,
    /// its own click rules in mclick and its own target in OnBack and infoClick.
    /// </summary>
    private int mSelectType;
    /// <summary>
    /// In select mode a card _id (compared with card._id and passed to GameInfo.GetCard), with 0
    /// meaning no target card; in switch mode a value whose sign and size choose the league path
    /// (above 0) and the request Replace sends (3 or more).
    /// </summary>
    private int mSelectIndex;
    /// <summary>
    /// Third SetInfo argument in select mode; type 5 counts it toward the cap of 2, types 7 and 8
    /// compare it with card _id, and type 12 compares it with card.card._id.
    /// </summary>
    private int mSelectPlace;

    /// <summary>
    /// Model of the row last marked by a single-select click; used to clear BeSelected when that
    /// row's view is no longer held by the pool.
    /// </summary>
    private PlayerCardModel preModel;

    /// <summary>
    /// Gates the deferred rebuild in Update: while it is above 0 the rebuild waits.
    /// </summary>
    private int mScrollIndex;
    private int mCount;
    /// <summary>
    /// Running total of the picked cards: card.p in sell mode, card.sc in select type 0; Clear sets
    /// it back to 0.
    /// </summary>
    private int mTotalValue;
    /// <summary>
    /// Capacity used by select type 6, computed in SetInfo from the target card together with
    /// mMinQua, the minimum card.q listed for that type.
    /// </summary>
    private int mAllCa;
    private int mMinQua;
    /// <summary>
    /// Number of cards select type 12 requires, read in SetInfo from the AnjinEvolution entry of
    /// the target card.
    /// </summary>
    private int mAnJinKaMaterialNeed;

    /// <summary>
    /// Sale summary items kept between uses so InitSellInfo can reuse them instead of instantiating
    /// again.
    /// </summary>
    private List<GameObject> SellItems = new List<GameObject>();
    /// <summary>
    /// Set by SetInfo to request a rebuild; Update clears it and calls UpdateView on a later frame.
    /// </summary>
    private bool init;

    private bool openState;

    /// <summary>
    /// Card shown in the cardInfo panel above the list; the list builders set it when they meet the
    /// target or occupant card, and UpdateCurrentCard renders it.
    /// </summary>
    NetworkFrame.Card current_card;

    public Transform panel;

    /// <summary>
    /// Panel showing current_card; UpdateCurrentCard finds its children by name, so the prefab must
    /// keep names such as Name, Level, Pos, Score, Quality, Head, HeadBack, HeadNone, Logo, Look,
    /// BestPlayer, StarRoot and SuperStarLv.
    /// </summary>
    public GameObject cardInfo;
    
    public GameObject progressBar;
    public UILabel m_xp_card_bar_label;
    public UISprite m_xp_card_bar_sprite_blue;
    public UISprite m_xp_card_bar_sprite_yellow;

    /// <summary>
    /// Template view and pool are both created inside the first prefab load callback; handlers that
    /// return while _guiViewPool is null ignore clicks until then.
    /// </summary>
    private SelectCardView _templateView;
    private SelectCardViewPool _guiViewPool;
    
    private const float mc_bar_anim_speed = 1f;

    private void Start()
    {
        ScrollBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Performs the rebuild that SetInfo deferred through init; the scroll position is reset to the
    /// top each frame while waiting and once more right before UpdateView.
    /// </summary>
    private void Update()
    {
        if (init)
        {
            if (mScrollIndex > 0)
            {
                ScrollBar.scrollValue = 0.0f;
            }
            else
            {
                init = false;
                ScrollBar.scrollValue = 0.0f;
                UpdateView();
            }
        }
    }

    /// <summary>
    /// Multi-select state for sell mode and select types 0, 5, 6 and 12, keyed by the row index
    /// given to PlayerCardModel.update_info; keys only make sense for the list they were taken
    /// from, so Clear empties it before each rebuild.
    /// </summary>
    private Dictionary<int, NetworkFrame.Card> mSelectedTable = new Dictionary<int, NetworkFrame.Card>();
    /// <summary>
    /// Row index of the single marked row, or -1 when nothing is marked.
    /// </summary>
    private int mSelectedIndex = -1;

    /// <summary>
    /// Removes the pool from ProcessManager, where InitSelectCardViewList registered it.
    /// </summary>
    void OnDestroy()
    {
        Single<ProcessManager>.Instance.Remove(_guiViewPool);
    }

    /// <summary>
    /// Scan tab handler; does nothing in scan, select or switch mode, so the tab cannot leave a
    /// selection or switch flow, and plays the click sound only when a SoundMgr exists.
    /// </summary>
    void OnScanView()
    {
        if (mPageStyle != PageStyle.PS_SCAN && mPageStyle != PageStyle.PS_SELECT && mPageStyle != PageStyle.PS_SWITCH)
        {
            if (SoundMgr.get_single() != null)
            {
                SoundMgr.get_single().play_se(SeType.UI_CLICK);
            }
            SetInfo(PageStyle.PS_SCAN);
        }        
    }

    /// <summary>
    /// Sell tab handler; ignored when already in sell mode.
    /// </summary>
    void OnSellView()
    {
        if (mPageStyle != PageStyle.PS_SELL)
        {
            if (SoundMgr.get_single() != null)
            {
                SoundMgr.get_single().play_se(SeType.UI_CLICK);
            }
            SetInfo(PageStyle.PS_SELL);
        }
    }
    /// <summary>
    /// Fragment tab handler; ignored when already in the default mode.
    /// </summary>
    void OnFragmentView()
    {
        if (mPageStyle != PageStyle.PS_DEFAULT)
        {
            if (SoundMgr.get_single() != null)
            {
                SoundMgr.get_single().play_se(SeType.UI_CLICK);
            }
            SetInfo(PageStyle.PS_DEFAULT);
        }
    }
    /// <summary>
    /// Sets the page background, routes the back action to OnBack and hides the three pop-ups, so a
    /// page shown again opens with none of them visible.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("PLBG",isAnim);
        Single<UIHelper>.Instance.BackCallback = OnBack;
        DetailInfo.SetActive(false);
        SellInfo.SetActive(false);
        QualityInfo.SetActive(false);


		meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_PLAYER_LIST);
    }

    /// <summary>
    /// Drops selection state, returns the quality filter to its unfiltered value 4 and unhooks
    /// OnBack so the back action no longer reaches this page.
    /// </summary>
    void OnDisable()
    {
        Clear();
        QualitySelect = 4;
        Single<UIHelper>.Instance.BackCallback = null;
    }

    /// <summary>
    /// Back navigation: select mode returns to the page that matches mSelectType and passes the
    /// target card back where that page needs it, switch mode returns to the lineup, and every
    /// other mode goes to MainPage.
    /// </summary>
    private void OnBack()
    {
		switch (mPageStyle) 
		{
		case UIManager.PageStyle.PS_SELECT:
		{
			switch (mSelectType) 
			{
			// Type 0 returns to fusion without passing any cards.
			case 0:
			{
				UIHandler.Instance.ShowPage("FusionPage");
			}
			break;
			case 1:
			{
				UIHandler.Instance.ShowPage("PlayerTrainPage", delegate(GameObject control) 
				{
					return;
				}, true);
			}
			break;
			// Star-up page gets the target card only when mSelectIndex names one; with 0 the
			// callback returns before calling SetInfo.
			case 2:
			{
				UIHandler.Instance.ShowPage("StarUpPage", delegate(GameObject control) 
				{
					if (mSelectIndex == 0)
					{
						return;
					}
					control.GetComponent<StarUpgradePageController>().SetInfo(GameInfo.GetCard(mSelectIndex));

				}, false);
			}
			break;
			case 3:
			{
				UIHandler.Instance.ShowPage("WashPage", delegate(GameObject control) 
				{
					if (mSelectIndex == 0)
					{
						return;
					}
					control.GetComponent<WashPageController>().SetInfo(GameInfo.GetCard(mSelectIndex));
				}, false);
			}
			break;
			// Both branches open AwakePage; the only difference is that a nonzero target id is
			// written to PlayerTrainDatar.m_awake first.
			case 4:
			{
				if (mSelectIndex != 0)
				{
					PlayerTrainDatar.m_awake = mSelectIndex;
					UIHandler.Instance.ShowPage("AwakePage", false);
				}
				else
				{
					UIHandler.Instance.ShowPage("AwakePage", false);
				}
			}
			break;
			case 5:
			case 6:
			{

                if (mSelectIndex != 0)
                {
                    PlayerTrainDatar.m_awake = mSelectIndex;
                    UIHandler.Instance.ShowPage("AwakePage", false);
                }
                else
                {
                    UIHandler.Instance.ShowPage("AwakePage", false);
                }
			}
			break;
			// Inherit types pass both cards only when both exist and the mSelectIndex card has the
			// lower lv; e.g. lv 20 against lv 30 passes both, while a missing place card or a
			// place card at lv 20 or less passes null as the second card.
			case 7:
			case 8:
			{
				if (GameInfo.GetCard(mSelectIndex) != null && GameInfo.GetCard(mSelectPlace) != null
					&& GameInfo.GetCard(mSelectIndex).lv < GameInfo.GetCard(mSelectPlace).lv)
				{
					UIHandler.Instance.ShowPage("InheritPage",delegate(GameObject control) 
					{
						control.GetComponent<InheritPageController>().SetInfo(GameInfo.GetCard(mSelectIndex),GameInfo.GetCard(mSelectPlace));
					}, false);
				}
				else
				{
					UIHandler.Instance.ShowPage("InheritPage",delegate(GameObject control) 
					{
						control.GetComponent<InheritPageController>().SetInfo(GameInfo.GetCard(mSelectIndex),null);
					}, false);
				}
			}
			break;
			case 9:
			{
                UIHandler.Instance.ShowPage("SuperStarPage");
			}
			break;
			case 10:
			{
                UIHandler.Instance.ShowPage("SuperStarLineupPage");
				
			}
			break;
            // Type 11 clears AnJinPageController.selectedTable inside the page callback, type 12
            // clears it before the page is shown; both then hand the target card to the page.
            case 11:
            {
                UIHandler.Instance.ShowPage("AnJinPage", (GameObject page) =>
                {
                    AnJinPageController.selectedTable.Clear();
                    page.GetComponent<AnJinPageController>().SetInfo(GameInfo.GetCard(mSelectIndex));
                });
            }
            break;
            case 12:
            {
                AnJinPageController.selectedTable.Clear();
                UIHandler.Instance.ShowPage("AnJinPage", (GameObject page) =>
                {
                    page.GetComponent<AnJinPageController>().SetInfo(GameInfo.GetCard(mSelectIndex));
                });
            }
            break;
			default:
				break;
			}
		}
		break;
		// Returns to the lineup page at the slot being filled, passing mSelectIndex so LineUpPage
		// gets the same value it sent.
		case PageStyle.PS_SWITCH:
		{
			UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page) 
			{
				page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition),mSelectIndex);
			});
		}
		break;
		default:
		{
			UIHandler.Instance.ShowPage("MainPage");
		}
		break;
		}

    }

    /// <summary>
    /// Action-button handler of a row; index is the tapped row, while most branches read the card
    /// at mSelectedIndex, the row mclick last marked and whose button it activated.
    /// </summary>
    void infoClick(int index)
    {
		if (this._guiViewPool == null)
		{
			return ;
		}

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.SELECT_PLAYER_CONFIRM);
        // Switch mode replaces the slot occupant with the marked card.
        if (mPageStyle == PageStyle.PS_SWITCH)
        {
            Replace();
        }
        else if (mPageStyle == PageStyle.PS_SELECT)
        {
            switch (mSelectType)
            {
                // Training: with no target card (mSelectIndex 0) the picked card opens the train
                // page as both info and patch card; otherwise a confirmation is built naming both
                // cards.
                case 1:
                    {
                        if (mSelectIndex == 0)
                        {
                            UIHandler.Instance.ShowPage("PlayerTrainPage", delegate(GameObject control)
                            {
                                control.GetComponent<TrainPageController>().SetInfo(this._guiViewPool.GetCardUnitByIndex(this.mSelectedIndex).get_raw_card());

                                control.GetComponent<TrainPageController>().SetPatchCard(this._guiViewPool.GetCardUnitByIndex(this.mSelectedIndex).get_raw_card());
                            }, false);
                            return;
                        }
                        string selectCardUnit_name_str = GameInfo.GetCard(mSelectIndex).card.n;///mSelectIndex才是那个被培训艺人的ID
                        // Each name is wrapped between GetQualityColorStr's prefix for its card.q
                        // and "[-]", which ends a color run in NGUI label markup.
                        string selectCardUnit_name_temp1 = Utility.GetQualityColorStr((Utility.QualityColor)GameInfo.GetCard(mSelectIndex).card.q);
                        selectCardUnit_name_str = selectCardUnit_name_temp1 + selectCardUnit_name_str + "[-]";
                        string raw_cardunit_name_str = this._guiViewPool.GetCardUnitByIndex(index).get_raw_card().card.n;
                        string raw_cardiunit_name_temp2 = Utility.GetQualityColorStr((Utility.QualityColor)this._guiViewPool.GetCardUnitByIndex(index).get_raw_card().card.q);
                        raw_cardunit_name_str = raw_cardiunit_name_temp2 + raw_cardunit_name_str + "[-]";

                        // The format receives the tapped row's name as {0} and the target card's
                        // name as {1}; confirming runs cancel_check_del.
                        string desc = string.Format(NLocalizer.get_single().get_info(204001), raw_cardunit_name_str, selectCardUnit_name_str);
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, null, desc, cancel_check_del);
                    }
                    break;
                case 2:
                    {
						UIHandler.Instance.ShowPage("StarUpPage", delegate(GameObject control) 
						{
							control.GetComponent<StarUpgradePageController>().SetInfo(this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card());
						}, false);
                    }
                    break;
                case 3:
                    {
						UIHandler.Instance.ShowPage("WashPage", delegate(GameObject control) 
						{
							control.GetComponent<WashPageController>().SetInfo(this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card());
						}, false);
                        
                    }
                    break;
                // With a target card already given, a confirmation appears and dialog_del makes
                // the switch; with none, the picked card becomes PlayerTrainDatar.m_awake
                // directly.
                case 4:
                    {
                        if (mSelectIndex != 0)
                        {
                            string title = NLocalizer.get_single().get_info(9000065);
                            string desc = NLocalizer.get_single().get_info(9000068);
                            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, title, desc, dialog_del);
                        }
                        else
                        {
                            PlayerTrainDatar.m_awake = this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card()._id;
                            UIHandler.Instance.ShowPage("AwakePage", false);
                        }
                    }
                    break;
                case 7:
                    {
						UIHandler.Instance.ShowPage("InheritPage", delegate(GameObject control) 
						{
							control.GetComponent<InheritPageController>().SetInfo(this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card(), null);
						}, false);
                    }
                    break;
                // Type 8 keeps the target card first and places the picked card second, the
                // reverse of type 7 which passes the picked card and null.
                case 8:
                    {
						UIHandler.Instance.ShowPage("InheritPage", delegate(GameObject control) 
						{
							control.GetComponent<InheritPageController>().SetInfo(GameInfo.GetCard(mSelectIndex),this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card());
						}, false);
                    }
                    break;
                // Sends request 197002 with the user id, the first element of the picked card's
                // card.c and its _id; a reply whose data is 1 opens SuperStarPage, any other value
                // is only logged.
                case 9:
                    {
                        NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
                        param.AddParam("uid", GameInfo.mUserID.ToString());
                        param.AddParam("c", this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card().card.c[0].ToString());
                        param.AddParam("ucid", this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card()._id.ToString());
                        NetworkFrame.NetworkHandler.Instance.Request(197002, param,
                        (uint msgId, object msg) =>
                        {
                            NetworkFrame.MessageData md = msg as NetworkFrame.MessageData;
                            if (md.data == 1)
                            {
                                UIHandler.Instance.ShowPage("SuperStarPage");
                            }
                            else
                            {
                                Debug.Log((md.data).ToString());
                            }
                        });
                    }
                    break;
                case 10:
                    {
                        // Super star lineup placement. Here index is a row of the list type 10
                        // builds from SuperList, which leaves out the entry matching mSelectIndex
                        // (see SelectPlayerCardList). The server result is stored in superTeam
                        // under the current position.
                        NetworkFrame.Super chosenSuper = Single<SuperStarData>.Instance.SuperList.Where(s => s.p._id != mSelectIndex).ElementAt(index);
                        NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
                        param.AddParam("c", Single<SuperStarData>.Instance.CurrentPos.ToString());
                        param.AddParam("fid", chosenSuper.u._id.ToString());
                        param.AddParam("ucid", chosenSuper.p._id.ToString());

                        param.AddParam("uid", GameInfo.mUserID.ToString());


                        NetworkFrame.NetworkHandler.Instance.Request(1970004, param, (uint msgId, object msg) =>
                        {
                            NetworkFrame.InventionSuper superd = msg as NetworkFrame.InventionSuper;
                            Debug.Log(">>>>>>>>>>>>>>>>>>>>>inventionSuper.data:" +
                                      superd.data.p.card.n);

                            Single<SuperStarData>.Instance.superTeam[Single<SuperStarData>.Instance.CurrentPos] = superd.data;
                            UIHandler.Instance.ShowPage("SuperStarLineupPage");

                        });
                    }
                    break;
                // Uses the tapped row's card (index) rather than mSelectedIndex.
                case 11:
                    {
                        UIHandler.Instance.ShowPage("AnJinPage", (GameObject page) =>
                        {
                            AnJinPageController.selectedTable.Clear();
                            page.GetComponent<AnJinPageController>().SetInfo(this._guiViewPool.GetCardUnitByIndex(index).get_raw_card());
                        });
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
			// Scan, sell and default modes show the tapped card's detail control in scan style; a
			// row without a unit is ignored.
			meltania.SelectCardUnit selectedCardUnit = this._guiViewPool.GetCardUnitByIndex(index);
			if (selectedCardUnit==null)
			{
				return;
			}
			UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control) 
			{
				control.GetComponent<CardInfoController>().SetInfo(
					selectedCardUnit.get_raw_card(),
					ControlStyle.CS_SCAN);
			});
        }


    }

    private void add_main_confirm_ok_del(uint msgId, object msg)
    {
        UIHandler.Instance.ShowPage("AwakePage", false);
    }

    /// <summary>
    /// Shows the server's error text from the ErrMessage in a confirm-only dialog.
    /// </summary>
    private void add_main_confirm_fail_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }

    /// <summary>
    /// Confirmation callback shared by OnConfirm (types 0, 5, 6, 12) and infoClick type 4; any
    /// reply other than "confirm" does nothing.
    /// </summary>
    void dialog_del(string _msg)
    {
        if (_msg == "confirm")
        {
            if (mSelectType == 4)
            {
                PlayerTrainDatar.m_awake = this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card()._id;
                UIHandler.Instance.ShowPage("AwakePage", false);
            }
            else if (mSelectType == 0)
            {
				// Fusion hand-off: copies the picked cards in dictionary enumeration order and
				// gives them to FusionPage through CardSelectFinishCb.
				List<NetworkFrame.Card> cards = new List<NetworkFrame.Card>();
				foreach(var card in mSelectedTable.Values)
				{
					cards.Add(card);
				}
				
				UIHandler.Instance.ShowPage("FusionPage", (GameObject page) =>
					{
						page.GetComponent<FusionPageController>().CardSelectFinishCb(cards);
					});
            }
            else if (mSelectType == 5)
            {
                // Joins picked ids with "-" and strips the trailing dash, e.g. ids 11 and 27 give
                // "11-27-" then "11-27"; it relies on at least one pick, which is when mclick
                // shows Btn for this type.
                string ucidc = string.Empty;
                foreach (var card in mSelectedTable.Values)
                {
                    ucidc += card._id.ToString() + "-";
                }
                ucidc = ucidc.Substring(0, ucidc.Length - 1);

                // Request 153101 sends type "4", the target card's _id as ucid and the joined ids
                // as ucidc.
                NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
                param.AddParam("uid", GameInfo.mUserID.ToString());
                param.AddParam("type", "4");
                param.AddParam("ucid", GameInfo.GetCard(mSelectIndex)._id.ToString());
                param.AddParam("ucidc", ucidc);
                NetworkFrame.NetworkHandler.Instance.Request(153101, param, add_catalyst_confirm_ok_del, add_catalyst_confirm_fail_del);
            }
            else if (mSelectType == 6)
            {
                // Same join as type 5, sent as ucids with type "1" to request 153103.
                string ucids = string.Empty;
                foreach (var card in mSelectedTable.Values)
                {
                    ucids += card._id.ToString() + "-";
                }
                ucids = ucids.Substring(0, ucids.Length - 1);

                NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
                param.AddParam("uid", GameInfo.mUserID.ToString());
                param.AddParam("type", "1");
                param.AddParam("ucid", GameInfo.GetCard(mSelectIndex)._id.ToString());
                param.AddParam("ucids", ucids);
                NetworkFrame.NetworkHandler.Instance.Request(153103, param, add_material_confirm_ok_del, add_material_confirm_fail_del);
            }
            else if (mSelectType == 12)
            {
                AnJinPageController.selectedTable.Clear();
                foreach (var item in mSelectedTable.Values)
                {
                    AnJinPageController.selectedTable.Add(item._id);
                }
                UIHandler.Instance.ShowPage("AnJinPage",(GameObject page)=>
                {
                    page.GetComponent<AnJinPageController>().SetInfo(GameInfo.GetCard(mSelectIndex));
                });
            }
        }
    }

    /// <summary>
    /// Success of the type 6 request: records an analytics event with the number of consumed cards,
    /// removes those cards from GameInfo, applies the updated target card from the reply and
    /// reopens AwakePage on the target.
    /// </summary>
    private void add_material_confirm_ok_del(uint msgId, object msg)
    {
        NetworkFrame.EvolSetXpCardResult gd = msg as NetworkFrame.EvolSetXpCardResult;
        Dictionary<string, object> paramDic = new Dictionary<string, object>();
        paramDic.Add("property", "material");
        // Count is read before the consumed cards are removed; mSelectedTable itself stays filled
        // until the next Clear.
        paramDic.Add("num", mSelectedTable.Count);
        Single<TalkingDataMgr>.Instance.EventOnEvent("EvolveConsumeCard", paramDic);//数据统计进化觉醒书消耗量
        foreach (var card in mSelectedTable.Values)
        {
            GameInfo.RemoveCard(card._id);
        }
        GameInfo.UpdateCard(gd.data);

        PlayerTrainDatar.m_awake = mSelectIndex;
        UIHandler.Instance.ShowPage("AwakePage", false);
    }

    private void add_material_confirm_fail_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }

    /// <summary>
    /// Success of the type 5 request: same analytics and removal as the material path, but no card
    /// update from the reply and no change to m_awake.
    /// </summary>
    private void add_catalyst_confirm_ok_del(uint msgId, object msg)
    {
        Dictionary<string, object> paramDic = new Dictionary<string, object>();
        paramDic.Add("property", "catalyst");
        paramDic.Add("num", mSelectedTable.Count);
        Single<TalkingDataMgr>.Instance.EventOnEvent("EvolveConsumeCard", paramDic);//数据统计进化进化石消耗量
        foreach (var card in mSelectedTable.Values)
        {
            GameInfo.RemoveCard(card._id);
        }

        UIHandler.Instance.ShowPage("AwakePage", false);
    }

    private void add_catalyst_confirm_fail_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }

    /// <summary>
    /// Confirmed training swap from infoClick type 1: sends request 150002 with the target card's
    /// _id, lv and name plus mSelectPlace as place.
    /// </summary>
    void cancel_check_del(string _msg)
    {
        if (_msg == "confirm") 
        {
            NetworkFrame.Card umaCard = GameInfo.GetCard(mSelectIndex);
            NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
            param.AddParam("uid", GameInfo.mUserID.ToString());
            param.AddParam("ucid", umaCard._id.ToString());
            param.AddParam("level", umaCard.lv.ToString());
            param.AddParam("place", mSelectPlace.ToString());
            param.AddParam("name", umaCard.card.n);
            NetworkFrame.NetworkHandler.Instance.Request(150002, param, cancel_train_info_del, fail_del);
        }
    }

    void fail_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }

    /// <summary>
    /// On success the target is taken out of the training list and the train page opens with the
    /// marked card; when the target is not in that list nothing happens and the page stays.
    /// </summary>
    void cancel_train_info_del(uint msgId, object msg)
    {
        if (PlayerTrainDatar.m_train_list.Contains(mSelectIndex))
        {
            PlayerTrainDatar.m_train_list.Remove(mSelectIndex);

			UIHandler.Instance.ShowPage("PlayerTrainPage", delegate(GameObject control) 
			{
				control.GetComponent<TrainPageController>().SetInfo(this._guiViewPool.GetCardUnitByIndex(mSelectedIndex).get_raw_card());
			}, false);
        }
    }

    /// <summary>
    /// Detail for the cardInfo panel above the list: type 8 shows the mSelectPlace card, which
    /// SelectPlayerCardList put into current_card for that type, type 10 shows nothing, switch mode
    /// adds mSelectIndex, and other modes show current_card only when mSelectIndex is nonzero.
    /// </summary>
    void CurrentDetail()
    { 
        if (current_card == null)
        {
            return;
        }
        if (mSelectType == 8 && mPageStyle == UIManager.PageStyle.PS_SELECT)
        {
            if (mSelectPlace != 0)
            {
                UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
                {
                    control.GetComponent<CardInfoController>().SetInfo(GameInfo.GetCard(mSelectPlace), ControlStyle.CS_SCAN);
                });
            }
        }
        else
        {
            if (mSelectType == 10 && mPageStyle == UIManager.PageStyle.PS_SELECT)
            {
                return;
            }
            if (mPageStyle == PageStyle.PS_SWITCH)
            {
                UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
                {
                    control.GetComponent<CardInfoController>().SetInfo(current_card, ControlStyle.CS_SCAN, mSelectIndex);
                });
            }
            else if (mSelectIndex != 0)
            {
                UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
                {
                    control.GetComponent<CardInfoController>().SetInfo(current_card, ControlStyle.CS_SCAN);
                });
            }
        }
    }

    /// <summary>
    /// Row detail button; while NaGuider reports a guide in progress it behaves as a row click
    /// instead of opening details.
    /// </summary>
    void detailClick(int index)
    {
		if (NaGuider.get_single().is_in_guide())
		{
			mclick(index);
			return;
		}
		meltania.SelectCardUnit selectedCardUnit = this._guiViewPool.GetCardUnitByIndex(index);
		if (selectedCardUnit==null)
		{
			return;
		}
		
		// Switch mode passes mSelectIndex as a third argument to the detail control; select type
		// 10 opens no detail.
		if (mPageStyle == PageStyle.PS_SWITCH)
		{
			UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control) 
			{
				control.GetComponent<CardInfoController>().SetInfo(
					selectedCardUnit.get_raw_card(),
					ControlStyle.CS_SCAN, mSelectIndex);
			});
		}
		else if (mSelectType == 10 && mPageStyle == UIManager.PageStyle.PS_SELECT)
		{
			return;
		}
		else
		{
			UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control) 
			{
				control.GetComponent<CardInfoController>().SetInfo(
					selectedCardUnit.get_raw_card(),
					ControlStyle.CS_SCAN);
			});
		}

    }

    /// <summary>
    /// Scan-mode shortcut: saves PlayerListPage as the cached page parameters before opening the
    /// train page; the five handlers below follow the same pattern with other pages, and all are
    /// ignored outside scan mode.
    /// </summary>
    void OnTrain()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE,"PlayerListPage"));
            UIHandler.Instance.ShowPage("PlayerTrainPage");
        }
    }

    void OnDev()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "PlayerListPage"));
            UIHandler.Instance.ShowPage("WashPage");
        }
    }

    void OnRank()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "PlayerListPage"));
            UIHandler.Instance.ShowPage("StarUpPage");
        }
    }

    void OnEvo()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "PlayerListPage"));
            UIHandler.Instance.ShowPage("AwakePage");
        }
    }

    void OnTra()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "PlayerListPage"));
            UIHandler.Instance.ShowPage("InheritPage");
        }
    }

    /// <summary>
    /// AnJinPage is opened with a null card, so it starts with no target.
    /// </summary>
    void OnAdvance()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "PlayerListPage"));
            UIHandler.Instance.ShowPage("AnJinPage",(GameObject page)=>{
                page.GetComponent<AnJinPageController>().SetInfo(null);
            });
        }
    }

    /// <summary>
    /// Row click: resolves the row's view from the pool, ignores rows whose view is not held or
    /// whose unit reports it cannot be selected, then marks or unmarks rows and updates counters
    /// according to the mode.
    /// </summary>
    private void mclick(int index)
    {
		if (this._guiViewPool == null)
		{
			return ;
		}

		GUIView<PlayerCardModel> selectedView;
		if (!this._guiViewPool.TryGetCardViewByIndex(index,out selectedView))
		{
			return ;
		}

		SelectCardView selectCardView = selectedView as SelectCardView;
		if (!selectCardView.CardUnit.get_can_select())
		{
			return;
		}

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.SELECT_PLAYER);
        // Sell toggles rows freely; e.g. picking rows priced 100 and 250 gives a total of 350,
        // unpicking the 100 row leaves 250.
        if (mPageStyle == PageStyle.PS_SELL)
        {
            if (mSelectedTable.ContainsKey(index))
            {
                selectCardView.set_mark(false);
                mSelectedTable.Remove(index);
                mTotalValue -= selectCardView.CardUnit.get_raw_card().card.p;
            }
            else
            {
                selectCardView.set_mark(true);
                mSelectedTable.Add(index, selectCardView.CardUnit.get_raw_card());
                mTotalValue += selectCardView.CardUnit.get_raw_card().card.p;
            }

            Label4_Value.text = mTotalValue.ToString();
			// Select-all caption follows whether every row is picked, matching the toggle in
			// OnSelectAll.
			if (mSelectedTable.Count >= this._guiViewPool.DataList.Count)
			{
				Label_Btn3.text = NLocalizer.get_single().get_info(9000441);
			}
			else
			{
				Label_Btn3.text = NLocalizer.get_single().get_info(9000440);
			}
			
            
            // Confirm is clickable only while at least one card is picked.
            if (mSelectedTable.Count > 0)
            {
                Btn.transform.GetComponent<UIButton>().isEnabled = true;
                Btn.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            }
            else
            {
                Btn.transform.GetComponent<UIButton>().isEnabled = false;
                Btn.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            }
            Label1_Value.text = mSelectedTable.Count.ToString();
        }
        else if (mPageStyle == PageStyle.PS_SWITCH)
        {
            // A card whose card.c does not contain the slot index cannot be placed there; a dialog
            // appears and the marked row stays unchanged.
            if (!selectCardView.CardUnit.get_raw_card().card.c.Contains(mPosition))
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, 26005);
                return;
            }
			
			// Unmarks the previous row through its view when the pool still holds it, otherwise
			// through the saved model so the mark is not restored from it later.
			if (this._guiViewPool.TryGetCardViewByIndex(mSelectedIndex,out selectedView))
			{
				SelectCardView preView = selectedView as SelectCardView;
				preView.set_mark(false);
				preView.CardUnit.set_btn_active(false);
			}
            else if (preModel != null)
            {
                preModel.BeSelected = false;
            }
			
            mSelectedIndex = index;
            selectCardView.set_mark(true);
            preModel = selectCardView.Data;
            selectCardView.CardUnit.set_btn_active(true);
        }
        else if (mPageStyle == PageStyle.PS_SELECT)
        {
            // Fusion picks up to 5 cards and sums their card.sc; e.g. 3 picked show "3 / 5" and
            // Btn stays hidden until the fifth pick.
            if (mSelectType == 0)
            {
                if (mSelectedTable.ContainsKey(index))
                {
                    mTotalValue -= selectCardView.CardUnit.get_raw_card().card.sc;
                    selectCardView.set_mark(false);
                    mSelectedTable.Remove(index);
                }
                else
                {
                    // A sixth pick shows a dialog and is not added.
                    if (mSelectedTable.Count >= 5)
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000461, 9000462);
                    }
                    else
                    {
                        mTotalValue += selectCardView.CardUnit.get_raw_card().card.sc;
                        selectCardView.set_mark(true);
                        mSelectedTable.Add(index, selectCardView.CardUnit.get_raw_card());
                    }
                }

                if (mSelectedTable.Count >= 5)
                {
                    Btn.SetActive(true);
                }
                else
                {
                    Btn.SetActive(false);
                }
                Label1_Value.text = mSelectedTable.Count.ToString() + " / 5";
                Label4_Value.text = mTotalValue.ToString();
            }
            else if (mSelectType == 1 || mSelectType == 2 
				|| mSelectType == 3 || mSelectType == 4
				|| mSelectType == 7 || mSelectType == 8
				|| mSelectType == 9 || mSelectType == 10
                || mSelectType == 11)
            {
				if (this._guiViewPool.TryGetCardViewByIndex(mSelectedIndex,out selectedView))
				{
					SelectCardView preView = selectedView as SelectCardView;
					preView.set_mark(false);
					preView.CardUnit.set_btn_active(false);
				}
				else if (preModel != null)
				{
					preModel.BeSelected = false;
				}
				
                mSelectedIndex = index;
                selectCardView.set_mark(true);
                preModel =selectCardView.Data;
                selectCardView.CardUnit.set_btn_active(true);
            }
            else if (mSelectType == 5)
            {
                if (mSelectedTable.ContainsKey(index))
                {
                    selectCardView.set_mark(false);
                    mSelectedTable.Remove(index);
                }
                else
                {
                    if (mSelectPlace+mSelectedTable.Count >= 2)
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000326, NLocalizer.get_single().get_info(163003));
                        return;
                    }

                    selectCardView.set_mark(true);
                    mSelectedTable.Add(index, selectCardView.CardUnit.get_raw_card());
                }
                if (mSelectedTable.Count > 0)
                {
                    Btn.SetActive(true);
                }
                else
                {
                    Btn.SetActive(false);
                }
                Label1_Value.text = (mSelectPlace + mSelectedTable.Count).ToString() + " / 2";
            }
            else if (mSelectType == 6)
            {
                if (mSelectedTable.ContainsKey(index))
                {
                    selectCardView.set_mark(false);
                    mSelectedTable.Remove(index);
                }
                else
                {
                    if (GameInfo.EvolStatusResult.ucidc + mSelectedTable.Count >= mAllCa)
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000326, NLocalizer.get_single().get_info(9000083));
                        return;
                    }
                    mSelectedTable.Add(index, selectCardView.CardUnit.get_raw_card());
                    selectCardView.set_mark(true);
                }
                if (mSelectedTable.Count > 0)
                {
                    Btn.SetActive(true);
                }
                else
                {
                    Btn.SetActive(false);
                }
                int cardCount = GameInfo.EvolStatusResult.ucidc + mSelectedTable.Count;
                Label4_Value.text = cardCount.ToString() + " / " + mAllCa.ToString();
                Label1_Value.text = mSelectedTable.Count.ToString();
            }
            else if (mSelectType == 12)
            {
                if (mSelectedTable.ContainsKey(index))
                {
                    selectCardView.set_mark(false);
                    mSelectedTable.Remove(index);
                }
                else
                {
                    if (mSelectedTable.Count >= mAnJinKaMaterialNeed)
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9030113, NLocalizer.get_single().get_info(9030114));
                        return;
                    }
                    mSelectedTable.Add(index, selectCardView.CardUnit.get_raw_card());
                    selectCardView.set_mark(true);
                }
                if (mSelectedTable.Count >= mAnJinKaMaterialNeed)
                {
                    Btn.SetActive(true);
                }
                else
                {
                    Btn.SetActive(false);
                }
                Label4_Value.text = mSelectedTable.Count.ToString() + " / " + mAnJinKaMaterialNeed.ToString();
                Label1_Value.text = mSelectedTable.Count.ToString();
            }
        }
        else if (mPageStyle == PageStyle.PS_SCAN)
        {
			
			if (this._guiViewPool.TryGetCardViewByIndex(mSelectedIndex,out selectedView))
			{
				SelectCardView preView = selectedView as SelectCardView;
				preView.set_mark(false);
				preView.CardUnit.set_btn_active(false);
			}
			else if (preModel != null)
			{
				preModel.BeSelected = false;
			}
			
			
            mSelectedIndex = index;
            selectCardView.set_mark(true);
            preModel = selectCardView.Data;
            selectCardView.CardUnit.set_btn_active(true);
            Btns.SetActive(true);
        }
    }

    /// <summary>
    /// Places the marked card in slot mPosition along one of three paths chosen by mSelectIndex: 3
    /// or more sends request 158008, 1 or 2 writes the league list locally and returns to the
    /// lineup without a request, and 0 or less sends request 10202.
    /// </summary>
    private void Replace()
    {
		if (this._guiViewPool == null)
		{
			return ;
		}
		
		meltania.SelectCardUnit cardUnit = this._guiViewPool.GetCardUnitByIndex(this.mSelectedIndex);
        if (mSelectIndex >= 3)
        {
            NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
            param.AddParam("uid", GameInfo.mUserID.ToString());
            param.AddParam("career", mPosition.ToString());
            param.AddParam("ucid", cardUnit.get_raw_card()._id.ToString());
            NetworkHandler.Instance.Request(158008, param, SwitchLeaCallback, SwitchErrorCallback);
        }
        else if (mSelectIndex > 0)
        {
            PlayerTrainDatar.m_leaplayer_list[mPosition] = cardUnit.get_raw_card()._id;
			UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page) 
			{
				page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition),mSelectIndex);
			});
        }
        else
        {
            NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
            param.AddParam("uid", GameInfo.mUserID.ToString());
            param.AddParam("career", mPosition.ToString());
            param.AddParam("ucid", cardUnit.get_raw_card()._id.ToString());
            NetworkHandler.Instance.Request(10202, param, SwitchCallback, SwitchErrorCallback);
        }
    }

    /// <summary>
    /// League switch success: records the card id for the slot and stores the reply's e in
    /// Bank.e_lea before returning to the lineup.
    /// </summary>
    private void SwitchLeaCallback(uint msgId, object msg)
    {
        if (this._guiViewPool == null)
        {
            return;
        }

        NetworkFrame.LeaguePlayerData data = msg as NetworkFrame.LeaguePlayerData;
        meltania.SelectCardUnit cardUnit = this._guiViewPool.GetCardUnitByIndex(this.mSelectedIndex);

        PlayerTrainDatar.m_leaplayer_list[mPosition] = cardUnit.get_raw_card()._id;
        GameInfo.Bank.e_lea = data.e;
        UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page)
        {
            page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), mSelectIndex);
        });
    } 

    /// <summary>
    /// Normal switch success: applies the swap in GameInfo, stores the reply's e in Bank.e and
    /// returns to the lineup.
    /// </summary>
    private void SwitchCallback(uint msgId, object msg)
    {
		if (this._guiViewPool == null)
		{
			return ;
		}
		meltania.SelectCardUnit cardUnit = this._guiViewPool.GetCardUnitByIndex(this.mSelectedIndex);

        GameInfo.SwitchCard(mPosition, cardUnit.get_raw_card());
        NetworkFrame.CardSwitchData data = msg as NetworkFrame.CardSwitchData;
        GameInfo.Bank.e = data.e;
        UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page) 
		{
			page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition),mSelectIndex);
		});
    }

    /// <summary>
    /// Switch failure: unmarks the chosen unit, forgets the selection and shows the server's
    /// message, leaving the list in place for another pick.
    /// </summary>
    private void SwitchErrorCallback(uint msgId, object msg)
    {
		if (this._guiViewPool == null)
		{
			return ;
		}
		
		meltania.SelectCardUnit cardUnit = this._guiViewPool.GetCardUnitByIndex(this.mSelectedIndex);
		cardUnit.set_mark(false, false);
        mSelectedIndex = -1;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (msg as NetworkFrame.ErrMessage).msg);
    }

    /// <summary>
    /// Pre-marks type 0 picks carried in PlayerTrainDatar.m_fushion_list: each id is matched
    /// against the row models, marked, stored under its row index and added to the card.sc total,
    /// then the labels and Btn are refreshed like a click would.
    /// </summary>
    void checkFusion()
    {
        if (PlayerTrainDatar.m_fushion_list.Count > 0)
        {
            foreach (int i in PlayerTrainDatar.m_fushion_list)
            {
                foreach (PlayerCardModel model in this._guiViewPool.DataList)
                {
                    if (model.Card._id == i)
                    {
                        model.BeSelected = true;
                        mSelectedTable.Add(model.Index, model.Card);
                        mTotalValue += model.Card.card.sc;
                    }
                }
            }
            if (mSelectedTable.Count >= 5)
            {
                Btn.SetActive(true);
            }
            else
            {
                Btn.SetActive(false);
            }
            Label1_Value.text = mSelectedTable.Count.ToString() + " / 5";
            Label4_Value.text = mTotalValue.ToString();

            // Models were changed directly rather than through views, so the pool is asked to
            // redraw the marks.
            this._guiViewPool.updateSelect();
        }
    }

    /// <summary>
    /// Sell-mode select-all toggle: when every row is picked it unpicks all, otherwise it picks the
    /// remaining rows; e.g. 10 rows with 3 picked picks the other 7 and adds their card.p to the
    /// total.
    /// </summary>
    void OnSelectAll()
    {

        if (mPageStyle == PageStyle.PS_SELL)
        {

            if (mSelectedTable.Count >= this._guiViewPool.DataList.Count)
            {
				foreach (PlayerCardModel model in this._guiViewPool.DataList)
				{
					if (mSelectedTable.ContainsKey(model.Index))
					{
						model.BeSelected = false;
					    mSelectedTable.Remove(model.Index);
					    mTotalValue -= model.Card.card.p;
					}
				}
            }
            else
            {
                foreach (PlayerCardModel model in this._guiViewPool.DataList)
                {
                    if (!mSelectedTable.ContainsKey(model.Index))
                    {
                        model.BeSelected = true;
                        mSelectedTable.Add(model.Index, model.Card);
                        mTotalValue += model.Card.card.p;
                    }
                }
            }

            Label4_Value.text = mTotalValue.ToString();

            // Views are refreshed from the models' BeSelected flags set in the loops above.
            this._guiViewPool.updateSelect();

			if (mSelectedTable.Count >= this._guiViewPool.DataList.Count)
			{
				Label_Btn3.text = NLocalizer.get_single().get_info(9000441);
			}
			else
			{
				Label_Btn3.text = NLocalizer.get_single().get_info(9000440);
			}
			
			Label1_Value.text = mSelectedTable.Count.ToString();
			if (mSelectedTable.Count > 0)
			{
				Btn.transform.GetComponent<UIButton>().isEnabled = true;
				Btn.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
			}
			else
			{
				Btn.transform.GetComponent<UIButton>().isEnabled = false;
				Btn.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
			}
        }
    }

    /// <summary>
    /// Fills the sale summary with one item per picked card after the prefab loads: existing items
    /// are reused in order, new ones are created only past the end of SellItems, and leftovers are
    /// hidden; e.g. 5 items and 3 picks reuse 3 and hide 2.
    /// </summary>
    private void InitSellInfo()
    {
        SellScrollBar.scrollValue = 0.0f;
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/PlayerUnit", (Object prefab) =>
        {
            int itemIndex = 0;
            if (prefab != null)
            {
                foreach (NetworkFrame.Card card in mSelectedTable.Values)
                {
                    if (itemIndex >= SellItems.Count)
                    {
                        GameObject item = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, SellTable);
                        item.transform.localPosition = new Vector3(0f, 0f, 0f);
                        SellItems.Add(item);
                    }
                    else
                    {
                        SellItems[itemIndex].SetActive(true);
                    }
                    SellItems[itemIndex].GetComponent<PlayerUnitController>().SetInfo(card, itemIndex);
                    SellItems[itemIndex].GetComponent<PlayerUnitController>().DragEnable(true);
                    ++itemIndex;
                }
            }
            // When the prefab fails to load itemIndex stays 0, so every existing item is hidden.
            for (int i = itemIndex; i < SellItems.Count; ++i)
            {
                SellItems[i].SetActive(false);
            }
            SellTable.GetComponent<UIGrid>().Reposition();
        });
    }

    /// <summary>
    /// Creates the template view and pool on the first call inside the prefab load callback and
    /// registers the pool with ProcessManager; every call then resets the panel and assigns the new
    /// rows.
    /// </summary>
    void InitSelectCardViewList(List<PlayerCardModel> cardList)
    {
		if (this._templateView == null)
		{
			ResourceLoad.ResourceHandler.Instance.LoadRes(
				"Prefabs/CustomItem/CardMgrItem",(Object prefab)=>
			                                              {
				
				                                              GameObject templateGameObject = new GameObject("SelectCardView");
				                                              templateGameObject.transform.parent = this.Grid.transform;
				
				                                              this._templateView = templateGameObject.AddComponent<SelectCardView>() as SelectCardView;
				                                              this._templateView.Init(prefab as GameObject, this.Grid);
				
				                                              this._guiViewPool =  new SelectCardViewPool();
				                                              this._guiViewPool.DraggablePanel = Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
				                                              this._guiViewPool.Grid = this.Grid.gameObject.GetComponent<UIGrid>();
				                                              this._guiViewPool.FirstItemPos = new Vector3(-245, 0);
				                                              this._guiViewPool.ExceedLineNum = 4;
				
				                                              this._guiViewPool.Init(this._templateView);

                                                              Single<ProcessManager>.Instance.Add(this._guiViewPool);
			                                              });
		}
		
		// These lines use _guiViewPool at once, so on the first call they depend on LoadRes having
		// invoked the callback before returning.
		this._guiViewPool.PanelInit();
		this._guiViewPool.DataList = cardList;
    }

    /// <summary>
    /// Renders current_card into cardInfo, or blanks every field when it is null; both branches
    /// leave cardInfo active.
    /// </summary>
    void UpdateCurrentCard()
    {
        GameObject leif = cardInfo.transform.FindChild("SuperStarLv").gameObject;
        UILabel Lifvalue = cardInfo.transform.FindChild("SuperStarLv/SuperLv").gameObject.GetComponent<UILabel>();
        

        if (current_card != null)
        {
            cardInfo.SetActive(true);
            cardInfo.transform.FindChild("Name").GetComponent<UILabel>().text = current_card.card.n;
            cardInfo.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv" + current_card.lv;
            cardInfo.transform.FindChild("Look").gameObject.SetActive(true);
            string str = string.Empty;
            // Builds the position text from card.card.c: each non-negative entry becomes its
            // layout name, the one equal to current_card.c wrapped in YellowColor, joined by "/";
            // e.g. entries 0, 2 and -1 with c 2 give "name0/" plus yellow "name2/", and the
            // trailing slash is stripped below.
            foreach (int p in current_card.card.c)
            {
                if (p >= 0)
                {
                    if (current_card.c == p)
                    {
                        str += Utility.YellowColor(GameInfo.GetLayoutName(p)) + "/";
                    }
                    else
                    {
                        str += GameInfo.GetLayoutName(p) + "/";
                    }
                }
            }
            // The super star level appears only when card.q and lv both reach the superStarConfig
            // minimums.
            if (current_card.card.q < GameCore.NewStaticData.Instance.superStarConfig.player_q_min || current_card.lv < GameCore.NewStaticData.Instance.superStarConfig.player_lv_min)
            {
                leif.SetActive(false);
            }
            else
            {
                leif.SetActive(true);
                Lifvalue.text = current_card.SUPER_LV.ToString();
            }
            cardInfo.transform.FindChild("Pos").GetComponent<UILabel>().text = str == string.Empty ? string.Empty : str.Substring(0, str.Length - 1); ;
            cardInfo.transform.FindChild("Score").GetComponent<UILabel>().text = current_card.card.sc.ToString();
            UISprite quality = cardInfo.transform.FindChild("Quality").GetComponent<UISprite>();
            string spriteName = GameInfo.GetPlayerListQuality(current_card.card.q);
            cardInfo.transform.FindChild("Quality").GetComponent<UISprite>().spriteName = spriteName;
            quality.enabled = spriteName != string.Empty ? true : false;

            // Head and logo sprites are kept in fields because the icon load callbacks receive
            // only the atlas and sprite, not the target widget.
            m_head = cardInfo.transform.FindChild("Head").GetComponent<UISprite>();
            cardInfo.transform.FindChild("HeadNone").gameObject.SetActive(false);
            ResourceLoad.SpriteHandler.Instance.LoadIcon(current_card.card._id.ToString(), spirit_load_del);
                       

             m_logo = cardInfo.transform.FindChild("Logo").GetComponent<UISprite>();
            ResourceLoad.SpriteHandler.Instance.LoadIcon(current_card.card.t.ToString(), logo_load);

            // Background chosen by current_card.x 0 to 3; any other value keeps whatever sprite
            // was set before.
            switch (current_card.x)
            {
                case 0:
                    cardInfo.transform.FindChild("HeadBack").GetComponent<UISprite>().spriteName = "playerbgnormal";
                    break;
                case 1:
                    cardInfo.transform.FindChild("HeadBack").GetComponent<UISprite>().spriteName = "playerbgEVO1";
                    break;
                case 2:
                    cardInfo.transform.FindChild("HeadBack").GetComponent<UISprite>().spriteName = "playerbgEVO2";
                    break;
                case 3:
                    cardInfo.transform.FindChild("HeadBack").GetComponent<UISprite>().spriteName = "playerbgEVO3";
                    break;
                default:
                    break;
            }
            // Star row: the first s stars show "star", stars up to get_card_max_star show
            // "starnone", the rest are hidden; e.g. s 3 with maximum 5 shows 3 filled, 2 empty and
            // 5 hidden.
            List<UISprite> stars = new List<UISprite>();
            for (int i = 1; i <= maxCount; ++i)
            {
                stars.Add(cardInfo.transform.FindChild("StarRoot").FindChild("Star" + i).GetComponent<UISprite>());
                stars[i - 1].enabled = false;
            }
            for (int i = 0; i < maxCount; ++i)
            {
                if (i < current_card.s)
                {
                    stars[i].enabled = true;
                    stars[i].SetAtlasSprite(stars[i].atlas.GetSprite("star"));
                }
                else if (i < GameInfo.get_card_max_star(current_card))
                {
                    stars[i].enabled = true;
                    stars[i].SetAtlasSprite(stars[i].atlas.GetSprite("starnone"));
                }
                else
                {
                    stars[i].enabled = false;
                }
            }
            // Best-player badge appears only in switch mode with mSelectIndex above 0; the _a
            // lists are used for LeagueType 2 or 4 or mSelectIndex 1, the _s lists otherwise, and
            // a daily entry wins over a weekly one.
            if ((mPageStyle == UIManager.PageStyle.PS_SWITCH) && (mSelectIndex > 0))
            {

                if (GameInfo.Bank.LeagueType == 2 || mSelectIndex == 1 || GameInfo.Bank.LeagueType == 4)
                {
                    if (PlayerTrainDatar.m_daily_player_a.Contains(current_card.card._id))
                    {
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = true;
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().spriteName = "LEAGUE_BestPlayer01";
                    }
                    else if (PlayerTrainDatar.m_weekly_player_a.Contains(current_card.card._id))
                    {
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = true;
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().spriteName = "LEAGUE_BestPlayer02";
                    }
                    else
                    {
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = false;
                    }
                }
                else
                {
                    if (PlayerTrainDatar.m_daily_player_s.Contains(current_card.card._id))
                    {
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = true;
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().spriteName = "LEAGUE_BestPlayer01";
                    }
                    else if (PlayerTrainDatar.m_weekly_player_s.Contains(current_card.card._id))
                    {
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = true;
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().spriteName = "LEAGUE_BestPlayer02";
                    }
                    else
                    {
                        cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = false;
                    }
                }
            }
            else
            {
                cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = false;
            }
        }
        else
        {
            // Empty slot: hides every detail, shows the HeadNone placeholder and resets the stars.
            cardInfo.SetActive(true);
            cardInfo.transform.FindChild("Name").GetComponent<UILabel>().text = string.Empty; ;
            cardInfo.transform.FindChild("Level").GetComponent<UILabel>().text = string.Empty;
            cardInfo.transform.FindChild("Pos").GetComponent<UILabel>().text = string.Empty; ;
            cardInfo.transform.FindChild("Score").GetComponent<UILabel>().text = string.Empty;
            cardInfo.transform.FindChild("Quality").GetComponent<UISprite>().enabled = false;
            cardInfo.transform.FindChild("Head").GetComponent<UISprite>().enabled = false;
            cardInfo.transform.FindChild("BestPlayer").GetComponent<UISprite>().enabled = false;
            cardInfo.transform.FindChild("HeadBack").GetComponent<UISprite>().spriteName = "playerbgnormal";
            cardInfo.transform.FindChild("HeadNone").gameObject.SetActive(true);
            cardInfo.transform.FindChild("Look").gameObject.SetActive(false);
            cardInfo.transform.FindChild("Logo").GetComponent<UISprite>().enabled = false;
            leif.SetActive(false);
            List<UISprite> stars = new List<UISprite>();
            for (int i = 1; i <= maxCount; ++i)
            {
                stars.Add(cardInfo.transform.FindChild("StarRoot").FindChild("Star" + i).GetComponent<UISprite>());
                stars[i - 1].enabled = false;
            }
        }
        // Select type 10 never shows the Look button, whichever branch ran above.
        if (mPageStyle == UIManager.PageStyle.PS_SELECT && mSelectType == 10)
        {
            cardInfo.transform.FindChild("Look").gameObject.SetActive(false);
        }


    }

    UISprite m_head;
    UISprite m_logo;

    /// <summary>
    /// Icon load callback for the head sprite stored in m_head by UpdateCurrentCard.
    /// </summary>
    void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
    {
        m_head.enabled = true;
        m_head.atlas = _atlas;
        m_head.spriteName = _us.name;
        m_head.MakePixelPerfect();
    }

    /// <summary>
    /// Icon load callback for the logo sprite stored in m_logo.
    /// </summary>
    void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
    {
        m_logo.enabled = true;
        m_logo.atlas = _atals;
        m_logo.spriteName = _logo.name;
        m_logo.MakePixelPerfect();
    }

    /// <summary>
    /// Rebuilds the list for the current mode: Clear zeroes every card's sort_value, the mode
    /// writes its own sort_value where needed, GameInfo.Cards is sorted with GameInfo._compass and
    /// the matching list property supplies the rows.
    /// </summary>
    void UpdateView()
    {
        Clear();
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            GameInfo.Cards.Sort(new System.Comparison<NetworkFrame.Card>(GameInfo._compass));
            InitSelectCardViewList(ScanPlayerCardList);
			if (this._guiViewPool.DataList.Count > 0)
			{
				// Scan and switch mark the first row automatically when the list is not empty.
				mclick(0);
			}
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            InitSelectCardViewList(SellPlayerCardList);
			if (this._guiViewPool.DataList.Count > 0)
			{
				this.Btn3.GetComponent<UIButton>().isEnabled = true;
			}
			else
			{
				this.Btn3.GetComponent<UIButton>().isEnabled = false;
			}
			Label_Btn3.color = new Color(0.25f, 0.25f, 0.25f);
		}
		else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
			// The slot's occupant is tagged with sort_value 1 before sorting, and the slot's
			// layout name is shown.
			NetworkFrame.Card selfCard = GameInfo.GetLayoutCard(mPosition);
            if (selfCard != null)
            {
                selfCard.sort_value = 1;
                Label2_Value.text = GameInfo.GetLayoutName(mPosition);
            }
            else
            {
                Label2_Value.text = string.Empty;
            }
            GameInfo.Cards.Sort(new System.Comparison<NetworkFrame.Card>(GameInfo._compass));
            InitSelectCardViewList(SwitchPlayerCardList);
			if (this._guiViewPool.DataList.Count > 0)
			{
				mclick(0);
			}
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELECT)
        {
            if (mSelectType == 1)
            {
                // Training: cards currently in the training list get sort_value 1.
                foreach (int i in PlayerTrainDatar.m_train_list)
                {
                    NetworkFrame.Card card = GameInfo.GetCard(i);
                    if (card != null)
                    {
                        card.sort_value = 1;
                    }
                }
            }
            else if (mSelectType == 2)
            {
                if (mSelectIndex != 0)
                {
                    NetworkFrame.Card card = GameInfo.GetCard(mSelectIndex);
                    card.sort_value = 1;
                }
            }
            else if (mSelectType == 3)
            {
                // Wash: the target card gets 999999 and every other card its own ql as sort_value.
                foreach (NetworkFrame.Card card in GameInfo.Cards)
                {
                    if (card._id == mSelectIndex)
                    {
                        card.sort_value = 999999;
                    }
                    else
                    {
                        card.sort_value = card.ql;
                    }
                }
            }
            else if (mSelectType == 6)
            {
                // Evolution materials: cards sharing the target's card.i get 1, the rest 0.
                foreach (NetworkFrame.Card card in GameInfo.Cards)
                {
                    if (card.card.i == GameInfo.GetCard(mSelectIndex).card.i)
                    {
                        card.sort_value = 1;
                    }
                    else
                    {
                        card.sort_value = 0;
                    }
                }
            }
            else if (mSelectType == 12)
            {
                // Cards with c between 0 and 4 are moved about 99999 away from the rest, with
                // card.sc negated; e.g. sc 500 gives -100499 inside that range and -500 outside,
                // the reverse sign of type 9.
                foreach (var item in GameInfo.Cards)
                {
                    if (item.c <= 4 && item.c >= 0)
                    {
                        item.sort_value = -99999 - item.card.sc;
                    }
                    else
                    {
                        item.sort_value = -item.card.sc;
                    }
                }
            }
            else if (mSelectType == 9)
            {
                // Same split as type 12 with positive values; e.g. sc 500 gives 100499 inside the
                // range and 500 outside.
                foreach (var item in GameInfo.Cards)
                {
                    if (item.c <= 4 && item.c >= 0)
                    {
                        item.sort_value = 99999 + item.card.sc;
                    }
                    else
                    {
                        item.sort_value = item.card.sc;
                    }
                }
            }
            GameInfo.Cards.Sort(new System.Comparison<NetworkFrame.Card>(GameInfo._compass));
            InitSelectCardViewList(SelectPlayerCardList);
            // Single-select types start with the first row marked; multi-select types 0, 5, 6 and
            // 12 start unmarked, and type 0 then restores its earlier picks through checkFusion.
            if (mSelectType != 0 && mSelectType != 5 && mSelectType != 6 && mSelectType != 12)
            {
				if (this._guiViewPool.DataList.Count > 0)
				{
					mclick(0);
				}
            }
            if (mSelectType == 0)
            {
				if (this._guiViewPool.DataList.Count > 0)
				{
					checkFusion();
				}
            }
        }
		
		// Releases the wait lock taken in SetInfo; when the rebuild is deferred the lock stays
		// until Update reaches this line.
		WaitFlower.get_single().end_lock();
    }

    private void OnFastEvo()
    { 
        DetailInfo.SetActive(true);
    }

    private void OnCloseFast()
    {
        DetailInfo.SetActive(false);
    }

    private void OnCloseSell()
    {
        SellInfo.SetActive(false);
    }

    /// <summary>
    /// Sale success: applies the bank data from the reply, removes the sold cards, closes the
    /// summary and re-enters sell mode keeping the quality filter, which defers the rebuild to
    /// Update because the style is unchanged.
    /// </summary>
    private void  SaleCardCallback(uint msgId, object msg)
    {
        NetworkFrame.AttElements ae = msg as NetworkFrame.AttElements;
        GameInfo.SetBankInfo(ae.data);
        foreach (NetworkFrame.Card card in mSelectedTable.Values)
		{
			GameInfo.RemoveCard(card._id);
		}
        Clear();
        SellInfo.SetActive(false);
        SetInfo(UIManager.PageStyle.PS_SELL, 0, 0, 0, true);
    }

    /// <summary>
    /// Sale failure shows a fixed localized message rather than the server text.
    /// </summary>
    private void SaleErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(23005));
    }

    /// <summary>
    /// Opens or closes the quality dropdown, alternating on each call.
    /// </summary>
    private void OnQualitySet()
    {
        if (openState)
        {
            openState = false;
            QualityScale.Play(false);
        }
        else
        {
            openState = true;
            QualityScale.Play(true);
        }
    }

    /// <summary>
    /// Applies quality filter key (an index into QualityLabel): recolors the old and new labels,
    /// clears selection and re-enters SetInfo with the current arguments and isQualitySelect so the
    /// new filter is kept; choosing the current key only closes the dropdown.
    /// </summary>
    private void OnSelectQuality(int key)
    {
        if (QualitySelect != key)
        {
            QualityLabel[key].color = new Color(0f, 1f, 1f);
            QualityLabel[QualitySelect].color = new Color(1, 1f, 1f);
            NowQuality.text = QualityLabel[key].text;
            QualitySelect = key;
            Clear();
            if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
            {
                // Switch mode passes mPosition as selectType because SetInfo stores selectType
                // into mPosition in that mode.
                SetInfo(mPageStyle, mPosition, mSelectIndex, 0, true);
            }
            else if (mPageStyle == UIManager.PageStyle.PS_SELECT)
            {
                SetInfo(mPageStyle, mSelectType, mSelectIndex, mSelectPlace, true);
            }
            else
            {
                SetInfo(mPageStyle, 0, 0, 0, true);
            }
        }
        openState = false;
        QualityScale.Play(false);
    }

    /// <summary>
    /// Sale confirmation showing mTotalValue; on confirm with at least one pick the ids are joined
    /// with "-" and sent as request 10203.
    /// </summary>
    private void OnSellConfirm()
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, 23007, string.Format(NLocalizer.get_single().get_info(9000443), mTotalValue), delegate(string msg)
        {
            if (msg == "confirm" && mSelectedTable.Count > 0)
            {
                NetworkFrame.NetworkArgument param = new NetworkFrame.NetworkArgument();
                param.AddParam("uid", GameInfo.mUserID.ToString());
                string ids = string.Empty;
                int i = 0;
                foreach (NetworkFrame.Card card in mSelectedTable.Values)
                {
                    // The first id has no leading dash; e.g. ids 5, 9 and 12 give "5-9-12".
                    if (i++ != 0)
                    {
                        ids += "-" + card._id;
                    }
                    else
                    {
                        ids += card._id;
                    }
                }
                param.AddParam("ucids", ids);
                NetworkHandler.Instance.Request(10203, param, SaleCardCallback, SaleErrorCallback);
            }
        });
    }

    /// <summary>
    /// Confirm button: sell opens the summary pop-up, switch returns to the lineup unchanged,
    /// select types 5, 6, 0 and 12 ask for confirmation through dialog_del, and other types do
    /// nothing.
    /// </summary>
    private void OnConfirm()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            if (mSelectedTable.Count > 0)
            {
                SellInfo.SetActive(true);
                SellCountValue.text = mSelectedTable.Count.ToString();
                SellPriceValue.text = mTotalValue.ToString();
                InitSellInfo();
            }
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page)
            {
                page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), mSelectIndex);
            });
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELECT)
        {
            if (mSelectType == 5)
            {
                string title = NLocalizer.get_single().get_info(9000065);
                string desc = NLocalizer.get_single().get_info(9000067);
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, title, desc, dialog_del);
                return;
            }
            else if (mSelectType == 6)
            {
                string title = NLocalizer.get_single().get_info(9000065);
                string desc = NLocalizer.get_single().get_info(9000066);
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, title, desc, dialog_del);
                return;
            }
            else if (mSelectType == 0)
            {
                string title = NLocalizer.get_single().get_info(9000065);
                string desc = NLocalizer.get_single().get_info(9000463);
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, title, desc, dialog_del);
            }
            else if (mSelectType == 12)
            {
                string title = NLocalizer.get_single().get_info(9000065);
                string desc = NLocalizer.get_single().get_info(9030115);
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, title, desc, dialog_del);
            }
        }
    }

    /// <summary>
    /// Entry point called by the pages that open this list; what selectType, selectIndex and
    /// selectPlace mean depends on style as described on the fields, and isQualitySelect keeps the
    /// current quality filter.
    /// </summary>
    public void SetInfo(UIManager.PageStyle style,
        int selectType = 0, int selectIndex = 0, int selectPlace = 0,
        bool isQualitySelect = false)
    {
		// Wait lock released at the end of UpdateView.
		WaitFlower.get_single().begin_lock();
        if (!isQualitySelect)
        {
            QualitySelect = 4;
        }
        // Moving between scan and sell rebuilds at once; any other change, or reselecting the same
        // style, sets init so the rebuild happens in Update after the fields below are set.
        if (mPageStyle == UIManager.PageStyle.PS_SCAN || mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            if (style == UIManager.PageStyle.PS_SCAN || style == UIManager.PageStyle.PS_SELL)
            {
                if (style != mPageStyle)
                {
                    mPageStyle = style;
                    UpdateView();
                }
                else
                {
                    mPageStyle = style;
                    init = true;
                }
            }
            else
            {
                mPageStyle = style;
                init = true;
            }
        }
        else
        {
            mPageStyle = style;
            init = true;
        }

        if (mPageStyle == UIManager.PageStyle.PS_DEFAULT)
        {
            FragmentView.SetActive(true);
            // The fragment view is shown at once while the player view is hidden through a
            // zero-delay TimerMgr wait; the other modes do the reverse.
            Single<TimerMgr>.Instance.Wait(0.0f, () => { PlayerView.SetActive(false); });
            Title2.SetActive(true);
            Title3.SetActive(true);
            QualityInfo.SetActive(false);
            ActiveGround1.enabled = false;
            Label_Title1.enabled = true;
            Label_Title1_Bold.enabled = false; 
            Label_Title3.enabled = false;
            Label_Title3_Bold.enabled = true;
            Label_Title2.enabled = true;
            Label_Title2_Bold.enabled = false;
            ActiveGround2.enabled = false;
            ActiveGround3.enabled = false;
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            PlayerView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0.0f, () => { FragmentView.SetActive(false); });
            QualityInfo.SetActive(true);
            // All filter labels turn white and the current one cyan; QualityLabel needs at least
            // QualitySelect + 1 entries, five for the default 4.
            NowQuality.text = QualityLabel[QualitySelect].text;
            for (int i = 0; i < QualityLabel.Count; ++i)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);
            Tip1.SetActive(true);
            Btn.SetActive(false);
            Btn3.SetActive(false);
            Tip2.SetActive(false);
            Tip4.SetActive(false);
            Title2.SetActive(true);
            Title3.SetActive(true);
            ActiveGround1.enabled = false;
            Label_Tip5.text = string.Empty;
            ActiveGround2.enabled = false;
            ActiveGround3.enabled = false;
            progressBar.SetActive(false);
            Btns.SetActive(true);
            cardInfo.SetActive(false);
            Label_Title1.enabled = false;
            Label_Title1_Bold.enabled = true;
            Label_Title3.enabled = true;
            Label_Title3_Bold.enabled = false;
            Label_Title2.enabled = true;
            Label_Title2_Bold.enabled = false;
            Label_Btn.text = NLocalizer.get_single().get_info(95);
            Label1_Name.text = NLocalizer.get_single().get_info(1010);
            // Shows the card count against 300, and at 300 or more hides Tip1 and shows a red
            // notice.
            Label1_Value.text = GameInfo.Cards.Count.ToString() + "/300";
            Label_Title1.text = NLocalizer.get_single().get_info(143);
            Label_Title1_Bold.text = NLocalizer.get_single().get_info(143);

            if (GameInfo.Cards.Count >= 300)
            {
                Tip1.SetActive(false);
                Label_Tip.text = Utility.RedColor(NLocalizer.get_single().get_info(53031));//艺人已满
            }
            else
            {
                Label_Tip.text = string.Empty;
            }
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            PlayerView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0.0f, () => { FragmentView.SetActive(false); });
            QualityInfo.SetActive(true);
            NowQuality.text = QualityLabel[QualitySelect].text;
            for (int i = 0; i < QualityLabel.Count; ++i)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);
            Btn.SetActive(true);
            Btn3.SetActive(true);
            Btns.SetActive(false);
            Tip1.SetActive(true);
            Tip2.SetActive(false);
            Tip4.SetActive(true);
            Label_Tip5.text = string.Empty;
            Label_Tip.text = string.Empty;
            progressBar.SetActive(false);
            cardInfo.SetActive(false);
            Label_Btn.text = NLocalizer.get_single().get_info(1028);
            Label_Btn3.text = NLocalizer.get_single().get_info(9000440);
            Btn.transform.GetComponent<UIButton>().isEnabled = false;
            Btn.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            Label1_Name.text = NLocalizer.get_single().get_info(1010);
            Label1_Value.text = mSelectedTable.Count.ToString();
            Label4_Name.gameObject.SetActive(false);
            Label4_Sprite.gameObject.SetActive(true);
            Label4_Value.text = mTotalValue.ToString();
            Title2.SetActive(true);
            Title3.SetActive(true);
            ActiveGround1.enabled = false;
            ActiveGround2.enabled = false;
            ActiveGround3.enabled = false;
            Label_Title1.enabled = true;
            Label_Title1_Bold.enabled = false; 
            Label_Title3.enabled = true;
            Label_Title3_Bold.enabled = false;
            Label_Title2.enabled = false;
            Label_Title2_Bold.enabled = true;
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            // Switch mode reads its slot from selectType and its league value from selectIndex.
            mPosition = selectType;
            mSelectIndex = selectIndex;
            PlayerView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0.0f, () => { FragmentView.SetActive(false); });
            QualityInfo.SetActive(true);
            NowQuality.text = QualityLabel[QualitySelect].text;
            for (int i = 0; i < QualityLabel.Count; ++i)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);
            Label_Tip.text = string.Empty;
            Tip1.SetActive(false);
            Label_Tip5.text = string.Empty;
            progressBar.SetActive(false);
            Btn.SetActive(false);
            Btn3.SetActive(false);
            Tip2.SetActive(false);
            Tip4.SetActive(false);
            Title2.SetActive(false);
            Title3.SetActive(false);
            Btns.SetActive(false);
            cardInfo.SetActive(false);
            ActiveGround1.enabled = false;
            Label_Title1.enabled = false;

            Label_Title1_Bold.enabled = true;
            Label_Title3.enabled = true;
            Label_Title3_Bold.enabled = false;
            Label_Btn.text = NLocalizer.get_single().get_info(135);
            
            Label2_Name.text = NLocalizer.get_single().get_info(51013);

            Label_Title1.text = NLocalizer.get_single().get_info(51014);
            Label_Title1_Bold.text = NLocalizer.get_single().get_info(51014);
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELECT)
        {
            // Select mode stores all three arguments before the deferred rebuild reads them.
            mSelectType = selectType;
            mSelectIndex = selectIndex;
            mSelectPlace = selectPlace;
            Tip1.SetActive(true);
            Tip2.SetActive(false);
            PlayerView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0.0f, () => { FragmentView.SetActive(false); });
            Btn.SetActive(false);
            Btn3.SetActive(false);
            QualityInfo.SetActive(true);
            NowQuality.text = QualityLabel[QualitySelect].text;
            for (int i = 0; i < QualityLabel.Count; ++i)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);
            progressBar.SetActive(false);
            Title2.SetActive(false);
            Title3.SetActive(false);
            Btns.SetActive(false);
            cardInfo.SetActive(false);
            ActiveGround1.enabled = false;
            // Btn is enabled here but stays hidden until mclick shows it for the multi-select
            // types.
            Btn.transform.GetComponent<UIButton>().isEnabled = true;
            Btn.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            Label_Title1.enabled = false;

            Label_Title1_Bold.enabled = true;
            Label_Title3.enabled = true;
            Label_Title3_Bold.enabled = false;
            Label_Title1.text = NLocalizer.get_single().get_info(9000042);
            Label_Title1_Bold.text = NLocalizer.get_single().get_info(9000042);
            Label_Tip.text = string.Empty;
            Label_Tip5.text = string.Empty;
            Tip4.SetActive(false);
            Label_Btn.text = NLocalizer.get_single().get_info(135);
            // Fusion hides the quality filter and shows the card.sc total row starting at 0 with
            // "n / 5" as the count.
            if (mSelectType == 0)
            {

                QualityInfo.SetActive(false);

                Tip4.SetActive(true);
                Label4_Name.gameObject.SetActive(true);
                Label4_Sprite.gameObject.SetActive(false);
                Label4_Name.text = NLocalizer.get_single().get_info(9000460);
                Label4_Value.text = "0";
                Label_Tip5.text = string.Empty;
                Label_Btn.text = NLocalizer.get_single().get_info(11313);

                Label1_Name.text = NLocalizer.get_single().get_info(9010054);
                Label1_Value.text = mSelectedTable.Count.ToString() + " / 5";
            }
            else if (mSelectType == 1 || mSelectType == 2 || mSelectType == 3
				|| mSelectType == 4 || mSelectType == 7 || mSelectType == 8 
				|| mSelectType == 9 || mSelectType == 10 || mSelectType == 11)
            {
                Tip1.SetActive(false);
                Tip2.SetActive(false);
            }
            else if (mSelectType == 5)
            {
                Label_Btn.text = NLocalizer.get_single().get_info(11313);
                Label1_Name.text = NLocalizer.get_single().get_info(1010);
                // Type 5 starts its count at mSelectPlace out of 2, the same cap mclick enforces.
                Label1_Value.text = mSelectPlace.ToString() +" / 2";
                Tip2.SetActive(false);
            }
            else if (mSelectType == 6)
            {
                Tip4.SetActive(true);
                Label4_Name.gameObject.SetActive(true);
                Label4_Sprite.gameObject.SetActive(false);
                QualityInfo.SetActive(false);
                Label4_Name.text = NLocalizer.get_single().get_info(9000396);

                // Type 6 limits are computed here from the target card before the deferred
                // rebuild, since the list filters on mMinQua and mclick caps on mAllCa.
                mMinQua = GameInfo.GetEvolMinQuality(GameInfo.GetCard(mSelectIndex));
                mAllCa = GameInfo.GetEvolCaNeed(GameInfo.GetCard(mSelectIndex));
                Label4_Value.text = GameInfo.EvolStatusResult.ucidc.ToString() + " / " + mAllCa.ToString();
                Label_Tip5.text = string.Empty;
                Label_Btn.text = NLocalizer.get_single().get_info(11313);

                Label1_Name.text = NLocalizer.get_single().get_info(9010054);

                Label1_Value.text = mSelectedTable.Count.ToString();
                Tip2.SetActive(false);
            }
            else if (mSelectType == 12)
            {

                Tip4.SetActive(true);
                Label4_Name.gameObject.SetActive(true);
                Label4_Sprite.gameObject.SetActive(false);
                QualityInfo.SetActive(false);
                Label4_Name.text = NLocalizer.get_single().get_info(9000396);

                // Type 12 reads the required count from element 3 of m in the AnjinEvolution entry
                // for the target's card._id.
                mAnJinKaMaterialNeed = GameCore.NewStaticData.Instance.AnjinEvolution[GameInfo.GetCard(mSelectIndex).card._id].m[3].a;
                Label4_Value.text = GameInfo.EvolStatusResult.ucidc.ToString() + " / " + mAnJinKaMaterialNeed.ToString();
                Label_Tip5.text = string.Empty;
                Label_Btn.text = NLocalizer.get_single().get_info(11313);

                Label1_Name.text = NLocalizer.get_single().get_info(9010054);

                Label1_Value.text = mSelectedTable.Count.ToString();
                Tip2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets selection, total and dropdown state; zeroing every card's sort_value keeps tags from
    /// one mode from affecting the next sort.
    /// </summary>
    private void Clear()
    {

        //当前选择单位
        this.mSelectedIndex = -1;
		//已经选中单位的选中状态处理
        this.mSelectedTable.Clear();
        this.openState = false;
        // Collapses the dropdown directly rather than through the tween.
        this.QualityScale.transform.localScale = new Vector3(1f, 0.001f, 1f);
        this.mTotalValue = 0;
        foreach (NetworkFrame.Card card in GameInfo.Cards)
        {
            card.sort_value = 0;
        }
    }
    
    /// <summary>
    /// Scan rows: every card that passes the quality filter, in the current order of
    /// GameInfo.Cards; counter grows only for added cards, so each model's Index is its row
    /// position.
    /// </summary>
    List<PlayerCardModel> ScanPlayerCardList
    {
        get
        {
            int counter = 0;
            List<PlayerCardModel> Temp = new List<PlayerCardModel>();
            foreach (NetworkFrame.Card card in GameInfo.Cards)
            {
                if (QualitySelect == 0 && card.card.q != 5)
                {
                    continue;
                }
                else if (QualitySelect == 1 && card.card.q != 4)
                {
                    continue;
                }
                else if (QualitySelect == 2 && card.card.q != 3)
                {
                    continue;
                }
                else if (QualitySelect == 3 && card.card.q > 2)
                {
                    continue;
                }
                else if (QualitySelect == 5 && card.card.q != 6)
                {
                    continue;
                }
                PlayerCardModel tempData = new PlayerCardModel();

                tempData.update_info(card, counter, this.gameObject);
                tempData.set_btn_active(NLocalizer.get_single().get_info(3000147));
                tempData.set_tip(string.Empty);
                tempData.CanSelect = true;
                Temp.Add(tempData);
                ++counter;
            }
            return Temp;
        }
    }

    /// <summary>
    /// Sell rows: cards passing the quality filter that are not training, not in the league list
    /// when LeagueType is above 1, not with c between 0 and 4, not the star-up or awake card and
    /// not the mSelectIndex card.
    /// </summary>
    List<PlayerCardModel> SellPlayerCardList
    {
        get
        {
            int counter = 0;
            List<PlayerCardModel> Temp = new List<PlayerCardModel>();
            foreach (NetworkFrame.Card card in GameInfo.Cards)
            {
                if (QualitySelect == 0 && card.card.q != 5)
                {
                    continue;
                }
                else if (QualitySelect == 1 && card.card.q != 4)
                {
                    continue;
                }
                else if (QualitySelect == 2 && card.card.q != 3)
                {
                    continue;
                }
                else if (QualitySelect == 3 && card.card.q > 2)
                {
                    continue;
                }
                else if (QualitySelect == 5 && card.card.q != 6)
                {
                    continue;
                }
                if (PlayerTrainDatar.m_train_list.Contains(card._id))
                {
                    continue;
                }
                if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                {
                    continue;
                }
                if (card.c >= 0 && card.c <= 4)
                {
                    continue;
                }
                if (PlayerTrainDatar.m_starup == card._id)
                {
                    continue;
                }
                if (PlayerTrainDatar.m_awake == card._id)
                {
                    continue;
                }
				
                PlayerCardModel tempData = new PlayerCardModel();
				
				tempData.update_info(card, counter, gameObject);
				tempData.CanCheck = true;
				tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
				tempData.CanSelect = true;
				// Row tip shows the card.p price next to a coin icon.
				tempData.set_tip(card.card.p.ToString());
				tempData.set_Coin();
				
				if (card._id != mSelectIndex)
				{
					Temp.Add(tempData);
					++counter;
				}
            }
            return Temp;
        }
    }

    /// <summary>
    /// Switch rows: cards whose card.c contains the slot, minus cards sharing card.card._id with a
    /// card already placed elsewhere, minus quality and league limits and duplicate names; the
    /// slot's occupant becomes current_card instead of a row.
    /// </summary>
    List<PlayerCardModel> SwitchPlayerCardList
    {
        get
        {
			NetworkFrame.Card selfCard;
            int counter = 0;
            List<PlayerCardModel> Temp = new List<PlayerCardModel>();

            // Occupant comes from the league list when mSelectIndex is above 0, otherwise from the
            // normal layout.
            if (mSelectIndex > 0)
            {
                selfCard = GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[mPosition]);
            }
            else
            {
                selfCard = GameInfo.GetLayoutCard(mPosition);
            }


            // Placed cards are the layout cards, or for league the existing cards named in
            // m_leaplayer_list; the occupant's card.card._id is left out so cards sharing it stay
            // listed.
            IEnumerable<NetworkFrame.Card> existedCards = GameInfo.GetLayoutCards();
            if (mSelectIndex > 0)
            {
                Dictionary<int, NetworkFrame.Card> map = new Dictionary<int, NetworkFrame.Card>();
                foreach (int key in PlayerTrainDatar.m_leaplayer_list)
                {
                    if (GameInfo.GetCard(key) != null)
                    {
                        map[key] = GameInfo.GetCard(key);
                    }
                }
                existedCards = map.Values;
            } 
            IEnumerable<int> exceptIDs = from x in existedCards
                                         where selfCard == null || x.card._id != selfCard.card._id
                                         select x.card._id;
            var searchResult = from x in GameInfo.Cards
                               where x.card.c.Contains(mPosition) && !exceptIDs.Contains(x.card._id)
                               select x;
            // An empty slot blanks the panel before any row is built.
            if (selfCard == null)
            {
                current_card = null;
                UpdateCurrentCard();
            }
            foreach (NetworkFrame.Card card in searchResult)
            {
                // Filters apply only to cards other than the occupant; the occupant skips straight
                // to the name check so it can become current_card.
                if (selfCard == null || card._id != selfCard._id) //不同艺人卡片
                {
                    if (QualitySelect == 0 && card.card.q != 5)
                    {
                        continue;
                    }
                    else if (QualitySelect == 1 && card.card.q != 4)
                    {
                        continue;
                    }
                    else if (QualitySelect == 2 && card.card.q != 3)
                    {
                        continue;
                    }
                    else if (QualitySelect == 3 && card.card.q > 2)
                    {
                        continue;
                    }
                    else if (QualitySelect == 5 && card.card.q != 6)
                    {
                        continue;
                    }

                    if (mSelectIndex > 0)
                    {
                        // League quality caps: a_card_qua for mSelectIndex 1 or LeagueType 2 or 4,
                        // s_card_qua otherwise.
                        if (mSelectIndex == 1 || GameInfo.Bank.LeagueType == 2 || GameInfo.Bank.LeagueType == 4)
                        {
                            if (card.card.q > GameCore.NewStaticData.Instance.NewLeagueConfig.a_card_qua)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (card.card.q > GameCore.NewStaticData.Instance.NewLeagueConfig.s_card_qua)
                            {
                                continue;
                            }
                        }
                    }

                    // League excludes cards already in the league list; the normal lineup excludes
                    // cards with c between 0 and 4.
                    if (mSelectIndex > 0)
                    {
                        if (PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                        {
                            continue;
                        }
                    }
                    else if (card.c >= 0 && card.c <= 4)
                    {
                        continue;
                    }
                }
                // Hides a card whose card.n matches the card in any other of the 5 slots; e.g.
                // filling slot 0 while slot 3 holds name X hides every X, and slot mPosition
                // itself is skipped so the occupant does not hide itself.
                bool haveSame = false;
                if (mSelectIndex > 0)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        if (i != mPosition)
                        {
                            if (GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[i]) != null)
                            {
                                if (GameInfo.GetCard(PlayerTrainDatar.m_leaplayer_list[i]).card.n.Equals(card.card.n))
                                {
                                    haveSame = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        if (i != mPosition)
                        {
                            if (GameInfo.GetLayoutCard(i) != null && GameInfo.GetLayoutCard(i).card.n.Equals(card.card.n))
                            {
                                haveSame = true;
                            }
                        }
                    }
                }
                if (!haveSame)
                {
                    PlayerCardModel tempData = new PlayerCardModel();
                    tempData.update_info(card, counter, gameObject);
                    tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                    tempData.set_tip(string.Empty);
                    tempData.CanSelect = true;
                    // Marks rows with higher card.q than the occupant, or all rows when the slot
                    // is empty.
                    if (selfCard == null || card.card.q > selfCard.card.q)
                    {
                        tempData.IsHighCard = true;
                    }
                    if (mSelectIndex >= 0)
                    {
                        tempData.IsSwitch = mSelectIndex;
                    }
                    // The occupant is shown in the panel rather than added as a row, so counter
                    // stays contiguous.
                    if (selfCard == null || card._id != selfCard._id)
                    {
                        Temp.Add(tempData);
                        ++counter;
                    }
                    else
                    {
                        current_card = card;
                        UpdateCurrentCard();
                    }
                }
            }
            return Temp;
        }
    }

    /// <summary>
    /// Select rows, filtered per mSelectType; the target card (mSelectIndex) skips the quality
    /// filter so it still reaches its case and can become current_card.
    /// </summary>
    List<PlayerCardModel> SelectPlayerCardList
    {
        get
        {
            int counter = 0;
            List<PlayerCardModel> Temp = new List<PlayerCardModel>();
            PlayerCardModel tempData = new PlayerCardModel();
            if (mSelectType != 10)
            {
                foreach (NetworkFrame.Card card in GameInfo.Cards)
                {
                    if (card._id != mSelectIndex)
                    {
                        if (QualitySelect == 0 && card.card.q != 5)
                        {
                            continue;
                        }
                        else if (QualitySelect == 1 && card.card.q != 4)
                        {
                            continue;
                        }
                        else if (QualitySelect == 2 && card.card.q != 3)
                        {
                            continue;
                        }
                        else if (QualitySelect == 3 && card.card.q > 2)
                        {
                            continue;
                        }
                        else if (QualitySelect == 5 && card.card.q != 6)
                        {
                            continue;
                        }
                    }
                    switch (mSelectType)
                    {
                        // Fusion: only card.q 3 or more, skipping cards with c between 0 and 4, in
                        // training, being starred up or in the league list when LeagueType is
                        // above 1.
                        case 0:
                            {
                                if (card.card.q >= 3)
                                {
                                    if (card.c >= 0 && card.c <= 4)
                                    {
                                        continue;
                                    }
                                    if (PlayerTrainDatar.m_train_list.Contains(card._id))
                                    {
                                        continue;
                                    }
                                    if (PlayerTrainDatar.m_starup == card._id)
                                    {
                                        continue;
                                    }
                                    if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                                    {
                                        continue;
                                    }
                                    tempData = new PlayerCardModel();
                                    tempData.update_info(card, counter, this.gameObject);
                                    tempData.CanCheck = true;
                                    tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                    tempData.CanSelect = true;

                                    Temp.Add(tempData);
                                    ++counter;
                                }
                            }
                            break;
                        // Training lists every card; rows are disabled with a tip when lv is at
                        // the card's maximum, at or above the bank lv, or the card is already
                        // training.
                        case 1:
                            {
                                tempData = new PlayerCardModel();
                                tempData.update_info(card, counter, this.gameObject);
                                if (card.lv >= GameInfo.get_card_max_lv(card))
                                {
                                    tempData.buttonEnable = false;
                                    tempData.set_tip(NLocalizer.get_single().get_info(204002));
                                }
                                else if (card.lv >= GameInfo.Bank.lv)
                                {
                                    tempData.buttonEnable = false;
                                    tempData.set_tip(NLocalizer.get_single().get_info(9000373));
                                }
                                else if (PlayerTrainDatar.m_train_list.Contains(card._id))
                                {
                                    tempData.buttonEnable = false;
                                    tempData.set_tip(NLocalizer.get_single().get_info(168));
                                }
                                tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                tempData.CanSelect = true;
                                if (card._id != mSelectIndex)
                                {
                                    Temp.Add(tempData);
                                    ++counter;
                                }
                                else
                                {
                                    current_card = card;
                                    UpdateCurrentCard();
                                }
                            }
                            break;
                        case 2:
                            {
                                tempData = new PlayerCardModel();
                                tempData.update_info(card, counter, this.gameObject);
                                // Star-up rows are disabled when s has reached the card's maximum
                                // or 10.
                                if (card.s >= GameInfo.get_card_max_star(card) || card.s == 10)
                                {
                                    tempData.buttonEnable = false;
                                    tempData.set_tip(NLocalizer.get_single().get_info(163));
                                }
                                tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                tempData.CanSelect = true;
                                if (card._id != mSelectIndex)
                                {
                                    Temp.Add(tempData);
                                    ++counter;
                                }
                                else
                                {
                                    current_card = card;
                                    UpdateCurrentCard();
                                }
                            }
                            break;
                        case 3:
                            {
                                tempData = new PlayerCardModel();
                                tempData.update_info(card, counter, this.gameObject);
                                // Wash rows at lv 1 are disabled; others show a tip formatted with
                                // the card's ql.
                                if (card.lv == 1)
                                {
                                    tempData.CanSelect = true;
                                    tempData.buttonEnable = false;
                                    tempData.set_tip(NLocalizer.get_single().get_info(163002));
                                    tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                }
                                else
                                {
                                    tempData.set_tip(string.Format(NLocalizer.get_single().get_info(163001), card.ql));
                                    tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                    tempData.CanSelect = true;
                                }
                                if (card._id != mSelectIndex)
                                {
                                    Temp.Add(tempData);
                                    ++counter;
                                }
                                else
                                {
                                    current_card = card;
                                    UpdateCurrentCard();
                                }
                            }
                            break;
                        case 4:
                            {
                                // Awakening lists card.q 3 to 5; rows whose x has reached
                                // config[2] of their quality entry are disabled, others show ca
                                // against GetEvolCaNeed.
                                if (card.card.q < 3)
                                {
                                    continue;
                                }
                                if (card.card.q == 6)
                                {
                                    continue;
                                }
                                tempData = new PlayerCardModel();
                                tempData.update_info(card, counter, this.gameObject);
                                if (card.x >= GameCore.NewStaticData.Instance.SystemQualityList[card.card.q].config[2])
                                {
                                    tempData.buttonEnable = false;
                                    tempData.set_tip(NLocalizer.get_single().get_info(164));
                                }
                                else
                                {
                                    tempData.set_tip(string.Format(NLocalizer.get_single().get_info(9000060), card.ca, GameInfo.GetEvolCaNeed(card)));
                                }
                                tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                tempData.CanSelect = true;
                                if (card._id != mSelectIndex)
                                {
                                    Temp.Add(tempData);
                                    ++counter;
                                }
                                else
                                {
                                    current_card = card;
                                    UpdateCurrentCard();
                                }
                            }
                            break;
                        // Type 5 lists cards sharing the target's card.i except the target; busy
                        // cards stay visible but cannot be picked or have their button disabled,
                        // with a tip.
                        case 5:
                            {
                                if (card._id == mSelectIndex || card.card.i != GameInfo.GetCard(mSelectIndex).card.i)
                                {
                                    continue;

                                }
                                else
                                {
                                    tempData = new PlayerCardModel();
                                    tempData.update_info(card, counter, this.gameObject);
                                    if (card.c >= 0 && card.c <= 4)
                                    {
                                        tempData.CanSelect = false;
                                        tempData.set_tip(NLocalizer.get_single().get_info(570));
                                    }
                                    else if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                                    {
                                        tempData.buttonEnable = false;
                                        tempData.set_tip(NLocalizer.get_single().get_info(570));
                                    }
                                    else if (PlayerTrainDatar.m_train_list.Contains(card._id))
                                    {
                                        tempData.CanSelect = false;
                                        tempData.set_tip(NLocalizer.get_single().get_info(168));
                                    }
                                    else if (PlayerTrainDatar.m_starup == card._id)
                                    {
                                        tempData.CanSelect = false;
                                        tempData.set_tip(NLocalizer.get_single().get_info(9000364));
                                    }
                                    else
                                    {
                                        tempData.CanCheck = true;
                                        tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                        tempData.CanSelect = true;
                                    }

                                    if (card._id != mSelectIndex)
                                    {
                                        Temp.Add(tempData);
                                        ++counter;
                                    }
                                }
                            }
                            break;
                        // Type 6 lists cards with card.q at least mMinQua, sharing the target's
                        // card.i and not busy; rows are flagged IsCata.
                        case 6:
                            {
                                if (card.card.q < mMinQua)
                                {
                                    continue;
                                }

                                if (card.c >= 0 && card.c <= 4)
                                {
                                    continue;
                                }
                                if (PlayerTrainDatar.m_train_list.Contains(card._id))
                                {
                                    continue;
                                }
                                if (PlayerTrainDatar.m_starup == card._id)
                                {
                                    continue;
                                }

                                if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                                {
                                    continue;
                                }

                                if (card.card.i != GameInfo.GetCard(mSelectIndex).card.i)
                                {
                                    continue;
                                }

                                // Once the target's x has reached config[2] for its quality, cards
                                // that are the target or differ in card.i are skipped.
                                if ((GameInfo.GetCard(mSelectIndex).x >= GameCore.NewStaticData.Instance.SystemQualityList[GameInfo.GetCard(mSelectIndex).card.q].config[2])
                                    && ((card._id == mSelectIndex || card.card.i != GameInfo.GetCard(mSelectIndex).card.i)))
                                {
                                    continue;
                                }
                                tempData = new PlayerCardModel();
                                tempData.update_info(card, counter, this.gameObject);
                                tempData.CanCheck = true;
                                tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                                tempData.CanSelect = true;
                                tempData.IsCata = true;

                                if (card._id != mSelectIndex)
                                {
                                    Temp.Add(tempData);
                                    ++counter;
                                }
                            }
                            break;
						// Inherit source: card.q 3 or more, both mSelectIndex and mSelectPlace
						// cards are kept out of the rows, and the mSelectIndex card fills the
						// panel.
						case 7:
						{
							if (card.card.q < 3)
							{
								continue;
							}
							tempData = new PlayerCardModel();
							tempData.update_info(card, counter, this.gameObject);
							
							if (PlayerTrainDatar.m_train_list.Contains(card._id))
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(168));
							}
							else if (card.lv >= GameInfo.get_card_max_lv(card))
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(204002));
							}

                            tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
							tempData.CanSelect = true;
							
							if (card._id != mSelectIndex && card._id != mSelectPlace)
							{
								Temp.Add(tempData);
								++counter;
							}
							else if (card._id == mSelectIndex)
							{
								current_card = card;
								UpdateCurrentCard();
							}
						}
						break;
						// Inherit target: rows are disabled when busy or when lv does not exceed
						// the source card's lv, and the mSelectPlace card fills the panel,
						// matching CurrentDetail.
						case 8:
						{
							if (card.card.q < 3)
							{
								continue;
							}
							tempData = new PlayerCardModel();
							tempData.update_info(card, counter, this.gameObject);
							
							if (card.c >= 0 && card.c <= 4)
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(570));
							}
							else if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(570));
							}
							else if (card.lv <= GameInfo.GetCard(mSelectIndex).lv)
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(53265));
							}
							else if (PlayerTrainDatar.m_train_list.Contains(card._id))
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(168));
							}
							else if (PlayerTrainDatar.m_starup == card._id)
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(9000364));
							}
							else if (PlayerTrainDatar.m_awake == card._id)
							{
								tempData.buttonEnable = false;
								tempData.set_tip(NLocalizer.get_single().get_info(9000365));
							}
							
                            tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
							tempData.CanSelect = true;
							
							if (card._id != mSelectIndex && card._id != mSelectPlace)
							{
								Temp.Add(tempData);
								++counter;
							}
							else if (card._id == mSelectPlace)
							{
								current_card = card;
								UpdateCurrentCard();
							}
							
						}
						break;
						case 9:
						{
                            // Super star candidates must meet the superStarConfig minimums for
                            // card.q and lv.
                            if (card.card.q < GameCore.NewStaticData.Instance.superStarConfig.player_q_min || card.lv < GameCore.NewStaticData.Instance.superStarConfig.player_lv_min)
							{
								continue;
							}

							tempData = new PlayerCardModel();
							tempData.update_info(card, counter, this.gameObject);

                            tempData.CanCheck = false;
                            tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
							tempData.CanSelect = true;

							if (card._id != mSelectIndex)
							{
								Temp.Add(tempData);
								++counter;
							}
							else
							{
								current_card = card;
								UpdateCurrentCard();
							}
						}
						break;
                        case 11:
                        {
                            // Keeps only x 3 with card.q 4 at s 8 or card.q 5 at s 9; e.g. q 5, s
                            // 9, x 3 is kept while q 5, s 8 is skipped, and the card must also
                            // have an AnjinEvolution entry.
                            if (card.x != 3 || ((card.card.q != 4 || card.s != 8) && (card.card.q != 5 || card.s != 9)))
                            {
                                continue;
                            }

                            if (!GameCore.NewStaticData.Instance.AnjinEvolution.ContainsKey(card.card._id))
                            {
                                continue;
                            }

                            tempData = new PlayerCardModel();
                            tempData.update_info(card, counter, this.gameObject);

                            tempData.CanCheck = false;

                            if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                            {
                                tempData.set_tip(NLocalizer.get_single().get_info(9030133));
                                tempData.buttonEnable = false;
                            }

                            tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                            tempData.CanSelect = true;

                            if (card._id != mSelectIndex)
                            {
                                Temp.Add(tempData);
                                ++counter;
                            }
                            else
                            {
                                current_card = card;
                                UpdateCurrentCard();
                            }
                        }
                        break;
                        case 12:
                        {
                            // Type 12 lists only cards whose card.card._id equals mSelectPlace and
                            // that are not busy; rows are checkable and flagged IsCata.
                            if (card.card._id != mSelectPlace)
                            {
                                continue;
                            }

                            if (card.c >= 0 && card.c <= 4)
                            {
                                continue;
                            }
                            if (PlayerTrainDatar.m_train_list.Contains(card._id))
                            {
                                continue;
                            }
                            if (PlayerTrainDatar.m_starup == card._id)
                            {
                                continue;
                            }

                            if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(card._id))
                            {
                                continue;
                            }
                            tempData = new PlayerCardModel();
                            tempData.update_info(card, counter, this.gameObject);
                            tempData.CanCheck = true;
                            tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                            tempData.CanSelect = true;
                            tempData.IsCata = true;

                            if (card._id != mSelectIndex)
                            {
                                Temp.Add(tempData);
                                ++counter;
                            }
                        }
                        break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Type 10 rows come from SuperStarData.SuperList, skipping the entry whose p._id
                // equals mSelectIndex; infoClick applies the same filter so its row index points
                // at the same entry.
                foreach (NetworkFrame.Super mySuper in Single<SuperStarData>.Instance.SuperList)
                {

                    tempData = new PlayerCardModel();
                    tempData.isSuperStarInvitation = true;
                    tempData.update_info(mySuper.p, counter, this.gameObject, mySuper.u);
                    tempData.CanCheck = false;
                    tempData.set_btn_active(NLocalizer.get_single().get_info(11113));
                    tempData.CanSelect = true;

                    if (mySuper.p._id != mSelectIndex)
                    {
                        Temp.Add(tempData);
                        ++counter;
                    }
                }

                // The panel shows the super team member at CurrentPos when one is stored there.
                if (Single<SuperStarData>.Instance.CurrentPos >= 0 &&
                    Single<SuperStarData>.Instance.superTeam.ContainsKey(Single<SuperStarData>.Instance.CurrentPos))
                {
                    current_card = Single<SuperStarData>.Instance.superTeam[Single<SuperStarData>.Instance.CurrentPos].p;
                    UpdateCurrentCard();
                }
            }
            // For types other than 0 and 5, mSelectIndex 0 means no target, so the panel is
            // blanked even if a case above filled it.
            if (mSelectType != 0 && mSelectType != 5 && mSelectIndex == 0)
            {
                current_card = null;
                UpdateCurrentCard();
            }
            return Temp;
        }
    }
}
