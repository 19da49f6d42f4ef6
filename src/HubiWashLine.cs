/*
 * One wash-tab row with an attribute label and a lock toggle; the page reads it through is_lock
 * and is_active.
 */
using UnityEngine;

public class HubiWashLine : MonoBehaviour {
    public UILabel info_label = null;
    public UISprite lock_sprite = null;
    public UISprite back_sprite = null;
    int m_cost = 0;
    bool m_lock = true;
    bool m_active = false;

    public void set_active(bool _active)
    {
        m_active = _active;
        lock_sprite.enabled = back_sprite.enabled = info_label.enabled = m_active;
    }

    public void reset_lock()
    {
        m_lock = false;
        refresh_lock();
    }

    public void switch_lock()
    {
        m_lock = !m_lock;
        refresh_lock();
    }

    void refresh_lock()
    {
        if (m_lock)
        {
            lock_sprite.spriteName = "locked";
        }
        else
        {
            lock_sprite.spriteName = "unlock";
        }
        lock_sprite.MakePixelPerfect();
    }

    public bool is_lock()
    {
        // A lock on an inactive row counts as unlocked, so hidden rows never add lock cost or lock
        // indices.
        return (m_lock && m_active);
    }

    public bool is_active()
    {
        return m_active;
    }
	
}
