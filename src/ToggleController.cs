/*
 * Runs a carousel of views: views within centerPos of CurIndex sit on the slot transforms in
 * TransformList, and the rest are hidden at the first or last slot. SetInfo lays the views out
 * directly. A swipe detected in Update calls TurnLeft or TurnRight, which animate the visible
 * window by one slot with iTween and step CurIndex. The CurIndex setter notifies OnChange, and an
 * optional SliderBar mirrors the index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameCore;

public class ToggleController : MonoBehaviour
{
    public delegate void CurIndexChange(GameObject curObject);
    public CurIndexChange OnChange;

    public List<Transform> TransformList;
    private List<GameObject> Views = new List<GameObject>();

    private int mCurIndex = -1;
    private int mPosCount;
    private int MaxIndex = -1;
    private bool touchRight;
    private bool touchLeft;
    private bool isDrag = false;

    /// <summary>
    /// Half the slot count, rounded down; the visible window spans 2 * centerPos + 1 slots, which
    /// equals the slot count when that count is odd.
    /// </summary>
    private int centerPos;

    private bool moveSchedule = false;
    public SliderBar sliderBar;
    public bool Vertical = false;
    public bool Lock = false;
    private float delta = 0;
    void Awake()
    {
    }

    void Start()
    {
    }
    public int CurIndex
    {
        get
        {
            return mCurIndex;
        }

        // OnChange runs only when the index really changes and Views holds that index.
        private set
        {
            if (value != mCurIndex)
            {
                mCurIndex = value;

                if (OnChange != null && CurIndex >= 0 && Views.Count > CurIndex)
                {
                    OnChange(Views[CurIndex]);
                }
            }

        }
    }

    public void OnDisable()
    {
    }

    public GameObject CurObjet
    {
        get
        {
            return Views[CurIndex];
        }
    }

    void Update()
    {

        // Input is ignored while locked, or while a guide is running at a step other than 0.
        if (Lock || (NaGuider.get_single().is_in_guide() && NaGuider.get_single().get_steps() != 0))
            return;

        if (UIManager.InputWrapper.GetMouseButtonDown(0))//鼠标按下
        {
            isDrag = true;
        }
        if (isDrag)
        {
            // Drag distance builds up in delta along the chosen axis. A direction latches once
            // delta passes 50 that way while the current frame also moves more than 5 that way.
            // Moves of -30 then -25 reach -55 with -25 below -5, so touchLeft is set.
            if (UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (Vertical)
                {
                    delta += UIManager.InputWrapper.GetTouch(0).deltaPosition.y;
                    if (delta < -50.0 && UIManager.InputWrapper.GetTouch(0).deltaPosition.y < -5.0f)
                    {
                        touchLeft = true;
                        touchRight = false;

                    }
                    else if (delta > 50.0 && UIManager.InputWrapper.GetTouch(0).deltaPosition.y > 5.0f)
                    {
                        touchRight = true;
                        touchLeft = false;
                    }
                }
                else
                {
                    delta += UIManager.InputWrapper.GetTouch(0).deltaPosition.x;
                    if (delta < -50.0 && UIManager.InputWrapper.GetTouch(0).deltaPosition.x < -5.0f)
                    {
                        touchLeft = true;
                        touchRight = false;

                    }
                    else if (delta > 50.0 && UIManager.InputWrapper.GetTouch(0).deltaPosition.x > 5.0f)
                    {
                        touchRight = true;
                        touchLeft = false;
                    }
                }
            }
            else if (UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Ended || UIManager.InputWrapper.touchCount == 0)
            {
                // Reached when the touch ends or no touches remain, since && binds before ||; the
                // drag is cleared and a latched direction turns once.
                isDrag = false;
                delta = 0;
                // A leftward or downward swipe calls TurnLeft, which moves to a higher index.
                if (touchLeft)
                {
                    TurnLeft();
                    touchLeft = false;
                }
                else if (touchRight)
                {
                    TurnRight();
                    touchRight = false;
                }
            }
        }

    }
    public void SetInfo(List<GameObject> views, int curIndex, int maxIndex, CurIndexChange onChange)
    {
        OnChange = onChange;
        // OnChange is assigned first, so the index set by the next overload already notifies the
        // new callback.
        SetInfo(views, curIndex, maxIndex);
    }
    public void SetInfo(List<GameObject> views, int curIndex, int maxIndex)
    {
        Debug.Log(">>>>>>>>>>>>>:setinfo" + curIndex);
        Debug.Log(">>>>>>>>>>>>>:setinfo" + maxIndex);
        Views = views;
        MaxIndex = maxIndex;
        CurIndex = curIndex;
        mPosCount = TransformList.Count;
        centerPos = mPosCount / 2;

        // Runs from 0 to MaxIndex, so views needs at least MaxIndex + 1 entries; leftover iTween
        // components are destroyed first so running animations cannot move a view after it is
        // placed. With five slots (centerPos 2) and CurIndex 4, views 2 to 6 take slots 0 to 4
        // through i - CurIndex + centerPos. View 1 and lower park hidden at slot 0, and view 7 and
        // higher at slot 4.
        for (int i = 0; i <= MaxIndex; i++)
        {
            foreach (iTween it in Views[i].GetComponents<iTween>())
            {
                UnityEngine.Object.Destroy(it);
            }

            if (i < CurIndex - centerPos)
            {

                Views[i].transform.localPosition = TransformList[0].localPosition;
                Views[i].transform.localScale = TransformList[0].localScale;
                Views[i].transform.localRotation = TransformList[0].localRotation;
                Views[i].SetActive(false);
            }
            else if (i > CurIndex + centerPos)
            {
                Views[i].transform.localPosition = TransformList[mPosCount - 1].localPosition;
                Views[i].transform.localScale = TransformList[mPosCount - 1].localScale;
                Views[i].transform.localRotation = TransformList[mPosCount - 1].localRotation;
                Views[i].SetActive(false);
            }
            else
            {
                Views[i].transform.localPosition = TransformList[i - CurIndex + centerPos].localPosition;
                Views[i].transform.localScale = TransformList[i - CurIndex + centerPos].localScale;
                Views[i].transform.localRotation = TransformList[i - CurIndex + centerPos].localRotation;
                Views[i].SetActive(true);
            }
        }
        if (sliderBar != null && maxIndex >= 0)
        {
            sliderBar.SetInfo(maxIndex, curIndex);
        }
    }
    public void TurnLeft()
    {
        // Stops at the last index; otherwise the window from CurIndex - centerPos to CurIndex +
        // centerPos + 1 shifts one slot down.
        if (CurIndex == MaxIndex)
        {
            return;
        }
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_FADE, 0);
        }

        // With five slots, CurIndex 2 and MaxIndex 9: x = 0 and y = 5. View 0 is hidden, view 5
        // appears in slot 4, and views 1 to 4 glide over one second to slots 0 to 3.
        int x = Math.Max(CurIndex - centerPos, 0);
        int y = Math.Min(CurIndex + centerPos + 1, MaxIndex);
        for (int i = x; i <= y; i++)
        {

            if (i == CurIndex - centerPos)
            {
                Views[i].SetActive(false);
            }
            else if (i == CurIndex + centerPos + 1)
            {
                Views[i].SetActive(true);
                iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - CurIndex + centerPos - 1], "time", 1, "islocal", true));
            }
            else
            {
                iTween.MoveTo(Views[i],
                    iTween.Hash(
                        "position", TransformList[i - CurIndex + centerPos - 1].localPosition,
                        "time", 1, "islocal", true
                        ));
                iTween.ScaleTo(Views[i],
                    iTween.Hash(
                        "scale", TransformList[i - CurIndex + centerPos - 1].localScale,
                        "time", 1, "islocal", true));

                iTween.RotateTo(Views[i],
                    TransformList[i - CurIndex + centerPos - 1].localEulerAngles, 1);
            }
        }

        // Incrementing through the setter fires OnChange after the animations have started.
        CurIndex += 1;
        if (sliderBar != null && y >= 0)
        {
            sliderBar.UpdateValue(CurIndex);
        }
    }

    private void ActiveView(int index)
    {
        Views[index].SetActive(true);
    }

    private void TurningLeft()
    {

        // Queues a turn after 0.3 s under the timer key "turning", which TurningStop removes.
        Single<TimerMgr>.Instance.Wait(0.3f, () =>
        {
            TurnLeft();

        }, true, "turning");
    }

    private void TurningRight()
    {
        Single<TimerMgr>.Instance.Wait(0.3f, () =>
        {
            TurnRight();

        }, true, "turning");
    }

    private void TurningStop()
    {
        Single<TimerMgr>.Instance.Remove("turning");
    }


    public void TurnRight()
    {
        // Mirror of TurnLeft: stops at index 0, reveals the view just left of the window in slot
        // 0, hides the rightmost view and shifts the rest one slot up.
        if (CurIndex == 0)
        {
            return;
        }
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_FADE, 0);
        }

        // With five slots and CurIndex 3 (MaxIndex at least 5): x = 0 and y = 5. View 0 appears in
        // slot 0, view 5 is hidden, and views 1 to 4 move to slots 1 to 4.
        int x = Math.Max(CurIndex - centerPos - 1, 0);
        int y = Math.Min(CurIndex + centerPos, MaxIndex);
        for (int i = x; i <= y; i++)
        {

            if (i == CurIndex - centerPos - 1)
            {
                Views[i].SetActive(true);
                iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - CurIndex + centerPos + 1].localScale, "time", 1, "islocal", true));
            }
            else if (i == CurIndex + centerPos )
            {
                Views[i].SetActive(false);
            }
            else
            {
                iTween.MoveTo(Views[i],
                    iTween.Hash(
                        "position", TransformList[i - CurIndex + centerPos + 1].localPosition,
                        "time", 1, "islocal", true
                        ));
                iTween.ScaleTo(Views[i],
                    iTween.Hash(
                        "scale", TransformList[i - CurIndex + centerPos+1].localScale,
                        "time", 1, "islocal", true));

                iTween.RotateTo(Views[i],
                    TransformList[i - CurIndex + centerPos + 1].localEulerAngles, 1);
            }
        }

        CurIndex -= 1;
        if (sliderBar != null  && y >= 0)
        {
            sliderBar.UpdateValue(CurIndex);
        }
    }

}
