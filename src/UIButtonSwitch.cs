/*
 * Switches a button between an active and a disabled look by swapping two sprites and turning the
 * collider that receives input on or off.
 */
using UnityEngine;

public class UIButtonSwitch : MonoBehaviour
{
    public UISprite active_tex;
    public UISprite disable_tex;
    private bool m_active = true;
    private BoxCollider m_collider = null;


    private void Awake()
    {
        m_collider = GetComponent<BoxCollider>();
        // Applies the default active state once the collider is cached; without a BoxCollider,
        // set_active only records the flag.
        set_active(m_active);
    }
    public void set_active(bool _active)
    {
        m_active = _active;
        if (m_collider != null)
        {
            if (_active)
            {
                active_tex.enabled = true;
                disable_tex.enabled = false;
                m_collider.enabled = true;
            }
            else
            {
                active_tex.enabled = false;
                m_collider.enabled = false;
                disable_tex.enabled = true;
            }
        }
    }
}
