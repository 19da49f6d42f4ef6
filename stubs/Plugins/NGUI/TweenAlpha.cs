// Stand-in for the NGUI 2 UI library: TweenAlpha, tweens the alpha of the object's UIPanel, else of its UIWidget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;
    UIWidget mWidget;

    void Cache()
    {
        if (mPanel == null && mWidget == null)
        {
            mPanel = GetComponent<UIPanel>();
            mWidget = mPanel == null ? GetComponentInChildren<UIWidget>() : null;
        }
    }

    public float alpha
    {
        get
        {
            Cache();
            if (mPanel != null)
            {
                return mPanel.alpha;
            }
            return mWidget != null ? mWidget.alpha : 0f;
        }
        set
        {
            Cache();
            if (mPanel != null)
            {
                mPanel.alpha = value;
            }
            else if (mWidget != null)
            {
                mWidget.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
