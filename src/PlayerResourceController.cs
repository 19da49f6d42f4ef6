/*
 * Shows the fragment progress for one card and finds a story chapter where that card can be
 * obtained. SetInfo draws the portrait and progress bar from local data, then asks the server
 * (request 10500) for chapter progress. GetInfoCallback stores that progress in
 * GameInfo.ChaperInfo. It then chooses the first non-duo chapter whose element i[0] resolves to
 * this card, and shows it with its lock state. OnPressFastGo uses the chapter in m_info, so it
 * depends on that callback having found one.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;
using ResourceLoad;
using GameCore;

public class PlayerResourceController : MonoBehaviour
{
    public ItemGroupInfoItemUS portrait;
    public UILabel percentLabel;
    public UILabel noResource;
    public GameObject Root;
    public GameObject OrangeBar;

    public List<PlayerResourceUnitController> PlayerResource;
    /// <summary>
    /// The card passed to SetInfo. GetInfoCallback matches chapters against its id.
    /// </summary>
    private CommonCardData m_card;
    /// <summary>
    /// The chapter chosen by GetInfoCallback. OnPressFastGo jumps to it.
    /// </summary>
    private LegendInfo m_info;
    private List<int> fastGoChapterID = new List<int>();
    void Start()
    {


    }
    void Update()
    {

    }

    void OnClose()
    {
        // The control is hidden first and then destroyed.
        UIHandler.Instance.HideControl("PlayerResourceControl");
        UIHandler.Instance.DestroyControl("PlayerResourceControl");
    }

    public void SetInfo(CommonCardData card)
    {

        this.m_card = card;
        ShowElement tempElement = new ShowElement(m_card._id, m_card.n, 1, m_card.q);
        portrait.Show(tempElement);
        portrait.GetComponent<ItemGroupInfoItemUS>().isFlagment.gameObject.SetActive(true);
        int currentC = 0;
        int needC = 0;
        // The fragment counts are copied into tempGroup. Every crumb in the static list with no
        // count gets a zero, and the zeros go into the copy, not into the dictionary
        // GetFlagmentGroup returned.
        Dictionary<int, int> flagmentInfo = GameInfo.GetFlagmentGroup();
        Dictionary<int, int> tempGroup = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> keyInfo in flagmentInfo)
        {
            tempGroup.Add(keyInfo.Key, keyInfo.Value);
        }
        foreach (MeltaniaCardCrumbData crumb in NewStaticData.Instance.MeltaniaCardCrumbList.Values)
        {
            if (!flagmentInfo.ContainsKey(crumb._id))
            {
                tempGroup.Add(crumb._id, 0);
            }
        }
        bool finded = false;
        // Only the first crumb whose pid equals the card id is used.
        foreach (MeltaniaCardCrumbData crumb in NewStaticData.Instance.MeltaniaCardCrumbList.Values)
        {
            if (crumb.pid == m_card._id)
            {
                currentC = tempGroup[crumb._id];
                needC = crumb.c;

                // The label is capped at the required count, but the bar below uses the uncapped
                // count. With 6 owned and 10 needed, the label reads "6/10" and the bar's x scale
                // is 225 * 6 / 10 = 135.
                int tempCurrentC = Mathf.Min(currentC, needC);
                percentLabel.text = tempCurrentC.ToString() + "/" + needC.ToString();

                OrangeBar.transform.localScale = new Vector3(225f * currentC / needC, 26.6f, 1f);
                finded = true;
                break;

            }
        }
        // When no crumb belongs to this card, the label shows "-/-" and the bar is scaled to zero.
        if (finded == false)
        {
            percentLabel.text = "-/-";
            OrangeBar.transform.localScale = Vector3.zero;
        }

        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());

        // The chapter list is filled only when this reply arrives.
        NetworkHandler.Instance.Request(10500, args, GetInfoCallback, GetInfoErrorCallback);
    }
    void OnPressFastGo(int index)
    {


        // When the player is not on the chapter page, the chapter is saved and that page is opened
        // in fast-go mode.
        if (UIHandler.Instance.GetCurrentPageName() != "LegendChapterPage")
        {
            // Saves the chapter id modulo 10000 under a key built with the team tag. Chapter 40012
            // is stored as 12.
            PlayerPrefs.SetInt("Chapter" + Utility.TeamTag, m_info._id % 10000);
            GameInfo.CurLegendInfo = m_info;
            UIHandler.Instance.ShowPage("LegendChapterPage", (page) =>
            {
                page.GetComponent<ChapterPageController>().isFastGo = true;
            });
        }
        else
        {
            // Already on the chapter page. If the current chapter is a duo chapter, it is switched
            // to m_info and the page is refreshed. Either way, the page then moves to section 3.
            UIHandler.Instance.Clear();
            if (GameInfo.CurLegendInfo.isDuo())
            {
                PlayerPrefs.SetInt("Chapter" + Utility.TeamTag, m_info._id % 10000);
                GameInfo.CurLegendInfo = m_info;
                UIHandler.Instance.GetCurrentPage().GetComponent<ChapterPageController>().RefreshInfo();
            }
            UIHandler.Instance.GetCurrentPage().GetComponent<ChapterPageController>().GoToSection(3);


        }

    }
    /// <summary>
    /// Returns true when the chapter is locked. It is locked if it is more than one past the
    /// highest reached chapter, if its level is above the player's level, or if it is retired and
    /// not yet reached.
    /// </summary>
    bool isChapterLock(LegendInfo m_legend)
    {
        // Progress values of 40000 or less are treated as 40000, so by default only chapters up to
        // 40001 pass the first test. With czj = 40005, chapters up to 40006 pass.
        int tempMaxChapterID = 40000;
        bool isLock = false; ;
        if (GameInfo.ChaperInfo != null && GameInfo.ChaperInfo.czj > 40000)
        {
            tempMaxChapterID = GameInfo.ChaperInfo.czj;
        }
        Debug.Log(">>>>>>>>>>>>>>>>maxID:" + tempMaxChapterID);
        // -1 means no retired progress is known. In that case every retired chapter that reaches
        // this branch is locked.
        int tempMaxRetiredID = -1;
        if (GameInfo.ChaperInfo != null && GameInfo.ChaperInfo.r_id > 40000)
        {
            tempMaxRetiredID = GameInfo.ChaperInfo.r_id;
        }
        Debug.Log(">>>>>>>>>>>>>>>>maxRetiredID:" + tempMaxRetiredID);
        if (m_legend._id > tempMaxChapterID + 1) //超进度
        {
            isLock = true;
        }
        else if (m_legend.lv > GameInfo.Bank.lv) //等级不够
        {
            isLock = true;
        }
        else if (m_legend.isRetired()) //退出章节
        {
            // A retired chapter is open only if its id is at or below the recorded retired
            // progress, r_id.
            if (tempMaxRetiredID == -1 || m_legend._id > tempMaxRetiredID)
            {
                isLock = true;
            }
            else
            {
                isLock = false;
            }
        }
        else //一般章节
        {
            isLock = false;
        }
        return isLock;
    }
    private void GetInfoCallback(uint msgId, object msg)
    {

        LegendChapter legend = msg as LegendChapter;

        if (legend != null)
        {
            // A reply that is not a LegendChapter leaves the existing progress as it is, and the
            // chapter search still runs.
            GameInfo.ChaperInfo = legend;
        }
        bool isNoResource = true;
        fastGoChapterID.Clear();
        foreach (LegendInfo legend2 in NewStaticData.Instance.ZhangjieList.Values)
        {
            // The chapter's first element i[0] is looked up in the card data, and the result must
            // be this card. Duo chapters are skipped, and the search stops at the first match.
            if (m_card._id == NewStaticData.Instance.PlayerDataList.GetElement(legend2.i[0])._id 
                && !legend2.isDuo())
            {
                isNoResource = false;

                m_info = legend2;

                // Only the first resource entry is filled in.
                PlayerResource[0].SetInfo(m_info,isChapterLock(m_info));
                break;

            }
        }
        // Shows either the chapter panel or the "no resource" label, never both.
        if (isNoResource)
        {
            Root.SetActive(false);
            noResource.enabled = true;
        }
        else
        {
            noResource.enabled = false;
            Root.SetActive(true);
        }

    }
    private void GetInfoErrorCallback(uint msgId, object err)
    {
        // Assumes the error object is an ErrMessage and shows its text.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }
}
