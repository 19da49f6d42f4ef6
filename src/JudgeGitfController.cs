/*
 * Shows the feedback reward list and, on agreement, requests the reward, opens the returned link
 * and grants the items. OnEnable fills the slots from static data; OnJudge sends the request, and
 * the reply is kept in data for ShowItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using GameCore;
using NetworkFrame;
using UIManager;
using System;
public class JudgeGitfController : MonoBehaviour
{
    public ItemGroupInfoItem[] itemGroup;

    FeedBackRewardData data;

    /// <summary>
    /// Every slot starts hidden; with no slots assigned, the object is destroyed and an exception
    /// is thrown.
    /// </summary>
    private void Awake()
    {
        bool valid = itemGroup.Length > 0;
        
        if (valid)
        {
            foreach (var item in itemGroup)
            {
                item.gameObject.SetActive(false);
            }
        }
        else
        {
            Destroy(gameObject);
            throw new Exception("the JudgeGitfController are not completed");

        }
    }

    void OnEnable()
    {
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_OPEN);
        }
        SetItems(NewStaticData.Instance.GoodFeedBackRewardList.data.i);
    }

    /// <summary>
    /// Keeps only entries with a above 0, scales them by multiple and uses the first icon or 0.
    /// Slots past the kept entries are hidden and entries past the slots are dropped: 3 slots and 1
    /// entry show one slot and hide two.
    /// </summary>
    public void SetItems(List<ItemSet> atts,int multiple = 1)
    {
        List<ShowElement> temp = new List<ShowElement>();

        if (atts != null)
        {
            foreach (var att in atts)
            {
                if (att.a > 0)
                {
                    temp.Add(new ShowElement(att.icon != null && att.icon.Count > 0 ? att.icon[0] : 0, att.n, att.a * multiple, att.q));
                }
            }
        }

        for (int i = 0, length = Mathf.Max(itemGroup.Length, temp.Count); i < length; i++)
        {

            if (i < itemGroup.Length && i < temp.Count)
            {
                itemGroup[i].gameObject.SetActive(true);
                itemGroup[i].Show(temp[i]);
            }
            else if (i < itemGroup.Length)
            {
                itemGroup[i].gameObject.SetActive(false);
            }
        }

    }

    void ShowItem(int arg)
    {
        // Items are added before GetAddedBankInfo builds the summary from i1.
        GameInfo.AddItems(data.i1, data.i2, data.cards);
        List<AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);

        UIHandler.Instance.HideControl("JudgeGiftControl");

        UIHandler.Instance.ShowControl("ItemGroupInfoControl", obj1 =>
        {
            var localizedItem = NLocalizer.get_single().get_element((int)TextType.JUDGE_GIFT);
            var con = obj1.GetComponent<ItemGroupInfoController>();
            con.Init();
            con.SetItems(atts, data.i2, data.cards);
            con.Description = localizedItem.get_info();
        });

        if (!PrefsConfig.Instance.CBT && OnlineGift.get_single() != null)
        {
            OnlineGift.get_single().refresh_all();
        }
    }

    public void OnJudge()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("snsid", "1");
        NetworkHandler.Instance.Request((uint)RequestType.REQ_FEEDBACK_REWARD, arg, FeedBackRewardCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnExit()
    {
        UIHandler.Instance.HideControl("JudgeGiftControl");
    }

    private void FeedBackRewardCallBack(uint msgId, object msg)
    {
        data = msg as FeedBackRewardData;

        GameInfo.mHasJudge = true;

        GameObject myHome = UIHandler.Instance.GetPage("MainPage");
        if (myHome != null)
        {
            MainPageController fbc = myHome.GetComponent<MainPageController>();
            fbc.button_c.SetActive(false);
        }

        // Backslashes in the link become forward slashes before the link is opened; the items are
        // granted after OpenURL is called.
        string web = data.en_url;
        StringBuilder buider = new StringBuilder(web);
        buider.Replace('\\', '/');

        Dictionary<string, object> paramter = new Dictionary<string, object>();
        paramter.Add("id", "999");
        Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramter);
        Application.OpenURL(buider.ToString());
        ShowItem(0);
    }

}
