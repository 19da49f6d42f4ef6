/*
 * Drives the union entry page by showing one GameObject from views at a time. Index 0 shows on
 * start, 1 for create, 2 for join, and 3 after a confirmed create or search. OnEnable hides every
 * view. Confirming a create checks the entered name against the punctuation filter, then against
 * the keyword filter, and a failed check shows a dialog instead of advancing.
 */
using UnityEngine;
using UIManager;
using GameCore;

public class UnionPageController : Page
{
    public GameObject[] views;
    public UIInput nameInput;
    public UIInput nameInput1;

    void OnEnable()
    {
        foreach (GameObject g in views)
        {
            g.SetActive(false);
        }
    }

    public override void PageStart()
    {
        SetView(0);
    }

    /// <summary>
    /// An out-of-range index returns early and leaves the current view as it was.
    /// </summary>
    public void SetView(int index)
    {
        if (index < 0 || index >= views.Length)
        {
            return;
        }
        foreach (GameObject g in views)
        {
            g.SetActive(false);
        }
        views[index].SetActive(true);
    }

    public void OnCreate()
    {
        SetView(1);
    }

    public void OnJoin()
    {
        SetView(2);
    }

    public void OnExit()
    {
        UIManager.UIHandler.Instance.HidePage("UnionPage");
    }

    /// <summary>
    /// 确认创建
    /// </summary>
    public void OnCreate1()
    {
        string uniName = nameInput.text;
        bool containsWrongWords = SpecialPuncFilter.Find(uniName);
        if (containsWrongWords)
        {
            UIManager.UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                NLocalizer.get_single().get_element(1).get_info(),
                NLocalizer.get_single().get_element(646).get_info());
            return;
        }
        // The keyword filter is skipped when the current locale is Local_TW; the punctuation
        // filter above always runs.
        if ((GameCore.Config.mCurLocal != GameCore.Local.Local_TW)
            && KeyWordFilter.Find(uniName))
        {
            UIManager.UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                NLocalizer.get_single().get_element(1).get_info(),
                NLocalizer.get_single().get_element(1029).get_info());
            return;
        }
        // A name that passes both checks only switches to view 3; nothing else is done with it
        // here.
        SetView(3);      
    }

    /// <summary>
    /// 确认搜索
    /// </summary>
    public void OnSearch()
    {
        SetView(3);
    }


}
