// Stand-in for the NGUI 2 UI library: UIPanel (clipping area of a group of widgets) and the UIDrawCall.Clipping kinds.
using UnityEngine;

public class UIDrawCall
{
    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip,
    }
}

public class UIPanel : MonoBehaviour
{
    public delegate void OnChangeDelegate();

    public bool showInPanelTool = true;
    public bool generateNormals = false;
    public bool depthPass = false;
    public bool widgetsAreStatic = false;
    public bool cullWhileDragging = false;

    [HideInInspector][SerializeField] float mAlpha = 1f;
    [HideInInspector][SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [HideInInspector][SerializeField] Vector4 mClipRange = Vector4.zero;
    [HideInInspector][SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

    public OnChangeDelegate onChange;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>Clipping area in the panel's local space: x, y centre; z, w size.</summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set
        {
            if (!mClipRange.Equals(value))
            {
                mClipRange = value;
                if (onChange != null) onChange();
            }
        }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>Nothing is drawn here; refreshing only tells listeners that the panel changed.</summary>
    public void Refresh()
    {
        if (onChange != null) onChange();
    }

    public void MarkAsChanged()
    {
    }

    /// <summary>The clipping area (min, max) in local space, shrunk by the softness for soft clipping.</summary>
    public void GetClipArea(out Vector2 min, out Vector2 max)
    {
        float hx = mClipRange.z * 0.5f;
        float hy = mClipRange.w * 0.5f;
        min = new Vector2(mClipRange.x - hx, mClipRange.y - hy);
        max = new Vector2(mClipRange.x + hx, mClipRange.y + hy);
        if (mClipping == UIDrawCall.Clipping.SoftClip)
        {
            min += mClipSoftness;
            max -= mClipSoftness;
        }
    }

    /// <summary>The offset that brings the content rectangle (min, max) inside the clipping area.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        if (mClipping == UIDrawCall.Clipping.None) return Vector3.zero;
        Vector2 areaMin;
        Vector2 areaMax;
        GetClipArea(out areaMin, out areaMax);
        Vector2 off = NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
        return new Vector3(off.x, off.y, 0f);
    }

    public static UIPanel Find(Transform trans)
    {
        return trans != null ? NGUITools.FindInParents<UIPanel>(trans.gameObject) : null;
    }
}
