/*
 * Plays the intro for a legend chapter: it loads the chapter portrait and its mask, slides the
 * side panels and photo in on timers, and then opens LegendChapterPage. Input is locked with
 * WaitFlower while the page is enabled.
 */
using UnityEngine;
using ResourceLoad;
using GameCore;
using NetworkFrame;
using UIManager;
public class LegendShowPageController : Page {
    public TweenPosition LeftTween;
    public TweenPosition RightTween;
    public UITexture Player;
    public UILabel Label_Time;
    public UILabel Label_Name;
    public TweenPosition PhotoTween;
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
    /// <summary>
    /// The lock taken here is released in OnDisable, which also resets the tweens and hides the
    /// portrait for the next showing.
    /// </summary>
    void OnEnable()
	{
        UIHandler.Instance.SwitchBG("BG09", isAnim);
        WaitFlower.get_single().begin_lock();
	}

	
    public override void PageStart()
	{
		meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LEGEND_CHAPTER_B);
        // Portrait id is 11000 plus the chapter's hero id, taken from i2[1] for duo chapters and
        // i[0] otherwise, so an id of 5 loads 11005 and the mask 11005_A.
        int index = 0;
        if (GameInfo.CurLegendInfo.isDuo())
        {
            index = GameInfo.CurLegendInfo.i2[1] + 11000;
        }
        else
        {
            index = GameInfo.CurLegendInfo.i[0] + 11000;
        }
        TextureHandler.Instance.LoadPortraitBig(index.ToString(), (tex) =>
        {
            Player.mainTexture = tex;
        });
        TextureHandler.Instance.LoadPortraitBig(index.ToString() + "_A", (tex) =>
        {
            Player.maskTexture = tex;
        });

        Label_Name.text = GameInfo.CurLegendInfo.n;
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        // At 0.3 s the portrait appears and both panels slide in, at 1.3 s the photo tween plays,
        // and at 4.3 s the page moves on to LegendChapterPage.
        Single<GameCore.TimerMgr>.Instance.Wait(0.3f, () =>
        {
            Player.enabled = true;
            LeftTween.Play(true);
            RightTween.Play(true);
        });
        Single<TimerMgr>.Instance.Wait(1.3f, () =>
        {
            PhotoTween.Play(true);
        });
        Single<TimerMgr>.Instance.Wait(4.3f, () =>
        {
            UIHandler.Instance.ShowPage("LegendChapterPage");
        });
	}

    void OnDisable()
    {
        WaitFlower.get_single().end_lock();
        LeftTween.ResetOriginal();
        RightTween.ResetOriginal();
        PhotoTween.ResetOriginal();
        Player.enabled = false;
    }
}
