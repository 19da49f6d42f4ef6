/*
 * Centres one child of the draggable panel above it. OnEnable and the public Recenter() centre at
 * once with no flick check, and each call hooks OnDragFinished to the panel, so later drag ends
 * run Recenter(true). That pass finds the active child nearest the clip centre and may step to a
 * neighbour on a flick. It then springs the panel so that child sits at the centre, and stores the
 * rest position that the next flick is measured from.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Like NGUI's UICenterOnChild, springs the draggable panel so that a child is centred when a drag
/// ends. A drag longer than FlickOffset moves on to the neighbouring child even when the nearest
/// child is still the old one. AfterDragFinished runs once the new child is chosen.
/// </summary>
public class CenterOnChild : MonoBehaviour
{
    public delegate void DragFinished();

    public float FlickOffset = 100f;
    public float springStrength = 8f;
    public DragFinished AfterDragFinished;
    public SpringPanel.OnFinished onFinished;

    UIDraggablePanel mDrag;
    GameObject mCenteredObject;
    Vector3 mRestPosition;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public UIDraggablePanel panel
    {
        get
        {
            if (mDrag == null)
            {
                mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            }
            return mDrag;
        }
    }

    void OnEnable()
    {
        Recenter(false);
    }

    void OnDragFinished()
    {
        if (enabled)
        {
            Recenter(true);
        }
    }

    public void Recenter()
    {
        Recenter(false);
    }

    void Recenter(bool afterDrag)
    {
        UIDraggablePanel drag = panel;
        if (drag == null)
        {
            // With no draggable panel among the parents, the component turns itself off, so
            // OnDragFinished ignores later drag ends.
            enabled = false;
            return;
        }
        // Set on every pass, so the hook is in place even if the panel was found only after
        // enabling.
        drag.onDragFinished = OnDragFinished;
        UIPanel p = drag.panel;
        if (p == null)
        {
            return;
        }

        Transform dt = p.transform;
        Vector4 clip = p.clipRange;
        // The x and y of clipRange are the clip centre in the panel's local space.
        Vector3 localCenter = new Vector3(clip.x, clip.y, 0f);
        Vector3 center = dt.TransformPoint(localCenter);

        List<Transform> children = new List<Transform>();
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                children.Add(t);
            }
        }

        float min = float.MaxValue;
        int closest = -1;
        for (int i = 0; i < children.Count; ++i)
        {
            // Squared distance is enough to compare; on a tie the earlier child is kept.
            float sqrDist = (children[i].position - center).sqrMagnitude;
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = i;
            }
        }
        if (closest < 0)
        {
            mCenteredObject = null;
            return;
        }

        if (afterDrag && mCenteredObject != null && children[closest].gameObject == mCenteredObject)
        {
            // A flick: the panel moved far enough, but not past half a child.
            Vector3 moved = dt.localPosition - mRestPosition;
            // For a horizontal panel the sign is flipped, so dragging left counts as forward.
            // Example: FlickOffset 100 and the panel 150 left of rest give amount 150, so the next
            // child is taken if there is one.
            float amount = drag.scale.x != 0f ? -moved.x : moved.y;
            if (Mathf.Abs(amount) > FlickOffset)
            {
                int next = closest + (amount > 0f ? 1 : -1);
                if (next >= 0 && next < children.Count)
                {
                    closest = next;
                }
            }
        }

        Transform target = children[closest];
        mCenteredObject = target.gameObject;

        // Example: target at local x 200, centre x 0, scale 1, so the rest position is the panel's
        // position minus 200 on x.
        Vector3 offset = dt.InverseTransformPoint(target.position) - localCenter;
        if (drag.scale.x == 0f)
        {
            offset.x = 0f;
        }
        if (drag.scale.y == 0f)
        {
            offset.y = 0f;
        }
        offset.z = 0f;
        offset = Vector3.Scale(offset, dt.localScale);
        // Kept for the flick test of the next drag.
        mRestPosition = dt.localPosition - offset;
        SpringPanel.Begin(drag.gameObject, mRestPosition, springStrength).onFinished = onFinished;

        if (afterDrag && AfterDragFinished != null)
        {
            AfterDragFinished();
        }
    }
}
