// Stand-in for the NGUI 2 UI library: UILabel, a text widget (keeps its text and style; its size is estimated).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    [HideInInspector][SerializeField] UIFont mFont;
    [HideInInspector][SerializeField] string mText = "";
    [HideInInspector][SerializeField] int mMaxLineWidth = 0;
    [HideInInspector][SerializeField] int mMaxLineHeight = 0;
    [HideInInspector][SerializeField] bool mEncoding = true;
    [HideInInspector][SerializeField] int mMaxLineCount = 0;
    [HideInInspector][SerializeField] bool mPassword = false;
    [HideInInspector][SerializeField] bool mShowLastChar = false;
    [HideInInspector][SerializeField] Effect mEffectStyle = Effect.None;
    [HideInInspector][SerializeField] Color mEffectColor = Color.black;
    [HideInInspector][SerializeField] Vector2 mEffectDistance = Vector2.one;
    [HideInInspector][SerializeField] bool mShrinkToFit = false;

    /// <summary>The game's own addition: set once code has given the label its text, so a localiser leaves it alone.</summary>
    [HideInInspector] public bool inited = false;

    /// <summary>The game's own addition: the localisation table id of the label's text, set in the prefab (0 = none).</summary>
    public int ID = 0;

    bool mLive = false;

    /// <summary>The label's font; a blank placeholder when none is set (missing art).</summary>
    public UIFont font
    {
        // Real NGUI gives null here when no font is set; this stub gives the shared placeholder,
        // so callers never see null.
        get { return mFont != null ? mFont : UIFont.placeholder; }
        set
        {
            if (mFont != value)
            {
                mFont = value;
                mChanged = true;
            }
        }
    }

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mLive) inited = true;
            if (mText != value)
            {
                mText = value;
                mChanged = true;
            }
        }
    }

    void Awake()
    {
        mLive = true;
    }

    public bool supportEncoding
    {
        get { return mEncoding; }
        set { mEncoding = value; mChanged = true; }
    }

    public int lineWidth
    {
        get { return mMaxLineWidth; }
        set { mMaxLineWidth = value; mChanged = true; }
    }

    public int lineHeight
    {
        get { return mMaxLineHeight; }
        set { mMaxLineHeight = value; mChanged = true; }
    }

    public bool multiLine
    {
        get { return mMaxLineCount != 1; }
        set { mMaxLineCount = value ? 0 : 1; mChanged = true; }
    }

    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set { mMaxLineCount = Mathf.Max(value, 0); mChanged = true; }
    }

    public bool password
    {
        get { return mPassword; }
        set { mPassword = value; mChanged = true; }
    }

    public bool showLastPasswordChar
    {
        get { return mShowLastChar; }
        set { mShowLastChar = value; mChanged = true; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; mChanged = true; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; mChanged = true; }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; mChanged = true; }
    }

    public bool shrinkToFit
    {
        get { return mShrinkToFit; }
        set { mShrinkToFit = value; mChanged = true; }
    }

    public override Material material
    {
        get { return font.material; }
        set { }
    }

    /// <summary>The text as it would be printed: encoding tags removed, wrapped at lineWidth, cut at maxLineCount.</summary>
    public string processedText
    {
        get
        {
            List<string> lines = BuildLines();
            return string.Join("\n", lines.ToArray());
        }
    }

    /// <summary>Printed size in font-size units: half a unit per narrow character, one per wide one, one per line.</summary>
    public override Vector2 relativeSize
    {
        // Real NGUI measures printed text with the font's glyphs; this stub only estimates it, so
        // "abcd" on one line gives (2, 1) whatever the font.
        get
        {
            List<string> lines = BuildLines();
            float w = 0f;
            for (int i = 0; i < lines.Count; ++i)
            {
                w = Mathf.Max(w, TextWidth(lines[i]));
            }
            return new Vector2(Mathf.Max(w, 1f), Mathf.Max(lines.Count, 1));
        }
    }

    static float CharWidth(char c)
    {
        return c < 0x2E80 ? 0.5f : 1f;
    }

    static float TextWidth(string s)
    {
        float w = 0f;
        for (int i = 0; i < s.Length; ++i) w += CharWidth(s[i]);
        return w;
    }

    /// <summary>Removes NGUI colour tags ([rrggbb] and [-]).</summary>
    public static string StripSymbols(string s)
    {
        if (string.IsNullOrEmpty(s) || s.IndexOf('[') < 0) return s;
        StringBuilder sb = new StringBuilder(s.Length);
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            if (c == '[')
            {
                if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']')
                {
                    i += 3;
                    continue;
                }
                if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6))
                {
                    i += 8;
                    continue;
                }
            }
            sb.Append(c);
            ++i;
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; ++i)
        {
            char c = s[i];
            bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
            if (!hex) return false;
        }
        return true;
    }

    List<string> BuildLines()
    {
        string s = mEncoding ? StripSymbols(mText) : mText;
        if (s == null) s = "";
        // Real NGUI leaves the last character visible when showLastPasswordChar is set; this stub
        // ignores that flag and masks every character.
        if (mPassword)
        {
            s = new string('*', s.Length);
        }
        List<string> result = new List<string>();
        float scale = transform.localScale.x;
        float maxWidth = (mMaxLineWidth > 0 && scale > 0f) ? mMaxLineWidth / scale : 0f;
        string[] paragraphs = s.Replace("\r", "").Split('\n');
        for (int p = 0; p < paragraphs.Length; ++p)
        {
            string para = paragraphs[p];
            if (maxWidth <= 0f)
            {
                result.Add(para);
                continue;
            }
            // Real NGUI wraps at word breaks using glyph widths and, with shrinkToFit, shrinks the
            // label instead; this stub ignores shrinkToFit and breaks mid-word by estimated width:
            // lineWidth 100 at scale 20 gives maxWidth 5, ten narrow characters per line.
            StringBuilder line = new StringBuilder();
            float w = 0f;
            for (int i = 0; i < para.Length; ++i)
            {
                float cw = CharWidth(para[i]);
                if (w + cw > maxWidth && line.Length > 0)
                {
                    result.Add(line.ToString());
                    line.Length = 0;
                    w = 0f;
                }
                line.Append(para[i]);
                w += cw;
            }
            result.Add(line.ToString());
        }
        if (mMaxLineCount > 0 && result.Count > mMaxLineCount)
        {
            result.RemoveRange(mMaxLineCount, result.Count - mMaxLineCount);
        }
        return result;
    }
}
