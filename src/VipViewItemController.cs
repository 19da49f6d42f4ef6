/*
 * Fills one VIP level card from a CommonVipData entry: a localized title, a description and a
 * level badge. Levels 1 to 10 also get a gift icon, and the gift id is set as the buy button's
 * key.
 */
using UnityEngine;
using UIManager;
using ResourceLoad;
using NetworkFrame;

public class VipViewItemController : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
    public UISprite backGround;
    public UIButtonKeyMessage buyMessage;
    public UISprite item;
    /// <summary>
    /// True once both labels are assigned; the page checks this before cloning cards.
    /// </summary>
    public bool Completed
    {
        get
        {
            return title && description;
        }
    }

    public void Show(CommonVipData data)
    {
        NLocalizer.get_single().get_element(title.ID).SetText(title, data.vip);
        description.text = data.msg;

        // Level 0 replaces the formatted title with its own text.
        if (data.vip == 0)
        {
            title.text = NLocalizer.get_single().get_info(683);
        }

        // Badges exist for levels 1 to 10: level 7 gives premium_07 and level 10 gives premium_10.
        // Level 0 and levels above 10 hide the badge.
        if (data.vip == 0 || data.vip > 10)
        {
            backGround.enabled = false;
        }
        else if (data.vip < 10)
        {
            backGround.enabled = true;
            backGround.spriteName = "premium_0" + data.vip;
        }
        else
        {
            backGround.enabled = true;
            backGround.spriteName = "premium_" + data.vip;
        }

        if (data.vip == 0 || data.vip > 10)
        {
            transform.Find("Detail").gameObject.SetActive(false);
            transform.Find("Quality").gameObject.SetActive(false);
            transform.Find("Sprite_Back").gameObject.SetActive(false);
            transform.Find("Sprite_Search").gameObject.SetActive(false);
        }
        else
        {
            // The icon arrives through a callback, so the sprite is set when loading finishes
            // rather than during Show.
            SpriteHandler.Instance.LoadIcon(GameCore.NewStaticData.Instance.GetIconID(data.gift_id), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                 item.atlas = atlas;
                 item.SetAtlasSprite(sprite);
                 item.Make3DPixelPerfect();
            });

            buyMessage.key = data.gift_id;
        }
    }
}
