/*
 * Runs the tutorial reward-card widget through an entry sequence and an exit sequence, timed by
 * countdown fields that update() advances each frame. first_in hides the card and locks the guide
 * board; after a 2 s delay the card grows, fades in and bounces into its resting spot, and the
 * lock is released. last_out claims the award if it is still unclaimed; after 2 s the card moves
 * out, plays an effect, holds, then shrinks and fades, and m_over is set. fade_in and set_alpha
 * show or fade the widget at rest, and both do nothing once m_over is true. No timer moves unless
 * update() is called every frame.
 */
using GameCore;
using NetworkFrame;
using UnityEngine;

public class NaGuideAwarder
{
	/// <summary>
	/// Resting local position: fade_in places the widget here, and the entry sequence tweens it
	/// here from m_out_pos, which is also where the exit sequence ends.
	/// </summary>
	private Vector3 m_base_pos = new Vector3(322.0f, 47.0f, -50.0f);
	private Vector3 m_out_pos = new Vector3(0.0f, 30.0f, -50.0f);
	/// <summary>
	/// The entry bounce uses big, then small, then normal; super big is only the starting scale set
	/// by first_in.
	/// </summary>
	private Vector3 m_small_scale = new Vector3(0.25f, 0.25f, 0.25f);
	private Vector3 m_normal_scale = new Vector3(0.3f, 0.3f, 0.3f);
	private Vector3 m_big_scale = new Vector3(0.7f, 0.7f, 0.7f);
	private Vector3 m_super_big_scale = new Vector3(2.0f, 2.0f, 2.0f);

	private const float mc_drop_time = 0.1f;
	private const float mc_delay_time = 2.0f;
	private const float mc_out_time = 0.1f;
	private const float mc_out_move_time = 0.2f;
	private const float mc_out_keep_time = 1.0f;
	private GameObject m_awarder;
	private GameObject m_root;
	private UIFx m_fxer;
	private CardShower m_card_shower;
	private UILabel m_award_label;
	private UIPanel m_awarder_panel;
	private UIPanel m_card_panel;
	private UIPanel m_card_Static_panel;
	/// <summary>
	/// Each timer runs while its value is above zero and is set to -1 when it expires, so its step
	/// fires once; the fields that start at 0 are idle too, because every check is "&gt; 0".
	/// </summary>
	private float m_drop_tick = -1.0f;
	private float m_show_delay_tick;
	private float m_delay_tick = -1.0f;
	private float m_out_tick;
	private float m_out_delay_tick;
	private float m_out_move_tick;
	private float m_out_keep_tick;
	private bool m_over;

	/// <summary>
	/// Child objects are looked up by name, so the prefab must contain CardShower (with Static and
	/// Fx/Fx under it) and Root/AwardLabel. The card shown is the one SystemConfig names as
	/// nn_reward_card, laid out by the first entry of its c array.
	/// </summary>
	public NaGuideAwarder(GameObject _go)
	{
		m_awarder = _go;
		m_card_shower = m_awarder.transform.FindChild("CardShower").GetComponent<CardShower>();
		m_root = _go.transform.FindChild("Root").gameObject;
		m_award_label = m_root.transform.FindChild("AwardLabel").GetComponent<UILabel>();
		m_card_panel = m_card_shower.GetComponent<UIPanel>();
		m_card_Static_panel = m_card_shower.transform.Find("Static").GetComponent<UIPanel>(); 
		m_awarder_panel = m_awarder.GetComponent<UIPanel>();
		m_fxer = m_card_shower.transform.FindChild("Fx").FindChild("Fx").GetComponent<UIFx>();
		CommonCardData var_datainfo = NewStaticData.Instance.PlayerDataList.GetElement(NewStaticData.Instance.SystemConfig.data.nn_reward_card);
		m_card_shower.set_info(var_datainfo, (LayoutPosition)var_datainfo.c[0]);
		m_awarder.SetActive(false);
	}
	public void fade_in()
	{
		if (m_over)
		{
			return;
		}
		if (!NaGuider.get_single().award_is_get() && NaGuider.get_single().get_remain_steps() > 0)
		{
			m_award_label.text = NaGuider.get_single().get_remain_steps().ToString();
			// All three panels start transparent and stay that way until set_alpha raises them.
			m_card_panel.alpha = m_awarder_panel.alpha = m_card_Static_panel.alpha = 0;
			m_awarder.transform.localPosition = m_base_pos;
			m_card_shower.transform.localScale = m_normal_scale;
			m_awarder.SetActive( true);
		}
		else if (m_awarder != null)
		{
			// Hides the widget when the award is already claimed or no steps remain.
			m_awarder.SetActive(false);
		}
	}

	public void set_alpha(float _a)
	{
		if (m_over)
		{
			return;
		}
		m_card_Static_panel.alpha = m_card_panel.alpha = m_awarder_panel.alpha = _a;
	}

	public void first_in()
	{
		// The board stays locked until the drop fade in update() finishes.
		NaGuider.get_single().get_board().set_lock(true);
		if (NaGuider.get_single().get_remain_steps() > 0)
		{
			m_award_label.text = NaGuider.get_single().get_remain_steps().ToString();
		}
		m_awarder.SetActive(true);
		m_awarder.transform.localPosition = m_out_pos;
		m_card_shower.transform.localScale = m_super_big_scale;
		// Only the card panels go transparent here; the awarder panel keeps its alpha.
		m_card_Static_panel.alpha = m_card_panel.alpha = 0.0f;
		m_root.SetActive(false);
		m_card_shower.gameObject.SetActive(false);
		m_delay_tick = mc_delay_time;
	}

	public void last_out()
	{
		// The lock is released when the exit fade in update() ends.
		NaGuider.get_single().get_board().set_lock(true);
		if (!NaGuider.get_single().award_is_get())
		{
			NaGuider.get_single().get_award();
		}
		m_out_delay_tick = mc_delay_time;
	}

	public void update()
	{
		if (m_delay_tick > 0.0f)
		{
			m_delay_tick -= Time.deltaTime;
			if (m_delay_tick <= 0.0f)
			{
				m_delay_tick = -1.0f;
				m_card_shower.gameObject.SetActive(true);
				m_drop_tick = mc_drop_time;
				// Tween schedule: the card grows to big over 0.1 s at once; at 0.5 s the widget
				// moves to m_base_pos over 0.3 s while the card shrinks to small over 0.2 s; at
				// 0.7 s it returns to normal over 0.1 s.
				iTween.ScaleTo(m_card_shower.gameObject, iTween.Hash("scale", m_big_scale, "time", mc_drop_time, "islocal", true, "delay", 0.0f, "ignoretimescale", false));
				iTween.MoveTo(m_awarder.gameObject, iTween.Hash("position", m_base_pos, "time", 0.3f, "islocal", true, "delay", 0.5f, "ignoretimescale", false));
				iTween.ScaleTo(m_card_shower.gameObject, iTween.Hash("scale", m_small_scale, "time", mc_out_move_time, "islocal", true, "delay", 0.5f, "ignoretimescale", false));
				iTween.ScaleTo(m_card_shower.gameObject, iTween.Hash("scale", m_normal_scale, "time", mc_drop_time, "islocal", true, "delay", 0.7f, "ignoretimescale", false));
				// Root (the label) appears at 0.8 s, after the bounce ends at 0.7 + 0.1 s.
				m_show_delay_tick = 0.8f;
			}
		}
		if (m_show_delay_tick > 0.0f)
		{
			m_show_delay_tick -= Time.deltaTime;
			if (m_show_delay_tick <= 0.0f)
			{
				m_show_delay_tick = -1.0f;
				m_root.SetActive(true);
			}
		}
		if (m_drop_tick > 0.0f)
		{
			m_drop_tick -= Time.deltaTime;
			if (m_drop_tick <= 0.0f)
			{
				m_drop_tick = -1.0f;
				m_card_panel.alpha = m_card_Static_panel.alpha = 1.0f;
				NaGuider.get_single().get_board().set_lock(false);
			}
			else
			{
				// Linear fade-in: with 0.04 s left, alpha = 1 - 0.04 / 0.1 = 0.6.
				m_card_panel.alpha = m_card_Static_panel.alpha = 1.0f - m_drop_tick / mc_drop_time;
			}
		}
		if (m_out_delay_tick > 0.0f)
		{
			m_out_delay_tick -= Time.deltaTime;
			if (m_out_delay_tick <= 0.0f)
			{
				m_out_delay_tick = -1.0f;
				// The exit starts by hiding the label, then grows the card and moves it to
				// m_out_pos, both over 0.2 s.
				m_root.SetActive(false);
				iTween.ScaleTo(m_card_shower.gameObject, iTween.Hash("scale", m_big_scale, "time", mc_out_move_time, "islocal", true, "ignoretimescale", false));
				iTween.MoveTo(m_awarder.gameObject, iTween.Hash("position", m_out_pos, "time", mc_out_move_time, "islocal", true, "ignoretimescale", false));
				m_out_move_tick = mc_out_move_time;
			}
		}
		if (m_out_move_tick > 0.0f)
		{
			m_out_move_tick -= Time.deltaTime;
			if (m_out_move_tick <= 0.0f)
			{
				m_out_move_tick = -1.0f;
				m_out_keep_tick = mc_out_keep_time;
				// The effect starts only after the 0.2 s move has finished; it is then held for 1
				// s.
				m_fxer.play(1, -1);
			}
		}
		if (m_out_keep_tick > 0.0f)
		{
			m_out_keep_tick -= Time.deltaTime;
			if (m_out_keep_tick <= 0.0f)
			{
				m_out_keep_tick = -1.0f;
				m_out_tick = mc_out_time;
				// x and y shrink to 0.1 over 0.2 s, while the alpha fade below runs for only 0.1
				// s.
				iTween.ScaleTo(m_card_shower.gameObject, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 1.0f), "time", mc_out_move_time, "islocal", true, "ignoretimescale", false));
			}
		}
		if (m_out_tick > 0.0f)
		{
			m_out_tick -= Time.deltaTime;
			if (m_out_tick <= 0.0f)
			{
				// Setting m_over turns fade_in and set_alpha into no-ops for the rest of this
				// object's life.
				m_over = true;
				m_out_tick = -1.0f;
				m_card_panel.alpha = m_card_Static_panel.alpha = 0.0f;
				NaGuider.get_single().get_board().set_lock(false);
			}
			else
			{
				// Linear fade-out: with 0.05 s left, alpha = 0.05 / 0.1 = 0.5.
				m_card_panel.alpha = m_card_Static_panel.alpha =  m_out_tick / mc_out_time;
			}
		}
	}
}
