// Stand-in for the NGUI 2 UI library: UIWidget, the base of every drawn element (size = transform scale, as in NGUI 2).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [HideInInspector][SerializeField] protected Color mColor = Color.white;
    [HideInInspector][SerializeField] protected Pivot mPivot = Pivot.Center;
    [HideInInspector][SerializeField] protected int mDepth = 0;
    [HideInInspector][SerializeField] protected float mShear = 0f;

    protected bool mChanged = true;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (!mColor.Equals(value))
            {
                mColor = value;
                mChanged = true;
            }
        }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            color = c;
        }
    }

    /// <summary>Alpha multiplied by the alpha of the panel that draws this widget.</summary>
    public float finalAlpha
    {
        get
        {
            UIPanel p = panel;
            return p != null ? mColor.a * p.alpha : mColor.a;
        }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot != value)
            {
                mPivot = value;
                mChanged = true;
            }
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                mChanged = true;
            }
        }
    }

    /// <summary>The game's own addition: horizontal slant of the drawn quad (kept, not drawn).</summary>
    public float shear
    {
        get { return mShear; }
        set
        {
            if (mShear != value)
            {
                mShear = value;
                mChanged = true;
            }
        }
    }

    /// <summary>Where the pivot sits inside the widget: x 0 left .. 1 right, y 0 top .. 1 bottom.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            Vector2 v = Vector2.zero;
            if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = 0.5f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = 1f;
            if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
            return v;
        }
    }

    public virtual Material material
    {
        get { return null; }
        set { }
    }

    public virtual Texture mainTexture
    {
        get
        {
            Material m = material;
            return m != null ? m.mainTexture : null;
        }
        set { }
    }

    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(gameObject); }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    /// <summary>Size in units of the transform scale (1 x 1 for sprites and textures).</summary>
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    /// <summary>Size in the widget's parent space: relativeSize times the local scale.</summary>
    public Vector2 localSize
    {
        get
        {
            Vector2 rs = relativeSize;
            Vector3 s = transform.localScale;
            return new Vector2(rs.x * s.x, rs.y * s.y);
        }
    }

    public bool isVisible
    {
        get { return enabled && NGUITools.GetActive(gameObject) && finalAlpha > 0.001f; }
    }

    public bool hasChanged
    {
        get { return mChanged; }
    }

    public virtual void MarkAsChanged()
    {
        mChanged = true;
    }

    /// <summary>NGUI snaps to whole pixels; nothing is drawn here, so the widget keeps its size and place.</summary>
    public virtual void MakePixelPerfect()
    {
    }

    /// <summary>The game's own variant of MakePixelPerfect for widgets under a 3D camera: likewise keeps the size.</summary>
    public virtual void Make3DPixelPerfect()
    {
    }

    /// <summary>The widget's corners in its own local space (before the transform scale is applied to relativeSize).</summary>
    public void GetLocalCorners(out Vector3 min, out Vector3 max)
    {
        Vector2 rs = relativeSize;
        Vector2 po = pivotOffset;
        float left = -po.x * rs.x;
        float top = po.y * rs.y;
        min = new Vector3(left, top - rs.y, 0f);
        max = new Vector3(left + rs.x, top, 0f);
    }
}
