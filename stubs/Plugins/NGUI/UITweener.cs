// Stand-in for the NGUI 2 UI library: UITweener, the base of the Tween* components (a value driven from 'from' to 'to' over frames).
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    /// <summary>
    /// Factor change per second; the sign gives the play direction.
    /// </summary>
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    public float factor
    {
        get { return mFactor; }
    }

    public Direction direction
    {
        get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; }
    }

    protected void Start()
    {
        Step(0f);
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
        Step(delta);
    }

    void Step(float delta)
    {
        float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mAmountPerDelta < 0f ? 0f : 1f;
            Sample(mFactor, true);

            if (onFinished != null)
            {
                onFinished(this);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }

            // A callback may have restarted this tween (Begin, Play, Reset); then it keeps running.
            if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
            {
                enabled = false;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the value at the given factor (0 = from, 1 = to) through the easing method.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f);
                break;
            case Method.EaseOut:
                val = Mathf.Sin(val * Mathf.PI * 0.5f);
                break;
            case Method.EaseInOut:
                val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI);
                break;
            case Method.BounceIn:
                val = Bounce(val);
                break;
            case Method.BounceOut:
                val = 1f - Bounce(1f - val);
                break;
        }
        OnUpdate(val, isFinished);
    }

    // Falls to 1 and bounces on it a few times, each bounce lower.
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return k * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    public void Play()
    {
        Play(true);
    }

    /// <summary>
    /// Runs the tween forward (towards 'to') or backward (towards 'from') from where it is.
    /// </summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        enabled = true;
    }

    public void Toggle()
    {
        if (mFactor > 0f)
        {
            mAmountPerDelta = -amountPerDelta;
        }
        else
        {
            mAmountPerDelta = Mathf.Abs(amountPerDelta);
        }
        enabled = true;
    }

    /// <summary>
    /// Rewinds to the start of the current direction and applies that value; the delay counts again.
    /// </summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Puts the target back to 'from' and makes the next Play run forward again.
    /// </summary>
    public void ResetOriginal()
    {
        mStarted = false;
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        mFactor = 0f;
        Sample(0f, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Gets or adds the tween of type T on the object and restarts it forward, once, over duration seconds.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }
}
