// Stand-in for the NGUI 2 UI library: UIButtonTween, plays the target's tweens when the button is used.
using AnimationOrTween;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public UITweener.OnFinished onFinished;

    UITweener[] mTweens;

    protected void Start()
    {
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
    }

    protected void OnHover(bool isOver)
    {
        if (enabled && (trigger == Trigger.OnHover || (isOver && trigger == Trigger.OnHoverTrue) || (!isOver && trigger == Trigger.OnHoverFalse)))
        {
            Play(isOver);
        }
    }

    protected void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || (isPressed && trigger == Trigger.OnPressTrue) || (!isPressed && trigger == Trigger.OnPressFalse)))
        {
            Play(isPressed);
        }
    }

    protected void OnSelect(bool isSelected)
    {
        if (enabled && (trigger == Trigger.OnSelect || (isSelected && trigger == Trigger.OnSelectTrue) || (!isSelected && trigger == Trigger.OnSelectFalse)))
        {
            Play(isSelected);
        }
    }

    protected void OnActivate(bool isActive)
    {
        if (enabled && (trigger == Trigger.OnActivate || (isActive && trigger == Trigger.OnActivateTrue) || (!isActive && trigger == Trigger.OnActivateFalse)))
        {
            Play(isActive);
        }
    }

    protected void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Play(true);
        }
    }

    protected void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Play(true);
        }
    }

    protected void Update()
    {
        if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null)
        {
            return;
        }
        bool finished = true;
        bool properDirection = true;
        foreach (UITweener tw in mTweens)
        {
            if (tw == null || tw.tweenGroup != tweenGroup)
            {
                continue;
            }
            if (tw.enabled)
            {
                finished = false;
                break;
            }
            if ((int)tw.direction != (int)disableWhenFinished)
            {
                properDirection = false;
            }
        }
        if (finished)
        {
            if (properDirection && tweenTarget != null)
            {
                tweenTarget.SetActive(false);
            }
            mTweens = null;
        }
    }

    /// <summary>
    /// Plays every tween of tweenGroup on the target (and its children when includeChildren is set);
    /// forward is flipped when playDirection is Reverse, and ignored when it is Toggle.
    /// </summary>
    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
            {
                return;
            }
            go.SetActive(true);
        }

        mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (mTweens.Length == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable)
            {
                go.SetActive(false);
            }
            return;
        }

        if (playDirection == Direction.Reverse)
        {
            forward = !forward;
        }
        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup)
            {
                continue;
            }
            if (playDirection == Direction.Toggle)
            {
                tw.Toggle();
            }
            else
            {
                tw.Play(forward);
            }
            if (resetOnPlay)
            {
                tw.Reset();
            }
            tw.onFinished = onFinished;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                tw.eventReceiver = eventReceiver;
                tw.callWhenFinished = callWhenFinished;
            }
        }
    }
}
