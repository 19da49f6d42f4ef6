/*
 * Lays a list of view objects out on a fixed set of slot transforms around a center slot, and
 * animates them one slot at a time with iTween when a horizontal swipe ends. SetInfo must run
 * first: it stores the views, fixes the center index and either places each view in its slot or
 * parks it hidden on an end slot. Update turns the last swipe direction into one TurnLeft or
 * TurnRight call. Those two methods move the visible window and shift mCurIndex, which later
 * SetInfo calls keep.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UIManager;

public class CircleController : MonoBehaviour
{
	public List<Transform> TransformList;
	
	private List<GameObject> Views = new List<GameObject>();
	int mPosCount;
	bool touchRight;
	bool touchLeft;
	
	bool isDrag = false;
	
	/// <summary>
	/// Half the slot count, rounded down, so 5 slots and 4 slots both give center slot 2.
	/// </summary>
	int centerPos;
	/// <summary>
	/// Index of the view in the center slot. It is -1 until the first SetInfo, and after that only
	/// the turn methods change it.
	/// </summary>
	int mCurIndex;
	bool moveSchedule;
	 // 最大可显示的索引值
	 int MaxIndex;
	 
	void Awake()
	{
		mCurIndex = -1;
		MaxIndex = -1;
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With no touches, the check below ends the drag in this same frame, and because no
		// direction was recorded, no turn happens.
		if(UIManager.InputWrapper.GetMouseButtonDown(0)){
			isDrag = true;
		}
		
		if(isDrag){
			if(UIManager.InputWrapper.touchCount > 0){
				// A move of more than 10 units in one frame sets the direction, and the latest
				// such move wins; smaller moves keep the earlier one. Returning here keeps a
				// moving touch from reaching the end-of-drag check.
				if(UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Moved){
					if(UIManager.InputWrapper.GetTouch(0).deltaPosition.x < -10.0f){
						touchLeft = true;
						touchRight = false;
					}else if(UIManager.InputWrapper.GetTouch(0).deltaPosition.x > 10.0f){
						touchRight = true;
						touchLeft = false;
					}
					return;
				}
			}
			
			// The drag ends when the touch lifts or no touch remains, and at most one turn fires
			// per drag.
			if((UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Ended) || UIManager.InputWrapper.touchCount == 0){
				isDrag = false;
				
				if(touchLeft){
					TurnLeft ();
					touchLeft = false;
				}else if(touchRight){
					TurnRight ();
					touchRight = false;
				}
			}
		}
	}
	
	/**
	 * @params curIndex 需要显示View的索引值
	 * @params maxIndex 最多可显示View的索引值
	 */
	public void SetInfo(List<GameObject> views, int curIndex, int maxIndex)
	{
		Views = views;
		MaxIndex = maxIndex;
		
		// mCurIndex is taken from curIndex only on the first call, so later calls lay the views
		// out around the index the turns have reached.
		if(mCurIndex == -1){
			mCurIndex = curIndex;
		}
		
		mPosCount = TransformList.Count;
		centerPos = mPosCount / 2;
		
		
		// Views must hold at least MaxIndex + 1 entries. Example with 5 slots and mCurIndex 3:
		// views 1 to 5 are shown in slots 0 to 4, view 0 is parked hidden on slot 0, and views 6
		// and up are parked hidden on slot 4, ready for a turn to reveal them.
		for(int i = 0; i <= MaxIndex; i++){
			if(i < mCurIndex - centerPos){
				Views[i].transform.localPosition = TransformList[0].localPosition;
				Views[i].transform.localScale = TransformList[0].localScale;
				Views[i].transform.localRotation = TransformList[0].localRotation;
				Views[i].SetActive(false);
			}else if(i > mCurIndex + centerPos){
				Debug.Log (">>>>>>>>>>>>>>>>>>>mPosCount:" + mPosCount);
				Views[i].transform.localPosition = TransformList[mPosCount - 1].localPosition;
				Views[i].transform.localScale = TransformList[mPosCount - 1].localScale;
				Views[i].transform.localRotation = TransformList[mPosCount - 1].localRotation;
				Views[i].SetActive(false);
			}else{
				Debug.Log (">>>>>>>>>>>>>>:i" + i);
				Views[i].transform.localPosition = TransformList[i - mCurIndex + centerPos].localPosition;
				Views[i].transform.localScale = TransformList[i - mCurIndex + centerPos].localScale;
				Views[i].transform.localRotation = TransformList[i - mCurIndex + centerPos].localRotation;
				Views[i].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Shifts each visible view one slot toward slot 0 and raises mCurIndex by one. At the last
	/// index it plays a bounce instead and leaves the index unchanged.
	/// </summary>
	public void TurnLeft(){
		// Bounce: each view tweens one slot down over 1 s, then after a 0.3 s delay returns to its
		// own slot over 0.5 s. The view in slot 0 shrinks to zero and regrows instead of moving.
		if(mCurIndex == MaxIndex){
			int min = Math.Max(mCurIndex - centerPos, 0);
			int max = Math.Min(mCurIndex + centerPos, MaxIndex);
			for(int i = min; i <= max; i ++){
				if(i == mCurIndex - centerPos){
					iTween.ScaleTo(Views[i], iTween.Hash("scale", Vector3.zero, "time", 1, "islocal", true));
					iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
					continue;
				}
				iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - mCurIndex +  centerPos - 1].localPosition, "time", 1, "islocal", true));
				iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos - 1].localScale, "time", 1, "islocal", true));
				iTween.RotateTo(Views[i], iTween.Hash("rotation", TransformList[i - mCurIndex + centerPos - 1].localEulerAngles, "time", 1, "islocal", true));
				
				iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - mCurIndex + centerPos].localPosition, "delay", 0.3, "time", 0.5, "islocal", true));
				iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
				iTween.RotateTo(Views[i], iTween.Hash("rotation", TransformList[i - mCurIndex + centerPos].localEulerAngles, "delay", 0.3, "time", 0.5, "islocal", true));
				
			}
		}else{
			// Example with 5 slots, mCurIndex 3 and MaxIndex 6: the loop runs from 1 to 6. View 1
			// leaves slot 0 and is hidden, view 6 is shown where SetInfo parked it, views 2 to 5
			// move to slots 0 to 3, and mCurIndex becomes 4.
			int min = Math.Max(mCurIndex - centerPos, 0);
			int max = Math.Min(mCurIndex + centerPos + 1, MaxIndex);
			for(int i = min; i <= max; i ++){
				if(i == mCurIndex - centerPos){
					Views[i].SetActive(false);
					continue;
				}else if(i == mCurIndex + centerPos + 1){
					Views[i].SetActive(true);
					iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos - 1], "time", 1, "islocal", true));
					continue;
				}
				iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - mCurIndex +  centerPos - 1].localPosition, "time", 1, "islocal", true));
				iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos - 1].localScale, "time", 1, "islocal", true));
				iTween.RotateTo(Views[i], TransformList[i - mCurIndex + centerPos - 1].localEulerAngles, 1.0f);
				
			}
			mCurIndex ++;
		}
	}
	
	void ActiveView(int index){
		Views[index].SetActive(true);
	}
	
	/// <summary>
	/// Mirror of TurnLeft: shifts visible views one slot toward the last slot and lowers mCurIndex,
	/// or bounces when already at index 0.
	/// </summary>
	public void TurnRight(){
		if(mCurIndex == 0){
			int min = Math.Max(mCurIndex - centerPos + 1, 0);
			int max = Math.Min(mCurIndex + centerPos, MaxIndex);
			for(int i = min; i <= max; i ++){
				if(i == mCurIndex + centerPos){
					iTween.ScaleTo(Views[i], iTween.Hash("scale", Vector3.zero, "time", 1, "islocal", true));
					iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
					continue;
				}
				iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - mCurIndex +  centerPos + 1].localPosition, "time", 1, "islocal", true));
				iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos + 1].localScale, "time", 1, "islocal", true));
				iTween.RotateTo(Views[i], iTween.Hash("rotation", TransformList[i - mCurIndex + centerPos + 1].localEulerAngles, "time", 1, "islocal", true));
				
				iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - mCurIndex + centerPos].localPosition, "delay", 0.3, "time", 0.5, "islocal", true));
				iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
				iTween.RotateTo(Views[i], iTween.Hash("rotation", TransformList[i - mCurIndex + centerPos].localEulerAngles, "delay", 0.3, "time", 0.5, "islocal", true));
			}
		}else{
			// The loop starts one view left of the window. That view is shown and grown to slot
			// 0's scale, the view in the last slot is hidden, and every other view moves one slot
			// higher.
			int min = Math.Max(mCurIndex - centerPos - 1, 0);
			int max = Math.Min(mCurIndex + centerPos, MaxIndex);
			for(int i = min; i <= max; i ++){
				if(i == mCurIndex - centerPos - 1){
					Views[i].SetActive(true);
					iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos + 1].localScale, "time", 1, "islocal", true));
					continue;
				}else  if(i == mCurIndex + centerPos){
					Views[i].SetActive(false);
					continue;
				}
				iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - mCurIndex +  centerPos + 1].localPosition, "time", 1, "islocal", true));
				iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - mCurIndex + centerPos + 1].localScale, "time", 1, "islocal", true));
				iTween.RotateTo(Views[i], TransformList[i - mCurIndex + centerPos + 1].localEulerAngles, 1.0f);
				
			}
			mCurIndex --;
		}
	}
	
}
