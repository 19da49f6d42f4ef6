/*
 * Drives one cell of the union shop grid. SetInfo resolves the server entry against static shop
 * data to get the welfare flag, order, purchase limit, cost and item, and picks a pack icon and
 * fragment flag. Refresh then writes these to the labels and enables or greys out the buy button.
 * OnBuy passes the entry to the detail control through UIHelper's page parameters before showing
 * that control.
 */
using GameCore;
using NetworkFrame;
using System;
using UIManager;
using UnityEngine;

public class UnionShopItemController : MonoBehaviour
{
    #region UI数据
    public UISprite FrontSprite;
    public UILabel TitleLabel;
    public UILabel SubtitleLabel;
    public UISprite FragmentSprite;
    public GameObject BonusGo;
    public UISprite BonusSprite;
    public UILabel BonusLabel;
    public UILabel AmountLabel;
    public UILabel PriceLabel;
    public UIButtonKeyMessage BuyBtnKeyMessage;
    public UISprite BuyBtnSprite;
    public BoxCollider BuyBtnCollider;
    #endregion

    #region public
    #endregion

    #region private
    private UnionShopItemInfo mInfo;
    private int mOrder;
    private bool mIsWelfare;
    private bool mCanBuy;
    private int mCost;
    private int mId;
    private bool mIsFragment;
    private int mShopPackIcon;
    private ShowElement mElementData = new ShowElement(0, string.Empty, 0, 0);
    #endregion

    #region function
    public void SetInfo(UnionShopItemInfo info)
    {
        // The pack atlas is requested with id 0 before any check, so even a null entry gets the
        // atlas; the sprite name is set later in Refresh.
        ResourceLoad.SpriteHandler.Instance.LoadShopPackIcon(0, (x, y) =>
        {
            FrontSprite.atlas = x;
            FrontSprite.MakePixelPerfect();
        });

        mInfo = info;
        // A null entry, or an id missing from static data, leaves the previous labels and flags
        // unchanged.
        if (info == null)
        {
            return;
        }

        if (NewStaticData.Instance.UnionShopData.ContainsKey(info.i))
        {
            StaticUnionShopItemInfo itemInfo = NewStaticData.Instance.UnionShopData[info.i];

            // An entry counts as welfare when its column has a refresh record whose icon is 1;
            // this turns on the bonus marker.
            if (NewStaticData.Instance.UnionMarketRefreshData.ContainsKey(itemInfo.column) &&
                NewStaticData.Instance.UnionMarketRefreshData[itemInfo.column].icon == 1)
            {
                mIsWelfare = true;
            }
            else
            {
                mIsWelfare = false;
            }

            mOrder = 0;
            if (NewStaticData.Instance.UnionMarketRefreshData.ContainsKey(itemInfo.column))
            {
                mOrder = NewStaticData.Instance.UnionMarketRefreshData[itemInfo.column].order;
            }

            mCanBuy = info.a < itemInfo.max_exchange;
            if (itemInfo.cost != null && itemInfo.cost.Count > 0)
            {
                mCost = itemInfo.cost[0].a;
            }
            if (itemInfo.item != null && itemInfo.item.Count > 0 && itemInfo.item[0].icon != null && itemInfo.item[0].icon.Count > 0)
            {
                mElementData.id = itemInfo.item[0].icon[0];
                mElementData.n = itemInfo.item[0].n;
                mElementData.quality = itemInfo.item[0].q;
                mElementData.count = itemInfo.item[0].a;

                // mShopPackIcon and mIsFragment are written only here, so an item with no icon
                // keeps the previous values.
                ResourceLoad.SpriteHandler.Instance.GetShopPackIconId(mElementData.id, mElementData.quality, out mShopPackIcon, out mIsFragment);
            }
            FragmentSprite.enabled = mIsFragment;
            mId = info.i;
            Refresh();
        }
    }

    private void Refresh()
    {
        BonusGo.SetActive(mIsWelfare);
        TitleLabel.text = mElementData.n;
        AmountLabel.text = "x " + mElementData.count;
        PriceLabel.text = mCost.ToString();
        BuyBtnCollider.enabled = mCanBuy;
        BuyBtnSprite.color = mCanBuy ? Color.white : Color.gray;

        // The sprite name is the pack icon id plus a _resize suffix; for example, 12 becomes
        // 12_resize.
        FrontSprite.spriteName = mShopPackIcon.ToString() + "_resize";
        FrontSprite.MakePixelPerfect();
    }

    public void OnBuy()
    {
        UnionShopDetailParams pama = new UnionShopDetailParams(UIType.UI_CONRTOL, "UnionShopDetailControl", mInfo);
        Single<UIHelper>.Instance.CurPagePrams = pama;
        UIHandler.Instance.ShowControl("UnionShopDetailControl");
    }
    #endregion
}
