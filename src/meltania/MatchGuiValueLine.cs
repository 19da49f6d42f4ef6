/*
 * Represents one comparison row. set_value writes the two labels and works out each bar's target
 * fill relative to the larger value. fade zeroes both bars and, after its delay, grows them to
 * those targets over mc_time (0.5 s). update advances this every frame, and set_value must run
 * before the growth ends to give it targets.
 */
using UnityEngine;

namespace meltania
{
	public class MatchGuiValueLine
	{
		private const float mc_fade_dis = 1000f;

		private const float mc_dyn_speed = 10f;

		private const float mc_time = 0.5f;

		private GameObject m_go;

		private int m_lv;

		private int m_rv;

		private GameObject left_new_point;

		private GameObject right_new_point;

		private UILabel m_l_label;

		private UILabel m_r_label;

		private UISprite m_l_bar;

		private UISprite m_r_bar;

		private float m_loffset;

		private float m_roffset;

		private float m_tick = -1f;

		/// <summary>
		/// The delay counts down first, and m_tick advances only after it ends; the bars start on
		/// the frame after the delay expires.
		/// </summary>
		private float m_delay_tick = -1f;

		public MatchGuiValueLine(NFadeDir _dir, GameObject _go)
		{
			this.m_go = _go;
			this.m_go.SetActive(true);
			this.m_l_label = this.m_go.transform.FindChild("Lvalue").GetComponent<UILabel>();
			this.m_r_label = this.m_go.transform.FindChild("Rvalue").GetComponent<UILabel>();
			this.m_l_bar = this.m_go.transform.FindChild("LeftBar").GetComponent<UISprite>();
			this.m_r_bar = this.m_go.transform.FindChild("RightBar").GetComponent<UISprite>();
			this.left_new_point = this.m_go.transform.FindChild("LeftNewPoint").gameObject;
			this.right_new_point = this.m_go.transform.FindChild("RightNewPoint").gameObject;
			this.left_new_point.SetActive(false);
			this.right_new_point.SetActive(false);
		}

		public void update()
		{
			if (this.m_delay_tick > 0f)
			{
				this.m_delay_tick -= Time.deltaTime;
				if (this.m_delay_tick <= 0f)
				{
					this.m_delay_tick = -1f;
				}
			}
			else if (this.m_tick > 0f)
			{
				this.m_tick -= Time.deltaTime;
				if (this.m_tick <= 0f)
				{
					this.m_tick = -1f;
					this.m_l_bar.fillAmount = this.m_loffset;
					this.m_r_bar.fillAmount = this.m_roffset;
				}
				else
				{
					// Fill grows linearly: with 0.25 s of the 0.5 s left, each bar is at half its
					// target.
					this.m_l_bar.fillAmount = Mathf.Lerp(0f, this.m_loffset, 1f - this.m_tick / 0.5f);
					this.m_r_bar.fillAmount = Mathf.Lerp(0f, this.m_roffset, 1f - this.m_tick / 0.5f);
				}
			}
		}

		public void set_name(string _name)
		{
			this.m_go.transform.FindChild("Info").GetComponent<UILabel>().text = _name;
		}

		public void set_new_point(bool isLeft)
		{
			if (isLeft)
			{
				// Markers are only switched on here; this class never turns them off.
				this.left_new_point.SetActive(true);
			}
			else
			{
				this.right_new_point.SetActive(true);
			}
		}

		public void set_value(int _lv, int _rv, int _lvm = -1, int _rvm = -1)
		{
			this.m_lv = _lv;
			this.m_rv = _rv;
			int num = this.m_lv;
			// The larger value is the divisor, so the leading side fills fully: 6 against 3 gives
			// 1.0 and 0.5. When both are zero, both fills are 0 and no division occurs.
			if (this.m_rv > this.m_lv)
			{
				num = this.m_rv;
			}
			this.m_l_label.text = this.m_lv.ToString();
			// -1 means no maximum; any other value is appended as "value/max", such as "4/9".
			if (_lvm != -1)
			{
				UILabel leftLabel = this.m_l_label;
				leftLabel.text = leftLabel.text + "/" + _lvm;
			}
			this.m_r_label.text = this.m_rv.ToString();
			if (_rvm != -1)
			{
				UILabel rightLabel = this.m_r_label;
				rightLabel.text = rightLabel.text + "/" + _rvm;
			}
			this.m_loffset = num > 0 ? (float)_lv / (float)num : 0f;
			this.m_roffset = num > 0 ? (float)_rv / (float)num : 0f;
		}

		public void fade(float _delay_time = 0f, float _fade_time = 1f)
		{
			// The wait covers both arguments: fade(0.1, 0.3) holds the bars at zero for 0.4 s
			// before the 0.5 s growth.
			this.m_delay_tick = _delay_time + _fade_time;
			this.m_l_bar.fillAmount = 0f;
			this.m_r_bar.fillAmount = 0f;
			this.m_tick = 0.5f;
		}
	}
}
