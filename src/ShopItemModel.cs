/*
 * Pooled list rows for the main shop. ShopItemModel holds the row index, the shop entry, the
 * purchase records and the owning page. ShopItemView instantiates the card prefab and pushes the
 * model into its ShopItemController. UpdateLimit lets the page refresh just the remaining count
 * without a full SetInfo, and it only stores the records for a row that has not been synced yet.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

public class ShopItemModel
{
    public int index;
    public ShoppingData data1;
    public GiftPackSet data2;

    /// <summary>
    /// Filled lazily by ShopItemView.SyncDataToUI.
    /// </summary>
    public ShopItemController controller;

    public ShopViewPageController pageController;

    public void SetInfo(int _index, ShoppingData _data1, GiftPackSet _data2, ShopViewPageController _pageController)
    {
        index = _index;
        data1 = _data1;
        data2 = _data2;
        pageController = _pageController;
    }

    public void UpdateLimit(GiftPackSet _data2)
    {
        data2 = _data2;
        if (controller != null)
        {
            controller.UpdateLimit(data1, data2);
        }
    }
}

public class ShopItemView : GUIView<ShopItemModel>
{
    static GameObject _prefab;
    static Transform _root;

    public GameObject _go;

    protected override void CloneImp()
    {
        Init(_prefab, _root);
        ItemTransform = _go.gameObject.transform;
    }

    public void Init(GameObject prefab, Transform root)
    {
        _prefab = prefab;
        _root = root;
        _go = GameObject.Instantiate(_prefab) as GameObject;
        _go.transform.parent = _root;
        _go.transform.localScale = Vector3.one;
        ItemTransform = _go.gameObject.transform;
    }

    public override void SyncDataToUI()
    {
        if (Data.controller == null)
        {
            Data.controller = _go.GetComponent<ShopItemController>();
        }
        // The row index becomes the button key, and the page's object becomes the button target.
        Data.controller.SetInfo(Data.index, Data.data1, Data.data2, Data.pageController.gameObject);
    }

    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            _go.SetActive(value);
        }
    }
}

public class ShopItemViewPool : GUIViewPool<ShopItemModel>
{
    
}
