// Stand-in for the NGUI 2 UI library (with the game's send filter): UIButtonMessage, sends a message naming a function to a target when the button is used.
using AnimationOrTween;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    /// <summary>
    /// Filters asked before each send; any that returns true stops the message.
    /// </summary>
    public System.Func<bool> filterAction;

    protected void OnHover(bool isOver)
    {
        if (enabled && (trigger == Trigger.OnHover || (isOver && trigger == Trigger.OnHoverTrue) || (!isOver && trigger == Trigger.OnHoverFalse)))
        {
            Send();
        }
    }

    protected void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || (isPressed && trigger == Trigger.OnPressTrue) || (!isPressed && trigger == Trigger.OnPressFalse)))
        {
            Send();
        }
    }

    protected void OnSelect(bool isSelected)
    {
        if (enabled && (trigger == Trigger.OnSelect || (isSelected && trigger == Trigger.OnSelectTrue) || (!isSelected && trigger == Trigger.OnSelectFalse)))
        {
            Send();
        }
    }

    protected void OnActivate(bool isActive)
    {
        if (enabled && (trigger == Trigger.OnActivate || (isActive && trigger == Trigger.OnActivateTrue) || (!isActive && trigger == Trigger.OnActivateFalse)))
        {
            Send();
        }
    }

    protected void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    protected void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Send();
        }
    }

    /// <summary>
    /// Calls functionName on the target (this object when none is set), and on all its children when
    /// includeChildren is set, passing this button's object.
    /// </summary>
    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        // A disabled UIButton on this object takes no input (its collider is off in NGUI).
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
        if (includeChildren)
        {
            Transform[] transforms = target.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; ++i)
            {
                transforms[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
