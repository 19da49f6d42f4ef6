// Stand-in for the NGUI 2 UI library: UISprite (a sprite from an atlas) and its legacy kinds UISlicedSprite and UIFilledSprite.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    [HideInInspector][SerializeField] UIAtlas mAtlas;
    [HideInInspector][SerializeField] string mSpriteName = "";
    [HideInInspector][SerializeField] bool mFillCenter = true;
    [HideInInspector][SerializeField] protected Type mType = Type.Simple;
    [HideInInspector][SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
    [HideInInspector][SerializeField] float mFillAmount = 1f;
    [HideInInspector][SerializeField] bool mInvert = false;

    UIAtlas.Sprite mSprite;

    public virtual Type type
    {
        get { return mType; }
        set
        {
            if (mType != value)
            {
                mType = value;
                mChanged = true;
            }
        }
    }

    /// <summary>The sprite's atlas; a blank placeholder when none is set (missing art).</summary>
    public UIAtlas atlas
    {
        get { return mAtlas != null ? mAtlas : UIAtlas.placeholder; }
        set
        {
            if (mAtlas != value)
            {
                mAtlas = value;
                mSprite = null;
                mChanged = true;
                if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
                {
                    mSpriteName = mAtlas.spriteList[0].name;
                }
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (value == null) value = "";
            if (mSpriteName != value)
            {
                mSpriteName = value;
                mSprite = null;
                mChanged = true;
            }
        }
    }

    public bool isValid
    {
        get { return GetAtlasSprite() != null; }
    }

    public bool fillCenter
    {
        get { return mFillCenter; }
        set { mFillCenter = value; mChanged = true; }
    }

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set { mFillDirection = value; mChanged = true; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mFillAmount != v)
            {
                mFillAmount = v;
                mChanged = true;
            }
        }
    }

    public bool invert
    {
        get { return mInvert; }
        set { mInvert = value; mChanged = true; }
    }

    public override Material material
    {
        get { return atlas.spriteMaterial; }
        set { }
    }

    public override Texture mainTexture
    {
        get { return atlas.texture; }
        set { }
    }

    /// <summary>The atlas record of the current sprite: a blank one when the atlas doesn't list it, null when no name is set.</summary>
    public UIAtlas.Sprite GetAtlasSprite()
    {
        if (mSprite == null || mSprite.name != mSpriteName)
        {
            mSprite = atlas.GetSprite(mSpriteName);
        }
        return mSprite;
    }

    /// <summary>Shows that atlas record (its name becomes spriteName); null keeps the current name.</summary>
    public void SetAtlasSprite(UIAtlas.Sprite sp)
    {
        mChanged = true;
        if (sp != null)
        {
            mSprite = sp;
            mSpriteName = sp.name;
        }
        else
        {
            mSprite = null;
        }
    }

    public UIAtlas.Sprite sprite
    {
        get { return GetAtlasSprite(); }
    }

    /// <summary>The sprite's outer rectangle in texture coordinates (0..1).</summary>
    public Rect outerUV
    {
        get { return ToUV(GetAtlasSprite(), true); }
    }

    public Rect innerUV
    {
        get { return ToUV(GetAtlasSprite(), false); }
    }

    Rect ToUV(UIAtlas.Sprite sp, bool outer)
    {
        if (sp == null) return new Rect(0f, 0f, 1f, 1f);
        Rect r = outer ? sp.outer : sp.inner;
        if (atlas.coordinates == UIAtlas.Coordinates.TexCoords) return r;
        Texture tex = mainTexture;
        if (tex == null || tex.width <= 0 || tex.height <= 0) return new Rect(0f, 0f, 1f, 1f);
        return NGUIMath.ConvertToTexCoords(r, tex.width, tex.height);
    }

    /// <summary>
    /// Gives a simple or filled sprite its native size: the scale becomes the sprite's rectangle in the atlas (in pixels,
    /// times the atlas pixel size). Sliced and tiled sprites keep their size, rounded to whole pixels. A sprite that its
    /// atlas doesn't list (missing art) keeps its size.
    /// </summary>
    public override void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 scale = t.localScale;
        Type kind = type;
        if (kind == Type.Sliced || kind == Type.Tiled)
        {
            t.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), scale.z);
            return;
        }
        UIAtlas a = atlas;
        UIAtlas.Sprite sp = GetAtlasSprite();
        if (sp == null || !a.HasSprite(sp.name) || a.coordinates != UIAtlas.Coordinates.Pixels) return;
        float w = Mathf.Round(sp.outer.width * a.pixelSize);
        float h = Mathf.Round(sp.outer.height * a.pixelSize);
        if (w <= 0f || h <= 0f) return;
        t.localScale = new Vector3(w, h, scale.z);
    }

    /// <summary>Sliced sprites' border in pixels (left, bottom, right, top).</summary>
    public Vector4 border
    {
        get
        {
            UIAtlas.Sprite sp = GetAtlasSprite();
            if (sp == null) return Vector4.zero;
            Rect o = sp.outer;
            Rect i = sp.inner;
            return new Vector4(i.xMin - o.xMin, o.yMax - i.yMax, o.xMax - i.xMax, i.yMin - o.yMin);
        }
    }
}

public class UISlicedSprite : UISprite
{
    public override Type type
    {
        get { return Type.Sliced; }
        set { }
    }
}

public class UIFilledSprite : UISprite
{
    public override Type type
    {
        get { return Type.Filled; }
        set { }
    }
}
