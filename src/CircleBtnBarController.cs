/*
 * Places a set of button transforms on fixed point positions and turns them like a carousel, one
 * slot per step. PointIndex records which point each button sits on. Awake fills it, and
 * RotateLeft and RotateRight shift every entry by one slot modulo the button count while tweening
 * the buttons there. RotateBar arms a drag, and Update turns a finished horizontal swipe into one
 * step. OnEnable queues timed steps that bring the tracked index back to the middle slot.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;

public class CircleBtnBarController : MonoBehaviour
{

	public List<Transform> Btns;

	public List<Transform> Points;

	

	/// <summary>
	/// Maps button index to point index. Values stay within 0 to mBtnCount-1, so after a rotation
	/// no point at or past the button count is targeted.
	/// </summary>
	private Dictionary<int,int> PointIndex = new Dictionary<int,int>();

    private int mBtnCount;

	private bool isDrag = true;

	private bool turnLeft = false;

	private bool turnRight = false;

    private int mCurIndex;

    // 最中间的点位置
    private int centerIndex;

	void Awake()
	{
		this.mBtnCount = Btns.Count;
        // With 5 points the middle slot is 2, and with 4 points it is also 2.
        centerIndex = Points.Count / 2;
		isDrag = false;

        // 初始化每一个角色头像的位置
		for(int i=0;i<this.mBtnCount;i++)
		{
			// Points needs at least as many entries as Btns. centerIndex must also be below the
			// button count, or the lookup after the loop throws.
			Btns[i].localPosition = Points[i].localPosition;
			PointIndex[i] = i;
        }

        mCurIndex = PointIndex[centerIndex];

	}

	// Use this for initialization
	void Start ()
	{
		
	}

    private void OnEnable()
    {
        float time = 0f;
        int index = mCurIndex;
        // Each step is queued 0.5 seconds after the previous one. For example, with centerIndex 2
        // and mCurIndex 0, RotateRight is queued at 0.5s and 1.0s, moving button 2 from point 0 to
        // point 2.
        if (index < centerIndex)
        {
            while ((index++) != centerIndex)
            {
                time += 0.5f;
                Single<TimerMgr>.Instance.Wait(time, () =>
                {
                    RotateRight();
                });
            }
        }
        else if (index > centerIndex)
        {
            while ((index--) != centerIndex)
            {
                time += 0.5f;
                Single<TimerMgr>.Instance.Wait(time, () =>
                {
                    RotateLeft();
                });
            }
        }
    }
	// Update is called once per frame
	void Update ()
	{
		if(isDrag)
		{
			// Both flags can be set over one drag; on release the left turn wins, and only one
			// step is taken.
			if(UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Moved)
			{
				if(UIManager.InputWrapper.GetTouch(0).deltaPosition.x < -10)
                {
                    turnLeft = true;
                
                }else if(UIManager.InputWrapper.GetTouch(0).deltaPosition.x > 10)
                {
                    turnRight = true;

                }
				Debug.Log("InputWrapper.GetTouch(0).deltaPosition.x :"+UIManager.InputWrapper.GetTouch(0).deltaPosition.x);
			}
			else if((UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Ended) ||
			        UIManager.InputWrapper.touchCount == 0)
			{
				// A lifted finger or an empty touch list ends the drag.
				isDrag = false;
				if(turnLeft)
				{
					RotateLeft();
				}
				else if(turnRight)
				{
					RotateRight();
				}
				turnLeft = false;
				turnRight = false;
			}
		}
	}


	public void RotateBar()
	{
		isDrag = true;
	}
	
	private void RotateLeft() 
	{ 
        // While the guide is active, nothing rotates, no sound plays and no index changes.
        if (NaGuider.get_single().is_in_guide()) { return;  }
        if (null != SoundMgr.get_single()) { SoundMgr.get_single().play_se(SeType.UI_ROTATE, 0); }
        for (int i = 0; i < this.mBtnCount; i++) 
		{ 
			// Adding mBtnCount keeps the value from going negative before the modulo: with 5
			// buttons, point 0 becomes (0+5-1)%5 = 4.
			int newPointIndex = (PointIndex[i] + this.mBtnCount - 1) % this.mBtnCount; 
			float x = Points[newPointIndex].localPosition.x; 
			float y = Points[newPointIndex].localPosition.y; 
			// The tween runs for one second in local space, while the index is updated at once
			// rather than when the movement ends.
			iTween.MoveTo(Btns[i].gameObject, iTween.Hash("x", x, "y", y,"time",1,"islocal",true,"easetype",iTween.EaseType.easeOutBack)); 
			PointIndex[i] = newPointIndex; 
        }

        mCurIndex = PointIndex[centerIndex];
	} 
	
	private void RotateRight() { 
        if (NaGuider.get_single().is_in_guide()) { return; }
        if (null != SoundMgr.get_single()) { SoundMgr.get_single().play_se(SeType.UI_ROTATE, 0); }
        for (int i = 0; i < this.mBtnCount; i++) 
		{ 
			int newPointIndex = (PointIndex[i] + 1) % this.mBtnCount; 
			float x = Points[newPointIndex].localPosition.x; 
			float y = Points[newPointIndex].localPosition.y; 
			iTween.MoveTo(Btns[i].gameObject, iTween.Hash("x", x, "y", y,"time",1,"islocal",true,"easetype",iTween.EaseType.easeOutBack)); 
			PointIndex[i] = newPointIndex; 
        }

        mCurIndex = PointIndex[centerIndex];
    }


}
