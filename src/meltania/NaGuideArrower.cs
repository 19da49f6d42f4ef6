/*
 * Shows a guide arrow prefab, loaded on first use, under the given parent. show places it, with
 * optional edge alignment, and rotates it toward one of four directions; update then moves it back
 * and forth 10 units along that direction, one leg every 0.3 s. release destroys the instance, and
 * a later show loads it again.
 */
using UnityEngine;
using GameCore;

namespace meltania
{
	public class NaGuideArrower
	{
		public enum Dir
		{
			TOP,
			BOTTOM,
			LEFT,
			RIGHT,
		}

		private const float mc_next_time = 0.3f;
		private const float mc_next_shift_dis = 10.0f;
		private Transform m_parent;
		private bool m_show;
		private GameObject m_go;
		private Dir m_dir;
		private Vector3 m_next_raw_pos;
		private Vector3 m_next_bpos;
		private Vector3 m_next_epos;
		private float m_next_tick = -1.0f;

		public NaGuideArrower(Transform _parent) { m_parent = _parent; }
		public void check()
		{
			if (m_go == null)
			{
				// If the prefab cannot be loaded, m_go stays null and show returns without doing
				// anything.
				GameObject var_go = (GameObject)Resources.Load("Prefabs/Others/GuideArrow", typeof(GameObject));
				if (var_go != null)
				{
					m_go = GameObject.Instantiate(var_go) as GameObject;
					m_go.transform.parent = m_parent;
					m_go.transform.localPosition = Vector3.zero;
					m_go.transform.localScale = Vector3.one;
					m_go.GetComponent<UISprite>().MakePixelPerfect();
					// A fresh arrow stays hidden until show is called.
					close();
				}
			}
		}
		public void release()
		{
			GameObject.Destroy(m_go);
			m_go = null;
		}
		public void close()
		{
			if (m_go != null)
			{
				m_go.SetActive(false);
			}
			m_show = false;
		}
		public void update()
		{
			if (m_show)
			{
				m_next_tick += Time.deltaTime;
				if (m_next_tick >= mc_next_time)
				{
					// At the end of a leg the arrow snaps to the endpoint, and the two endpoints
					// are swapped so the next leg runs back.
					m_go.transform.localPosition = m_next_epos;
					var var_temp = m_next_bpos;
					m_next_bpos = m_next_epos;
					m_next_epos = var_temp;
					m_next_tick = 0.0f;
				}
				else
				{
					m_go.transform.localPosition = Vector3.Lerp(m_next_bpos, m_next_epos, m_next_tick / mc_next_time);
				}
			}
		}
		public void show(NaGuideSnippet.ArrowShow _arrowShow)
		{
			show(_arrowShow.pos, _arrowShow.dir, _arrowShow.align);
		}
		public void show(Vector2 _pos, Dir _dir, NaGuideAli _ali = NaGuideAli.CENTER)
		{
			check();
            if (m_go == null)
            {
                return;
            }
			m_show = true;
			float scale_param = 0;
			// scale_param turns screen pixels into UI units from a 640-high or 960-wide reference;
			// for example, with height-based scaling on a 1280-pixel-high screen it is 0.5.
			if (Config.BaseHeght)
			{
				scale_param = 640f / Screen.height;
			}
			else
			{
				scale_param = 960f / Screen.width;
			}
			switch (_ali)
			{	
				case NaGuideAli.RIGHT:
					// RIGHT treats _pos.x as a distance from the right edge: with scale 1 and
					// width 960, x = 480 - _pos.x. LEFT_DOWN measures from the left edge and
					// shifts y down by 320, unscaled. CENTER keeps _pos unchanged.
					_pos.x = 480.0f * scale_param - _pos.x + (Screen.width - 960) * 0.5f * scale_param;
					break;
				case NaGuideAli.LEFT_DOWN:
					_pos.x = -480.0f * scale_param + _pos.x - (Screen.width - 960) * 0.5f * scale_param;
					_pos.y = _pos.y - 320.0f;
					break;
			}
			m_go.transform.localPosition = _pos;
			m_next_raw_pos = m_go.transform.localPosition;
			m_next_bpos = m_next_raw_pos;
			m_next_tick = 0.0f;
			m_dir = _dir;
			// The second bob endpoint lies 10 units from the placed position: -y for TOP, +y for
			// BOTTOM, -x for LEFT, +x for RIGHT.
			switch (m_dir)
			{
				case Dir.TOP:
					m_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
					m_next_epos = m_next_raw_pos + new Vector3(0.0f, -mc_next_shift_dis, 0.0f);
					break;
				case Dir.BOTTOM:
					m_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 270.0f);
					m_next_epos = m_next_raw_pos + new Vector3(0.0f, mc_next_shift_dis, 0.0f);
					break;
				case Dir.LEFT:
					m_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
					m_next_epos = m_next_raw_pos + new Vector3(-mc_next_shift_dis, 0.0f, 0.0f);
					break;
				case Dir.RIGHT:
					m_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
					m_next_epos = m_next_raw_pos + new Vector3(mc_next_shift_dis, 0.0f, 0.0f);
					break;
			}
			m_go.SetActive(true);
		}
	}
}
