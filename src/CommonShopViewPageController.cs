/*
 * Runs a shop page for one shop type: it requests the current stock from the server, then shows
 * the items, the player's currency for that shop, the next refresh cost and a countdown to the
 * automatic refresh. PageStart reads the shop type from the UI helper's page parameters and calls
 * Refresh. Refresh hides the page, clears the countdown and goes through SwitchView to the stock
 * request. Each server reply stores the stock and end time, then calls UpdateView to fill the
 * page. While the page is enabled, a timer callback updates the countdown and calls Refresh once
 * the end time passes, and bank changes redraw the currency. Buttons open the detail, unlock and
 * league views, passing their data through the same page-parameter slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;
using UIManager;
using ResourceLoad;

public class CommonShopViewPageController : Page
{

    public GameObject MainGo;
    public UIDraggablePanel DragPanel;
    public UIPanel Panel;
    public UIGrid Grid;
    public UIScrollBar ScrollBar;
    public GameObject UnlockGo;
    public GameObject RefreshCostGo;
    public UILabel RefreshCostLabel;
    public UILabel RefreshTimeLabel;
    public UILabel CurrencyLabel;
    public List<GameObject> CurrencyGoList;
    public List<GameObject> RefreshGoList;
    public UISprite RefreshCommonCurrencyIconSprite;

    public GameObject LeagueTabGo;
    public GameObject LeagueSActiveGo;
    public GameObject LeagueSInactiveGo;
    public GameObject LeagueAActiveGo;
    public GameObject LeagueAInactiveGo;

    private CommonShopMarketResultData mShopInfo;
    private bool mIsInitGrid = false;
    private List<CommonShopItemController> m_item_list = new List<CommonShopItemController>();
    private CommonShopType m_shop_type = CommonShopType.UNKNOWN;
    public CommonShopType ShopType { get { return m_shop_type; } }
    /// <summary>
    /// MaxValue means no end time is known; TimeUpdate does nothing until a server reply sets a
    /// real time.
    /// </summary>
    private DateTime mEndTime = DateTime.MaxValue;

    private Vector3 mInitGridPos = Vector3.zero;
    private Vector4 mInitPanelClipRange = Vector4.zero;

    /// <summary>
    /// Cached lookup. FindObjectOfType only finds active objects, and an error is logged when none
    /// exists.
    /// </summary>
    private static CommonShopViewPageController instance = null;
    public static CommonShopViewPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(CommonShopViewPageController)) as CommonShopViewPageController;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a CommonShopViewPageController in your scene.");
            }
        }

        return instance;
    }

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
        InitGrid();
    }

    void OnEnable()
    {
        // The end time is cleared on enable so a stale time from before the page was hidden can't
        // start a refresh before new data arrives.
        ResetEndTime();
        // Subscribed here and removed in OnDisable, so the countdown and currency update only
        // while the page is enabled.
        MonoTimer.TimeUpdate += new MonoTimer.TimeUpdateCallBack(TimeUpdate);
        GameInfo.UpdataInfo += UpdateBank;
    }

    void OnDisable()
    {
        // Removing a newly built delegate for the same method works because delegates compare
        // equal by target and method.
        MonoTimer.TimeUpdate -= new MonoTimer.TimeUpdateCallBack(TimeUpdate);
        GameInfo.UpdataInfo -= UpdateBank;
    }

    #region update_grid
    private void InitGrid()
    {
        if (!mIsInitGrid)
        {
            mInitGridPos = Panel.gameObject.transform.localPosition;
            mInitPanelClipRange = Panel.clipRange;
            mIsInitGrid = true;
        }
    }

    private void ResetGrid()
    {
        if (mIsInitGrid)
        {
            DragPanel.DisableSpring();
            Panel.gameObject.transform.localPosition = mInitGridPos;
            Panel.clipRange = mInitPanelClipRange;
        }
    }

    void Update()
    {
    }

    #endregion

    #region StaticData Logic
    private void TimeUpdate(DateTime serverTime)
    {
        if (mEndTime == DateTime.MaxValue)
        {
            return;
        }

        // Refresh sets mEndTime back to MaxValue, so this fires once per end time until the next
        // reply sets a new one.
        if (serverTime > mEndTime)
        {
            Refresh();
        }
        else
        {
            TimeSpan _ts = mEndTime - serverTime;
            // Days are left out: a span of 26 hours shows 2 hours, because TimeSpan.Hours excludes
            // whole days.
            RefreshTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010161), _ts.Hours, _ts.Minutes, _ts.Seconds);
        }
    }

    private void SetShowInfos(bool show)
    {
        MainGo.SetActive(show);
    }

    public override void PageStart()
    {
        CommonShopViewParams _param = Single<UIHelper>.Instance.CurPagePrams as CommonShopViewParams;
        // The parameters are consumed; if there are no new parameters, the previous shop type is
        // kept.
        Single<UIHelper>.Instance.CurPagePrams = null;
        if (_param != null)
        {
            if (m_shop_type != _param.m_shop_type)
            {
                ResetGrid();
            }
            m_shop_type = _param.m_shop_type;
        }

        Refresh();
    }

    public void Refresh()
    {
        // The page stays hidden until the server reply rebuilds the item list.
        SetShowInfos(false);
        ResetEndTime();
        SwitchView();
    }
    private void ResetEndTime()
    {
        mEndTime = DateTime.MaxValue;
    }

    private void SwitchView()
    {
        // Some shop types also set a background or send an entry event before the stock request.
        if (m_shop_type == CommonShopType.UNION)
        {
            UIHandler.Instance.SwitchBG("union_bg",isAnim);
        }
        else if (m_shop_type == CommonShopType.RANKED_MATCH)
        {
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_AWARD_INFO);
        }
        else if (m_shop_type == CommonShopType.ROAD_TO_GLORY)
        {
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_PATA_AWARD_PAGE);
        }

        // The two league shops share a tab pair; each tab shows its active art only while its
        // league is current.
        if(m_shop_type == CommonShopType.LEAGUE_A || m_shop_type == CommonShopType.LEAGUE_S)
        {
            LeagueTabGo.SetActive(true);
            LeagueSActiveGo.SetActive(m_shop_type == CommonShopType.LEAGUE_S);
            LeagueSInactiveGo.SetActive(m_shop_type != CommonShopType.LEAGUE_S);
            LeagueAActiveGo.SetActive(m_shop_type == CommonShopType.LEAGUE_A);
            LeagueAInactiveGo.SetActive(m_shop_type != CommonShopType.LEAGUE_A);
        }
        else
        {
            LeagueTabGo.SetActive(false);
        }

        int _count = 0;
        foreach (CommonShopLevelInfo _level_info in GameCore.NewStaticData.Instance.CommonShopLevelInfoList)
        {
            if ((int)m_shop_type == _level_info.t)
            {
                _count++;
            }
        }
        // The unlock button appears only when the static data has more than one level row for this
        // shop type.
        UnlockGo.SetActive(_count > 1);

        RequestCommonShopInfo();
    }

    private void RequestCommonShopInfo()
    {
        int type = (int)m_shop_type;
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("type", type.ToString());
        // The reply is handled in GetMarketInfoCallback.
        NetworkHandler.Instance.Request(198000u, arg, GetMarketInfoCallback);
    }

    private void GetMarketInfoCallback(UInt32 msgId, object msg)
    {
        CommonShopMarketResult result = msg as CommonShopMarketResult;
        mShopInfo = result.data;
        // The reply's t field is a server time in seconds; it is converted to client time for the
        // countdown.
        mEndTime = MonoTimer.ServerTimeToClientTimeBySecond(mShopInfo.t);
        
        UpdateView();
    }

    /// <summary>
    /// Returns the currency amount for a shop type. RANKED_MATCH reads it from the last shop reply.
    /// The method returns -1 when no value applies, including RANKED_MATCH before any reply.
    /// </summary>
    public int GetBankValue(CommonShopType _type)
    {
        if (_type == CommonShopType.UNION)
        {
            return GameInfo.Bank.julebu_gx;
        }
        else if (_type == CommonShopType.RANKED_MATCH)
        {
            if(mShopInfo != null)
            {
                return mShopInfo.p;
            }
        }
        else if (_type == CommonShopType.ROAD_TO_GLORY)
        {
            return GameInfo.Bank.Pata_Coin;
        }
        else if (_type == CommonShopType.LEAGUE_A)
        {
            return GameInfo.Bank.LeagueA_Reward;
        }
        else if (_type == CommonShopType.LEAGUE_S)
        {
            return GameInfo.Bank.LeagueS_Reward;
        }
        return -1;
    }

    private void UpdateBank()
    {
        CurrencyLabel.text = GetBankValue(m_shop_type).ToString();
        for (int i = 0; i < CurrencyGoList.Count; i++)
        {
            // Shows the currency entry whose index is the shop type's int value minus one; for
            // example, type value 2 activates entry 1.
            CurrencyGoList[i].SetActive(i == (int)m_shop_type - 1);
        }
    }

    private void UpdateView()
    {
        UpdateBank();
        TimeUpdate(MonoTimer.CurServerTime);
        UpdateRefreshCost();
        UpdateItems();
    }

    private void UpdateRefreshCost()
    {
        // Chooses the cost of the next refresh: the static row of this type whose count equals
        // refresh_c + 1. For example, after 2 refreshes it looks for count 3. If no row has that
        // count, the cost of the row with the largest count is shown instead.
        bool _found = false;
        int _found_cost = 0;
        int _max_count = -1;
        int _max_cost = 0;
        int _show_type = -1;
        int _prop_id = -1;
        foreach (CommonShopRefreshCostInfo _refresh_cost_info in GameCore.NewStaticData.Instance.CommonShopRefreshCostInfoList)
        {
            if (_refresh_cost_info.t == (int)m_shop_type)
            {
                // Only the first row of this type decides which refresh icon is shown. A cost id
                // outside the listed ones uses slot 0, and the icon for that id is loaded.
                if (-1 == _show_type)
                {
                    switch (_refresh_cost_info.cost[0].i)
                    {
                        case 30010:
                            _show_type = 1;
                            break;
                        case 30098:
                            _show_type = 2;
                            break;                        
                        case 30097:
                            _show_type = 3;
                            break;
                        case 30011:
                            _show_type = 4;
                            break;
                        case 30026:
                            _show_type = 5;
                            break;
                        default:
                            _show_type = 0;
                            _prop_id = _refresh_cost_info.cost[0].i;
                            break;
                    }
                }
                // The loop stops at an exact match, so later rows don't change the max values;
                // only the found cost is used in that case.
                if (_refresh_cost_info.count == mShopInfo.refresh_c + 1)
                {
                    _found = true;
                    _found_cost = _refresh_cost_info.cost[0].a;
                    break;
                }
                if (_max_count < _refresh_cost_info.count)
                {
                    _max_count = _refresh_cost_info.count;
                    _max_cost = _refresh_cost_info.cost[0].a;
                }
            }
        }
        if (_found)
        {
            RefreshCostLabel.text = _found_cost.ToString();
        }
        else
        {
            RefreshCostLabel.text = _max_cost.ToString();
        }
        if(_show_type == 0)
        {
            ResourceLoad.SpriteHandler.Instance.LoadIcon(_prop_id,
                (atlas, sprite) =>
                {
                    RefreshCommonCurrencyIconSprite.atlas = atlas;
                    RefreshCommonCurrencyIconSprite.SetAtlasSprite(sprite);
                    RefreshCommonCurrencyIconSprite.Make3DPixelPerfect();

                }
            );
        }
        // If no row matches the type, _show_type stays -1 and every refresh icon stays hidden.
        for (int i = 0; i < RefreshGoList.Count; i++)
        {
            RefreshGoList[i].SetActive(i == _show_type);
        }
    }

    private void UpdateItems()
    {
        // The item prefab loads asynchronously; the list is rebuilt and the page shown inside the
        // callback.
        ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/CommonShopItem",
            (prefab) =>
            {
                int pos = 0;

                for (int i = 0; i < mShopInfo.infoList.Count; i++)
                {
                    if (pos >= m_item_list.Count)
                    {
                        GameObject go = ResourceHandler.Instance.Instantiate(prefab, Grid.gameObject.transform);
                        go.transform.localPosition = new Vector3(0, 0, 0);
                        m_item_list.Add(go.GetComponent<CommonShopItemController>());
                    }                    
                    // Each buy button carries its index as its key, which OnPressBuyBtn uses to
                    // find the item controller.
                    m_item_list[i].BuyBtnKeyMessage.target = this.gameObject;
                    m_item_list[i].BuyBtnKeyMessage.key = i;

                    m_item_list[i].SetInfo(mShopInfo.infoList[i]);
                    m_item_list[i].gameObject.SetActive(true);
                    pos++;
                }

                // Surplus pooled items are hidden so a shorter stock doesn't leave old entries
                // visible.
                for (int i = pos; i < m_item_list.Count; i++)
                {
                    m_item_list[i].gameObject.SetActive(false);
                }

                SetShowInfos(true);
                Grid.Reposition();
            }
        );

    }

    private void OnPressRefreshBtn()
    {
        // The page stays hidden while waiting; both the success and error callbacks call
        // UpdateView, which shows it again.
        SetShowInfos(false);
        RequestCommonShopRefresh();
    }

    private void RequestCommonShopRefresh()
    {
        int type = (int)m_shop_type;
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("type", type.ToString());
        NetworkHandler.Instance.Request(198001u, arg, GetMarketRefreshCallback, GetMarketRefreshErrorCallback);
    }

    private void GetMarketRefreshCallback(UInt32 msgId, object msg)
    {
        CommonShopRefreshResult result = msg as CommonShopRefreshResult;
        mShopInfo = result.data.data;
        mEndTime = MonoTimer.ServerTimeToClientTimeBySecond(mShopInfo.t);
        List<AttElement> _i_list = GameInfo.GetAddedBankInfo(result.data.i1);
        // The refresh reply also carries bank data, which is stored before the page is redrawn.
        GameInfo.SetBankInfo(result.data.i1);
        
        UpdateView();
    }

    private void GetMarketRefreshErrorCallback(UInt32 msgId, object err)
    {
        // Shows the server's error message, then redraws the page from the stock already held.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
        UpdateView();
    }

    private void OnPressBuyBtn(int key)
    {
        // The item's static and result data are passed through the page parameters to the detail
        // control.
        Single<UIHelper>.Instance.CurPagePrams = new CommonShopDetailParams(UIType.UI_CONRTOL, "CommonShopDetailControl", ShopType, m_item_list[key].StaticInfo, m_item_list[key].ResultInfo);
        UIHandler.Instance.ShowControl("CommonShopDetailControl");
    }

    private void OnPressUnlockBtn()
    {
        Single<UIHelper>.Instance.CurPagePrams = new CommonShopUnlockParams(UIType.UI_CONRTOL, "CommonShopUnlockControl", ShopType);
        UIHandler.Instance.ShowControl("CommonShopUnlockControl");
    }

    #endregion

    /// <summary>
    /// Switching league tabs resets scrolling and reloads the stock; tapping the current tab does
    /// nothing.
    /// </summary>
    private void OnLeague_S()
    {
        if (m_shop_type == CommonShopType.LEAGUE_S)
            return;

        m_shop_type = CommonShopType.LEAGUE_S;
        ResetGrid();
        Refresh();
    }

    private void OnLeague_A()
    {
        if (m_shop_type == CommonShopType.LEAGUE_A)
            return;

        m_shop_type = CommonShopType.LEAGUE_A;
        ResetGrid();
        Refresh();
    }
}
