/*
 * Fills and refreshes one shop card: icon or player portrait, price in game currency or dollars,
 * remaining-purchase count, countdown and buy-button style. The shop overload of SetInfo first
 * sets EndPrice. It then runs UpdateLimit to derive LeftCount from the purchase records, picks the
 * countdown end and a disable code, and marks the card ready. From then on, the static
 * MonoTimer.TimeUpdate event redraws the remaining time on each tick and restarts the owning
 * ShopViewPageController once the time has run out. The second SetInfo overload sets the card up
 * as an exchange item for LeagueRewardPageController.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

using UnityEngine;
using NetworkFrame;
using ResourceLoad;
using GameCore;

public class ShopItemController : MonoBehaviour
{
    public UISprite CardFrameSprite;
    public UISprite ItemSprite;
    public GameObject RemainingGo;
    public UILabel RemainingLabel;
    public GameObject LeftTimeGo;
    public UILabel LeftTimeLabel;
    public BoxCollider BtnCollider;
    public UISprite BuyBtnSprite;
    public UISprite BuyIconSprite;
    public GameObject BuyDiamondGo;
    public UILabel BuyDiamondLabel;
    public GameObject BuyDollarGo;
    public UILabel BuyDollarLabel;

    public UILabel ItemLabel;
    public UILabel InfoLabel;

    public UIButtonKeyMessage BuyBtnKeyMessage;
    public GameObject AvatarGo;
    public UITexture AvatarTexture;
    public UISprite AvatarBgSprite;
    public UISprite AvatarBgSprite2;
    public UISprite AvatarFragmentSprite;
    /// <summary>
    /// Set at the end of either SetInfo; TimeUpdate does nothing before that.
    /// </summary>
    bool m_inited = false;
    /// <summary>
    /// -1 means no purchase limit.
    /// </summary>
    int m_leftCount = -1;

    /// <summary>
    /// DateTime.MinValue means no countdown, and TimeUpdate then returns early.
    /// </summary>
    DateTime m_endTime;
    /// <summary>
    /// -1 for dollar entries (np 1); otherwise the current unit price, which is the discounted
    /// price while a discount applies.
    /// </summary>
    int m_endPrice = -1;

    /// <summary>
    /// 0 allows buying. For shop entries, 1 is VIP too low, 2 not enough jb and 3 limit used up.
    /// For exchange items, 1 is not enough currency or sold out.
    /// </summary>
    int disableBuy = 0;

    /// <summary>
    /// Set only by the exchange overload of SetInfo.
    /// </summary>
    int id = 0;

    void Awake()
    {
        // Subscribed for the component's lifetime; OnDestroy unsubscribes so the static event
        // stops calling this card once it is destroyed.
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
        if(m_endTime == DateTime.MinValue)
        {
            return;
        }
        // Example: 2.5 days left uses text 9010037 with 2, and 5h 3m 20s uses 9010039 with 5, 3
        // and 20. TotalDays is fractional, so the middle branch is taken only at exactly 24 hours.
        TimeSpan delta = m_endTime - serveTime;
        if (delta.TotalDays > 1)
        {
            LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010037), (int)delta.TotalDays);
        }
        else if (delta.TotalDays == 1)
        {
            LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010038), (int)delta.TotalDays);
        }
        else
        {
            LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010039), (int)delta.TotalHours, delta.Minutes, delta.Seconds);
        }
        
        // Once the end time has passed, the page behind the button target is restarted; this
        // repeats on every tick while this card still holds the past end time.
        if(delta < TimeSpan.Zero)
        {
            BuyBtnKeyMessage.target.GetComponent<ShopViewPageController>().PageStart();
        }
    }

    public int LeftCount
    {
        get
        {
            return m_leftCount;
        }
        set
        {
            m_leftCount = value;
        }
    }

    public int EndPrice
    {
        get
        {
            return m_endPrice;
        }
        set
        {
            m_endPrice = value;
        }
    }

    public int DisableType
    {
        get
        {
            return disableBuy;
        }
    }

    public int Id
    {
        get
        {
            return id;
        }
    }

    /// <summary>
    /// Derives LeftCount from two limits, where a limit of 0 or less means none (-1). l2 is reduced
    /// by the record's count a, with no date check. l1 is reduced by the day count da only when the
    /// record's date d is today. When both apply the smaller wins; when neither applies, LeftCount
    /// is -1 and the remaining label is hidden. Example: l2 10 with a 7 gives 3, l1 5 with today's
    /// da 4 gives 1, so LeftCount is 1.
    /// </summary>
    public void UpdateLimit(ShoppingData data,GiftPackSet data1)
    {
        int leftCount1 = -1;
        if (data.l2 > 0)
        {
            bool flag = false;
            if (data1.data != null)
            {
                foreach (GiftPackItem item in data1.data)
                {
                    if (data.pid == item.i)
                    {
                        // Clamped at 0 so a count recorded above the limit cannot give a negative
                        // remainder.
                        leftCount1 = Mathf.Max(data.l2 - item.a, 0);
                        flag = true;
                    }
                }
            }
            if (!flag)
            {
                leftCount1 = data.l2;
            }
        }

        int leftCount2 = -1;
        if (data.l1 > 0)
        {
            bool flag = false;
            if (data1.data != null)
            {
                foreach (GiftPackItem item in data1.data)
                {
                    if (data.pid == item.i)
                    {
                        // A matching record from an earlier day stops the search and leaves flag
                        // false, so the full l1 applies.
                        if (MonoTimer.IsTodayByDay(item.d))
                        {
                            leftCount2 = Mathf.Max(data.l1 - item.da, 0);
                            flag = true;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            if (!flag)
            {
                leftCount2 = data.l1;
            }
        }

        RemainingGo.SetActive(true);
        LeftCount = -1;
        if (leftCount1 != -1 && leftCount2 != -1)
        {
            LeftCount = Mathf.Min(leftCount1, leftCount2);
        }
        else if (leftCount1 != -1)
        {
            LeftCount = leftCount1;
        }
        else if (leftCount2 != -1)
        {
            LeftCount = leftCount2;
        }
        else
        {
            RemainingGo.SetActive(false);
        }
        RemainingLabel.text = LeftCount.ToString();
    }

    public void SetInfo(int key, ShoppingData data, GiftPackSet data1, GameObject go)
    {
        disableBuy = 0;
        BuyBtnKeyMessage.key = key;
        BuyBtnKeyMessage.target = go;
        CardFrameSprite.spriteName = GameInfo.GetNewShopCardFrame(data.en_t);
        ItemLabel.text = data.n;
        InfoLabel.text = data.en_n2;
        // The first icon id of the pack decides the look: an avatar icon shows a player portrait,
        // and any other id shows the pack icon from the shop atlas.
        GiftData gift = NewStaticData.Instance.GiftPackList[data.pid];
        int icmID = gift.i[0];
        if (SpriteHandler.Instance.IsAvatarIcon(icmID))
        {
            AvatarGo.SetActive(true);
            ItemSprite.enabled = false;
            CommonCardData playerData = null;
            // For fragment ids the player is looked up through the fragment's pid; the fragment
            // marker is shown only in this case.
            if (GameInfo.GetFlagmentType(icmID) != 0)
            {
                AvatarFragmentSprite.enabled = true;
                playerData = NewStaticData.Instance.PlayerDataList.GetElement<int, CommonCardData>(NewStaticData.Instance.MeltaniaCardCrumbList.GetElement<int, MeltaniaCardCrumbData>(icmID).pid);
            }
            else
            {
                AvatarFragmentSprite.enabled = false;
                playerData = NewStaticData.Instance.PlayerDataList.GetElement<int, CommonCardData>(icmID);
            }
            int quality = playerData.q;
            // Qualities 3, 4 and 5 select purple, orange and red backgrounds. Any other quality
            // keeps the sprite names already set, as does the fragment sprite for quality 3.
            if (quality == 3)
            {
                AvatarBgSprite.spriteName = "allstarshop_playerbg_purple";
                AvatarBgSprite2.spriteName = "allstarshop_toplinelight_purple";
            }
            else if (quality == 4)
            {
                AvatarBgSprite.spriteName = "allstarshop_playerbg_orange";
                AvatarBgSprite2.spriteName = "allstarshop_toplinelight_orange";
                AvatarFragmentSprite.spriteName = "allstarshop_orangepiece";
                AvatarFragmentSprite.Make3DPixelPerfect();
            }
            else if (quality == 5)
            {
                AvatarBgSprite.spriteName = "allstarshop_playerbg_red";
                AvatarBgSprite2.spriteName = "allstarshop_toplinelight_red";
                AvatarFragmentSprite.spriteName = "allstarshop_redpiece";
                AvatarFragmentSprite.Make3DPixelPerfect();
            }
            TextureHandler.Instance.LoadPortrait(playerData.i2.ToString(), delegate(Texture2D texture) {
                AvatarTexture.mainTexture = texture;
            });   
        }
        else
        {
            AvatarGo.SetActive(false);
            ItemSprite.enabled = true;
            SpriteHandler.Instance.LoadShopPackIcon(NewStaticData.Instance.GetIconID(data.pid), delegate(UIAtlas x, UIAtlas.Sprite y)
            {
                ItemSprite.atlas = x;
                ItemSprite.spriteName = y.name;
                ItemSprite.Make3DPixelPerfect();
            });
        }

        
        // Stays -1 for dollar entries, which makes UpdateButton skip its balance check.
        EndPrice = -1;
        if (data.np == 1)
        {
            BuyDiamondGo.SetActive(false);
            BuyDollarGo.SetActive(true);
            BuyDollarLabel.text = "$" + data.pp;
        }
        else
        {
            BuyDiamondGo.SetActive(true);
            BuyDollarGo.SetActive(false);
            BuyDiamondLabel.text = data.p.ToString();
            EndPrice = data.p;
            if (data.np == 0)
            {
                BuyIconSprite.spriteName = "30004";
            }
            else
            {
                BuyIconSprite.spriteName = "30008";
            }
            BuyIconSprite.MakePixelPerfect();
        }

        UpdateLimit(data, data1);

        // Times arrive in server seconds; a t2 or dt2 of 0 means that window has no end.
        DateTime st = MonoTimer.ServerTimeToClientTimeBySecond(data.t1);
        DateTime et = MonoTimer.ServerTimeToClientTimeBySecond(data.t2);
        DateTime dst = MonoTimer.ServerTimeToClientTimeBySecond(data.dt1);
        DateTime det = MonoTimer.ServerTimeToClientTimeBySecond(data.dt2);
        DateTime endTime1 = DateTime.MinValue;
        DateTime endTime2 = DateTime.MinValue;
        bool discounted = false;
        // A discount applies only when the entry is inside its sale window, da is below p, and the
        // discount window has started and not ended. EndPrice then becomes da and the countdown
        // targets the discount end. Without a discount, the countdown targets the sale end t2.
        // Example: p 100 and da 80 inside both windows show 80 and set EndPrice to 80.
        if (st < MonoTimer.CurServerTime)
        {
            if (data.t2 == 0 || (MonoTimer.CurServerTime < et))
            {
                if (data.da < data.p && dst < MonoTimer.CurServerTime)
                {
                    if (data.dt2 == 0 || (MonoTimer.CurServerTime < det))
                    {
                        if (data.np == 1)
                        {
                            BuyDollarLabel.text = "$" + data.pp.ToString();
                        }
                        else
                        {
                            BuyDiamondLabel.text = data.da.ToString();
                        }
                        EndPrice = data.da;
                        if (data.dt2 != 0)
                        {
                            endTime1 = det;
                        }
                        discounted = true;
                    }
                }
                if (!discounted && data.t2 != 0)
                {
                    endTime2 = et;
                }
            }
        }
        // If both ends are set the earlier one wins; if neither is set, the countdown is hidden
        // and TimeUpdate stays idle.
        if (endTime2 != DateTime.MinValue && endTime1 != DateTime.MinValue)
        {
            if (endTime2 <= endTime1)
            {
                m_endTime = endTime2;
            }
            else
            {
                m_endTime = endTime1;
            }
        }
        else if (endTime2 != DateTime.MinValue)
        {
            m_endTime = endTime2;
        }
        else if (endTime1 != DateTime.MinValue)
        {
            m_endTime = endTime1;
        }
        else
        {
            m_endTime = DateTime.MinValue;
        }
        LeftTimeGo.SetActive(m_endTime != DateTime.MinValue);

        // Only the first failing check counts. The VIP case puts the required-VIP text in the
        // dollar slot. The balance check compares against the list price p, not EndPrice.
        if (GameInfo.Bank.vip < data.vip)
        {
            disableBuy = 1;
            BuyDiamondGo.SetActive(false);
            BuyDollarGo.SetActive(true);
            BuyDollarLabel.text = string.Format(NLocalizer.get_single().get_info(36), data.vip);
        }
        else if(data.np != 1 && GameInfo.Bank.jb < data.p)
        {
            disableBuy = 2;
        }
        else if (LeftCount <= 0 && LeftCount != -1)
        {
            disableBuy = 3;
        }
        // Any disable code gives the grey style; otherwise entries with hot 1 get the sale style.
        if(disableBuy > 0)
        {
            SetBtnType(2);
        }
        else if(data.hot == 1)
        {
            SetBtnType(1);
        }
        else
        {
            SetBtnType(0);
        }
        m_inited = true;
    }

    /// <summary>
    /// Sets the card up as an exchange reward. The button reports item.id to
    /// LeagueRewardPageController, and the price is item.cost in the currency given by item.type.
    /// Cards are spaced 220 units apart by index. A negative amount hides the remaining count, and
    /// an amount of 0 disables buying just as lacking currency does. Unlike the shop overload, a
    /// disabled card also turns off its collider.
    /// </summary>
    public void SetInfo(LeagueExchangeItem item, int index)
    {
        // Icon 0 is loaded only for its atlas; the sprite name is set a few lines below.
        SpriteHandler.Instance.LoadShopPackIcon(0, delegate(UIAtlas x, UIAtlas.Sprite y)
        {
            ItemSprite.atlas = x;
            ItemSprite.MakePixelPerfect();
        });
        id = item.id;
        disableBuy = 0;
        BuyBtnKeyMessage.key = item.id;
        BuyBtnKeyMessage.target = LeagueRewardPageController.get_single().gameObject;
        ItemLabel.text = item.n;
        InfoLabel.text = item.des;
        // Sprite name is the icon id of item.icon[0] followed by _resize.
        ItemSprite.spriteName = NewStaticData.Instance.GetIconID(item.icon[0]).ToString() + "_resize";
        ItemSprite.MakePixelPerfect();
        BuyDiamondLabel.text = item.cost.ToString();
        BuyIconSprite.spriteName = item.type.ToString();

        if (GameInfo.GetBankInfo(item.type) < item.cost)
        {
            disableBuy = 1;
        }
        transform.localPosition = new Vector3(220 * index, 0, 0);

        if (item.amount >= 0)
        {
            RemainingGo.SetActive(true);
            RemainingLabel.text = item.amount.ToString();
            if (item.amount == 0)
            {
                disableBuy = 1;
            }
        }
        else
        {
            RemainingGo.SetActive(false);
        }

        if (disableBuy > 0)
        {
            BuyBtnSprite.spriteName = "COMMON_Button02";
            BuyDiamondLabel.color = Color.white;
            BuyDiamondLabel.effectColor = Color.black;
            BtnCollider.enabled = false;
        }
        else
        {
            BuyBtnSprite.spriteName = "COMMON_Button";
            BuyDiamondLabel.color = Color.black;
            BuyDiamondLabel.effectColor = Color.white;
            BtnCollider.enabled = true;
        }
        m_inited = true;
    }

    //type 0-normal; 1-sale; 2-disable
    private void SetBtnType(int type)
    {
        if (type == 0)
        {
            BuyBtnSprite.spriteName = "COMMON_Button";
            BuyDiamondLabel.color = Color.black;
            BuyDollarLabel.color = Color.black;
            BuyDiamondLabel.effectColor = Color.white;
            BuyDollarLabel.effectColor = Color.white;
            BtnCollider.enabled = true;
        }
        else if (type == 1)
        {
            BuyBtnSprite.spriteName = "COMMON_Button03";
            BuyDiamondLabel.color = Color.white;
            BuyDollarLabel.color = Color.white;
            BuyDiamondLabel.effectColor = Color.black;
            BuyDollarLabel.effectColor = Color.black;
            BtnCollider.enabled = true;
        }
        else if (type == 2)
        {
            BuyBtnSprite.spriteName = "COMMON_Button02";
            BuyDiamondLabel.color = Color.white;
            BuyDollarLabel.color = Color.white;
            BuyDiamondLabel.effectColor = Color.black;
            BuyDollarLabel.effectColor = Color.black;
            BtnCollider.enabled = true;
        }
    }

    /// <summary>
    /// Re-checks the card when called, for example after the bank changes. It greys the button when
    /// jb is below a positive EndPrice or the limit is used up. It never restores a normal style,
    /// so only SetInfo can make the card look buyable again.
    /// </summary>
    public void UpdateButton()
    {
        if ((EndPrice > 0 && GameInfo.Bank.jb < EndPrice))
        {
            SetBtnType(2);
            return;
        }
        else if (LeftCount <= 0 && LeftCount != -1)
        {
            SetBtnType(2);
            return;
        }
    }       
}
