/*
 * Displays one union shop entry and performs its exchange. Show reads the entry passed through
 * UIHelper's page parameters and looks up its static shop record. It fills in the name, count,
 * cost, quality frame and an icon chosen by card or fragment rules. OnBuy sends the exchange
 * request only while the entry is below its purchase limit. ExchangeResult shows the received
 * items, adds them locally, asks the shop page to reload its list and closes this control.
 */
using GameCore;
using NetworkFrame;
using System;
using System.Collections.Generic;
using UIManager;
using UnityEngine;

public class UnionShopDetailController : MonoBehaviour
{
    public UISprite IconSprite;
    public UISprite QualitySprite;
    public UILabel ItemNameLabel;
    public UILabel NumLabel;
    public UILabel CostLabel;
    public UISprite FragmentSprite;

    #region private
    /// <summary>
    /// Set by the first Start; until then Show and OnBuy return at once, so an OnEnable before
    /// Start renders nothing.
    /// </summary>
    private bool mInit;
    private int mCost;
    private int mId;
    private UnionShopItemInfo mItemInfo;
    private bool mCanBuy = true;
    private ShowElement mElementData = new ShowElement(0, string.Empty, 0, 0);
    #endregion

    void Start()
    {
        if (!mInit)
        {
            mInit = true;
            Show();
        }
    }

    void OnEnable()
    {
        if (mInit)
        {
            Show();
        }
    }

    void Show()
    {
        if (!mInit)
        {
            return;
        }

        UnionShopDetailParams detailParams = Single<UIHelper>.Instance.CurPagePrams as UnionShopDetailParams;
        // The parameters are consumed once and cleared, so a later OnEnable without new parameters
        // shows the entry already held in mItemInfo.
        Single<UIHelper>.Instance.CurPagePrams = null;
        if (detailParams != null)
        {
            mItemInfo = detailParams.m_data;
        }

        if (NewStaticData.Instance.UnionShopData.ContainsKey(mItemInfo.i))
        {
            StaticUnionShopItemInfo staticItem = NewStaticData.Instance.UnionShopData[mItemInfo.i];
            // The entry stays buyable while its exchanged count is below max_exchange; for
            // example, 2 of 3 allows a purchase, 3 of 3 does not.
            mCanBuy = mItemInfo.a < staticItem.max_exchange;
            if (staticItem.cost != null && staticItem.cost.Count > 0)
            {
                mCost = staticItem.cost[0].a;
            }
            if (staticItem.item != null && staticItem.item.Count > 0 && staticItem.item[0].icon != null && staticItem.item[0].icon.Count > 0)
            {
                mElementData.id = staticItem.item[0].icon[0];
                mElementData.n = staticItem.item[0].n;
                mElementData.quality = staticItem.item[0].q;
                mElementData.count = staticItem.item[0].a;
            }
            mId = mItemInfo.i;

            ItemNameLabel.text = mElementData.n;
            NumLabel.text = "x " + mElementData.count;
            CostLabel.text = mCost.ToString();
            QualitySprite.spriteName = GameInfo.GetNewEquipQuality(mElementData.quality);

            int iconId = 0;
            bool isFragment = false;
            // A card uses its own id as the icon. A card or equipment fragment uses the icon of
            // the piece named by its pid. Any other item uses its own id.
            if (NewStaticData.Instance.IsCardByID(mElementData.id))
            {
                iconId = mElementData.id;
            }
            else if (NewStaticData.Instance.IsItemByID(mElementData.id) && GameInfo.GetFlagmentType(mElementData.id) != GameInfo.FlagmentType.None)
            {
                isFragment = true;
                if (GameInfo.GetFlagmentType(mElementData.id) == GameInfo.FlagmentType.Card)
                {
                    iconId = NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(mElementData.id).pid;
                }
                else if (GameInfo.GetFlagmentType(mElementData.id) == GameInfo.FlagmentType.Equip)
                {
                    iconId = NewStaticData.Instance.GetIconID(NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(mElementData.id).pid);
                }
            }
            else
            {
                iconId = mElementData.id;
            }

            // The icon sprite is applied later in the load callback, while the fragment marker
            // below is set at once.
            ResourceLoad.SpriteHandler.Instance.LoadIcon(iconId, (atlas, sprite) =>
            {
                IconSprite.atlas = atlas;
                IconSprite.SetAtlasSprite(sprite);
                IconSprite.Make3DPixelPerfect();
            });

            FragmentSprite.enabled = isFragment;
        }
    }

    void OnClose()
    {
        UIHandler.Instance.HideControl("UnionShopDetailControl");
    }

    private void OnBuy()
    {
        if (!mInit || !mCanBuy)
        {
            return;
        }
        Exchange(mItemInfo.i);
    }

    public void Exchange(int id)
    {
        NetworkArgument ntg = new NetworkArgument();
        ntg.AddParam("uid", GameInfo.mUserID.ToString());
        ntg.AddParam("pid", id.ToString());
        NetworkHandler.Instance.Request(169023u, ntg, ExchangeResult);
    }

    private void ExchangeResult(uint msgId, object msg)
    {
        // Received items and cards are shown first, then added to local holdings. The shop list is
        // requested again so purchase counts update.
        MsgMgmAwardResult _mmar = (MsgMgmAwardResult)msg;
        List<AttElement> _i1 = GameInfo.GetAddedBankInfo(_mmar.i1);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
        {
            var itemInfo = obj.GetComponent<ItemGroupInfoController>();
            itemInfo.Init().SetItems(_i1, _mmar.i2, _mmar.cards)
                .Description = NLocalizer.get_single().get_info(53209);
            itemInfo.Title = NLocalizer.get_single().get_info(53208);
        });
        GameInfo.AddItems(_mmar.i1, _mmar.i2, _mmar.cards);
        UnionShopViewPageController.get_single().RequestShoppingList();
        OnClose();
    }
}
