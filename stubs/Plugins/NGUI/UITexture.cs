// Stand-in for the NGUI 2 UI library: UITexture, a widget that shows a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
    [HideInInspector][SerializeField] Material mMat;
    [HideInInspector][SerializeField] Texture mTex;
    [HideInInspector][SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [HideInInspector][SerializeField] Shader mShader;
    [HideInInspector][SerializeField] Texture mMask;

    public Rect uvRect
    {
        get { return mRect; }
        set
        {
            if (!mRect.Equals(value))
            {
                mRect = value;
                mChanged = true;
            }
        }
    }

    /// <summary>The game's own addition: an alpha mask drawn with the texture (kept, not drawn).</summary>
    public Texture maskTexture
    {
        get { return mMask; }
        set
        {
            if (mMask != value)
            {
                mMask = value;
                mChanged = true;
            }
        }
    }

    public Shader shader
    {
        get { return mShader; }
        set { mShader = value; mChanged = true; }
    }

    public override Material material
    {
        // Only an assigned material is returned, so shader has no effect here; NGUI builds a
        // material from shader for mainTexture when none is set.
        get { return mMat; }
        set
        {
            if (mMat != value)
            {
                mMat = value;
                mChanged = true;
            }
        }
    }

    public override Texture mainTexture
    {
        get
        {
            if (mTex != null) return mTex;
            return (mMat != null) ? mMat.mainTexture : null;
        }
        set
        {
            if (mTex != value)
            {
                mTex = value;
                mChanged = true;
            }
        }
    }
}
