/*
 * Runs the union shop page as a scene singleton. PageStart and RefreshShopList request the list.
 * On reply, the page stores the list, shows union points and the refresh cost, and calls
 * UpdateItems. UpdateItems loads the cell prefab and reuses or creates one cell per entry. It
 * hides welfare entries already bought to their limit, hides unused cells, and keeps the grid and
 * refresh button hidden until a reply or error arrives. The page also builds the grand-prize model
 * once and maps shop levels to union levels for it.
 */
using GameCore;
using NetworkFrame;
using System;
using System.Collections.Generic;
using System.Linq;
using UIManager;
using UnityEngine;
using ResourceLoad;

public class UnionShopViewPageController : Page
{
    #region singleton
    private static UnionShopViewPageController instance = null;
    public static UnionShopViewPageController get_single()
    {
        // Looked up lazily by scanning the scene; a destroyed Unity object tests as false, so it
        // is searched for again.
        if (!instance)
        {
            instance = (UnionShopViewPageController)FindObjectOfType(typeof(UnionShopViewPageController));
            if (!instance)
                Debug.LogError("There needs to be one active test script on a UnionShopViewPageController in your scene.");
        }

        return instance;
    }
    #endregion

    #region public
    // UI data
    public UIGrid Grid;
    public UIScrollBar ScrollBar;

    public UILabel UnionPtsLabel;
    public UILabel RefreshCostLabel;
    // 刷新按键
    public GameObject RefreshBtnGo;
    public UILabel RefreshInfoLabel;
    #endregion

    #region private
    // 物品数据
    private UnionShopItemListInfo mShopInfo;
    private List<UnionShopItemController> m_item_list = new List<UnionShopItemController>();

    // 刷新消耗物品数目
    private int mRefreshCost;

    // Key:商城等级；value:公会等级（集市大奖）
    private Dictionary<int, List<int>> _mallUnionLevelsMap = new Dictionary<int, List<int>>();
    /// <summary>
    /// Built on first use by AllRewardsModel and reused afterwards.
    /// </summary>
    private AllRewardControlModel _allRewardModel;
    #endregion


    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("union_bg", isAnim);
        SetShowInfos(false);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
    }

    private void SetShowInfos(bool show)
    {
        Grid.gameObject.SetActive(show);
        RefreshBtnGo.SetActive(show);
    }

    public override void PageStart()
    {
        // The refresh hour comes from the first hour of the refresh record keyed 0.
        RefreshInfoLabel.text = string.Format(NLocalizer.get_single().get_info(9010151),
            NewStaticData.Instance.UnionMarketRefreshData[0].refresh_hour[0]);
        SetShowInfos(false);

        RequestShoppingList();
    }

    #region proc
    /// <summary>
    /// 请求商店商品列表
    /// </summary>
    public void RequestShoppingList()
    {
        NetworkArgument ntg = new NetworkArgument();
        ntg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169021u, ntg, RetriveShppingList, CommonErrorDel);
    }
    /// <summary>
    /// On failure, the shared error handler runs and the grid and refresh button are shown again.
    /// </summary>
    private void CommonErrorDel(uint msgId, object err)
    {
        NetworkHandler.Instance.error_del(msgId, err);
        SetShowInfos(true);
    }
    private void RetriveShppingList(uint msgId, object msg)
    {
        mShopInfo = msg as UnionShopItemListInfo;
        UpdateView();
    }

    private void RetriveShppingListRefresh(uint msgId, object msg)
    {
        // Deducts locally the cost computed from the previous reply, before the new list replaces
        // it.
        GameInfo.Bank.julebu_gx -= mRefreshCost;
        mShopInfo = msg as UnionShopItemListInfo;
        UpdateView();
    }

    /// <summary>
    /// 刷新商店
    /// </summary>
    public void RefreshShopList()
    {
        SetShowInfos(false);
        NetworkArgument ntg = new NetworkArgument();
        ntg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169022u, ntg, RetriveShppingListRefresh, CommonErrorDel);
    }
    #endregion



    private void UpdateView()
    {
        UnionPtsLabel.text = GameInfo.Bank.julebu_gx.ToString();

        // Refresh cost grows linearly with the count c in the reply; for example, base 10, step 5
        // and c of 2 give 20.
        mRefreshCost = NewStaticData.Instance.UnionConfig.data.refresh_cost + NewStaticData.Instance.UnionConfig.data.refresh_cost_i * mShopInfo.c;
        RefreshCostLabel.text = mRefreshCost.ToString();

        UpdateItems();
    }

    /// <summary>
    /// 刷新商品
    /// </summary>
    private void UpdateItems()
    {
        // The prefab loads asynchronously, so cells are built in the callback from whatever
        // mShopInfo holds when it runs.
        ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/UnionShopItem", (UnityEngine.Object prefab) =>
        {
            int viewCount = 0;
            for (int i = 0; i < mShopInfo.data.Count; i++)
            {
                // 生成新对象
                if (viewCount >= m_item_list.Count)
                {
                    // Reached only when the entry count exceeds the pool; viewCount equals i, so
                    // new cells line up with their index.
                    GameObject go = ResourceHandler.Instance.Instantiate(prefab, Grid.gameObject.transform);

                    go.transform.localPosition = new Vector3(0, 0, 0);
                    m_item_list.Add(go.GetComponent<UnionShopItemController>());
                }

                m_item_list[i].BuyBtnKeyMessage.target = this.gameObject;
                m_item_list[i].BuyBtnKeyMessage.key = i;
                m_item_list[i].SetInfo(mShopInfo.data[i]);
                m_item_list[i].gameObject.SetActive(true);

                if (NewStaticData.Instance.UnionShopData.ContainsKey(mShopInfo.data[i].i))
                {
                    StaticUnionShopItemInfo itemInfo = NewStaticData.Instance.UnionShopData[mShopInfo.data[i].i];
                    // 福利区
                    bool isWelfare = false;
                    if (NewStaticData.Instance.UnionMarketRefreshData.ContainsKey(itemInfo.column) &&
                        NewStaticData.Instance.UnionMarketRefreshData[itemInfo.column].icon == 1)
                    {
                        isWelfare = true;
                    }
                    // Welfare entries bought up to max_exchange are hidden but keep their index,
                    // so button key i still matches m_item_list[i].
                    if (isWelfare && mShopInfo.data[i].a >= itemInfo.max_exchange)
                    {
                        m_item_list[i].gameObject.SetActive(false);
                    }
                }
                ++viewCount;
            }
            // Cells beyond the current entries stay pooled but hidden.
            for (int i = viewCount; i < m_item_list.Count; i++)
            {
                m_item_list[i].gameObject.SetActive(false);
            }
            Grid.Reposition();
            SetShowInfos(true);
        });
    }

    private void OnPressRefreshBtn()
    {
        RefreshShopList();
    }

    private void OnPressUnlockBtn()
    {
        UIHandler.Instance.ShowControl("AllRewardViwer", (go) =>
        {
            AllRewardViwer viewer = go.GetComponent<AllRewardViwer>();
            // The model is built once from static data and shared by every opening of the viewer.
            viewer.Data = AllRewardsModel;
        });
    }

    private void OnPressBuyBtn(int key)
    {
        // key is the cell index set in UpdateItems.
        m_item_list[key].OnBuy();
    }


    private void OnHelp()
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9010157), NLocalizer.get_single().get_info(9010154));
    }

    public List<int> UnionLevels(int mallLevel)
    {
        // The map is filled once from static union level data, grouping each union level under its
        // mall_lv; an unknown mall level gets a new empty list.
        if (_mallUnionLevelsMap.Count == 0)
        {
            foreach (StaticUnionLevelInfo info in NewStaticData.Instance.UnionLevel.data)
            {
                if (!_mallUnionLevelsMap.ContainsKey(info.mall_lv))
                {
                    _mallUnionLevelsMap.Add(info.mall_lv, new List<int>());
                }
                _mallUnionLevelsMap[info.mall_lv].Add(info.lv);
            }
        }

        return _mallUnionLevelsMap.ContainsKey(mallLevel) ? _mallUnionLevelsMap[mallLevel] : new List<int>();
    }

    private AllRewardControlModel AllRewardsModel
    {
        get
        {
            if (_allRewardModel == null)
            {
                _allRewardModel = new AllRewardControlModel();
                _allRewardModel.ConvertFrom(NewStaticData.Instance.UnionShopData);
            }

            return _allRewardModel;
        }
    }
}
