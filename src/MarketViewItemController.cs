/*
 * Renders one market row from a shop entry and the purchase tallies. It computes leftCount,
 * endPrice and endTime, which the owning MarketViewController reads or relies on. The buy and
 * detail messages carry the row index as key. After Awake subscribes it, TimeUpdate redraws the
 * countdown each tick and asks the page to reload through PageStart once the end time has passed.
 */
using UnityEngine;


public class MarketViewItemController : MonoBehaviour, ICompleted
{
    public UISprite item;

    public UISprite hot;

    public UISprite EquipQuality;

    public UILabel itemName;

    public UILabel itemName1;
    public MarketViewController marketPage;

    public UILabel price;

    public UISprite priceDiamond;

    public UISprite priceTicket;

    public UILabel deprice;

    public UISprite depriceDiamond;

    public UISprite depriceTicket;

    public UISprite depriceSprite;

    public GameObject leftNumObj;

    public GameObject leftNumObj1;

    public UILabel leftNum;

    public GameObject leftTimeObj;

    public GameObject leftTimeObj1;

    public UILabel leftTime;

    public UIButton button;
    public UIButtonKeyMessage buyMessage;
    public UIButtonKeyMessage detailMessage;

    /// <summary>
    /// -1 when neither limit applies; otherwise the smaller remaining count. OnBuy and OnIncrease
    /// read it.
    /// </summary>
    public int leftCount;

    /// <summary>
    /// Set to da while a discount is active and to p otherwise. OnBuy reads it as the unit price.
    /// </summary>
    public int endPrice;

    /// <summary>
    /// Countdown target. It is MinValue when the row has no end time, and then leftTime is hidden.
    /// </summary>
    System.DateTime endTime;

    /// <summary>
    /// True only when every UI reference is assigned. Awake and MarketItemList.Completed both
    /// depend on it.
    /// </summary>
    public bool Completed
    {
        get
        {
            return item && hot && EquipQuality && itemName && itemName1 && price && priceDiamond && priceTicket && deprice && depriceDiamond && depriceTicket && depriceSprite && leftNumObj && leftNumObj1 && leftNum && leftTimeObj && leftTimeObj1 && leftTime && buyMessage && detailMessage && button;
        }
    }

    /// <summary>
    /// 商品初始化
    /// </summary>
    public void Show(int key, bool useDiamond, NetworkFrame.ShoppingData data, NetworkFrame.GiftPackSet data1, MarketViewController page)
    {
        // Must be stored before the countdown can call PageStart.
        marketPage = page;
        ResourceLoad.SpriteHandler.Instance.LoadIcon(GameCore.NewStaticData.Instance.GetIconID(data.pid), (atlas, sprite) =>
        {
            item.atlas = atlas;
            item.SetAtlasSprite(sprite);
            item.Make3DPixelPerfect();
        });
        hot.gameObject.SetActive(data.hot == 1);

        itemName.text = data.n;
        itemName1.text = data.n;

        // Entries with np equal to 1 show pp with a $ prefix instead of p.
        if (data.np == 1)
        {
            price.text = "$" + data.pp;
        }
        else
        {
            price.text = data.p.ToString();
        }

        // 1: 剩余物品数量
        int leftNum1 = -1;
        // When l2 is positive, the remaining count is l2 minus the matching tally's a, floored at
        // 0, or l2 when no tally matches. With several matches the last one wins. Example: l2 5
        // and a 3 give 2.
        if (data.l2 > 0)// -1 表示无限制
        {
            bool got = false;
            if (data1.data != null)
            {
                foreach (NetworkFrame.GiftPackItem item in data1.data)
                {
                    if (data.pid == item.i)
                    {
                        leftNum1 = Mathf.Max(data.l2 - item.a, 0);
                        got = true;
                    }
                }
            }

            if (!got)
            {
                leftNum1 = data.l2;
            }
        }

        // 2: 每天购买物品剩余数量
        int leftNum2 = -1;
        // When l1 is positive, only a tally whose d is today counts, giving l1 minus da floored at
        // 0. A match from another day breaks the loop with got still false, so the full l1 is
        // used. Example: l1 2 with da 2 today gives 0, but from yesterday gives 2.
        if (data.l1 > 0)// -1 表示无限制
        {
            bool got = false;
            if (data1.data != null)
            {
                foreach (NetworkFrame.GiftPackItem item in data1.data)
                {
                    if (data.pid == item.i)
                    {
                        if (MonoTimer.IsTodayByDay(item.d))
                        {
                            leftNum2 = Mathf.Max(data.l1 - item.da, 0);
                            got = true;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            if (!got)
            {
                leftNum2 = data.l1;
            }
        }
        leftNum.gameObject.SetActive(true);
        // With both limits, the smaller is shown and ties go to leftNumObj, which marks the
        // l2-based count; leftNumObj1 marks the l1-based count. With neither limit, leftCount is
        // -1 and the count is hidden.
        if (leftNum1 != -1 && leftNum2 != -1)
        {
            //left1 and left2
            if (leftNum1 <= leftNum2)
            {
                leftCount = leftNum1;
                leftNumObj.SetActive(true);
                leftNumObj1.SetActive(false);
                leftNum.text = leftCount.ToString();
            }
            else
            {
                leftCount = leftNum2;
                leftNumObj.SetActive(false);
                leftNumObj1.SetActive(true);
                leftNum.text = leftCount.ToString();
            }
        }
        else if (leftNum1 != -1)
        {
            //left1
            leftCount = leftNum1;
            leftNumObj.SetActive(true);
            leftNumObj1.SetActive(false);
            leftNum.text = leftCount.ToString();
        }
        else if (leftNum2 != -1)
        {
            //left2
            leftCount = leftNum2;
            leftNumObj.SetActive(false);
            leftNumObj1.SetActive(true);
            leftNum.text = leftCount.ToString();
        }
        else
        {
            leftCount = -1;
            leftNumObj.SetActive(false);
            leftNumObj1.SetActive(false);
            leftNum.gameObject.SetActive(false);
        }

        // left time
        System.DateTime t1 = MonoTimer.ServerTimeToClientTimeBySecond(data.t1);
        System.DateTime t2 = MonoTimer.ServerTimeToClientTimeBySecond(data.t2);
        System.DateTime t3 = MonoTimer.ServerTimeToClientTimeBySecond(data.dt1);
        System.DateTime t4 = MonoTimer.ServerTimeToClientTimeBySecond(data.dt2);

        System.DateTime t5 = System.DateTime.MinValue;
        System.DateTime t6 = System.DateTime.MinValue;
        // Price icons, endPrice and the end candidates are set only inside the same window test
        // that NotSatisfyConditionFiltrate uses on the page.
        if (t1 < MonoTimer.CurServerTime)
        {
            if (data.t2 == 0 || MonoTimer.CurServerTime < t2)
            {
                //原价
                if (data.np == 1)
                {
                    priceDiamond.gameObject.SetActive(false);
                }
                else
                {
                    priceDiamond.gameObject.SetActive(useDiamond);
                }

                priceTicket.gameObject.SetActive(!useDiamond);

                bool discounted = false;
                // A discount applies only when da is below p, dt1 has passed, and dt2 is 0 or
                // still ahead.
                if (data.da < data.p && t3 < MonoTimer.CurServerTime)
                {
                    if (data.dt2 == 0 || MonoTimer.CurServerTime < t4)
                    {
                        //折扣价
                        depriceTicket.gameObject.SetActive(!useDiamond);

                        depriceSprite.gameObject.SetActive(true);
                        deprice.gameObject.SetActive(true);
                        
                        if (data.np == 1)
                        {
                            depriceDiamond.gameObject.SetActive(false);
                            deprice.text = "$" + data.pp;
                        }
                        else
                        {
                            depriceDiamond.gameObject.SetActive(useDiamond);
                            deprice.text = data.da.ToString();
                        }

                        endPrice = data.da;
                        // A nonzero dt2 becomes the discount end candidate t6. When no discount
                        // applies, a nonzero t2 becomes the sale end candidate t5.
                        if (data.dt2 != 0)
                        {
                            t6 = t4;
                        }

                        discounted = true;
                    }
                }

                if (!discounted)
                {
                    depriceDiamond.gameObject.SetActive(false);
                    depriceTicket.gameObject.SetActive(false);
                    depriceSprite.gameObject.SetActive(false);
                    deprice.gameObject.SetActive(false);

                    endPrice = data.p;

                    if (data.t2 != 0)
                    {
                        t5 = t2;
                    }
                }
            }
        }

        leftTime.gameObject.SetActive(true);
        // The earlier candidate becomes endTime; leftTimeObj marks t5 and leftTimeObj1 marks t6.
        // With no candidate, the countdown is hidden.
        if (t5 != System.DateTime.MinValue && t6 != System.DateTime.MinValue)
        {
            if (t5 <= t6)
            {
                endTime = t5;
                leftTimeObj.SetActive(true);
                leftTimeObj1.SetActive(false);
            }
            else
            {
                endTime = t6;
                leftTimeObj.SetActive(false);
                leftTimeObj1.SetActive(true);
            }
        }
        else if (t5 != System.DateTime.MinValue)
        {
            endTime = t5;
            leftTimeObj.SetActive(true);
            leftTimeObj1.SetActive(false);
        }
        else if (t6 != System.DateTime.MinValue)
        {
            endTime = t6;
            leftTimeObj.SetActive(false);
            leftTimeObj1.SetActive(true);
        }
        else
        {
            endTime = System.DateTime.MinValue;
            leftTime.gameObject.SetActive(false);

            leftTimeObj.SetActive(false);
            leftTimeObj1.SetActive(false);
        }

        // rare is fixed at 0, so the quality sprite name comes from GetEquipQuality(0). The sprite
        // is disabled when that name is empty.
        int rare = 0;
        EquipQuality.spriteName = GameCore.GameInfo.GetEquipQuality(rare);
        EquipQuality.enabled = EquipQuality.spriteName == string.Empty ? false : true;


        // Both messages carry this row's index, the same index the page uses into data.data.
        buyMessage.key = key;
        detailMessage.key = key;

        // Buying is enabled when the bank vip is at least the entry's vip and the remaining count
        // is unlimited or positive.
        button.isEnabled = GameCore.GameInfo.Bank.vip >= data.vip && (leftCount == -1 || leftCount > 0);
    }

    void Awake()
    {
        // Only a complete row subscribes to the timer, so an incomplete row never ticks.
        if (Completed)
        {
            button.Awake();

            MonoTimer.TimeUpdate += TimeUpdate;
        }
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= TimeUpdate;
    }

    void TimeUpdate(System.DateTime serveTime)
    {
        // Unity's overloaded equality makes these checks true for a destroyed object, so a late
        // tick returns early.
        if (this == null)
        {
            return;
        }

        if (gameObject == null)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Rows without an end time have leftTime hidden. This check keeps their MinValue endTime
        // from being formatted or treated as passed.
        if (!leftTime.gameObject.activeInHierarchy)
        {
            return;
        }

        System.TimeSpan ts = endTime - serveTime;
        // Hours are total hours, so spans over a day keep counting up: 26 h 5 min 9 s shows
        // 26:05:09.
        leftTime.text = string.Format("{0}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);

        // Once the end time has passed, the page resends its list requests through PageStart.
        if (ts < System.TimeSpan.Zero)
        {
            marketPage.PageStart();
        }
    }
}
