/*
 * Fades and slides the GameObjects in List in and out around whichever item a CenterOnChild
 * component currently centers, and records which index that is. Start must run first: it registers
 * the drag-finished callback and captures the resting and faded-out Y positions that FadeIn,
 * FadeOut and ShiftDown all animate between. Each fade resets alpha on an item and its direct
 * children, starts NGUI alpha tweens on them, and springs the item vertically. Subclasses react to
 * a finished drag by overriding OnDragFinished.
 */
using System.Collections.Generic;
using UnityEngine;

public class CenterOnList : MonoBehaviour
{
    /// <summary>
    /// Static, so every CenterOnList instance shares this fade time.
    /// </summary>
    public static float Duration = 0.3f;
    public float MoveDistance = 80;

    public int CurrentIndex = 0;

    public int PrevIndex = 0;

    public GameObject[] List;

    public CenterOnChild CenterOnChildComponent;

    /// <summary>
    /// Resting local Y for all items, read once in Start from this object's first child.
    /// </summary>
    protected float _originalPositionY;
    /// <summary>
    /// Start sets this to the resting Y plus MoveDistance; with the default 80, a resting Y of 0
    /// gives 80.
    /// </summary>
    protected float _fadeoutPositionY;

    /// <summary>
    /// Write-only switch for this object's collider and the collider of every List item.
    /// </summary>
    private bool isColliderEnabled { set { this.collider.enabled = value; foreach (var item in List) item.collider.enabled = value; } }
    public virtual void Start()
    {
        CenterOnChildComponent.AfterDragFinished = OnDragFinishedCenterOn;

        _originalPositionY = this.transform.GetChild(0).localPosition.y;
        _fadeoutPositionY = _originalPositionY + MoveDistance;
    }

    /// <summary>
    /// Finds the position of the centered object in List and shifts the old CurrentIndex into
    /// PrevIndex; if no item matches, both indices stay as they were.
    /// </summary>
    protected void OnDragFinishedCenterOn()
    {
        int index = 0;
        
        foreach (var listItem in List)
        {
            if (listItem == CenterOnChildComponent.centeredObject)
            {
                this.PrevIndex = this.CurrentIndex;
                this.CurrentIndex = index;
            }

            ++index;
        }

        OnDragFinished();       
    }

    protected virtual void OnDragFinished()
    {
       
    }

    public virtual void FadeIn()
    {
        FadeIn(false);
    }

    public virtual void FadeOut()
    {
        FadeOut(false);
    }

    /// <summary>
    /// Non-centered items (or every item when isSelectedMove is true) fade from 0 to 1 while
    /// dropping from the faded-out Y to the resting Y. The centered item keeps alpha 1 and stays in
    /// place. Colliders are switched back on only from the finish callbacks of the non-centered
    /// items.
    /// </summary>
    public void FadeIn(bool isSelectedMove)
    {
        
        foreach (var listItem in List)
        {
            if (listItem == CenterOnChildComponent.centeredObject && isSelectedMove==false)
            {
                Fade(listItem, Duration, 1, 1, _originalPositionY, _originalPositionY, (tween) =>
                {
                    tween.gameObject.SetActive(true);
                });
            }
            else
            {
                Fade(listItem, Duration, 0, 1, _fadeoutPositionY, _originalPositionY, (tween) =>
                {
                    tween.gameObject.SetActive(true);
                    this.isColliderEnabled = true;
                });
            }
        }
        CenterOnChildComponent.panel.disableDragIfFits = false;
    }

    public void FadeOut(bool isSelectedMove)
    {
        // Colliders go off before the tweens start, so items cannot be clicked while they fade.
        this.isColliderEnabled = false;

        foreach (var listItem in List)
        {
            if (listItem == CenterOnChildComponent.centeredObject && isSelectedMove==false)
            {
                Fade(listItem, Duration, 1, 1, _originalPositionY, _originalPositionY, (tween) =>
                  {
                      tween.gameObject.SetActive(true);
                  });
            }
            else
            {
                Fade(listItem, Duration, 1, 0, _originalPositionY, _fadeoutPositionY, (tween) =>
                {
                    tween.gameObject.SetActive(false);
                });
            }
        }
        CenterOnChildComponent.panel.disableDragIfFits = true;
    }


    /// <summary>
    /// onFinished is attached to the tween on go and to the tween on each direct child, so it runs
    /// once per tween rather than once per call.
    /// </summary>
    public void Fade(GameObject go, float duration, float from, float to, float fromY, float toY, UITweener.OnFinished onFinished = null)
    {
        go.SetActive(true);

        UIWidget temp = go.GetComponent<UIWidget>();
        if (temp != null)
            temp.alpha = @from;

        foreach (Transform child in go.transform)
        {
            child.gameObject.SetActive(true);
            temp = child.gameObject.GetComponent<UIWidget>();
            if (temp != null)
                temp.alpha = @from;
        }

        TweenAlpha.Begin(go, duration, to).onFinished = @onFinished;

        foreach (Transform child in go.transform)
        {
            TweenAlpha.Begin(child.gameObject, duration, to).onFinished = @onFinished;
        }


        ShiftY(go, fromY, toY, 10.0f);
    }

    /// <summary>
    /// Snaps the local Y to from first so the spring always starts there, then springs toward to
    /// while keeping X and Z.
    /// </summary>
    protected void ShiftY(GameObject go, float from, float to, float strength)
    {
        
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, from, go.transform.localPosition.z);        
        SpringPosition.Begin(go, new Vector3(go.transform.localPosition.x, to, go.transform.localPosition.z), strength);
    }

    public void ShiftDown()
    {
		foreach (var listItem in List)
		{
        	if (listItem == CenterOnChildComponent.centeredObject)
			{
        	    listItem.SetActive(true);
			}
			// Every item, centered or not, is snapped to this Y and springs back to the resting Y.
			this.ShiftY(listItem,349.5f,_originalPositionY,10.0f);
		}
        
    }
}
