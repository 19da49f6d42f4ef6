// Stand-in for the NGUI 2 UI library: UIScrollBar, a value (0..1) and bar size with a foreground sprite to match.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnScrollBarChange(UIScrollBar sb);
    public delegate void OnDragFinished();

    [HideInInspector][SerializeField] UISprite mBG;
    [HideInInspector][SerializeField] UISprite mFG;
    [HideInInspector][SerializeField] Direction mDir = Direction.Horizontal;
    [HideInInspector][SerializeField] bool mInverted = false;
    [HideInInspector][SerializeField] float mScroll = 0f;
    [HideInInspector][SerializeField] float mSize = 1f;

    public OnScrollBarChange onChange;
    /// <summary>
    /// Never called in this stub, which has no dragging; NGUI calls it when a drag on the bar ends.
    /// </summary>
    public OnDragFinished onDragFinished;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public UISprite background
    {
        get { return mBG; }
        set { mBG = value; ForceUpdate(); }
    }

    public UISprite foreground
    {
        get { return mFG; }
        set { mFG = value; ForceUpdate(); }
    }

    public Direction direction
    {
        get { return mDir; }
        set { mDir = value; ForceUpdate(); }
    }

    public bool inverted
    {
        get { return mInverted; }
        set { mInverted = value; ForceUpdate(); }
    }

    /// <summary>Scroll position 0..1; a change updates the bar and calls onChange.</summary>
    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mScroll != val)
            {
                mScroll = val;
                ForceUpdate();
                if (onChange != null) onChange(this);
            }
        }
    }

    /// <summary>Visible part 0..1; a change updates the bar and calls onChange.</summary>
    public float barSize
    {
        get { return mSize; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mSize != val)
            {
                mSize = val;
                ForceUpdate();
                if (onChange != null) onChange(this);
            }
        }
    }

    public float alpha
    {
        get
        {
            if (mFG != null) return mFG.alpha;
            if (mBG != null) return mBG.alpha;
            return 1f;
        }
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
        }
    }

    /// <summary>
    /// Unlike NGUI, Start hooks no press or drag handlers to the sprites, so only code that sets
    /// scrollValue or barSize moves the bar.
    /// </summary>
    void Start()
    {
        ForceUpdate();
    }

    /// <summary>Sizes the foreground to barSize of the background and slides it to scrollValue.</summary>
    public void ForceUpdate()
    {
        if (mBG == null || mFG == null) return;
        Transform bt = mBG.transform;
        Transform ft = mFG.transform;
        Vector3 bs = bt.localScale;
        Vector3 fs = ft.localScale;
        Vector3 bp = bt.localPosition;
        Vector3 fp = ft.localPosition;
        Vector2 bpo = mBG.pivotOffset;
        Vector2 fpo = mFG.pivotOffset;
        float value = mInverted ? 1f - mScroll : mScroll;
        if (mDir == Direction.Horizontal)
        {
            float fgLen = bs.x * mSize;
            float left = bp.x - bpo.x * bs.x + (bs.x - fgLen) * value;
            fs.x = fgLen;
            fs.y = bs.y;
            fp.x = left + fpo.x * fgLen;
        }
        else
        {
            float fgLen = bs.y * mSize;
            float top = bp.y + bpo.y * bs.y - (bs.y - fgLen) * value;
            fs.x = bs.x;
            fs.y = fgLen;
            fp.y = top - fpo.y * fgLen;
        }
        ft.localScale = fs;
        ft.localPosition = fp;
    }
}
