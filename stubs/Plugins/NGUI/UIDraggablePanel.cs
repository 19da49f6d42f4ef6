// Stand-in for the NGUI 2 UI library: UIDraggablePanel, scrolls a clipped panel's contents (panel moves, clip area follows).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public delegate void OnDragFinished();

    public bool restrictWithinPanel = true;
    public bool disableDragIfFits = false;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool smoothDragStart = true;
    public Vector3 scale = Vector3.one;
    public float scrollWheelFactor = 0f;
    public float momentumAmount = 35f;
    public Vector2 relativePositionOnReset = Vector2.zero;
    public bool repositionClipping = false;
    public bool iOSDragEmulation = true;
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;

    public OnDragFinished onDragFinished;

    bool mShouldMove = false;
    bool mIgnoreCallbacks = false;
    UIScrollBar mHookedH;
    UIScrollBar mHookedV;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>Bounds of the contents in the panel's local space.</summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    public bool shouldMoveHorizontally
    {
        get
        {
            UIPanel p = panel;
            if (p == null) return false;
            float size = p.clipRange.z;
            if (p.clipping == UIDrawCall.Clipping.SoftClip) size -= p.clipSoftness.x * 2f;
            return bounds.size.x > size;
        }
    }

    public bool shouldMoveVertically
    {
        get
        {
            UIPanel p = panel;
            if (p == null) return false;
            float size = p.clipRange.w;
            if (p.clipping == UIDrawCall.Clipping.SoftClip) size -= p.clipSoftness.y * 2f;
            return bounds.size.y > size;
        }
    }

    bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            UIPanel p = panel;
            if (p == null || p.clipping == UIDrawCall.Clipping.None) return true;
            return (scale.x != 0f && shouldMoveHorizontally) || (scale.y != 0f && shouldMoveVertically);
        }
    }

    void Start()
    {
        // showScrollBars is never read in this stub, whereas NGUI uses it to set and fade the
        // scroll bars' alpha, hiding them when the contents fit or no drag is under way.
        HookScrollBars();
        UpdateScrollbars(true);
    }

    void HookScrollBars()
    {
        if (mHookedH != horizontalScrollBar)
        {
            if (mHookedH != null) mHookedH.onChange -= OnScrollBarChanged;
            mHookedH = horizontalScrollBar;
            if (mHookedH != null) mHookedH.onChange += OnScrollBarChanged;
        }
        if (mHookedV != verticalScrollBar)
        {
            if (mHookedV != null) mHookedV.onChange -= OnScrollBarChanged;
            mHookedV = verticalScrollBar;
            if (mHookedV != null) mHookedV.onChange += OnScrollBarChanged;
        }
    }

    void OnScrollBarChanged(UIScrollBar sb)
    {
        if (mIgnoreCallbacks) return;
        float x = horizontalScrollBar != null ? horizontalScrollBar.scrollValue : 0f;
        float y = verticalScrollBar != null ? verticalScrollBar.scrollValue : 0f;
        SetDragAmount(x, y, false);
    }

    /// <summary>Sets the scroll bars from where the clip area sits over the contents.</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        UIPanel p = panel;
        if (p == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        HookScrollBars();
        Bounds b = bounds;
        Vector2 viewMin;
        Vector2 viewMax;
        p.GetClipArea(out viewMin, out viewMax);
        mIgnoreCallbacks = true;
        if (horizontalScrollBar != null)
        {
            SetBar(horizontalScrollBar, b.size.x, viewMax.x - viewMin.x, viewMin.x - b.min.x);
        }
        if (verticalScrollBar != null)
        {
            SetBar(verticalScrollBar, b.size.y, viewMax.y - viewMin.y, b.max.y - viewMax.y);
        }
        mIgnoreCallbacks = false;
    }

    static void SetBar(UIScrollBar sb, float contentSize, float viewSize, float scrolled)
    {
        if (contentSize <= 0f) return;
        sb.barSize = Mathf.Clamp01(viewSize / contentSize);
        float extra = contentSize - viewSize;
        sb.scrollValue = extra > 0f ? Mathf.Clamp01(scrolled / extra) : 0f;
    }

    /// <summary>Scrolls so the clip area sits at (x, y) of the contents: 0,0 left/top, 1,1 right/bottom.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        DisableSpring();
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 cr = p.clipRange;
        float hx = cr.z * 0.5f;
        float hy = cr.w * 0.5f;
        float left = b.min.x + hx;
        float right = b.max.x - hx;
        float bottom = b.min.y + hy;
        float top = b.max.y - hy;
        if (p.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= p.clipSoftness.x;
            right += p.clipSoftness.x;
            bottom -= p.clipSoftness.y;
            top += p.clipSoftness.y;
        }
        float cx = Mathf.Lerp(left, right, x);
        float cy = Mathf.Lerp(top, bottom, y);
        Vector3 move = Vector3.zero;
        if (scale.x != 0f) move.x = cr.x - cx;
        if (scale.y != 0f) move.y = cr.y - cy;
        bool ignore = mIgnoreCallbacks;
        mIgnoreCallbacks = !updateScrollbars;
        MoveRelative(move);
        mIgnoreCallbacks = ignore;
    }

    /// <summary>Scrolls back to relativePositionOnReset (the top left by default).</summary>
    public void ResetPosition()
    {
        SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
        UpdateScrollbars(true);
    }

    /// <summary>Moves the contents by the offset (panel local space); the clip area stays where it is on screen.</summary>
    public void MoveRelative(Vector3 relative)
    {
        Transform t = transform;
        t.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector4 cr = p.clipRange;
            cr.x -= relative.x;
            cr.y -= relative.y;
            p.clipRange = cr;
        }
        if (!mIgnoreCallbacks) UpdateScrollbars(false);
    }

    /// <summary>Moves the contents by a world-space offset.</summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        Transform t = transform;
        Vector3 a = t.InverseTransformPoint(absolute);
        Vector3 b = t.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>Brings the contents back inside the clip area: sprung unless instant or the drag effect has no spring.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        UIPanel p = panel;
        if (p == null) return false;
        Bounds b = bounds;
        Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
        if (constraint.magnitude > 0.001f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
            }
            else
            {
                MoveRelative(constraint);
            }
            return true;
        }
        return false;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    /// <summary>Touch down / up on the contents; on release the contents spring back inside and onDragFinished is called.</summary>
    public void Press(bool pressed)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        mShouldMove = shouldMove;
        if (!mShouldMove) return;
        if (pressed)
        {
            // Only the spring is stopped here, since this stub keeps no momentum. NGUI also clears
            // its momentum on press and records the press point for later drags.
            DisableSpring();
        }
        else
        {
            UIPanel p = panel;
            if (restrictWithinPanel && p != null && p.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
            {
                RestrictWithinBounds(false);
            }
            if (onDragFinished != null) onDragFinished();
        }
    }

    /// <summary>Drags by the current touch's movement (screen pixels taken as panel units), scaled per axis.</summary>
    public void Drag()
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || !mShouldMove) return;
        UICamera.MouseOrTouch touch = UICamera.currentTouch;
        if (touch == null) return;
        if (touch.clickNotification != UICamera.ClickNotification.None) touch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        // Movement is taken straight from touch.delta. NGUI instead projects the pointer ray onto
        // the panel's plane and builds momentum from it. smoothDragStart and iOSDragEmulation have
        // no effect in this stub.
        Vector3 offset = Vector3.Scale(new Vector3(touch.delta.x, touch.delta.y, 0f), scale);
        MoveRelative(offset);
        UIPanel p = panel;
        if (restrictWithinPanel && p != null && p.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
        {
            RestrictWithinBounds(true);
        }
    }

    /// <summary>Scroll wheel: moves the contents by delta * scrollWheelFactor * 100 units against the wheel.</summary>
    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f) return;
        DisableSpring();
        if (!shouldMove) return;
        // The move happens at once here. NGUI adds the wheel delta to a pending scroll amount,
        // which its LateUpdate turns into momentum over the following frames.
        MoveRelative(scale * (-delta * scrollWheelFactor * 100f));
        UIPanel p = panel;
        if (restrictWithinPanel && p != null && p.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(true);
        if (onDragFinished != null) onDragFinished();
    }
}
