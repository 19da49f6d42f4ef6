using GameCore;
using UnityEngine;

/// <summary>
/// Sizes the background texture on this object to the screen: stretched over the whole view, or
/// kept in proportion at full view height or width.
/// </summary>
public class BGFit : MonoBehaviour
{
    public enum FitStyle
    {
        Stretch,
        BaseOnHeight,
        BaseOnWidth,
    }

    public FitStyle style = FitStyle.Stretch;

    void Start()
    {
        Fit();
    }

    public void SwitchFitStyle(FitStyle fitStyle)
    {
        style = fitStyle;
        Fit();
    }

    void Fit()
    {
        Vector2 view = Config.ViewSize;
        float w = view.x;
        float h = view.y;
        UITexture tex = GetComponent<UITexture>();
        Texture main = tex != null ? tex.mainTexture : null;
        if (main != null && main.width > 0 && main.height > 0)
        {
            float aspect = (float)main.width / (float)main.height;
            if (style == FitStyle.BaseOnHeight)
            {
                w = h * aspect;
            }
            else if (style == FitStyle.BaseOnWidth)
            {
                h = w / aspect;
            }
        }
        transform.localScale = new Vector3(w, h, 1f);
    }
}
