// Stand-in for the NGUI 2 UI library: UIFont with its bitmap font data (BMFont, BMGlyph).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        None,
        Uncolored,
        Colored,
    }

    [HideInInspector][SerializeField] Material mMat;
    [HideInInspector][SerializeField] BMFont mFont = new BMFont();
    [HideInInspector][SerializeField] UIAtlas mAtlas;
    [HideInInspector][SerializeField] UIFont mReplacement;
    [HideInInspector][SerializeField] int mDynamicFontSize = 16;

    static UIFont sPlaceholder;

    /// <summary>A blank font (no glyph list: it covers every printable character) for labels given none (missing art).</summary>
    public static UIFont placeholder
    {
        get
        {
            if ((object)sPlaceholder == null) sPlaceholder = new UIFont();
            return sPlaceholder;
        }
    }

    public BMFont bmFont
    {
        get { return mReplacement != null ? mReplacement.bmFont : mFont; }
    }

    public Material material
    {
        get
        {
            if (mReplacement != null) return mReplacement.material;
            if (mAtlas != null) return mAtlas.spriteMaterial;
            return mMat;
        }
        set
        {
            if (mReplacement != null) mReplacement.material = value;
            else mMat = value;
        }
    }

    public UIAtlas atlas
    {
        get { return mReplacement != null ? mReplacement.atlas : mAtlas; }
        set
        {
            if (mReplacement != null) mReplacement.atlas = value;
            else mAtlas = value;
        }
    }

    public UIFont replacement
    {
        get { return mReplacement; }
        set
        {
            if (value == this) value = null;
            mReplacement = value;
        }
    }

    /// <summary>Character size in pixels.</summary>
    public int size
    {
        get
        {
            if (mReplacement != null) return mReplacement.size;
            if (mFont == null || mFont.charSize <= 0) return mDynamicFontSize;
            return mFont.charSize;
        }
        set
        {
            if (mReplacement != null) mReplacement.size = value;
            else mFont.charSize = value;
        }
    }
}

[Serializable]
public class BMGlyph
{
    public int index;
    public int x;
    public int y;
    public int width;
    public int height;
    public int offsetX;
    public int offsetY;
    public int advance;
    public int channel;
}

[Serializable]
public class BMFont
{
    [HideInInspector][SerializeField] int mSize = 0;
    [HideInInspector][SerializeField] int mBase = 0;
    [HideInInspector][SerializeField] int mWidth = 0;
    [HideInInspector][SerializeField] int mHeight = 0;
    [HideInInspector][SerializeField] string mSpriteName;
    [HideInInspector][SerializeField] List<BMGlyph> mSaved = new List<BMGlyph>();

    public bool isValid
    {
        get { return mSaved != null && mSaved.Count > 0; }
    }

    public int charSize
    {
        get { return mSize; }
        set { mSize = value; }
    }

    public int baseOffset
    {
        get { return mBase; }
        set { mBase = value; }
    }

    public int texWidth
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int texHeight
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public int glyphCount
    {
        get { return mSaved != null ? mSaved.Count : 0; }
    }

    /// <summary>
    /// The glyph of that character. A font that lists no glyphs (missing art, or a dynamic font) covers every
    /// printable character; one that lists glyphs has only those.
    /// </summary>
    public BMGlyph GetGlyph(int index)
    {
        // The real BMFont.GetGlyph gives null for a character it does not list; for a font with no
        // glyphs this stub instead builds a new square glyph each call, never stored, sized
        // charSize or 16, advancing half its width below 0x2E80: with charSize 20, 'A' advances 10
        // and a character at 0x4E00 advances 20.
        if (!isValid)
        {
            if (index < 32 || char.IsControl((char)index)) return null;
            BMGlyph g = new BMGlyph();
            g.index = index;
            g.width = mSize > 0 ? mSize : 16;
            g.height = g.width;
            g.advance = index < 0x2E80 ? g.width / 2 : g.width;
            return g;
        }
        for (int i = 0; i < mSaved.Count; ++i)
        {
            if (mSaved[i] != null && mSaved[i].index == index) return mSaved[i];
        }
        return null;
    }

    public BMGlyph GetGlyph(int index, bool createIfMissing)
    {
        BMGlyph g = GetGlyph(index);
        if (g == null && createIfMissing)
        {
            g = new BMGlyph();
            g.index = index;
            mSaved.Add(g);
        }
        return g;
    }

    public void Clear()
    {
        mSaved.Clear();
    }
}
