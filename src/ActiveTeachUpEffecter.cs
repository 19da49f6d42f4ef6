using UnityEngine;

/// <summary>
/// The flash shown on the master-teach page after a tier reroll: the "up" art when the new tier
/// is higher, the "down" art otherwise. The controller activates this object before play; it
/// hides itself again after show_time seconds.
/// </summary>
public class ActiveTeachUpEffecter : MonoBehaviour
{
    public GameObject up_go;
    public GameObject down_go;
    public float show_time = 1.0f;

    float m_tick = -1;

    public void play(bool _up)
    {
        if (up_go != null)
        {
            up_go.SetActive(_up);
        }
        if (down_go != null)
        {
            down_go.SetActive(!_up);
        }
        m_tick = show_time;
    }

    void Update()
    {
        if (m_tick < 0)
        {
            return;
        }
        m_tick -= Time.deltaTime;
        if (m_tick < 0)
        {
            gameObject.SetActive(false);
        }
    }
}
