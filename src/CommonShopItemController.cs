/*
 * Draws one cell of the shop grid from the server's purchase result and the matching static item
 * entry. SetInfo finds the static entry for the result's id, redraws through Refresh, and only
 * then marks the cell as inited. Refresh sets the frame, currency icon and price, event tag,
 * remaining count and sold-out state. It then shows either a player-avatar portrait or a pack
 * icon. UpdateLimit writes a new purchase count into the shared result object and redraws. Each
 * cell listens to MonoTimer ticks from Awake until OnDestroy. Once the server time passes a set
 * end time, it restarts the shop page.
 */
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UnityEngine;

public class CommonShopItemController : MonoBehaviour
{
    public UISprite CardFrameSprite;
    public UISprite SoldOutSprite;

    public UISprite ItemSprite;
    public UISprite FragmentSprite;

    public UILabel ItemLabel;
    public UILabel InfoLabel;

    public GameObject RemainingGo;
    public UILabel RemainingLabel;

    public GameObject EventGo;
    public UILabel EventLabel;

    public UISprite CurrencySprite;
    public List<GameObject> CurrencySpriteGoList = new List<GameObject>();
    public UILabel CurrencyLabel;

    public BoxCollider BtnCollider;

    /// <summary>
    /// TimeUpdate expects this button's target object to carry a ShopViewPageController.
    /// </summary>
    public UIButtonKeyMessage BuyBtnKeyMessage;

    public GameObject AvatarGo;
    public UITexture AvatarTexture;
    public UISprite AvatarBgSprite;
    public UISprite AvatarBgSprite2;
    public UISprite AvatarFragmentSprite;

    private bool m_inited = false;
    private int m_id = -1;
    private CommonShopItemInfo m_static_item_info = null;
    private CommonShopItemResult m_result_item_info = null;
    /// <summary>
    /// Left at its default DateTime.MinValue, which TimeUpdate treats as having no end time.
    /// </summary>
    private DateTime m_endTime;

    /// <summary>
    /// Selects the frame sprite in Refresh: 0, 1 or 2. Other values leave the frame sprite as it
    /// was.
    /// </summary>
    private int m_frame_type;
    private int m_item_id;

    private bool m_is_fragment;

    private ShowElement mElementData = new ShowElement(0, String.Empty, 0, 0);

    public CommonShopItemInfo StaticInfo
    {
        get { return m_static_item_info; }
    }

    public CommonShopItemResult ResultInfo
    {
        get { return m_result_item_info; }
    }

    public int LeftCount
    {
        get
        {
            // The number of purchases left. For example, max 10 with curr_c 10 gives 0, which
            // Refresh shows as sold out.
            return m_static_item_info.max - m_result_item_info.curr_c;
        }
    }

    void Awake()
    {
        // The subscription is paired with the removal in OnDestroy so a destroyed cell no longer
        // receives ticks.
        MonoTimer.TimeUpdate += TimeUpdate;
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= TimeUpdate;
    }

    public void TimeUpdate(DateTime serveTime)
    {
        if (!m_inited)
        {
            return;
        }

        if (m_endTime == DateTime.MinValue)
        {
            return;
        }

        TimeSpan timeSpan = m_endTime - serveTime;

        // The span becomes negative once the server time is past m_endTime. From then on every
        // tick calls PageStart on the shop page.
        if (timeSpan < TimeSpan.Zero)
        {
            BuyBtnKeyMessage.target.GetComponent<ShopViewPageController>().PageStart();
        }
    }

    public void UpdateLimit(int _total_purchase_num)
    {
        // Writes into the same result object that ResultInfo returns, so holders of that object
        // see the new count too.
        m_result_item_info.curr_c = _total_purchase_num;
        Refresh();
    }

    public void SetInfo(CommonShopItemResult _info)
    {
        m_result_item_info = _info;
        // Cleared first so a static entry from an earlier SetInfo is never kept when the lookup
        // fails.
        m_static_item_info = null;

        int _id = m_result_item_info.id;

        // Fast path for a list whose index equals its id; the bounds check runs before indexing.
        // If the entry at that index has another id, the loop below takes the first entry with a
        // matching id.
        if (_id < NewStaticData.Instance.CommonShopItemInfoList.Count && _id == NewStaticData.Instance.CommonShopItemInfoList[_id].id)
        {
            m_static_item_info = NewStaticData.Instance.CommonShopItemInfoList[_id];
        }

        if (m_static_item_info == null)
        {
            foreach (var item in NewStaticData.Instance.CommonShopItemInfoList)
            {
                if (item.id == _id)
                {
                    m_static_item_info = item;
                    break;
                }
            }
        }

        Refresh();

        // Set only after Refresh, so TimeUpdate ignores the cell until it has been drawn once.
        m_inited = true;
    }

    private void Refresh()
    {
        ItemLabel.text = m_static_item_info.n;
        InfoLabel.text = m_static_item_info.d;

        if (m_frame_type == 0)
        {
            CardFrameSprite.spriteName = "SHOP_PAGE_FEATURED";
        }
        else if (m_frame_type == 1)
        {
            CardFrameSprite.spriteName = "SHOP_PAGE_LIMITFD";
        }
        else if (m_frame_type == 2)
        {
            CardFrameSprite.spriteName = "SHOP_PAGE_REGULAR";
        }

        // Uses the same currency mapping as the detail panel: known cost ids pick a fixed slot,
        // and any other id uses slot 0 with an icon loaded at runtime.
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

        for (int i = 0; i < CurrencySpriteGoList.Count; i++)
        {
            CurrencySpriteGoList[i].SetActive(i == _type_index);
        }

        CurrencyLabel.text = m_static_item_info.cost[0].a.ToString();

        bool eventStatus = false;
        // The first grid entry matching both the shop type t and the grid slot decides the event
        // tag, which is shown only when its tag is 1. With no match the tag is hidden.
        foreach (var item in NewStaticData.Instance.CommonShopGridInfoList)
        {
            if (item.t == m_static_item_info.t && item.grid == m_static_item_info.grid)
            {
                EventGo.SetActive(item.tag == 1);
                eventStatus = true;
                break;
            }
        }
        if (!eventStatus)
        {
            EventGo.SetActive(false);
        }

        // The remaining counter stays visible at zero, where the sold-out sprite is also shown.
        RemainingGo.SetActive(LeftCount >= 0);
        RemainingLabel.text = LeftCount.ToString();

        SoldOutSprite.enabled = LeftCount == 0;

        if (LeftCount != 0)
        {
            int item_id = m_static_item_info.item[0].icon[0];
            // Avatar items show a portrait instead of the pack sprite. For a fragment, the player
            // data is looked up through the card crumb's pid rather than through the item id.
            if (ResourceLoad.SpriteHandler.Instance.IsAvatarIcon(item_id))
            {
                ItemSprite.enabled = false;
                FragmentSprite.enabled = false;

                AvatarGo.SetActive(true);
                CommonCardData avatar_data = null;
                if (GameInfo.GetFlagmentType(item_id) != 0)
                {
                    AvatarFragmentSprite.enabled = true;
                    avatar_data = NewStaticData.Instance.PlayerDataList.GetElement(NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(item_id).pid);
                }
                else
                {
                    AvatarFragmentSprite.enabled = false;
                    avatar_data = NewStaticData.Instance.PlayerDataList.GetElement(item_id);
                }
                int _q = m_static_item_info.item[0].q;
                // Quality 3, 4 and 5 pick their background sprites. Only 4 and 5 set a fragment
                // sprite name. Any other quality keeps whatever sprites the cell had before.
                if (_q == 3)
                {
                    AvatarBgSprite.spriteName = "allstarshop_playerbg_purple";
                    AvatarBgSprite2.spriteName = "allstarshop_toplinelight_purple";
                }
                else if (_q == 4)
                {
                    AvatarBgSprite.spriteName = "allstarshop_playerbg_orange";
                    AvatarBgSprite2.spriteName = "allstarshop_toplinelight_orange";
                    AvatarFragmentSprite.spriteName = "allstarshop_orangepiece";
                    AvatarFragmentSprite.Make3DPixelPerfect();
                }
                else if (_q == 5)
                {
                    AvatarBgSprite.spriteName = "allstarshop_playerbg_red";
                    AvatarBgSprite2.spriteName = "allstarshop_toplinelight_red";
                    AvatarFragmentSprite.spriteName = "allstarshop_redpiece";
                    AvatarFragmentSprite.Make3DPixelPerfect();
                }

                ResourceLoad.TextureHandler.Instance.LoadPortrait(avatar_data.i2.ToString(), delegate(Texture2D texture)
                {
                    AvatarTexture.mainTexture = texture;
                });
            }
            else
            {
                AvatarGo.SetActive(false);
                ResourceLoad.SpriteHandler.Instance.LoadShopPackIcon(item_id, delegate(UIAtlas x, UIAtlas.Sprite y)
                {
                    this.ItemSprite.atlas = x;
                    this.ItemSprite.SetAtlasSprite(y);
                    this.ItemSprite.Make3DPixelPerfect();
                    this.ItemSprite.enabled = true;
                    // The fragment mark is decided when the icon finishes loading, by reading the
                    // item's fragment type again at that moment.
                    this.FragmentSprite.enabled = GameInfo.GetFlagmentType(m_static_item_info.item[0].icon[0]) != 0;
                });
            }
        }
        else
        {
            ItemSprite.enabled = false;
            FragmentSprite.enabled = false;
            AvatarGo.SetActive(false);
        }
    }
}
