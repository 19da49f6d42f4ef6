/*
 * Drives the shop page: the item list (request 14706, sent once in Start) and the purchase-count
 * list (request 14708, sent on every PageStart) arrive through separate callbacks, and each one
 * bumps the shared completed counter. Update waits until both have arrived (completed == 2),
 * builds the view once through Show and moves the counter to 3. After that, each new count
 * response lifts the counter past 3, which updates the per-item purchase limits in place and sets
 * it back to 3. Tab presses rebuild the visible rows from data already received, filtered by
 * category.
 */
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using UnityEngine;

/// <summary>
/// 商城界面的页面控制:刷新显示页面上的数据
/// </summary>
public class ShopViewPageController : Page
{
    public Transform Grid;
    public UIScrollBar ScrollBar;
    // 常规
    public GameObject CategoryEnableGo1;
    public GameObject CategoryDisableGo1;
    public UILabel CategoryLabel1;
    // 限时
    public GameObject CategoryEnableGo2;
    public GameObject CategoryDisableGo2;
    public UILabel CategoryLabel2;
    // 竞技
    public GameObject CategoryEnableGo3;
    public GameObject CategoryDisableGo3;
    public UILabel CategoryLabel3;
    // 私库
    public GameObject CategoryEnableGo4;
    public GameObject CategoryDisableGo4;
    public UILabel CategoryLabel4;

    public GameObject FpGo;
    public UILabel FpLabel;
    
    private ShoppingList data = null; // 商品列表
    private GiftPackSet data1 = null;
    /// <summary>
    /// 0 until the first responses arrive, 2 once both are in and Show is due, 3 afterwards;
    /// GetItemCountListCallBack treats 3 or more as the page having been built.
    /// </summary>
    private int completed = 0; // 完成接收数据计数
    /// <summary>
    /// Index of the selected tab, 0 to 3, compared with each item's en_t when rows are built; 3 is
    /// the tab that also shows the fp balance.
    /// </summary>
    private int category = 0; // 类别

    private bool init;

    private ShopItemView _templateView;
    private ShopItemViewPool _guiViewPool;
    

    #region UNITY FUCTION

    void Awake()
    {
        MonoTimer.TimeUpdateByDay += TimeUpdateByDay;
    }

    // Use this for initialization
    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        // The item list is fetched only here, so later refreshes keep reusing this filtered,
        // sorted data.
        NetworkHandler.Instance.Request(14706, arg, GetItemListCallBack, GetInfoErrorCallback);
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("PLBG", isAnim);
    }

    void Update()
    {
        // init stops Show from running twice, and the increment moves completed to 3 so later
        // count responses take the in-place limit update path.
        if (!init && completed == 2)
        {
            Show();
            init = true;
            completed++;
        }
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdateByDay -= TimeUpdateByDay;
        Single<ProcessManager>.Instance.Remove(_guiViewPool);
    }

    #endregion

    /// <summary>
    /// PageStart函数中进行请求数据和帷幕切换的时间过短，因而在Start函数中先请求第一次所需的数据
    /// </summary>
    public override void PageStart()
    {
        ShopViewParams p = Single<UIHelper>.Instance.CurPagePrams as ShopViewParams;
        if (p != null)
        {
            category = p.m_category;
            Single<UIHelper>.Instance.CurPagePrams = null;
        }

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(14708, arg, GetItemCountListCallBack, GetInfoErrorCallback);

        if (category == 3)
        {
            FpLabel.text = GameInfo.Bank.fp.ToString();
        }
    }

    /// <summary>
    /// 当服务器时间刷新时刷新整个页面
    /// </summary>
    /// <param name="curServerTime">Current server time.</param>
    private void TimeUpdateByDay(DateTime curServerTime)
    {
        // Goes through PageStart, so only the purchase counts are re-requested; the item list and
        // its time filter are not rerun.
        Refresh();
    }

    /// <summary>
    /// 根据数据列表来显示商品的各项信息
    /// </summary>
    public void Show()
    {
        InitViewList();
        UpdateCategory();
    }

    /// <summary>
    /// 刷新页面，重新请求数据
    /// </summary>
    public void Refresh()
    {
        PageStart();
    }

    private void UpdateCategory()
    {
        // The selected tab's label is pale yellow and the other three are light grey; each tab
        // shows exactly one of its enable/disable objects.
        Color high = new Color(255 / 255f, 255 / 255f, 158 / 255f);
        Color low = new Color(210 / 255f, 210 / 255f, 210 / 255f);
        CategoryEnableGo1.SetActive(category == 0);
        CategoryDisableGo1.SetActive(category != 0);
        CategoryLabel1.color = (category == 0) ? high : low;
        CategoryEnableGo2.SetActive(category == 1);
        CategoryDisableGo2.SetActive(category != 1);
        CategoryLabel2.color = (category == 1) ? high : low;
        CategoryEnableGo3.SetActive(category == 2);
        CategoryDisableGo3.SetActive(category != 2);
        CategoryLabel3.color = (category == 2) ? high : low;
        CategoryEnableGo4.SetActive(category == 3);
        CategoryDisableGo4.SetActive(category != 3);
        CategoryLabel4.color = (category == 3) ? high : low;

        FpGo.SetActive(category == 3);
        if (category == 3)
        {
            FpLabel.text = GameInfo.Bank.fp.ToString();
        }
    }

    void OnPressBuyBtn(int key)
    {
        // Decodes the key built in InitViewList: key / 10000 is the index into data.data and key %
        // 10000 is the row in the pool's DataList, so 50002 gives item 5 and row 2.
        Single<UIHelper>.Instance.SaveCachePageParams(
            new BaseUiParams(UIType.UI_PAGE, "ShopViewPage", false),
            new ShopDetailParams(UIType.UI_PAGE, "ShopDetailPage", data.data[key / 10000], 
                _guiViewPool.DataList[key % 10000].controller.LeftCount, _guiViewPool.DataList[key % 10000].controller.EndPrice));
        UIHandler.Instance.ShowPage("ShopDetailPage", false);
    }

    void OnPressCategoryBtn(int key)
    {
        // Only the category changes; Show rebuilds the rows from data already held and sends no
        // request.
        category = key;
        Show();
    }


    /// <summary>
    /// 筛选条件（谓词）
    /// </summary>
    /// <returns><c>true</c>, if not satisfy condition filtrate was noted, <c>false</c> otherwise.</returns>
    /// <param name="shopItem">Shop item.</param>
    private bool NotSatisfyConditionFiltrate(ShoppingData shopItem)
    {
        DateTime dt1 = MonoTimer.ServerTimeToClientTimeBySecond(shopItem.t1);
        DateTime dt2 = MonoTimer.ServerTimeToClientTimeBySecond(shopItem.t2);
        // An item is kept (false) only when its start t1 has passed and either t2 is 0 (no end
        // time) or the end is still ahead; RemoveAll drops everything that returns true.
        if (dt1 < MonoTimer.CurServerTime)
            if (shopItem.t2 == 0 || MonoTimer.CurServerTime < dt2)
            {
                return false;
            }

        return true;
    }

    /// <summary>
    /// Sorts ascending by seq; List.Sort is not stable, so items with equal seq may change order.
    /// </summary>
    public static int CompareBySeq(ShoppingData x, ShoppingData y)
    {
        if (x.seq < y.seq)
        {
            return -1;
        }
        else if (y.seq < x.seq)
        {
            return 1;
        }
        return 0;
    }

    #region 网络回调
    /// <summary>
    /// 获取商品列表消息回调
    /// </summary>
    /// <param name="msgId">Message identifier.</param>
    /// <param name="msg">Message.</param>
    void GetItemListCallBack(uint msgId, object msg)
    {
        data = msg as ShoppingList;
        data.data.RemoveAll(NotSatisfyConditionFiltrate); // 筛选时间
        data.data.Sort(CompareBySeq); // 给商品排序
        completed++;
    }

    /// <summary>
    /// 获取商品购买数列表消息回调
    /// </summary>
    /// <param name="msgId">Message identifier.</param>
    /// <param name="msg">Message.</param>
    void GetItemCountListCallBack(uint msgId, object msg)
    {
        data1 = msg as GiftPackSet;
        completed++;

        // Before the first Show this only reaches 1 or 2; once Update has set 3, each response
        // makes it 4, so limits are pushed to the existing rows and the counter is reset.
        if (completed >= 3)
        {
            UpdateItemsLimit();
            completed = 3;
        }
    }

    void GetInfoErrorCallback(uint msgId, object err)
    {
        // Both requests share this handler; completed is not advanced on failure, so the page is
        // not built.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    /// <summary>
    /// 更新限购状态
    /// </summary>
    void UpdateItemsLimit()
    {
        foreach (ShopItemModel m in _guiViewPool.DataList)
        {
            m.UpdateLimit(data1);
        }
        _guiViewPool.SyncDataToUI();
    }
    #endregion

    #region 准备工作
    /// <summary>
    /// 初始化列表
    /// </summary>
    void InitViewList()
    {
        // The template and pool are created only once, inside the prefab load callback, which also
        // registers the pool with ProcessManager.
        if (_templateView == null)
        {
            //加载模板Item的界面,ShopItemView对应预制件的挂载脚本
            ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/ShopItem", delegate(UnityEngine.Object prefab)
            {
                GameObject newObj = new GameObject("ShopItemView");
                newObj.transform.parent = Grid.transform;
                _templateView = newObj.AddComponent<ShopItemView>();
                _templateView.Init(prefab as GameObject, Grid);

                _guiViewPool = new ShopItemViewPool();
                _guiViewPool.DraggablePanel = Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
                _guiViewPool.Grid = Grid.gameObject.GetComponent<UIGrid>();
                _guiViewPool.FirstItemPos = new Vector3(-320f, 0);
                _guiViewPool.ExceedLineNum = 4;
                _guiViewPool.Init(_templateView);
                Single<ProcessManager>.Instance.Add(_guiViewPool);
            });
        }

        // 配置数据
        List<ShopItemModel> list = new List<ShopItemModel>();
        int key = 0;
        for (int i = 0; i < data.data.Count; i++)
        {
            if (data.data[i].en_t == category)
            {
                ShopItemModel shopItemModel = new ShopItemModel();
                // Packs the source index and the row position: item 5 shown as the third row gets
                // 5 * 10000 + 2 = 50002.
                shopItemModel.SetInfo(i * 10000 + key++, data.data[i], data1, this);
                list.Add(shopItemModel);
            }
        }

        _guiViewPool.PanelInit();
        _guiViewPool.DataList = list;
    }
    #endregion
}
