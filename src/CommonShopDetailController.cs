/*
 * Shows the purchase detail panel for one shop item and sends the purchase request. Show takes the
 * item and shop type from the parameters that the UI helper holds for the current page. It fills
 * in the title, currency icon, name and item icon, then resets the quantity. mCount, mUnitCost and
 * mMaxCount are set in Show and then used by OnPlus, RefreshCount and OnBuy. Awake hides Root, and
 * only the end of Show makes it visible. ExchangeResult shows the rewards, closes this control and
 * refreshes the shop page.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UnityEngine;

public class CommonShopDetailController : MonoBehaviour
{
    /// <summary>
    /// Hidden in Awake and activated only as the last step of Show, so the panel never appears with
    /// unfilled fields.
    /// </summary>
    public GameObject Root;

    public UISprite IconSprite;
    public UISprite QualitySprite;
    public UISprite FragmentSprite;

    public UILabel ItemNameLabel;
    public UILabel ItemNumLabel;

    public UILabel NumLabel;

    public UILabel CostLabel;
    public UILabel TitleLabel;
    public UISprite CurrencySprite;
    /// <summary>
    /// One object per currency index. Show activates only the entry matching its computed index;
    /// index 0 is the slot whose icon is loaded at runtime into CurrencySprite.
    /// </summary>
    public List<GameObject> CurrencyGoList = new List<GameObject>();

    private bool mInit;
    private bool mCanBuy = true;

    /// <summary>
    /// mCount is the chosen quantity and OnPlus keeps it between 1 and mMaxCount. mUnitCost is the
    /// price of one unit. All three defaults are replaced in Show.
    /// </summary>
    private int mCount = 1;
    private int mMaxCount = 10;
    private int mUnitCost = 1;

    private CommonShopItemInfo m_static_item_info = null;
    private CommonShopItemResult m_result_item_info = null;
    private CommonShopType m_shop_type = CommonShopType.UNKNOWN;


    private void Awake()
    {
        Root.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        // OnEnable runs before Start on first activation, while mInit is still false, so the first
        // Show happens here and later re-enables go through OnEnable.
        if (!this.mInit)
        {
            this.mInit = true;
            Show();
        }
    }

    void OnEnable()
    {
        if (this.mInit)
        {
            Show();
        }
    }


    private void Show()
    {
        if (!this.mInit)
        {
            return;
        }

        // The parameters are consumed and then cleared. A later OnEnable with no new parameters
        // keeps the item, result and shop type from the previous call.
        UIManager.CommonShopDetailParams _params = Single<UIManager.UIHelper>.Instance.CurPagePrams as UIManager.CommonShopDetailParams;
        Single<UIManager.UIHelper>.Instance.CurPagePrams = null;
        if (_params != null)
        {
            m_shop_type = _params.m_shop_type;
            m_static_item_info = _params.m_static_item_info;
            m_result_item_info = _params.m_result_item_info;
        }

        this.mCount = 1;
        this.mUnitCost = m_static_item_info.cost[0].a;
        // The quantity cap is the number of purchases left. For example, max 5 with curr_c 2
        // allows quantities 1 to 3.
        this.mMaxCount = m_static_item_info.max - m_result_item_info.curr_c;

        // Each known shop type picks its own localized title. Any other type leaves TitleLabel as
        // it was.
        if (m_shop_type == CommonShopType.RANKED_MATCH)
        {
            TitleLabel.text = NLocalizer.get_single().get_info(9010163);
        }
        else if (m_shop_type == CommonShopType.ROAD_TO_GLORY)
        {
            TitleLabel.text = NLocalizer.get_single().get_info(9010164);
        }
        else if (m_shop_type == CommonShopType.LEAGUE_A)
        {
            TitleLabel.text = NLocalizer.get_single().get_info(9010166);
        }
        else if (m_shop_type == CommonShopType.LEAGUE_S)
        {
            TitleLabel.text = NLocalizer.get_single().get_info(9010165);
        }
        else if (m_shop_type == CommonShopType.UNION)
        {
            TitleLabel.text = NLocalizer.get_single().get_info(9010162);
        }

        // Maps the first cost entry's item id to an index into CurrencyGoList. An id outside the
        // fixed list uses index 0 and loads its icon asynchronously.
        int _type_index = 0;

        if (m_static_item_info.cost[0].i == 30010)
        {
            _type_index = 1;
        }
        else if (m_static_item_info.cost[0].i == 30098)
        {
            _type_index = 2;
        }
        else if (m_static_item_info.cost[0].i == 30097)
        {
            _type_index = 3;
        }
        else if (m_static_item_info.cost[0].i == 30011)
        {
            _type_index = 4;
        }
        else if (m_static_item_info.cost[0].i == 30026)
        {
            _type_index = 5;
        }
        else
        {
            _type_index = 0;
            ResourceLoad.SpriteHandler.Instance.LoadIcon(m_static_item_info.cost[0].i, delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                this.CurrencySprite.atlas = atlas;
                this.CurrencySprite.SetAtlasSprite(sprite);
                this.CurrencySprite.Make3DPixelPerfect();
            });
        }

        for (int i = 0; i < CurrencyGoList.Count; i++)
        {
            CurrencyGoList[i].SetActive(i == _type_index);
        }

        ItemNameLabel.text = m_static_item_info.n;
        ItemNumLabel.text = string.Format(NLocalizer.get_single().get_info(9010158), m_static_item_info.item[0].a);
        QualitySprite.spriteName = GameInfo.GetNewEquipQuality(m_static_item_info.item[0].q);

        // The icon id comes from the first reward's first icon. For a fragment of type 1 it
        // becomes the card crumb's pid. For type 2 it becomes the icon id of the equip crumb's
        // pid. FragmentSprite is shown only in the fragment case.
        int id = m_static_item_info.item[0].icon[0];

        bool b = false;
        if (NewStaticData.Instance.IsCardByID(id))
        {
            id = id;
        }
        else if (NewStaticData.Instance.IsItemByID(id) && GameInfo.GetFlagmentType(id) != 0)
        {
            b = true;
            if (GameInfo.GetFlagmentType(id) == 1)
            {
                id = NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(id).pid;
            }
            else if (GameInfo.GetFlagmentType(id) == 2)
            {
                id = NewStaticData.Instance.GetIconID(NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(id).pid);
            }
        }
        else
        {
            id = id;
        }
        this.FragmentSprite.enabled = b;
        ResourceLoad.SpriteHandler.Instance.LoadIcon(id, delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
        {
            this.IconSprite.atlas = atlas;
            this.IconSprite.SetAtlasSprite(sprite);
            this.IconSprite.Make3DPixelPerfect();
        });

        // The count labels are refreshed before Root is activated so the first visible frame shows
        // the reset quantity.
        this.RefreshCount();
        this.Root.SetActive(true);
    }

    private void RefreshCount()
    {
        this.NumLabel.text = this.mCount.ToString();
        // The total cost is the quantity times the unit price; for example, 3 × 50 shows 150.
        this.CostLabel.text = string.Format("{0}", this.mCount * this.mUnitCost);

    }

    private void OnClose()
    {
        UIManager.UIHandler.Instance.HideControl("CommonShopDetailControl");
    }
    private void OnPlus(int key)
    {
        // key is a step added to the count. A step that would leave the range 1 to mMaxCount is
        // ignored; for example, count 3 with max 3 and key +1 does nothing.
        if (this.mCount + key < 1 || this.mCount + key > this.mMaxCount)
        {
            return;
        }

        this.mCount += key;
        RefreshCount();
    }

    private void OnBuy()
    {
        if (!this.mInit || !mCanBuy)
        {
            return;
        }

        Exchange(m_static_item_info.id, this.mCount);
    }

    public void Exchange(int id, int num)
    {
        // The shop type is sent as its integer value so the server knows which shop the id belongs
        // to.
        int type = (int)m_shop_type;

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("id", id.ToString());
        arg.AddParam("n", num.ToString());
        arg.AddParam("type", type.ToString());
        NetworkHandler.Instance.Request(198002, arg, ExchangeResult);
    }

    private void ExchangeResult(uint msgId, object msg)
    {
        CommonShopAwardResult _result = (CommonShopAwardResult)msg;
        // The reward group list is built from i1 before GameInfo.AddItems applies the same
        // rewards.
        List<AttElement> grps = GameInfo.GetAddedBankInfo(_result.data.i1);

        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl",
          (_obj) =>
          {
              ItemGroupInfoController _ic = _obj.GetComponent<ItemGroupInfoController>();
              _ic.Init().SetItems(grps, _result.data.i2, _result.data.cards).Description = NLocalizer.get_single().get_info(53209);
              _ic.Title = NLocalizer.get_single().get_info(53208);
          }
      );

        GameInfo.AddItems(_result.data.i1, _result.data.i2, _result.data.cards);
        // After closing, the shop view page is refreshed so its cells can show the new remaining
        // counts.
        OnClose();
        CommonShopViewPageController.get_single().Refresh();
    }
}
