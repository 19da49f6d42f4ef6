/*
 * Switches among a row of views by sliding them horizontally: the current view sits at local x 0
 * and the others wait at -1200 or 1200. A change comes either from SwitchView, which jumps to an
 * index, or from a horizontal swipe inside touchFrame checked in Update. TurnLeft and TurnRight
 * animate with iTween and on finish call UpdateView by name, which deactivates every other view
 * and re-shows the edge bars. curIndex starts at -1, so no view is visible until SwitchView picks
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchViewPageController : MonoBehaviour
{
    /// <summary>
    /// Horizontal distance of the off-screen positions in local units.
    /// </summary>
    private const int width = 1200;
    /// <summary>
    /// Parallel to Views: entry i is shown only while view i is current.
    /// </summary>
    public List<GameObject> Btn_Actives;

    public List<GameObject> Views;

    public UISprite RightBar;
    public UISprite LeftBar;

    public Transform touchFrame;

    /// <summary>
    /// -1 means no view was current before the last turn; checks against it skip the outgoing tween
    /// and button.
    /// </summary>
    private int lastIndex = 0;
    private int curIndex = 0;
    private float mFrameLeft;
    private float mFrameRight;
    private float mFrameTop;
    private float mFrameBottom;
    private Vector3 mCenterPoint;
    private Vector3 mLeftPoint;
    private Vector3 mRightPoint;

    private bool touchLeft = false;
    private bool touchRight = false;

    private bool isDrag = false;

    public delegate void SwitchCallBack(int index);
    /// <summary>
    /// Invoked by SwitchView with the target index; swipes call TurnLeft and TurnRight directly and
    /// don't fire it.
    /// </summary>
    public SwitchCallBack mCallBack;

    public bool Dragable = true;

    void Awake()
    {
        touchLeft = false;
        touchRight = false;
        isDrag = false;
        // -1 makes the first SetView hide every view.
        curIndex = -1;

        float scale = UIManager.UIHandler.Instance.MainPanel.localScale.x;

        // Frame bounds in screen pixels: position offset by half the screen, half-extent scaled by
        // the main panel, e.g. x 0, localScale.x 400, scale 1 and width 1280 give 440 to 840.
        mFrameLeft = (touchFrame.position.x - (touchFrame.localScale.x / 2 * scale) + (Screen.width / 2));
        mFrameRight = (touchFrame.position.x + (touchFrame.localScale.x / 2 * scale) + (Screen.width / 2));

        mFrameBottom = (touchFrame.position.y - (touchFrame.localScale.y / 2 * scale) + (Screen.height / 2));
        mFrameTop = (touchFrame.position.y + (touchFrame.localScale.y / 2 * scale) + (Screen.height / 2));

        //初始化页面位置
        mLeftPoint = new Vector3(-width, 0, 0);
        mRightPoint = new Vector3(width, 0, 0);
        mCenterPoint = Vector3.zero;
    }

    void OnEnable()
    {
        Debug.Log(">>>>>>>>>>>>>>>OnEnable");

        // Bars are cleared first so ShowBar only turns on those valid for curIndex.
        HideBar();
        ShowBar();

        // Re-applies curIndex, which right after Awake is -1 and so leaves every view hidden and
        // off-screen.
        SetView(curIndex);
    }

    public void SetInfo(SwitchCallBack callBack)
    {
        mCallBack = callBack;
    }

    public void SwitchView(int index)
    {
        Debug.Log(">>>>>>>>>>>>>>>SwitchView");
        // Out-of-range or unchanged indexes are ignored and the callback isn't fired.
        if (index == curIndex || index >= Views.Count || index < 0)
            return;

        //隐藏index都到curIndex之间的视图
        //index为下一个视图的顺序位置
        if (index > curIndex)
        {
            // Views skipped over move to the side the current view leaves toward, so none stays in
            // the middle; e.g. from 0 to 3, views 1 and 2 go to the left point.
            for (int i = curIndex + 1; i < index; i++)
            {
                Views[i].transform.localPosition = mLeftPoint;
            }
            TurnLeft(index);
        }
        else if (index < curIndex)
        {
            for (int i = index + 1; i < curIndex; i++)
            {
                Views[i].transform.localPosition = mRightPoint;
            }
            TurnRight(index);
        }

        if (mCallBack != null)
            mCallBack(index);
    }

    public GameObject GetView(int index)
    {

        if (index >= Views.Count || index < 0)
            return Views[0];
        return Views[index];
    }

    private void SetView(int index)
    {
        curIndex = index;

        for (int i = 0; i < Views.Count; i++)
        {
            if (i < curIndex)
            {
                Views[i].transform.localPosition = mLeftPoint;
                Views[i].SetActive(false);
                Btn_Actives[i].SetActive(false);
            }
            else if (i > curIndex)
            {
                Views[i].transform.localPosition = mRightPoint;
                Views[i].SetActive(false);
                Btn_Actives[i].SetActive(false);
            }
        }

        // With an out-of-range index such as -1, every view stays hidden.
        if (index >= Views.Count || index < 0)
            return;

        Views[curIndex].transform.localPosition = mCenterPoint;
        Views[curIndex].SetActive(true);
        Btn_Actives[curIndex].SetActive(true);
    }

    private void Update()
    {
        if (!Dragable)
            return;

        if (UIManager.InputWrapper.GetMouseButtonDown(0))
        {
            isDrag = true;
        }
        if (isDrag)
        {
            // Only moves inside the frame set the direction, and the latest move faster than 10
            // pixels per frame wins.
            if (UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (UIManager.InputWrapper.GetTouch(0).position.x > mFrameLeft)
                {
                    if (UIManager.InputWrapper.GetTouch(0).position.x < mFrameRight)
                    {
                        if (UIManager.InputWrapper.GetTouch(0).position.y < mFrameTop)
                        {
                            if (UIManager.InputWrapper.GetTouch(0).position.y > mFrameBottom)
                            {
                                if (UIManager.InputWrapper.GetTouch(0).deltaPosition.x < -10)
                                {
                                    touchLeft = true;
                                    touchRight = false;
                                }
                                else if (UIManager.InputWrapper.GetTouch(0).deltaPosition.x > 10)
                                {
                                    touchRight = true;
                                    touchLeft = false;
                                }
                            }
                        }
                    }
                }
                Debug.Log("Input.GetTouch(0).deltaPosition.x :" + UIManager.InputWrapper.GetTouch(0).deltaPosition.x);
            }
            // The turn happens when the touch ends or when no touch remains.
            if ((UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Ended) || UIManager.InputWrapper.touchCount == 0)
            {
                isDrag = false;
                if (touchLeft)
                {
                    // At the last view this passes TurnLeft's check and plays the bounce instead.
                    TurnLeft(curIndex + 1);
                    touchLeft = false;
                }
                else if (touchRight)
                {
                    TurnRight(curIndex - 1);
                    touchRight = false;
                }
            }
        }
    }

    private void RefreshBtns()
    {
        // Turns on the new button and, if a view was current before, turns its button off.
        Btn_Actives[curIndex].SetActive(true);
        if (lastIndex != -1)
            Btn_Actives[lastIndex].SetActive(false);
    }

    private void HideBar()
    {
        if (RightBar != null)
            RightBar.enabled = false;
        if (LeftBar != null)
            LeftBar.enabled = false;
    }
    private void ShowBar()
    {
        // Each bar appears only if a view exists on its side.
        if (curIndex < Views.Count - 1 && RightBar != null)
            RightBar.enabled = true;
        if (curIndex > 0 && LeftBar != null)
            LeftBar.enabled = true;
    }

    private void TurnLeft(int nextIndex)
    {

        // A target not to the right of the current view is ignored.
        if (nextIndex <= curIndex)
            return;

        if (SoundMgr.get_single() != null)
            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0f);

        if (curIndex < Views.Count - 1)
        {
            // From curIndex -1 this branch runs with lastIndex -1, so only the incoming view
            // tweens.
            lastIndex = curIndex;
            curIndex = nextIndex; ;
            RefreshBtns();

            Views[curIndex].SetActive(true);

            HideBar();
            if (lastIndex != -1)
                iTween.MoveTo(Views[lastIndex], iTween.Hash("position", mLeftPoint, "time", 1, "islocal", true));
            // UpdateView is called by name through oncomplete, so renaming it stops the cleanup.
            iTween.MoveTo(Views[curIndex], iTween.Hash("position", mCenterPoint, "time", 1, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "UpdateView"));
        }
        else
        {
            if (Views.Count == 1)
                return;
            HideBar();
            // At the last view: slide 100 units left over 0.3 s, then back to centre over 0.2 s
            // after a 0.3 s delay.
            iTween.MoveTo(Views[curIndex], iTween.Hash("x", mCenterPoint.x - 100, "y", mCenterPoint.y, "time", 0.3, "islocal", true));
            iTween.MoveTo(Views[curIndex], iTween.Hash("position", mCenterPoint, "time", 0.2, "delay", 0.3, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "UpdateView"));
        }
    }
    private void TurnRight(int nextIndex)
    {
        if (nextIndex >= curIndex)
            return;

        if (SoundMgr.get_single() != null)
            SoundMgr.get_single().play_se(SeType.UI_CLICK, 0f);

        // Mirrors TurnLeft, moving the outgoing view to the right point.
        if (curIndex > 0)
        {
            lastIndex = curIndex;
            curIndex = nextIndex; ;
            RefreshBtns();

            Views[curIndex].SetActive(true);

            HideBar();
            if (lastIndex != -1)
                iTween.MoveTo(Views[lastIndex], iTween.Hash("position", mRightPoint, "time", 1, "islocal", true));
            iTween.MoveTo(Views[curIndex], iTween.Hash("position", mCenterPoint, "time", 1, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "UpdateView"));
        }
        else
        {
            // curIndex below 0 means no view is shown, so there is nothing to bounce.
            if (Views.Count == 1 || curIndex < 0)
                return;
            HideBar();
            iTween.MoveTo(Views[curIndex], iTween.Hash("x", mCenterPoint.x + 100, "y", mCenterPoint.y, "time", 0.3, "islocal", true));
            iTween.MoveTo(Views[curIndex], iTween.Hash("position", mCenterPoint, "time", 0.2, "delay", 0.3, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "UpdateView"));
        }
    }

    /// <summary>
    /// Runs after each turn animation and settles active states so only the current view stays
    /// active.
    /// </summary>
    private void UpdateView()
    {
        ShowBar();
        for (int i = 0; i < Views.Count; i++)
        {
            if (i == curIndex)
                Views[i].SetActive(true);
            else
            {
                if (Views[i].activeSelf)
                    Views[i].SetActive(false);
            }
        }
    }
}
