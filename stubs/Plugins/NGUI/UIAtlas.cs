// Stand-in for the NGUI 2 UI library: UIAtlas, a texture with named sprite rectangles.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);
        public bool rotated = false;

        public float paddingLeft = 0f;
        public float paddingRight = 0f;
        public float paddingTop = 0f;
        public float paddingBottom = 0f;

        public bool hasPadding
        {
            get { return paddingLeft != 0f || paddingRight != 0f || paddingTop != 0f || paddingBottom != 0f; }
        }
    }

    public enum Coordinates
    {
        Pixels,
        TexCoords,
    }

    [HideInInspector][SerializeField] Material material;
    [HideInInspector][SerializeField] List<Sprite> sprites = new List<Sprite>();
    [HideInInspector][SerializeField] Coordinates mCoordinates = Coordinates.Pixels;
    [HideInInspector][SerializeField] float mPixelSize = 1f;
    [HideInInspector][SerializeField] UIAtlas mReplacement;

    [NonSerialized] Texture2D mBlank;

    static UIAtlas sPlaceholder;

    /// <summary>A blank atlas (every sprite name gives a blank record) for sprites given none (missing art).</summary>
    public static UIAtlas placeholder
    {
        get
        {
            if ((object)sPlaceholder == null) sPlaceholder = new UIAtlas();
            return sPlaceholder;
        }
    }

    public Material spriteMaterial
    {
        get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
        set
        {
            if (mReplacement != null) mReplacement.spriteMaterial = value;
            else material = value;
        }
    }

    public List<Sprite> spriteList
    {
        get
        {
            if (mReplacement != null) return mReplacement.spriteList;
            if (sprites == null) sprites = new List<Sprite>();
            return sprites;
        }
        set
        {
            if (mReplacement != null) mReplacement.spriteList = value;
            else sprites = value;
        }
    }

    /// <summary>The atlas texture; a blank placeholder when the material carries none (missing art).</summary>
    public Texture texture
    {
        get
        {
            Material m = spriteMaterial;
            if (m != null && m.mainTexture != null) return m.mainTexture;
            // NGUI's texture gives null when there is no material or main texture. This stub hands
            // out a 1×1 blank instead.
            if (mBlank == null) mBlank = new Texture2D(1, 1);
            return mBlank;
        }
    }

    public Coordinates coordinates
    {
        get { return mReplacement != null ? mReplacement.coordinates : mCoordinates; }
        // This setter only stores the value. NGUI's also converts every sprite's outer and inner
        // rects between pixels and texture coordinates.
        set { mCoordinates = value; }
    }

    public float pixelSize
    {
        get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
        set { mPixelSize = value; }
    }

    public UIAtlas replacement
    {
        get { return mReplacement; }
        set
        {
            if (value == this) value = null;
            mReplacement = value;
        }
    }

    /// <summary>The sprite of that name; a blank placeholder record when the atlas doesn't list it (missing art).</summary>
    public Sprite GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        if (string.IsNullOrEmpty(name)) return null;
        List<Sprite> list = spriteList;
        for (int i = 0; i < list.Count; ++i)
        {
            Sprite s = list[i];
            if (s != null && s.name == name) return s;
        }
        // NGUI's GetSprite returns null for a name the atlas lacks. This stub returns a new,
        // unlisted record with default rects instead.
        Sprite blank = new Sprite();
        blank.name = name;
        return blank;
    }

    public bool HasSprite(string name)
    {
        List<Sprite> list = spriteList;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].name == name) return true;
        }
        return false;
    }

    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> result = new BetterList<string>();
        List<Sprite> list = spriteList;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && !string.IsNullOrEmpty(list[i].name)) result.Add(list[i].name);
        }
        return result;
    }

    public BetterList<string> GetListOfSprites(string match)
    {
        if (string.IsNullOrEmpty(match)) return GetListOfSprites();
        BetterList<string> result = new BetterList<string>();
        List<Sprite> list = spriteList;
        string lower = match.ToLowerInvariant();
        for (int i = 0; i < list.Count; ++i)
        {
            Sprite s = list[i];
            if (s != null && !string.IsNullOrEmpty(s.name) && s.name.ToLowerInvariant().Contains(lower)) result.Add(s.name);
        }
        return result;
    }

    /// <summary>
    /// This is empty here. NGUI's MarkAsDirty makes the sprites and labels that use this atlas
    /// rebuild.
    /// </summary>
    public void MarkAsDirty()
    {
    }
}
