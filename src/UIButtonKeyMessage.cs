using AnimationOrTween;
using UnityEngine;

/// <summary>
/// A button that calls functionName on the target (this object when none is set) with its key,
/// so one handler can serve a list of buttons.
/// </summary>
public class UIButtonKeyMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public int key;

    /// <summary>
    /// Filters asked before each send; any that returns true stops the message.
    /// </summary>
    public System.Func<bool> filterAction;

    void OnHover(bool isOver)
    {
        if (enabled && (trigger == Trigger.OnHover || (isOver && trigger == Trigger.OnHoverTrue) || (!isOver && trigger == Trigger.OnHoverFalse)))
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || (isPressed && trigger == Trigger.OnPressTrue) || (!isPressed && trigger == Trigger.OnPressFalse)))
        {
            Send();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Send();
        }
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        UIButton button = GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return;
        }
        if (filterAction != null)
        {
            foreach (System.Func<bool> filter in filterAction.GetInvocationList())
            {
                if (filter())
                {
                    return;
                }
            }
        }
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage(functionName, key, SendMessageOptions.DontRequireReceiver);
    }
}
