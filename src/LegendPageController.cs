/*
 * Opens the chapter page: PageStart sends request 10500, and GetInfoCallback stores the returned
 * chapter data and sets the length and starting chapter of mDragAnimation. OnEnable restores the
 * background, the top title and panel dragging.
 */
using System;


using NetworkFrame;

using UnityEngine;

using UIManager;

public class LegendPageController : Page
{
    public UIDragAnimation mDragAnimation;
    public UIDraggablePanel dragPanel;
    private void GetInfoCallback(uint msgId, object msg)
    {
        LegendChapter legendChapter = msg as LegendChapter;
        if (legendChapter != null)
        {
            GameCore.GameInfo.ChaperInfo = legendChapter;
        }
        // The starting chapter is czj % 10000 unless a Chapter+TeamTag pref exists. It is then
        // made zero-based and floored at 0; for example, czj 40003 gives index 2.
        int count = legendChapter.czj % 10000;
        if(PlayerPrefs.HasKey("Chapter"+Utility.TeamTag))
        {
            count = PlayerPrefs.GetInt("Chapter"+Utility.TeamTag);
        }
		count = count<=0? 0: count-1;
        // During the legend guide the panel cannot be dragged. Outside it, the chapter keyed 40000
        // is removed from the shared static list before that list's count sets the length.
        if(NaGuider.get_single().guide_legend_open())
        {
            dragPanel.enabled = false;
        }
        else if(GameCore.NewStaticData.Instance.ZhangjieList.ContainsKey(40000))
        {
            GameCore.NewStaticData.Instance.ZhangjieList.Remove(40000);
        }
        mDragAnimation.SetLength(GameCore.NewStaticData.Instance.ZhangjieList.Count);
        mDragAnimation.SetIndex(count);
    }
    private void OnLeft()
    {
        mDragAnimation.MoveLeft();
    }
    private void OnRight()
    {
        mDragAnimation.MoveRight();
    }
    private void GetInfoErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }
    public override void PageStart()
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LEGEND);
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(10500u, arg, GetInfoCallback, GetInfoErrorCallback);
    }
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG09",isAnim);
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        dragPanel.enabled = true;
    }
}
