/*
 * Animates an arrow. Ready places it at local (30,40,0) and starts an idle loop that slides it
 * toward x 0 and back every 0.3 seconds. Play ends the loop, tweens the arrow to (-215,40,0) over
 * 0.1 seconds, and hides the object once that time runs out.
 */
using UnityEngine;

public class InheritArrower : MonoBehaviour
{
    private Vector3 m_next_raw_pos;
    private Vector3 m_next_bpos;
    private Vector3 m_next_epos;
    private const float mc_next_time = 0.3f;
    private const float mc_next_shift_dis = 10;
    private bool m_idle = true;
    private float m_next_tick = -1;
    private float m_fly_tick = -1;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_idle == true)
        {
            // Each time 0.3 seconds pass, the arrow snaps to the end point and the end points
            // swap, so it moves back and forth.
            m_next_tick += Time.deltaTime;
            if (m_next_tick >= mc_next_time)
            {
                transform.localPosition = m_next_epos;
                Vector3 temp = m_next_bpos;
                m_next_bpos = m_next_epos;
                m_next_epos = temp;
                m_next_tick = 0;
            }
            else
            {
                transform.localPosition = Vector3.Lerp(m_next_bpos, m_next_epos, m_next_tick / mc_next_time);
            }
        }
        else
        {
            if (m_fly_tick > 0)
            {
                m_fly_tick -= Time.deltaTime;
                if (m_fly_tick <= 0)
                {
                    m_fly_tick = -1;
                    gameObject.SetActive(false);
                }
            }
        }
	}

    void OnEnable()
    {
    }

    public void Play()
    {
        m_idle = false;
        m_fly_tick = 0.1f;

        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(-215, 40, 0), "time", m_fly_tick, "islocal", true, "ignoretimescale", false));
    }

    public void Ready()
    {
        // Stopping any running tween first keeps an unfinished fly from moving the arrow after the
        // reset.
        iTween.Stop(this.gameObject);

        gameObject.SetActive(true);
        transform.localPosition = new Vector3(30, 40, 0);
        m_next_raw_pos = transform.localPosition;
        m_next_bpos = m_next_raw_pos;
        m_next_epos = new Vector3(0, 40, 0);
        m_next_tick = 0;
        m_idle = true;
    }
}
