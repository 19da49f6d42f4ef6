/*
 * Fills one news row from a NewsData record: title, content, button text, icon and an optional
 * countdown. The countdown is redrawn on each MonoTimer tick while the row is active and the
 * record has an end time. Pressing the button opens a detail view, a URL or a game page, depending
 * on the record's button type.
 */
using System;
using UnityEngine;
using GameCore;
using UIManager;
using NetworkFrame;

public class ActiveNewsMsgController : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public GameObject LeftTimeGo;
    public UILabel LeftTimeLabel;
    public UILabel ButtonLabel;

    public UISprite MsgIconSprite;
    private NewsData mNewsData;

    void Awake()
    {
        // Subscribes once per instance; OnDestroy removes it so ticks stop reaching destroyed
        // rows.
        MonoTimer.TimeUpdate += TimeUpdate;
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= TimeUpdate;
    }

    public void TimeUpdate(DateTime serveTime)
    {
        if (mNewsData != null &&  gameObject.activeInHierarchy && mNewsData.eet != 0)
        {
            DateTime tt = Utility.ConvertFromUnixTimestamp(mNewsData.eet);
            // Time left is measured against the local DateTime.Now, not the serveTime argument.
            TimeSpan leftTime = new TimeSpan(tt.Ticks - DateTime.Now.Ticks);
            if (leftTime.Ticks > 0)
            {
                // Hours are total hours, so 1 day, 2 hours, 3 minutes and 4 seconds shows as 26,
                // 3, 4; when time runs out the expired text is shown instead.
                LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010064), (int)leftTime.TotalHours, leftTime.Minutes, leftTime.Seconds);
            }
            else
            {
                LeftTimeLabel.text = NLocalizer.get_single().get_info(9010065);
            }
        }
    }

    public void SetInfo(NewsData data)
    {
        mNewsData = data;
        TitleLabel.text = mNewsData.ti;
        ContentLabel.text = mNewsData.co;
        ButtonLabel.text = mNewsData.bn;

        SetMsgIcon(data.sht);

        // An eet of 0 means no end time, so the countdown area is hidden and TimeUpdate skips the
        // row.
        LeftTimeGo.SetActive(!(mNewsData.eet == 0));
    }

    /// <summary>
    /// Maps the icon type to a sprite name; an unmatched type leaves the name empty.
    /// </summary>
    void SetMsgIcon(int index)
    {
        string str = string.Empty;
        if (index == (int)ENewsIconType.SALE)
        {
            str = "NEWS_image_SALE";
        }
        else if (index == (int)ENewsIconType.DRAFT)
        {
            str = "NEWS_image_DRAFT";
        }
        else if (index == (int)ENewsIconType.EVENT)
        {
            str = "NEWS_image_EVENT";
        }
        else if (index == (int)ENewsIconType.FB)
        {
            str = "NEWS_image_FB";
        }
        else if (index == (int)ENewsIconType.FORUM)
        {
            str = "NEWS_image_FORUM";
        }
        else if (index == (int)ENewsIconType.UPDATE)
        {
            str = "NEWS_image_UPDATE";
        }
        MsgIconSprite.spriteName = str;
        MsgIconSprite.MakePixelPerfect();
    }

    void OnPressBtn()
    {
        // Type 3 opens the detail view even when the event is out of date.
        if (mNewsData.bt == 3)
        {
            UIHandler.Instance.ShowControl("NewsViewControl",
                delegate(GameObject obj)
                {
                    NewsViewController controller = obj.GetComponent<NewsViewController>();
                    controller.SetInfoMsgDetail(mNewsData);
                }
            );
        }
        // Types 2 and 1 act only while the event is current: 2 opens bp as a URL and 1 jumps to a
        // game page.
        if (!Single<NewsMgr>.Instance.IsEventOutOfDate(mNewsData))
        {
            if (mNewsData.bt == 2)
            {
                Application.OpenURL(mNewsData.bp);
            }
            if (mNewsData.bt == 1)
            {
                FastGoto(mNewsData.bp);
            }
        }
    }

    private void FastGoto(string _param)
    {
        // bp must be "page_arg": "12_abc" goes to page 12 with "abc". A missing underscore or a
        // non-numeric page throws here.
        string[] strs = _param.Split('_');
        PageMgr.FastGoTo(int.Parse(strs[0]), strs[1]);
    }


}
