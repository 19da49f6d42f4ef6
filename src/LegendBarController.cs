/*
 * Runs a horizontal carousel of view objects placed on five slot transforms, with a slider that
 * shows how far along the list the centered view is. Update reads a one-finger swipe and keeps its
 * last strong direction. When the touch ends, it calls TurnLeft or TurnRight once. Those methods
 * tween each visible view to the neighbouring slot, show or hide the views entering or leaving the
 * window, and move curIndex. At either end of the list they play a bounce instead. Nothing runs
 * while the guide is active.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LegendBarController : MonoBehaviour
{
		/// <summary>
		/// Slot of the centered view. In the turn methods, view i sits in slot i - curIndex + 2, so
		/// with curIndex 3 views 1 to 5 fill slots 0 to 4.
		/// </summary>
		private const int centerPos = 2;
		
		/// <summary>
		/// Slot anchors whose local position and scale the views tween to. The turn methods index
		/// slots 0 through 4, so five entries are needed.
		/// </summary>
		public List<Transform> TransformList = new List<Transform>();
		public UISlider slider;
	
		/// <summary>
		/// Carousel items, indexed 0 to MaxIndex. The turn methods index this list directly, so it
		/// must cover that range.
		/// </summary>
		private List<GameObject> Views = new List<GameObject>();
		
		private bool touchRight = false;
        private bool touchLeft = false;
        private bool isDrag = false;

        private int curIndex = 0;
        private int lastIndex = 0;
		
		private bool moveSchedule;
		private float t;
		
		private int MaxIndex = 0;
	
		void Awake ()
		{
				curIndex = 0;
				MaxIndex = 0;
		}
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
				if(NaGuider.get_single().is_in_guide())
				{
					return;
				}
				if (moveSchedule) {
						
						if (t < 1f) {
								t += Time.deltaTime;	
								
								// The lerp factor 2t reaches the target after half a second and is
								// clamped after that. For example, lastIndex 1, curIndex 2 and
								// MaxIndex 4 move the slider from 0.25 to 0.5.
								slider.sliderValue = Mathf.Lerp (lastIndex *1.0f / MaxIndex, curIndex*1.0f / MaxIndex, 2.0f * t);
						} else {
								
								moveSchedule = false;	
						}
				}
	
                if (UIManager.InputWrapper.GetMouseButtonDown(0))
                {
                        isDrag = true;
                }
                if (isDrag)
                {
                        // A move of more than 10 units in one frame sets the direction. A later
                        // opposite move overrides it, and smaller moves keep it.
                        if ((UIManager.InputWrapper.touchCount > 0) && (UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Moved))
                        {
                                if (UIManager.InputWrapper.GetTouch(0).deltaPosition.x < -10f)
                                {
                                        
                                        touchLeft = true;
                                        touchRight = false;
                                }
                                else if (UIManager.InputWrapper.GetTouch(0).deltaPosition.x > 10f)
                                {
                                        
                                        touchRight = true;
                                        touchLeft = false;
                                }
                        }
                        else if (((UIManager.InputWrapper.touchCount > 0) && (UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Ended)) || (UIManager.InputWrapper.touchCount == 0))
                        {
                                // The drag ends when the first touch ends or when no touch is
                                // reported. At most one turn is applied per drag, and a drag with
                                // no strong move turns nothing.
                                isDrag = false;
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
		
		private void TurnLeft()
		{
				// At the last view there is nothing to advance to, so the visible views bounce
				// left and back while curIndex stays the same.
				if(curIndex == MaxIndex)
				{
					int max =Math.Max(curIndex-2,0);
					int min = Math.Min(curIndex+2,MaxIndex);
					for (int i = max; i <= min; i++) {
						if(i==(curIndex-2))
						{
							iTween.ScaleTo(Views[i],iTween.Hash("scale",Vector3.zero,"time",1,"islocal",true));	
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2].localScale,"delay",0.3,"time",0.5,"islocal",true));
							
						}else
						{
							// Each of the other views heads for the slot one to the left, then a
							// tween delayed 0.3 s returns it to its own slot.
							iTween.MoveTo (Views [i], iTween.Hash ("position", TransformList[i-curIndex+2-1].localPosition, "time", 1,"islocal",true));
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2-1].localScale,"time",1,"islocal",true));
							iTween.MoveTo (Views [i], iTween.Hash ("position", TransformList[i-curIndex+2].localPosition,"delay",0.3, "time", 0.5,"islocal",true));
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2].localScale,"delay",0.3,"time",0.5,"islocal",true));
						}
						
						
					}
				}else
				{
					int max =Math.Max(curIndex-2,0);
					// The range reaches one past the right edge so that the view entering the
					// window is included; for example, curIndex 3 touches views 1 to 6.
					int min = Math.Min(curIndex+2+1,MaxIndex);
					for (int i = max; i <= min; i++) {
						if(i==(curIndex-2))
						{
							// In that example, view 1 leaves the window and is hidden. View 6 is
							// shown where its transform already is, without a tween, and views 2
							// to 5 move to slots 0 to 3.
							Views[i].SetActive(false);	
						}else if(i==(curIndex + 2 + 1))
						{
							Views[i].SetActive(true);
						}else
						{
							iTween.MoveTo (Views [i], iTween.Hash ("position", TransformList[i-curIndex+2 - 1].localPosition, "time", 1,"islocal",true));
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2-1].localScale,"time",1,"islocal",true));
						}
						
						
					}
					lastIndex = curIndex;
					curIndex++;
					moveSchedule = true;	
					t = 0;
				}
		}
		private void ActiveView(int index)
		{
			Views[index].SetActive(true);
			
		}
		private void TurnRight()
		{
				// Mirror of TurnLeft: at the first view, the views from 0 to min(2, MaxIndex)
				// bounce right and back.
				if(curIndex == 0)
				{
					int max =Math.Max(curIndex-2 + 1,0);
					int min = Math.Min(curIndex+2,MaxIndex);
					for (int i = max; i <= min; i++) {
						if(i==(curIndex+2))
						{
							iTween.ScaleTo(Views[i],iTween.Hash("scale",Vector3.zero,"time",1,"islocal",true));	
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2].localScale,"delay",0.3,"time",0.5,"islocal",true));
							
						}else
						{
							iTween.MoveTo (Views [i], iTween.Hash ("position", TransformList[i-curIndex+2 + 1].localPosition, "time", 1,"islocal",true));
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2+1].localScale,"time",1,"islocal",true));
							iTween.MoveTo (Views [i], iTween.Hash ("position", TransformList[i-curIndex+2].localPosition, "delay",0.3,"time", 0.5,"islocal",true));
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2].localScale,"delay",0.3,"time",0.5,"islocal",true));
						}
						
						
					}
				}
				else{
					// The range starts one before the left edge; for example, curIndex 3 shows
					// view 0, hides view 5 and moves views 1 to 4 one slot right, to slots 1 to 4.
					int max =Math.Max(curIndex-2 - 1,0);
					int min = Math.Min(curIndex+2,MaxIndex);
					for (int i = max; i <= min; i++) {
						if(i==(curIndex-2-1))
						{
							Views[i].SetActive(true);	
						}else if(i==(curIndex + 2))
						{
							Views[i].SetActive(false);
						}else
						{
							iTween.MoveTo (Views [i], iTween.Hash ("position", TransformList[i-curIndex+2 + 1].localPosition, "time", 1,"islocal",true));
							iTween.ScaleTo(Views[i],iTween.Hash("scale",TransformList[i-curIndex+2+1].localScale,"time",1,"islocal",true));
						}
						
						
					}
					lastIndex = curIndex;
					curIndex--;
					moveSchedule = true;			
					t = 0;
				}
		}
}
