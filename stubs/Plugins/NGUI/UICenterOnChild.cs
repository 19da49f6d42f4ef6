// Stand-in for the NGUI 2 UI library: UICenterOnChild, springs the draggable panel so the child nearest its centre is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    UIDraggablePanel mDrag;
    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    void OnEnable()
    {
        Recenter();
    }

    void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    public void Recenter()
    {
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (mDrag == null)
            {
                enabled = false;
                return;
            }
            mDrag.onDragFinished = OnDragFinished;
        }
        UIPanel p = mDrag.panel;
        if (p == null) return;

        Transform dt = p.transform;
        Vector4 clip = p.clipRange;
        Vector3 localCenter = new Vector3(clip.x, clip.y, 0f);
        Vector3 center = dt.TransformPoint(localCenter);

        float min = float.MaxValue;
        Transform closest = null;
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            // Distance is measured from the clip centre itself. NGUI measures from a point shifted
            // back by the panel's current momentum and then zeroes that momentum, so a flick can
            // centre a further child.
            float sqrDist = (t.position - center).sqrMagnitude;
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
            }
        }

        if (closest == null)
        {
            mCenteredObject = null;
            return;
        }
        mCenteredObject = closest.gameObject;

        Vector3 offset = dt.InverseTransformPoint(closest.position) - localCenter;
        if (mDrag.scale.x == 0f) offset.x = 0f;
        if (mDrag.scale.y == 0f) offset.y = 0f;
        offset.z = 0f;
        offset = Vector3.Scale(offset, dt.localScale);
        SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, 8f).onFinished = onFinished;
    }
}
