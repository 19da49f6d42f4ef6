/*
 * Animates one label. After a delay it enables the label, moves it by the given vertical distance
 * over mc_time (1 s) while fading alpha from 1 to 0, and then disables it. The owner must call
 * update every frame.
 */
using System;
using UnityEngine;

public class NumFlyElement
{
	private const float mc_time = 1f;

	private GameObject m_go;

	private UILabel m_label;

	private Vector3 m_begin_pos;

	private Vector3 m_end_pos;

	private float m_tick = -1f;

	/// <summary>
	/// A value of -1 in both timers means idle, so update does nothing until play sets a positive
	/// delay.
	/// </summary>
	private float m_delay_time = -1f;

	public NumFlyElement(GameObject _go, float _dis)
	{
		this.m_go = _go;
		this.m_begin_pos = this.m_go.transform.localPosition;
		this.m_end_pos = this.m_begin_pos + new Vector3(0f, _dis, 0f);
		this.m_label = this.m_go.GetComponent<UILabel>();
	}

	public void play(float delay_time)
	{
		this.m_delay_time = delay_time;
	}

	public void update()
	{
		// play needs a delay above zero, because a delay of zero or less never reaches the branch
		// that starts the tick.
		if (this.m_delay_time > 0f)
		{
			this.m_delay_time -= Time.deltaTime;
			if (this.m_delay_time <= 0f)
			{
				this.m_delay_time = -1f;
				this.m_tick = 0f;
				this.m_label.enabled = true;
			}
		}
		else if (this.m_tick >= 0f)
		{
			this.m_tick += Time.deltaTime;
			// Position and alpha follow the same fraction: at tick 0.5 the label is halfway and
			// its alpha is 0.5.
			this.m_go.transform.localPosition = Vector3.Lerp(this.m_begin_pos, this.m_end_pos, this.m_tick / 1f);
			this.m_label.alpha = Mathf.Lerp(1f, 0f, this.m_tick / 1f);
			if (this.m_tick >= 1f)
			{
				this.m_tick = -1f;
				this.m_label.enabled = false;
			}
		}
	}

	public void release()
	{
		UnityEngine.Object.Destroy(this.m_go);
	}
}
