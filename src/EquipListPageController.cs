/*
 * Runs an equipment list page with three list modes: browse (PS_SCAN), bulk sell (PS_SELL) and
 * pick an equip for a lineup slot (PS_SWITCH). A fourth mode, PS_DEFAULT, shows FragmentView
 * instead of the list. The public SetInfo overloads store the mode, slot, position and state, then
 * set up the panels and labels. They either rebuild the list at once through UpdateView or set
 * init so that Update rebuilds it on the next frame. UpdateView sorts GameInfo's equip lists,
 * EquipList filters them into SelectEquipModel rows, and InitEquipViewList hands those rows to a
 * pooled scrolling view. The index-based handlers (mclick, infoClick, btnClick) update the shared
 * selection state in mSelectedIndex, preModel, mSelectedTable and mTotalPrice; selling and
 * equipping send network requests whose callbacks update GameInfo or PlayerTrainDatar and then
 * reload this page or return to LineUpPage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using meltania;

public class EquipListPageController : Page
{
    private const int maxCount = 10;
    /// <summary>
    /// Sell-mode selection, keyed by the row Index that EquipList assigns (the position in the last
    /// built list), with the raw Equip as the value. UpdateView calls Clear before every rebuild,
    /// so keys never outlive the list they index. The values' _id fields are what OnSellConfirm
    /// sends to the server.
    /// </summary>
    private Dictionary<int, Equip> mSelectedTable = new Dictionary<int, Equip>();
    public GameObject FragmentView;
    public GameObject EquipView;

    public UILabel Label1_Name;
    public UILabel Label1_Value;

    public UILabel Label2_Name;
    public UILabel Label2_Value;
    public UILabel Label3_Value;

    public Transform Grid;

    /// <summary>
    /// Slot within the lineup position. Together with mPosition it forms the key mPosition * 20 +
    /// mSlot in PlayerTrainDatar.m_leagear_list, and it is compared with data.c in mclick and
    /// passed to GameInfo.GetSlotIndex.
    /// </summary>
    int mSlot = 0;
    int mPosition = 0;
    /// <summary>
    /// Cast to EQUIP_TYPE to choose which GameInfo equip list is shown. It stays -1 until
    /// SetInfo(style, type) or the switch branch of UpdateView assigns it.
    /// </summary>
    int mType = -1;
    /// <summary>
    /// Arrives as the state argument of SetInfo and goes back to LineUpPage.Init on return. Zero
    /// means the normal lineup. Any value above 0 routes Replace and EquipList to the
    /// m_leagear_list path, and 3 or more also makes Replace send request 158009.
    /// </summary>
    int mSelecteIndex = 0;
    /// <summary>
    /// Row index of the single highlighted row in scan and switch modes. Clear and
    /// SwitchErrorCallback set it to -1, meaning no row is highlighted.
    /// </summary>
    int mSelectedIndex = 0;
    UIManager.PageStyle mPageStyle;
    /// <summary>
    /// Read by Update: while it is above zero, the deferred rebuild waits and only the scroll bar
    /// is reset.
    /// </summary>
    int mScrollIndex = 0;
    int mCount = 0;
    /// <summary>
    /// Running sum of GetEquipSellPrice over the entries of mSelectedTable. Every add or remove of
    /// an entry adjusts it by that same equip's price, and Clear zeroes it together with the table,
    /// so the two always agree.
    /// </summary>
    int mTotalPrice = 0;

    public UIScrollBar ScrollBar;
    public GameObject Tip1;
    public GameObject Tip2;
    public GameObject Tip3;
    public GameObject Title2;
    public GameObject SellInfo;

    public GameObject QualityInfo;
    public TweenScale QualityScale;
    public List<UILabel> QualityLabel;
    public UILabel NowQuality;
    /// <summary>
    /// Index into QualityLabel for the active quality filter. Values 0 to 3 filter rows in
    /// EquipList; 4 keeps every equip, and OnDisable and SetInfo (without isQualitySelect) restore
    /// it to 4.
    /// </summary>
    int QualitySelect = 4;

    public UILabel SellCountValue;
    public UILabel SellPriceValue;
    public Transform SellTable;
    public UIScrollBar SellScrollBar;

    /// <summary>
    /// Cards reused by the sell summary panel. InitSellInfo only instantiates new ones when the
    /// selection outgrows this list, and hides the extras instead of destroying them.
    /// </summary>
    List<GameObject> SellItems = new List<GameObject>();

    public GameObject cardInfo;
    public GameObject Btn_Upgrade;
    public GameObject Btn_Sell;

    public UILabel Label_Title1;
    public UILabel Label_Title2;
    public UILabel Label_Title1_Bold;
    public UILabel Label_Title2_Bold;

    public GameObject Btn;

    public UILabel Label_Btn_Upgrade;
    public UILabel Label_Btn_Sell;

    /// <summary>
    /// Model of the last highlighted row. When that row's view is no longer in the pool, its
    /// BeSelected flag is cleared through this model instead. OnUpgrade also reads its Equip to
    /// decide which page to open, so it must be set by an earlier mclick.
    /// </summary>
    SelectEquipModel preModel;

    /// <summary>
    /// Equip currently worn in the target slot in switch mode. EquipList sets it, and
    /// UpdateCurrentEquip shows it in cardInfo.
    /// </summary>
    Equip current_equip = null;

    /// <summary>
    /// Set by SetInfo when the rebuild is deferred. Update clears it and calls UpdateView on the
    /// next frame where mScrollIndex is 0.
    /// </summary>
    bool init = false;

    /// <summary>
    /// Tracks whether the quality dropdown is expanded, so OnQualitySet knows which direction to
    /// play QualityScale.
    /// </summary>
    bool openState = false;

    void Awake()
    {
        mType = -1;
        ScrollBar.scrollValue = 0f;
        ScrollBar.gameObject.SetActive(true);
    }

    UISprite m_head;
    /// <summary>
    /// While init is set, the scroll bar is pinned to the top each frame. Once mScrollIndex is 0,
    /// the flag is dropped and UpdateView rebuilds the list, which also releases the WaitFlower
    /// lock taken in SetInfo. The back callback is re-registered on every frame that init is set.
    /// </summary>
    void Update()
    {
        if (init == true)
        {
            if (mScrollIndex > 0)
            {
                ScrollBar.scrollValue = 0f;
            }
            else
            {
                init = false;
                ScrollBar.scrollValue = 0f;
                UpdateView();
            }

            Single<UIManager.UIHelper>.Instance.BackCallback = OnBack;
        }
    }

    /// <summary>
    /// In switch mode, back returns to LineUpPage at the same position with the same state. Every
    /// other mode goes to MainPage.
    /// </summary>
    void OnBack()
    {
        switch (mPageStyle)
        {
            case UIManager.PageStyle.PS_SWITCH:
                UIManager.UIHandler.Instance.ShowPage("LineUpPage",
                    delegate(GameObject page)
                    {
                        page.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), mSelecteIndex);
                    });
                break;
            default:
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                break;
        }
    }

    void Reset()
    {
        while (mScrollIndex > 0)
        {
            ScrollBar.scrollValue = 0f;
        }
        ScrollBar.scrollValue = 0f;
    }

    /// <summary>
    /// Registers OnBack as the back handler while the page is active; OnDisable clears it again.
    /// </summary>
    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("PLBG", isAnim);
        Single<UIManager.UIHelper>.Instance.BackCallback = OnBack;
        
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_EQUIP_LIST);
    }

    /// <summary>
    /// Drops the sell selection, the total and the highlight, and restores the quality filter to 4,
    /// so the next opening starts from a clean state.
    /// </summary>
    void OnDisable()
    {
        Clear();
        QualitySelect = 4;

        Single<UIManager.UIHelper>.Instance.BackCallback = null;
    }

    /// <summary>
    /// While a guide is running, an info click acts as a plain selection through mclick. Otherwise
    /// it opens DetailInfoControl for the equip at that row index.
    /// </summary>
    void infoClick(int index)
    {
        if (NaGuider.get_single().is_in_guide())
        {
            mclick(index);
			return;
        }
        UIManager.UIHandler.Instance.ShowControl("DetailInfoControl",
          delegate(GameObject control)
          {
              control.GetComponent<DetailInfoController>().SetInfo(_guiViewPool.GetEquipUnitByIndex(index).get_raw_equip());
          });
    }
    /// <summary>
    /// Opens the detail control for the equip shown in cardInfo, which is current_equip; it may be
    /// null when the slot is empty.
    /// </summary>
    void OnCurrent()
    {
        UIManager.UIHandler.Instance.ShowControl("DetailInfoControl",
            delegate(GameObject control)
            {
                control.GetComponent<DetailInfoController>().SetInfo(current_equip);
            });
    }
    /// <summary>
    /// Handles a click on a row index. It returns early when the pool is not built yet, when the
    /// row has no live view, or when either the view's unit or the pool's unit reports it cannot be
    /// selected. After that it branches on mPageStyle: sell toggles membership in mSelectedTable,
    /// while switch and scan move the single highlight.
    /// </summary>
    void mclick(int index)
    {
        if (_guiViewPool == null)
            return;
        GUIView<SelectEquipModel> _view;
        if (!_guiViewPool.TryGetEquipViewByIndex(index, out _view))
            return;

        SelectEquipView sv = _view as SelectEquipView;
        if (!sv.EquipUnit.get_can_select())
            return;

		if (!_guiViewPool.GetEquipUnitByIndex(index).get_can_select())
			return;

		ClientEventSys.get_single().send_event(ClientEventType.SELECT_PLAYER);
        // Toggle: an index already in the table is unmarked, removed, and its price subtracted;
        // any other index is marked, added, and its price added. For example, selecting equips
        // priced 100 and 250 gives a total of 350, and clicking the first again leaves 250.
        if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            if (mSelectedTable.ContainsKey(index))
            {
                sv.set_mark(false);
                mSelectedTable.Remove(index);
                Equip equip = _guiViewPool.GetEquipUnitByIndex(index).get_raw_equip();
                mTotalPrice -= NewStaticData.Instance.GetEquipSellPrice(equip.data._id, equip.lv);
            }
            else
            {
                sv.set_mark(true);
                mSelectedTable.Add(index, _guiViewPool.GetEquipUnitByIndex(index).get_raw_equip());
                Equip equip = _guiViewPool.GetEquipUnitByIndex(index).get_raw_equip();
                mTotalPrice += NewStaticData.Instance.GetEquipSellPrice(equip.data._id, equip.lv);
            }

            Label3_Value.text = mTotalPrice.ToString();

            // The Sell button is usable only while at least one equip is selected.
            if (mSelectedTable.Count > 0)
                Btn_Sell.transform.GetComponent<UIButton>().isEnabled = true;
            else
                Btn_Sell.transform.GetComponent<UIButton>().isEnabled = false;

            // When every row in DataList is selected, the Upgrade button's label switches to text
            // 9000441, otherwise 9000440. OnUpgrade tests the same condition to choose between
            // clear-all and select-all.
            if (mSelectedTable.Count >= _guiViewPool.DataList.Count)
                Label_Btn_Upgrade.text = NLocalizer.get_single().get_info(9000441);
            else
                Label_Btn_Upgrade.text = NLocalizer.get_single().get_info(9000440);

            Label_Btn_Sell.color = new Color(0.25f, 0.25f, 0.25f);
            Label1_Value.text = mSelectedTable.Count.ToString();
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            // Only an equip whose data.c equals mSlot can be picked. Any other shows a
            // confirm-only dialog (text 26005) and leaves the highlight unchanged.
            if (_guiViewPool.GetEquipUnitByIndex(index).get_raw_equip().data.c != mSlot)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, 26005, false);
                return;
            }

          
            // Removes the previous highlight through its view while that row is still in the pool.
            // Otherwise it clears BeSelected on the saved model so the old row is no longer
            // flagged.
            if (_guiViewPool.TryGetEquipViewByIndex(mSelectedIndex, out _view))
            {
                SelectEquipView __view = _view as SelectEquipView;
			    __view.set_mark(false);
			    __view.EquipUnit.set_btn_active(false);
            }
            else if (preModel != null)
            {
                preModel.BeSelected = false;
            }
            mSelectedIndex = index;
            sv.set_mark(true);
            preModel = sv.Data;
            sv.EquipUnit.set_btn_active(true);

        }
        else if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {

            if (_guiViewPool.TryGetEquipViewByIndex(mSelectedIndex, out _view))
            {
                SelectEquipView __view = _view as SelectEquipView;
                __view.set_mark(false);
                __view.EquipUnit.set_btn_active(false);
            }
            else if (preModel != null)
            {
                preModel.BeSelected = false;
            }

            mSelectedIndex = index;
            sv.set_mark(true);
            preModel = sv.Data;
            // For equips that is_bizhang accepts, Upgrade is always enabled. For others it is
            // disabled once lv reaches the qh of their CommonEquipData: lv 10 with qh 10 disables
            // it, lv 9 enables it.
            if (NewStaticData.is_bizhang(sv.EquipUnit.get_raw_equip().i))
            {
                Btn_Upgrade.transform.GetComponent<UIButton>().isEnabled = true;
            }
            else
            {
                if (sv.EquipUnit.get_raw_equip().lv >= (NewStaticData.Instance.GetData(sv.EquipUnit.get_raw_equip().data._id) as CommonEquipData).qh)
                {
                    Btn_Upgrade.transform.GetComponent<UIButton>().isEnabled = false;
                }
                else
                {
                    Btn_Upgrade.transform.GetComponent<UIButton>().isEnabled = true;
                }
            }
            Label_Btn_Upgrade.color = new Color(0.25f, 0.25f, 0.25f);
            sv.EquipUnit.set_btn_active(true);

        }
    }

    /// <summary>
    /// In sell mode this button selects or clears every row. In the other modes it opens a
    /// strengthen page for preModel's equip.
    /// </summary>
    void OnUpgrade()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            // If everything is selected, each row is deselected and its price subtracted.
            // Otherwise only rows not yet in the table are added, so no price is counted twice;
            // selecting all of 3 rows when 1 is already chosen adds just the other 2 prices.
            if (mSelectedTable.Count >= _guiViewPool.DataList.Count)
            {
                foreach (var item in _guiViewPool.DataList)
                {
                    if (mSelectedTable.ContainsKey(item.Index))
                    {
                        item.BeSelected = false;
                        mSelectedTable.Remove(item.Index);
                        mTotalPrice -= NewStaticData.Instance.GetEquipSellPrice(item.Equip.data._id, item.Equip.lv);
                    }
                }
            }
            else
            {
                foreach (var item in _guiViewPool.DataList)
                {
                    if (!mSelectedTable.ContainsKey(item.Index))
                    {
                        item.BeSelected = true;
                        mSelectedTable.Add(item.Index, item.Equip);
                        mTotalPrice += NewStaticData.Instance.GetEquipSellPrice(item.Equip.data._id, item.Equip.lv);
                    }
                }
            }
            Label3_Value.text = mTotalPrice.ToString();
            _guiViewPool.updateSelect();
            if (mSelectedTable.Count >= _guiViewPool.DataList.Count)
                Label_Btn_Upgrade.text = NLocalizer.get_single().get_info(9000441);
            else
                Label_Btn_Upgrade.text = NLocalizer.get_single().get_info(9000440);
            Label1_Value.text = mSelectedTable.Count.ToString();
            // Both branches set the same label colour; only the button's enabled state depends on
            // whether anything is selected.
            if (mSelectedTable.Count > 0)
            {
                Btn_Sell.transform.GetComponent<UIButton>().isEnabled = true;
                Btn_Sell.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            }
            else
            {
                Btn_Sell.transform.GetComponent<UIButton>().isEnabled = false;
                Btn_Sell.transform.Find("LblBtn").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            }
        }
        else
        {
            // The equip goes to HubiQiangHuaPage when is_bizhang accepts its i, and to
            // EquipStrengthenPage otherwise.
            if (NewStaticData.is_bizhang(preModel.Equip.i))
            {
                UIManager.UIHandler.Instance.ShowPage("HubiQiangHuaPage",
                    delegate(GameObject page)
                    {
                        page.GetComponent<HubiQiangHuaPageController>().set_info(preModel.Equip, true);
                    });
            }
            else
            {
                UIManager.UIHandler.Instance.ShowPage("EquipStrengthenPage",
                    delegate(GameObject page)
                    {
                        page.GetComponent<EquipStrengthenPageController>().SetInfo(preModel.Equip);
                    });
            }
        }
    }

    /// <summary>
    /// Opens the sell summary only in sell mode with a non-empty selection, filling in the count
    /// and the total before building the cards.
    /// </summary>
    void OnSell()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SELL && mSelectedTable.Count > 0)
        {
            SellInfo.SetActive(true);
            SellCountValue.text = mSelectedTable.Count.ToString();
            SellPriceValue.text = mTotalPrice.ToString();
            InitSellInfo();
        }
    }


    /// <summary>
    /// Fills SellTable with one card per selected equip inside the LoadRes callback, reusing cards
    /// from SellItems. Cards beyond the selection are hidden: with 5 cards and 3 selections, cards
    /// 3 and 4 are deactivated. If the prefab is null, i stays 0 and every card is hidden. The grid
    /// is repositioned afterwards.
    /// </summary>
    void InitSellInfo()
    {
        SellScrollBar.scrollValue = 0f;
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/EquipUnit",
            delegate(UnityEngine.Object prefab)
            {
                int i = 0;
                if (prefab != null)
                {
                    foreach (var item in mSelectedTable.Values)
                    {
                        // A new card is instantiated only when i reaches the end of the pool, so
                        // the pool grows by exactly the number of missing cards.
                        if (i >= SellItems.Count)
                        {
                            GameObject card = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, SellTable);
                            card.transform.localPosition = new Vector3(0f, 0f, 0f);
                            SellItems.Add(card);
                        }
                        else
                        {
                            SellItems[i].SetActive(true);
                        }

                        SellItems[i].GetComponent<EquipUnitController>().SetInfo(item);
                        SellItems[i].GetComponent<EquipUnitController>().DragEnable(true);
                        i++;
                    }
                }
                for (int j = i; j < SellItems.Count; j++)
                {
                    SellItems[j].SetActive(false);
                }

                SellTable.GetComponent<UIGrid>().Reposition();


            }
        );


    }

    void OnCloseSell()
    {
        SellInfo.SetActive(false);
    }

    /// <summary>
    /// Asks for confirmation, with the total formatted into text 9000381. On "confirm" with a
    /// non-empty selection, it sends request 10403 with the uid and the selected _id values joined
    /// by "-".
    /// </summary>
    void OnSellConfirm()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 173,
            string.Format(NLocalizer.get_single().get_info(9000381), mTotalPrice.ToString()),
            delegate(string msg)
            {
                if (msg == "confirm" && mSelectedTable.Count > 0)
                {
                    var args = new NetworkArgument();
                    args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    string uiids = string.Empty;
                    int size = 0;
                    foreach (var item in mSelectedTable.Values)
                    {
                        // size++ is compared before it increments, so only the first id gets no
                        // separator: ids 12, 34 and 56 become "12-34-56".
                        if (size++ != 0)
                            uiids = uiids + "-" + item._id;
                        else
                            uiids += item._id;
                    }
                    args.AddParam("uiids", uiids);

                    NetworkHandler.Instance.Request(10403, args, SaleEquipCallback, SaleErrorCallback);
                }

            }, false);
    }

    /// <summary>
    /// On a successful sale, the bank data from the reply is stored and each sold equip is removed
    /// from GameInfo. This must happen before Clear empties mSelectedTable. The sell list is then
    /// rebuilt with isQualitySelect true, so the current quality filter is kept.
    /// </summary>
    void SaleEquipCallback(uint msgId, object msg)
    {
        AttElements elements = msg as AttElements;  
        GameInfo.SetBankInfo(elements.data);
        foreach (var item in mSelectedTable.Values)
        {
            GameInfo.RemoveEquip(item);
        }
        Clear();
        SellInfo.SetActive(false);
        SetInfo(UIManager.PageStyle.PS_SELL, true);
    }

    /// <summary>
    /// Shows a generic failure dialog (text 23005); the selection and total stay as they were.
    /// </summary>
    void SaleErrorCallback(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(23005));
    }

    /// <summary>
    /// Handles a row's button: in scan mode it shows that equip's details; in switch mode it
    /// commits through Replace, which uses mSelectedIndex rather than the passed index. Other modes
    /// ignore it.
    /// </summary>
    void btnClick(int index)
    {
		ClientEventSys.get_single().send_event(ClientEventType.SELECT_PLAYER_CONFIRM);
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            UIManager.UIHandler.Instance.ShowControl("DetailInfoControl",
           delegate(GameObject control)
           {
               control.GetComponent<DetailInfoController>().SetInfo(_guiViewPool.GetEquipUnitByIndex(index).get_raw_equip());
           });

        }
        else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            Replace();
        }
    }

    /// <summary>
    /// Reply to request 10407: stores data.data in GameInfo.Bank.e, moves the equip at
    /// mSelectedIndex into the slot, and returns to LineUpPage with state 0. It relies on
    /// mSelectedIndex still naming the chosen row when the reply arrives.
    /// </summary>
    void SwitchHubiCallback(uint msgId, object msg)
    {
        EquipSwitchHubiData data = msg as EquipSwitchHubiData;
        Debug.Log(data == null);
        GameInfo.Bank.e = data.data;
        GameInfo.SwitchEquip(_guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip(), mPosition, mSlot);
        UIManager.UIHandler.Instance.ShowPage("LineUpPage",
                delegate(GameObject control)
                {
                    control.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), 0);
                });
    }

    /// <summary>
    /// Reply to request 10402, handled the same way as the 10407 reply: store Bank.e, call
    /// SwitchEquip for the row at mSelectedIndex, and return to LineUpPage with state 0.
    /// </summary>
    void SwitchCallback(uint msgId, object msg)
    {
        EquipSwitchData data = msg as EquipSwitchData;   
        GameInfo.Bank.e = data.data;
        GameInfo.SwitchEquip(_guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip(), mPosition, mSlot);
        UIManager.UIHandler.Instance.ShowPage("LineUpPage",
                delegate(GameObject control)
                {
                    control.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), 0);
                });
    }

    /// <summary>
    /// Reply to request 158009: stores data.data in Bank.e_lea, then updates m_leagear_list as
    /// Replace does for states 1 and 2. Any key already mapped to this equip's _id is removed, then
    /// key mPosition * 20 + mSlot is set to it; position 2, slot 3 gives key 43.
    /// </summary>
    void SwitchLeaCallback(uint msgId, object msg)
    {
        LeagueNewBegin data = msg as LeagueNewBegin;
        GameInfo.Bank.e_lea = data.data;
        // The loop breaks right after Remove, so the dictionary is not enumerated after being
        // changed, and only the first key holding that id is dropped.
        foreach (var item in PlayerTrainDatar.m_leagear_list)
        {
            if (item.Value == _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id)
            {
                PlayerTrainDatar.m_leagear_list.Remove(item.Key);
                break;
            }
        }

        PlayerTrainDatar.m_leagear_list[mPosition * 20 + mSlot] = _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id;

        UIManager.UIHandler.Instance.ShowPage("LineUpPage",
                delegate(GameObject control)
                {
                    control.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), mSelecteIndex);
                });
    }

    /// <summary>
    /// On a failed switch, the highlight is removed and mSelectedIndex is set to -1 before the
    /// server's ErrMessage text is shown. If the row has no live view or cannot be selected, it
    /// returns without showing the dialog.
    /// </summary>
    void SwitchErrorCallback(uint msgId, object msg)
    {
        if (_guiViewPool == null)
            return;
        GUIView<SelectEquipModel> _view;
        if (!_guiViewPool.TryGetEquipViewByIndex(mSelectedIndex, out _view))
            return;

        SelectEquipView sv = _view as SelectEquipView;
        if (!sv.EquipUnit.get_can_select())
            return;

        sv.set_mark(false);
        mSelectedIndex = -1;

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (msg as ErrMessage).msg);
    }

    /// <summary>
    /// Chooses how to commit the switch. With mSelecteIndex 3 or above, it sends 158009 with onoff
    /// 1. With 1 or 2, it updates m_leagear_list locally, sends no request, and returns to
    /// LineUpPage. Otherwise, slot 7 sends 10407 without onoff and any other slot sends 10402 with
    /// onoff 1.
    /// </summary>
    void Replace()
    {
        if (mSelecteIndex >= 3)
        {
            NetworkArgument args = new NetworkArgument();

            args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            args.AddParam("career", mPosition.ToString());
            args.AddParam("slot", mSlot.ToString());
            args.AddParam("uiid", _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id.ToString());
            args.AddParam("onoff", "1");

            NetworkHandler.Instance.Request(158009, args, SwitchLeaCallback, SwitchErrorCallback);
        }
        else if (mSelecteIndex > 0)
        {
            foreach (var item in PlayerTrainDatar.m_leagear_list)
            {
                if (item.Value == _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id)
                {
                    PlayerTrainDatar.m_leagear_list.Remove(item.Key);
                    break;
                }
            }

            PlayerTrainDatar.m_leagear_list[mPosition * 20 + mSlot] = _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id;

            UIManager.UIHandler.Instance.ShowPage("LineUpPage",
                    delegate(GameObject control)
                    {
                        control.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), mSelecteIndex);
                    });
        }
        else if (mSlot == 7)
        {
            NetworkArgument args = new NetworkArgument();

            args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            args.AddParam("career", mPosition.ToString());
            args.AddParam("slot", mSlot.ToString());
            args.AddParam("uiid", _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id.ToString());

            NetworkHandler.Instance.Request(10407, args, SwitchHubiCallback, SwitchErrorCallback);
        }
        else
        {
            NetworkArgument args = new NetworkArgument();

            args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            args.AddParam("career", mPosition.ToString());
            args.AddParam("slot", mSlot.ToString());
            args.AddParam("uiid", _guiViewPool.GetEquipUnitByIndex(mSelectedIndex).get_raw_equip()._id.ToString());
            args.AddParam("onoff", "1");

            NetworkHandler.Instance.Request(10402, args, SwitchCallback, SwitchErrorCallback);
        }
    }

    /// <summary>
    /// The scan tab is ignored in switch mode as well as when already scanning, so a slot pick
    /// cannot be turned into a browse list this way.
    /// </summary>
    void OnScanView()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SCAN || mPageStyle == UIManager.PageStyle.PS_SWITCH)
            return;
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
        }
        SetInfo(UIManager.PageStyle.PS_SCAN);
    }

    /// <summary>
    /// Changing from scan to sell rebuilds at once in SetInfo; the click sound plays only when the
    /// mode really changes.
    /// </summary>
    void OnSellView()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SELL)
            return;
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
        }
        SetInfo(UIManager.PageStyle.PS_SELL);
    }

    /// <summary>
    /// Toggles the quality dropdown, playing QualityScale forward to open it and backward to close
    /// it.
    /// </summary>
    void OnQualitySet()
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
    /// Choosing a different key recolours the old and new labels and clears the selection. It then
    /// reloads with isQualitySelect true, so SetInfo keeps the new QualitySelect instead of
    /// resetting it to 4. Switch mode passes its saved position, slot and state back in; other
    /// modes reload with LayoutPosition_PG and slot 0. The dropdown closes in every case.
    /// </summary>
    void OnSelectQuality(int key)
    {
        if (QualitySelect != key)
        {
            QualityLabel[key].color = new Color(0f, 1f, 1f);
            QualityLabel[QualitySelect].color = new Color(1f, 1f, 1f);
            NowQuality.text = QualityLabel[key].text;
            QualitySelect = key;
            Clear();
            if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
            {
                SetInfo(mPageStyle, (LayoutPosition)mPosition, mSlot, true, mSelecteIndex);
            }
            else
                SetInfo(mPageStyle, LayoutPosition.LayoutPosition_PG, 0, true);
        }
        openState = false;
        QualityScale.Play(false);
    }

    /// <summary>
    /// In switch mode this returns to LineUpPage without committing. In sell mode it hands the
    /// selection table to EquipSellPage.
    /// </summary>
    void OnConfirm()
    {
        if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            UIManager.UIHandler.Instance.ShowPage("LineUpPage",
                    delegate(GameObject control)
                    {
                        control.GetComponent<LineUpPageController>().Init(GameInfo.GetLayoutPosition(mPosition), mSelecteIndex);
                    });
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            if (mSelectedTable.Count > 0)
            {

                UIManager.UIHandler.Instance.ShowPage("EquipSellPage",
                    delegate(GameObject page)
                    {
                        page.GetComponent<EquipSellPageController>().SetInfo(mSelectedTable);
                    });
            }
            else
            {
                // With nothing selected, the page reopens itself in sell mode instead of moving
                // on.
                UIManager.UIHandler.Instance.ShowPage("EquipListPage",
                    delegate(GameObject page)
                    {
                        page.GetComponent<EquipListPageController>().SetInfo(UIManager.PageStyle.PS_SELL, false);
                    });
            }

        }
    }

    /// <summary>
    /// Entry point for switch mode: stores slot, state and position before the common SetInfo,
    /// because UpdateView, EquipList and Replace read them later.
    /// </summary>
    public void SetInfo(UIManager.PageStyle style, LayoutPosition position, int slot, bool isQualitySelect = false, int state = 0)
    {
        mSlot = slot;
        mSelecteIndex = state;
        mPosition = (int)position;

        SetInfo(style, isQualitySelect);
    }


    /// <summary>
    /// Fixes which EQUIP_TYPE list is shown, then reloads with the quality filter reset to 4.
    /// </summary>
    public void SetInfo(UIManager.PageStyle style, EQUIP_TYPE type)
    {
        mType = (int)type;
        SetInfo(style, false);
    }

    /// <summary>
    /// Reloads the current mode, resetting the quality filter to 4.
    /// </summary>
    public void UpdateInfo()
    {
        SetInfo(mPageStyle, false);
    }

    /// <summary>
    /// Takes the WaitFlower lock that UpdateView releases when it finishes, then sets up panels,
    /// buttons and labels for the mode.
    /// </summary>
    public void SetInfo(UIManager.PageStyle style, bool isQualitySelect = false)
    {
        WaitFlower.get_single().begin_lock();
        if (!isQualitySelect)
            QualitySelect = 4;

        // Moving between scan and sell rebuilds immediately. Any other change, including
        // re-entering the same mode or entering switch or default, defers the rebuild to Update
        // through init. For example, scan to sell rebuilds now, while sell to sell waits for
        // Update.
        if ((mPageStyle == UIManager.PageStyle.PS_SCAN || mPageStyle == UIManager.PageStyle.PS_SELL) &&
            (style == UIManager.PageStyle.PS_SCAN || style == UIManager.PageStyle.PS_SELL) &&
            style != mPageStyle)
        {
            mPageStyle = style;
            UpdateView();
        }
        else
        {
            mPageStyle = style;
            init = true;
        }

        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            EquipView.SetActive(true);
            // FragmentView is hidden through a zero-delay TimerMgr wait rather than directly; the
            // PS_DEFAULT branch does the reverse with EquipView.
            Single<TimerMgr>.Instance.Wait(0f, delegate()
            {
                FragmentView.SetActive(false);
            });
            SellInfo.SetActive(false);

            Label_Title1.text = NLocalizer.get_single().get_info(14006);
            Label_Title2.text = NLocalizer.get_single().get_info(14007);

            Label_Title1_Bold.text = NLocalizer.get_single().get_info(14006);
            Label_Title2_Bold.text = NLocalizer.get_single().get_info(14007);

            cardInfo.SetActive(false);

            QualityInfo.SetActive(true);
            NowQuality.text = QualityLabel[QualitySelect].text;
            // Expects at least 5 entries in QualityLabel: each is reset to white and the selected
            // one is tinted cyan.
            for (int i = 0; i < 5; i++)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);
            Btn.SetActive(false);

            Btn_Upgrade.SetActive(true);
            Btn_Sell.SetActive(false);


            Label_Btn_Upgrade.text = NLocalizer.get_single().get_info(172);

            Label_Title1.enabled = false;
            Label_Title1_Bold.enabled = true;
            Label_Title2.enabled = true;
            Label_Title2_Bold.enabled = false;
            Tip1.SetActive(true);
            Tip3.SetActive(false);
            Tip2.SetActive(false);
            Title2.SetActive(true);

            Label1_Name.text = NLocalizer.get_single().get_info(14008);
            Label1_Value.text = GameInfo.GetEquips((EQUIP_TYPE)mType).Count.ToString();
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            EquipView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0f, delegate()
            {
                FragmentView.SetActive(false);
            });
            QualityInfo.SetActive(true);

            SellInfo.SetActive(false);

            NowQuality.text = QualityLabel[QualitySelect].text;
            for (int i = 0; i < 5; i++)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);

            Label_Title1.text = NLocalizer.get_single().get_info(14006);
            Label_Title2.text = NLocalizer.get_single().get_info(14007);

            Label_Title1_Bold.text = NLocalizer.get_single().get_info(14006);
            Label_Title2_Bold.text = NLocalizer.get_single().get_info(14007);
            Btn_Upgrade.SetActive(true);
            Btn_Sell.SetActive(true);
            Label_Btn_Sell.text = NLocalizer.get_single().get_info(51006);
            Label_Btn_Upgrade.text = NLocalizer.get_single().get_info(9000440);
            // Sell starts disabled; mclick or OnUpgrade enable it once something is selected.
            Btn_Sell.transform.GetComponent<UIButton>().isEnabled = false;

            Label_Btn_Sell.color = new Color(0.25f, 0.25f, 0.25f);

            cardInfo.SetActive(false);

            Btn.SetActive(false);

            Tip1.SetActive(true);
            Tip2.SetActive(false);
            Tip3.SetActive(true);

            Title2.SetActive(true);

            Label_Title1.enabled = true;
            Label_Title1_Bold.enabled = false;
            Label_Title2.enabled = false;
            Label_Title2_Bold.enabled = true;
            Label3_Value.text = mTotalPrice.ToString();

            Label1_Name.text = NLocalizer.get_single().get_info(14008);
            Label1_Value.text = mSelectedTable.Count.ToString();
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            EquipView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0f, delegate()
            {
                FragmentView.SetActive(false);
            });
            SellInfo.SetActive(false);
            QualityInfo.SetActive(true);

            NowQuality.text = QualityLabel[QualitySelect].text;
            for (int i = 0; i < 5; i++)
            {
                QualityLabel[i].color = new Color(1f, 1f, 1f);
            }
            QualityLabel[QualitySelect].color = new Color(0f, 1f, 1f);
            // Switch mode shows cardInfo for the equip now in the slot; EquipList fills it through
            // UpdateCurrentEquip.
            cardInfo.SetActive(true);

            Btn.SetActive(false);

            Tip1.SetActive(false);
            Tip2.SetActive(false);
            Tip3.SetActive(false);

            Title2.SetActive(false);

            Label_Title1.enabled = false;
            Label_Title1_Bold.enabled = true;

            Btn_Upgrade.SetActive(false);
            Btn_Sell.SetActive(false);

            Label_Title1.text = NLocalizer.get_single().get_info(51009);

            Label_Title1_Bold.text = NLocalizer.get_single().get_info(51009);

            Label2_Name.text = NLocalizer.get_single().get_info(51010);
            Label2_Value.text = GameInfo.GetLayoutName(mPosition);
        }
        else if (mPageStyle == UIManager.PageStyle.PS_DEFAULT)
        {
            // Default mode shows FragmentView and hides EquipView after the zero-delay wait.
            // UpdateView then runs for it through init but only clears state and releases the
            // lock.
            FragmentView.SetActive(true);
            Single<TimerMgr>.Instance.Wait(0f, delegate()
            {
                EquipView.SetActive(false);
            });
            SellInfo.SetActive(false);

            Label_Title1.enabled = true;
            Label_Title1_Bold.enabled = false;
            Label_Title2.enabled = true;
            Label_Title2_Bold.enabled = false;
        }
    }

    /// <summary>
    /// Resets the selection state. The table and the total are cleared together so mTotalPrice
    /// still matches. The quality dropdown is collapsed by flattening its y scale to 0.001.
    /// </summary>
    void Clear()
    {
        mSelectedIndex = -1;
        mSelectedTable.Clear();
        mTotalPrice = 0;
        openState = false;
        QualityScale.transform.localScale = new Vector3(1f, 0.001f, 1f);
    }

    /// <summary>
    /// Builds row models for pageType "SCAN", "SELL" or "SWITCH" from
    /// GameInfo.GetEquips(equipType), applying the quality filter and per-mode rules. Kept rows are
    /// numbered 0, 1, 2… so that Index matches the list position. BeSelected is restored from
    /// mSelectedTable, and mCount records how many rows were kept.
    /// </summary>
    List<SelectEquipModel> EquipList(string pageType, EQUIP_TYPE equipType)
    {
        int count = 0;
        List<SelectEquipModel> list = new List<SelectEquipModel>();
        bool isCurrent = false;

        int selectItemQuality = -1;
        // In switch mode, this first finds the data.q of the equip now in the slot: from
        // m_leagear_list when state is above 0, otherwise the equip whose s equals
        // GameInfo.GetSlotIndex. It stays -1 when no equip matches.
        if (pageType == "SWITCH")
        {
            if (mSelecteIndex > 0)
            {
                if (PlayerTrainDatar.m_leagear_list.ContainsKey(mPosition * 20 + mSlot))
                {
                    foreach (var item in GameInfo.GetEquips(equipType))
                    {
                        if (item._id == PlayerTrainDatar.m_leagear_list[mPosition * 20 + mSlot])
                        {
                            selectItemQuality = item.data.q;
                        }
                    }
                }
            }
            else
            {
                foreach (Equip item in GameInfo.GetEquips(equipType))
                {
                    if (item.s == GameInfo.GetSlotIndex(mPosition, mSlot))
                    {
                        selectItemQuality = item.data.q;
                    }
                }
            }
        }

        foreach (Equip item in GameInfo.GetEquips(equipType))
        {
            // QualitySelect maps to data.q as follows: 0 keeps q 5, 1 keeps 4, 2 keeps 3, 3 keeps
            // 2 or lower, and 4 falls to default and keeps all.
            switch (QualitySelect)
            {
                case 0:
                    if(item.data.q!=5)
                        continue;
                    break;
                case 1:
                    if(item.data.q!=4)
                        continue;
                    break;
                case 2:
                    if(item.data.q!=3)
                        continue;
                    break;
                case 3:
                    if(item.data.q>2)
                        continue;
                    break;
                default:
                    break;
            }


            bool can_select = false;
            bool can_choose = false;

            if (pageType == "SWITCH")
            {
                if (mSelecteIndex > 0)
                {
                    // With state above 0, equips above a cap are skipped. The cap is a_gear_qua
                    // when state is 1 or LeagueType is 2 or 4, and s_gear_qua otherwise.
                    if (mSelecteIndex == 1 || GameInfo.Bank.LeagueType == 2 || GameInfo.Bank.LeagueType == 4)
                    {
                        if (item.data.q > NewStaticData.Instance.NewLeagueConfig.a_gear_qua)
                            continue;
                    }
                    else if (item.data.q > NewStaticData.Instance.NewLeagueConfig.s_gear_qua)
                        continue;

                    // The equip already in the slot is not listed. It becomes current_equip and is
                    // shown in cardInfo instead.
                    if (PlayerTrainDatar.m_leagear_list.ContainsKey(mPosition * 20 + mSlot) &&
                        item._id == PlayerTrainDatar.m_leagear_list[mPosition * 20 + mSlot])
                    {
                        current_equip = item;
                        isCurrent = true;
                        UpdateCurrentEquip();
                        continue;
                    }

                    // can_select is set only on this path, so it stays false for scan, sell and
                    // the state-0 switch path. can_choose marks a higher data.q than the slot's
                    // equip: current q 3 makes q 4 and 5 choosable, and an empty slot (-1) makes
                    // every equip choosable.
                    can_select = true;

                    if (item.data.q > selectItemQuality)
                        can_choose = true;

                }
                else
                {
                    if (item.s == GameInfo.GetSlotIndex(mPosition, mSlot))
                    {
                        current_equip = item;
                        isCurrent = true;
                        UpdateCurrentEquip();
                        continue;
                    }

                    if (item.data.q > selectItemQuality)
                        can_choose = true;
                }


            }

            if (pageType == "SELL")
            {
                // Sell skips any equip whose s is above 0. When LeagueType is above 1, it also
                // skips any equip placed in m_leagear_list.
                if (item.s > 0)
                    continue;

                if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leagear_list.ContainsValue(item._id))
                    continue;
            }

            SelectEquipModel data = SelectEquipModel.Create(pageType, item, count, this.gameObject, mPosition, mSlot, can_select, can_choose);
            data.BeSelected = mSelectedTable.ContainsKey(data.Index);
            list.Add(data);
            count++;
        }

        mCount = count;

        // If no equip matched the slot, current_equip is reset so cardInfo shows the empty layout.
        if (isCurrent == false && pageType == "SWITCH")
        {
            current_equip = null;
            UpdateCurrentEquip();
        }

        return list;
    }

    /// <summary>
    /// Fills cardInfo from current_equip, or blanks it when current_equip is null. The head sprite
    /// is stored in m_head so that spirit_load_del can apply the icon once LoadIcon delivers it.
    /// </summary>
    void UpdateCurrentEquip()
    {
        if (current_equip != null)
        {
            cardInfo.SetActive(true);
            cardInfo.transform.FindChild("itemInfo").gameObject.SetActive(true);

            cardInfo.transform.FindChild("Name").GetComponent<UILabel>().text = current_equip.data.n;
            cardInfo.transform.FindChild("Level").GetComponent<UILabel>().text = NLocalizer.get_single().get_format_info(14009, current_equip.lv);
            UILabel Pos = cardInfo.transform.FindChild("Pos").GetComponent<UILabel>();
            // Picks the position label by EQUIP_TYPE; any type not listed keeps the previous text.
            switch (GameInfo.GetEquipType(current_equip))
            {
                case EQUIP_TYPE.ET_EQUIP:
                    Pos.text = NLocalizer.get_single().get_element(1000).get_info();
                    break;
                case EQUIP_TYPE.ET_HEADDRESS:
                    Pos.text = NLocalizer.get_single().get_element(1001).get_info();
                    break;
                case EQUIP_TYPE.ET_BALLCLOTH:
                    Pos.text = NLocalizer.get_single().get_element(1002).get_info();
                    break;
                case EQUIP_TYPE.ET_SHOES:
                    Pos.text = NLocalizer.get_single().get_element(1003).get_info();
                    break;
                case EQUIP_TYPE.ET_MEDAL:
                    Pos.text = NLocalizer.get_single().get_element(1004).get_info();
                    break;
                case EQUIP_TYPE.ET_TATTO:
                    Pos.text = NLocalizer.get_single().get_element(1005).get_info();
                    break;
                case EQUIP_TYPE.ET_RING:
                    Pos.text = NLocalizer.get_single().get_element(1006).get_info();
                    break;
                case EQUIP_TYPE.ET_BIZHANG:
                    Pos.text = NLocalizer.get_single().get_element(9010142).get_info();
                    break;
                case EQUIP_TYPE.ET_LOGO:
                    Pos.text = NLocalizer.get_single().get_element(9010143).get_info();
                    break;
            }
            m_head = cardInfo.transform.FindChild("Head").GetComponent<UISprite>();

            ResourceLoad.SpriteHandler.Instance.LoadIcon(current_equip.data.i[0].ToString(), spirit_load_del);

            cardInfo.transform.FindChild("Btn").gameObject.SetActive(false);
            UISprite Quality = cardInfo.transform.FindChild("Quality").GetComponent<UISprite>();
            // Assigns the quality sprite name and enables the sprite only when that name is
            // non-empty.
            Quality.enabled = (Quality.spriteName = GameInfo.GetNewEquipQuality(current_equip.data.q)) == string.Empty ? false : true;
            Quality.MakePixelPerfect();
            cardInfo.transform.Find("Checkbox").gameObject.SetActive(false);
            cardInfo.transform.FindChild("Select").GetComponent<UISprite>().enabled = false;
            UIFilledSprite LvSlot = cardInfo.transform.FindChild("LvSlot").GetComponent<UIFilledSprite>();
            // The level bar fill is lv divided by a maximum. For equips is_bizhang accepts, the
            // maximum is BiZhangQuality[data.q].maxLevel; otherwise it is the CommonEquipData qh.
            // For example, lv 6 with qh 12 gives 0.5. Missing static data gives 0, and qh of 0 or
            // less gives a full bar without dividing.
            if (NewStaticData.is_bizhang(current_equip.i))
            {
                LvSlot.fillAmount = ((float)current_equip.lv) / NewStaticData.Instance.BiZhangQuality[current_equip.data.q].maxLevel;
            }
            else
            {
                if (NewStaticData.Instance.GetData(current_equip.data._id) == null)
                {
                    LvSlot.fillAmount = 0f;
                }
                else if (((NewStaticData.Instance.GetData(current_equip.data._id)) as CommonEquipData).qh > 0)
                {
                    LvSlot.fillAmount = (float)current_equip.lv / (float)((NewStaticData.Instance.GetData(current_equip.data._id)) as CommonEquipData).qh;
                }
                else
                {
                    LvSlot.fillAmount = 1f;
                }
            }

            cardInfo.transform.FindChild("Main").GetComponent<UISprite>().enabled = false;
            cardInfo.transform.FindChild("Tip").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            cardInfo.SetActive(true);
            cardInfo.transform.FindChild("itemInfo").gameObject.SetActive(false);

            cardInfo.transform.FindChild("Name").GetComponent<UILabel>().text = string.Empty;
            cardInfo.transform.FindChild("Level").GetComponent<UILabel>().text = string.Empty;

            UILabel Pos = cardInfo.transform.FindChild("Pos").GetComponent<UILabel>();
            Pos.text = string.Empty;
            cardInfo.transform.FindChild("Head").GetComponent<UISprite>().enabled = false;
            cardInfo.transform.FindChild("Btn").gameObject.SetActive(false);
            UISprite Quality = cardInfo.transform.FindChild("Quality").GetComponent<UISprite>();
            // The empty slot still shows a quality frame, the one GetNewEquipQuality returns for
            // 2.
            Quality.enabled = (Quality.spriteName = GameInfo.GetNewEquipQuality(2)) == string.Empty ? false : true;
            cardInfo.transform.Find("Checkbox").gameObject.SetActive(false);
            cardInfo.transform.FindChild("Select").GetComponent<UISprite>().enabled = false;
            UIFilledSprite LvSlot = cardInfo.transform.FindChild("LvSlot").GetComponent<UIFilledSprite>();
            LvSlot.fillAmount = 0f;

            cardInfo.transform.FindChild("Main").GetComponent<UISprite>().enabled = false;
            cardInfo.transform.FindChild("Tip").GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// Icon callback for the m_head set by UpdateCurrentEquip: enables it, applies the atlas and
    /// sprite, and resizes it to pixel size.
    /// </summary>
    void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
    {
        m_head.enabled = true;
        m_head.atlas = _atlas;
        m_head.spriteName = _us.name;
        m_head.MakePixelPerfect();
    }

    SelectEquipView _templateView;
    SelectEquipViewPool _guiViewPool;
    /// <summary>
    /// Builds the template view and the pool once from the EquipMgrItem prefab, and registers the
    /// pool with ProcessManager; OnDestroy removes it. Later calls only reset the panel and replace
    /// DataList. The two statements after the if need _guiViewPool to be set, so on the first call
    /// LoadRes's callback must have run before they execute.
    /// </summary>
    void InitEquipViewList(List<SelectEquipModel> equipList)
    {
        if (_templateView == null)
        {
            ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/EquipMgrItem", delegate(UnityEngine.Object prefab)
            {
                GameObject __templateView = new GameObject("SelectEquipView");
                __templateView.transform.parent = Grid.transform;
                _templateView = __templateView.AddComponent<SelectEquipView>();
                _templateView.Init(prefab as GameObject, Grid);
                _guiViewPool = new SelectEquipViewPool();
                _guiViewPool.DraggablePanel = Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
                _guiViewPool.Grid = Grid.gameObject.GetComponent<UIGrid>();
                _guiViewPool.FirstItemPos = new Vector3(-245, 0);
                _guiViewPool.ExceedLineNum = 4;
                _guiViewPool.Init(_templateView);
                Single<ProcessManager>.Instance.Add(_guiViewPool);
            });
        }
        _guiViewPool.PanelInit();
        _guiViewPool.DataList = equipList;
    }

    /// <summary>
    /// Switches to the fragment view; this is ignored when already in PS_DEFAULT.
    /// </summary>
    void OnFragmentView()
    {
        if (mPageStyle == UIManager.PageStyle.PS_DEFAULT)
            return;
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);
        }
        SetInfo(UIManager.PageStyle.PS_DEFAULT);
    }

    /// <summary>
    /// Rebuilds the list for the current mode after Clear, sorting GameInfo's lists with _compass
    /// before EquipList reads them. Scan and switch then highlight row 0 through mclick. The call
    /// to end_lock at the end releases the lock from SetInfo.
    /// </summary>
    void UpdateView()
    {
        Clear();
        if (mPageStyle == UIManager.PageStyle.PS_SCAN)
        {
            switch ((EQUIP_TYPE)mType)
            {
                // ET_ALL sorts each per-type list separately before EquipList reads them through
                // GetEquips.
                case EQUIP_TYPE.ET_ALL:
                    GameInfo.Headdress.Sort(GameInfo._compass);
                    GameInfo.BallCloth.Sort(GameInfo._compass);
                    GameInfo.Shoes.Sort(GameInfo._compass);
                    GameInfo.Medals.Sort(GameInfo._compass);
                    GameInfo.Tattoos.Sort(GameInfo._compass);
                    GameInfo.Rings.Sort(GameInfo._compass);
                    GameInfo.BiZhang.Sort(GameInfo._compass);
                    GameInfo.Logo.Sort(GameInfo._compass);
                    InitEquipViewList(EquipList("SCAN", (EQUIP_TYPE)mType));
                    break;
                default:
                    GameInfo.GetEquips((EQUIP_TYPE)mType).Sort(GameInfo._compass);
                    InitEquipViewList(EquipList("SCAN", (EQUIP_TYPE)mType));
                    break;
            }
            // Highlighting row 0 through mclick also sets preModel and the Upgrade state; an empty
            // list disables Upgrade, so OnUpgrade is not reachable without a preModel.
            if (_guiViewPool.DataList.Count > 0)
            {
                mclick(0);
            }
            else
            {
                Btn_Upgrade.transform.GetComponent<UIButton>().isEnabled = false;
                Label_Btn_Upgrade.color = new Color(0.25f, 0.25f, 0.25f);
            }
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SELL)
        {
            switch ((EQUIP_TYPE)mType)
            {
                case EQUIP_TYPE.ET_ALL:
                    GameInfo.Headdress.Sort(GameInfo._compass);
                    GameInfo.BallCloth.Sort(GameInfo._compass);
                    GameInfo.Shoes.Sort(GameInfo._compass);
                    GameInfo.Medals.Sort(GameInfo._compass);
                    GameInfo.Tattoos.Sort(GameInfo._compass);
                    GameInfo.Rings.Sort(GameInfo._compass);
                    GameInfo.BiZhang.Sort(GameInfo._compass);
                    GameInfo.Logo.Sort(GameInfo._compass);

                    InitEquipViewList(EquipList("SELL", (EQUIP_TYPE)mType));
                    break;
                default:
                    GameInfo.Headdress.Sort(GameInfo._compass);
                    InitEquipViewList(EquipList("SELL", (EQUIP_TYPE)mType));
                    break;
            }
            // In sell mode, Upgrade (select all or clear all) is enabled only when there is at
            // least one row.
            if (_guiViewPool.DataList.Count > 0)
            {
                Btn_Upgrade.transform.GetComponent<UIButton>().isEnabled = true;
                Label_Btn_Upgrade.color = new Color(0.25f, 0.25f, 0.25f);
            }
            else
            {
                Btn_Upgrade.transform.GetComponent<UIButton>().isEnabled = false;
                Label_Btn_Upgrade.color = new Color(0.25f, 0.25f, 0.25f);
            }
        }
        else if (mPageStyle == UIManager.PageStyle.PS_SWITCH)
        {
            // The worn equip's sort_value is 1 while _compass sorts the list, and is put back to 0
            // afterwards.
            Equip equip = GameInfo.GetWearEquip(mPosition, mSlot);

            if (equip != null)
                equip.sort_value = 1;

            // Slots up to 7 are used directly as the EQUIP_TYPE value; every higher slot maps to
            // 8.
            if (mSlot <= 7)
            {
                mType = mSlot;
            }
            else
            {
                mType = 8;
            }
            switch ((EQUIP_TYPE)mType)
            {
                case EQUIP_TYPE.ET_ALL:
                    return;
                default:
                    GameInfo.GetEquips((EQUIP_TYPE)mType).Sort(GameInfo._compass);
                    InitEquipViewList(EquipList("SWITCH", (EQUIP_TYPE)mType));
                    break;
            }
            if (equip != null)
                equip.sort_value = 0;
            if (_guiViewPool.DataList.Count > 0)
                mclick(0);
        }
        WaitFlower.get_single().end_lock();
    }

    /// <summary>
    /// Unregisters the pool added to ProcessManager by InitEquipViewList.
    /// </summary>
    void OnDestroy()
    {
        Single<ProcessManager>.Instance.Remove(_guiViewPool);
    }
}
