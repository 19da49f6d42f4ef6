// Stand-in for the NGUI 2 UI library: TweenColor, tweens the colour of the object's UIWidget.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    UIWidget cachedWidget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = GetComponentInChildren<UIWidget>();
            }
            return mWidget;
        }
    }

    public Color color
    {
        get
        {
            // Only a UIWidget is coloured in this stub. NGUI's TweenColor also falls back to a
            // Light or the renderer's material.
            UIWidget w = cachedWidget;
            return w != null ? w.color : Color.black;
        }
        set
        {
            UIWidget w = cachedWidget;
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
