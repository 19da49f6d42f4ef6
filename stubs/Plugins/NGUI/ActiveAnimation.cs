// Stand-in for the NGUI 2 UI library: ActiveAnimation, plays an Animation's clips forward or backward and reports the end.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : IgnoreTimeScale
{
    public delegate void OnFinished(ActiveAnimation anim);

    public OnFinished onFinished;
    [HideInInspector] public GameObject eventReceiver;
    [HideInInspector] public string callWhenFinished;

    Animation mAnim;
    Direction mLastDirection = Direction.Toggle;
    Direction mDisableDirection = Direction.Toggle;
    bool mNotify;

    public bool isPlaying
    {
        get
        {
            if (mAnim == null)
            {
                return false;
            }
            foreach (AnimationState state in mAnim)
            {
                if (mAnim.IsPlaying(state.name))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Rewinds every clip to the start of the last play direction.
    /// </summary>
    public void Reset()
    {
        if (mAnim == null)
        {
            return;
        }
        foreach (AnimationState state in mAnim)
        {
            if (mLastDirection == Direction.Reverse)
            {
                state.time = state.length;
            }
            else if (mLastDirection == Direction.Forward)
            {
                state.time = 0f;
            }
        }
    }

    // The Animation runs its clips itself; this waits until none plays, then reports the end.
    protected void Update()
    {
        if (mAnim == null)
        {
            enabled = false;
            return;
        }
        // The clips here run on scaled game time. NGUI's ActiveAnimation instead advances each
        // state's time itself by the real delta from IgnoreTimeScale, so its clips ignore
        // Time.timeScale.
        if (isPlaying)
        {
            return;
        }

        enabled = false;
        if (mNotify)
        {
            mNotify = false;
            if (onFinished != null)
            {
                onFinished(this);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            if (mDisableDirection != Direction.Toggle && mLastDirection == mDisableDirection)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Play(string clipName, Direction playDirection)
    {
        if (mAnim == null)
        {
            return;
        }
        // NGUI also disables the Animation component at this point so that it can step the clips
        // by hand. This stub leaves the component enabled.
        enabled = true;

        if (playDirection == Direction.Toggle)
        {
            playDirection = mLastDirection != Direction.Forward ? Direction.Forward : Direction.Reverse;
        }

        if (string.IsNullOrEmpty(clipName))
        {
            if (!mAnim.isPlaying)
            {
                mAnim.Play();
            }
        }
        else if (!mAnim.IsPlaying(clipName))
        {
            mAnim.Play(clipName);
        }

        foreach (AnimationState state in mAnim)
        {
            if (string.IsNullOrEmpty(clipName) || state.name == clipName)
            {
                state.speed = Mathf.Abs(state.speed) * (int)playDirection;
                if (playDirection == Direction.Reverse && state.time == 0f)
                {
                    state.time = state.length;
                }
                else if (playDirection == Direction.Forward && state.time == state.length)
                {
                    state.time = 0f;
                }
            }
        }

        mLastDirection = playDirection;
        mNotify = true;
    }

    /// <summary>
    /// Plays the named clip (all clips when the name is empty) on anim's object and returns the
    /// ActiveAnimation that drives it, or null when the object is inactive and may not be enabled.
    /// </summary>
    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection, EnableCondition enableBeforePlay, DisableCondition disableCondition)
    {
        if (!anim.gameObject.activeInHierarchy)
        {
            if (enableBeforePlay != EnableCondition.EnableThenPlay)
            {
                return null;
            }
            anim.gameObject.SetActive(true);
        }

        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null)
        {
            aa = anim.gameObject.AddComponent<ActiveAnimation>();
        }
        aa.mAnim = anim;
        aa.mDisableDirection = (Direction)(int)disableCondition;
        aa.eventReceiver = null;
        aa.callWhenFinished = null;
        aa.onFinished = null;
        aa.Play(clipName, playDirection);
        return aa;
    }

    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
    {
        return Play(anim, clipName, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
    }

    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        return Play(anim, null, playDirection, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
    }
}
