/*
 * Plays the configured sound effect only when the one selected input event occurs on this object,
 * and does nothing while the component is disabled.
 */
using UnityEngine;

public class UIButtonSe : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }
    public Trigger trigger = Trigger.OnClick;
    public SeType se_type;

    void OnHover(bool isOver)
    {
        if (base.enabled)
        {
            // One handler covers both hover triggers: entering plays for OnMouseOver and leaving
            // plays for OnMouseOut; OnPress splits press and release the same way.
            if (((isOver && (trigger == Trigger.OnMouseOver)) || (!isOver && (trigger == Trigger.OnMouseOut))))
            {
                SoundMgr.get_single().play_se(se_type, 0f);
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (base.enabled)
        {
            if (((isPressed && (trigger == Trigger.OnPress)) || (!isPressed && (trigger == Trigger.OnRelease))))
            {
                SoundMgr.get_single().play_se(se_type, 0f);
            }
        }
    }
    void OnClick()
    {
        if (base.enabled && (trigger == Trigger.OnClick))
        {
            SoundMgr.get_single().play_se(se_type, 0f);
        }
    }
}
