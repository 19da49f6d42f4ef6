/*
 * Plays a sprite frame animation by renaming the sprite to head_name plus a frame number from
 * m_begin_index to m_end_index. play can wait for a delay first, then sets a lifetime from the
 * frame count and play count. Update advances one frame every m_speed times speed seconds and
 * hides the sprite once a non-looping run wraps with its lifetime spent.
 */
using UnityEngine;

public class UIFx : MonoBehaviour
{
	private bool m_stop;
	private UISprite m_spirie;
	private int m_current_index;
	private float m_time;
	private float m_speed = 0.0832f;
	private bool m_active = true;
	private float m_life = 1;
	private float m_delay_time = -1;

	public bool play_on_awake;
	public float speed = 1;
	public string head_name = string.Empty;
	public int m_begin_index;
	public int m_end_index;
	private string m_atlas_name;
	private Vector2 m_pos;

	public bool m_loop;
	private int m_count;


	void Awake()
	{
		m_spirie = gameObject.GetComponent<UISprite>();

		m_life = (m_end_index - m_begin_index) * m_speed;

		if(play_on_awake)
		{
			play();
		}
		else
		{
			switch_active(false);
		}
	}

	void Update()
	{
		if(m_delay_time > 0)
		{
			m_delay_time -= Time.deltaTime;
			if(m_delay_time <= 0)
			{
				m_delay_time = -1;
				real_play();
			}
		}
		if(m_active && !m_stop)
		{
			m_time += Time.deltaTime;
			m_life -= Time.deltaTime;

			// speed multiplies the frame duration, so larger values play more slowly.
			if(m_time >= m_speed * speed)
			{
				m_time = 0;
				m_current_index++;
				if(m_current_index > m_end_index)
				{
					m_current_index = m_begin_index;
					// Lifetime is checked only on wrap, so whole cycles always finish: frames 1 to
					// 5 with speed 1 and count 2 give 0.0832*4*2 = 0.6656 s.
					if(!m_loop && m_life < 0)
					{
						switch_active(false);
					}
				}

				check();
			}
		}
	}
	
	public void play(int _count = 1, float _delay = -1)
	{
		// In fast mode play does nothing, so the effect keeps its current state.
		if(GameCore.GameInfo.fast_mode)
		{
			return;
		}
		m_count = _count;
		m_delay_time = _delay;
		if(m_delay_time <= 0)
		{
			real_play();
		}
	}

	private void real_play()
	{
		m_stop = false;
		m_life = m_speed * speed * (m_end_index - m_begin_index) * m_count;
		m_current_index = m_begin_index;
		m_time = 0;
		switch_active (true);
	}

	private void check()
	{
		m_spirie.spriteName = head_name + m_current_index.ToString();
		m_spirie.MakePixelPerfect();
	}

	public void switch_active(bool _active)
	{
		m_active = _active;
		m_spirie.enabled = _active;
	}

	public void switch_active()
	{
		switch_active(!m_active);
	}

	public void set_loop(bool _loop)
	{
		m_loop = _loop;
	}

	public float get_life()
	{
		return m_life;
	}

	public void set_stop(bool _stop)
	{
		m_stop = _stop;
	}
}
