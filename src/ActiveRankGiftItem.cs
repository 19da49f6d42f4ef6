/*
 * Fills one row of a recharge ranking reward list: rank text, reward amount, reward icon and
 * detail key. Show compares the row with the previous one to print either a single rank or a
 * range. Completed reports whether every label and sprite field is assigned.
 */
using NetworkFrame;
using UnityEngine;
using GameCore;
using ResourceLoad;
public class ActiveRankGiftItem : MonoBehaviour, ICompleted
{
    public UILabel rank;
    public UILabel rank1;
    public UILabel value;
    public UISprite item;
    public UISprite EquipQuality;
    public UISprite quality;
    public UISprite quality1;
    public UISprite quality2;
    public UISprite quality3;
    public UIButtonKeyMessage detailMessage;

    public bool Completed
    {
        get
        {
            return rank && rank1 && value && item && EquipQuality && detailMessage && quality && quality1 && quality2 && quality3;
        }
    }

    public void Show(int index, RechargeRewardData last, RechargeRewardData cur)
    {
        // A single rank appears for the first row or when ranks are consecutive. Otherwise a range
        // starts after the previous row: last 3 and current 10 give 4 to 10.
        if (last == null || last.rank + 1 == cur.rank)
        {
            rank.gameObject.SetActive(true);
            rank1.gameObject.SetActive(false);
            var element = NLocalizer.get_single().get_element(rank.ID);
            element.SetText(rank, cur.rank);
        }
        else
        {
            rank.gameObject.SetActive(false);
            rank1.gameObject.SetActive(true);
            var element = NLocalizer.get_single().get_element(rank1.ID);
            element.SetText(rank1, last.rank + 1, cur.rank);
        }

        // All four quality sprites are hidden first, and only index 0 to 3 turns one back on;
        // other indexes show none.
        quality.gameObject.SetActive(false);
        quality1.gameObject.SetActive(false);
        quality2.gameObject.SetActive(false);
        quality3.gameObject.SetActive(false);

        if (index == 0)
        {
            quality.gameObject.SetActive(true);
        }
        else if (index == 1)
        {
            quality1.gameObject.SetActive(true);
        }
        else if (index == 2)
        {
            quality2.gameObject.SetActive(true);
        }
        else if (index == 3)
        {
            quality3.gameObject.SetActive(true);
        }

        value.text = cur.v.ToString();
        // The icon loads asynchronously, so the sprite is assigned in the callback, possibly after
        // Show returns.
        SpriteHandler.Instance.LoadIcon(NewStaticData.Instance.GetIconID(cur.i), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
        {
            item.atlas = atlas;
            item.SetAtlasSprite(sprite);
            item.Make3DPixelPerfect();
        });

        int qu = 0;
        string qus = GameCore.GameInfo.GetEquipQuality(qu);
        EquipQuality.spriteName = qus;
        // An empty quality name hides the equipment frame.
        EquipQuality.enabled = (qus == string.Empty ? false : true);

        // Opens the details of the reward item when the row is pressed.
        detailMessage.key = cur.i;

    }
}
