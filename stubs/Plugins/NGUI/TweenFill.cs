// Stand-in for a tween in the NGUI 2 style (not stock NGUI): TweenFill, tweens the fillAmount of the object's UISprite.
using UnityEngine;

public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UISprite mSprite;

    UISprite cachedSprite
    {
        get
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            return mSprite;
        }
    }

    public float fillAmount
    {
        get
        {
            UISprite s = cachedSprite;
            return s != null ? s.fillAmount : 0f;
        }
        set
        {
            UISprite s = cachedSprite;
            if (s != null)
            {
                s.fillAmount = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        fillAmount = Mathf.Lerp(from, to, factor);
    }

    public static TweenFill Begin(GameObject go, float duration, float fill)
    {
        TweenFill comp = UITweener.Begin<TweenFill>(go, duration);
        comp.from = comp.fillAmount;
        comp.to = fill;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
