/*
 * Fills one reward slot with an item's amount, quality frame and icon. Both SetInfo overloads
 * follow the same steps. The shop-item overload reads its first item entry and also sets the name,
 * while the ItemSet overload leaves the name label unchanged. Fragment items turn on the fragment
 * marker and show the icon of the card or equipment they belong to, not their own.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

using ResourceLoad;

public class CommonShopUnlockItemController : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel NumLabel;

    public UISprite FrontSprite;
    public UISprite QualitySprite;
    public UISprite FragmentSprite;


    public void SetInfo(CommonShopItemInfo _item_info)
    {
        if (_item_info == null)
            return;

        NameLabel.text = _item_info.n;
        // Only the first item entry is used; its amount is inserted into a localized format
        // string.
        NumLabel.text = string.Format(NLocalizer.get_single().get_info(9010158), _item_info.item[0].a);
        QualitySprite.spriteName = GameInfo.GetNewEquipQuality(_item_info.item[0].q);
        int id = _item_info.item[0].icon[0];
        bool is_flag = false;
        // Card ids, and ids that are not fragments, keep their own icon id.
        if (NewStaticData.Instance.IsCardByID(id))
        {
            id = id;
        }
        else if (NewStaticData.Instance.IsItemByID(id) && (GameInfo.GetFlagmentType(id) != 0))
        {
            is_flag = true;

            // Fragment type 1 maps straight to the card crumb's pid. Type 2 looks up the icon id
            // of the equipment crumb's pid. Any other nonzero type still shows the fragment marker
            // but keeps the original id.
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
        FragmentSprite.enabled = is_flag;


        // The icon loads asynchronously; when it arrives, the callback sets the atlas and sprite
        // and sizes the sprite to its pixel size.
        SpriteHandler.Instance.LoadIcon(id,
            (atlas, sprite) =>
            {
                FrontSprite.atlas = atlas;
                FrontSprite.SetAtlasSprite(sprite);
                FrontSprite.Make3DPixelPerfect();
            }
        );
    }
    /// <summary>
    /// Same steps as the shop-item overload, but for a bare ItemSet and without setting the name.
    /// </summary>
    public void SetInfo(ItemSet _item)
    {
        if (_item == null)
            return;

        NumLabel.text = string.Format(NLocalizer.get_single().get_info(9010158), _item.a);
        QualitySprite.spriteName = GameInfo.GetNewEquipQuality(_item.q);
        int id = _item.icon[0];
        bool is_flag = false;
        if (NewStaticData.Instance.IsCardByID(id))
        {
            id = id;
        }
        else if (NewStaticData.Instance.IsItemByID(id) && (GameInfo.GetFlagmentType(id) != 0))
        {
            is_flag = true;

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
        FragmentSprite.enabled = is_flag;

        SpriteHandler.Instance.LoadIcon(id,
            (atlas, sprite) =>
            {
                FrontSprite.atlas = atlas;
                FrontSprite.SetAtlasSprite(sprite);
                FrontSprite.Make3DPixelPerfect();
            }
        );
    }
}
