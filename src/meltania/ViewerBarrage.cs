/*
 * Shows a green text label that slides from the right screen edge to the left over five seconds at
 * a random height. update reports when it is done, and release destroys the label.
 */
using System;
using UnityEngine;

namespace meltania
{
	public class ViewerBarrage
	{
		private float m_tick = -1f;

		private UILabel m_label;

		private const float mc_time = 5f;

		private float m_bx;

		private float m_ex;

		public ViewerBarrage(Transform _root, string _info)
		{
			GameObject gameObject = new GameObject();
			this.m_label = gameObject.AddComponent<UILabel>();
			gameObject.layer = UnityEngine.LayerMask.NameToLayer("GameUI");
			gameObject.transform.parent = _root;
			gameObject.transform.localPosition = UnityEngine.Vector3.zero;
			gameObject.transform.localScale = new UnityEngine.Vector3(24f, 24f, 0f);
			this.m_label.font = MonoSingle<NLocalizeBank>.Instance.static_font;
			this.m_label.text = _info;
			this.m_label.color = UnityEngine.Color.green;
			this.m_tick = 5f;
			// Starts one font size left of the right edge, at a random y at least 50 units from
			// the top and bottom.
			gameObject.transform.localPosition = new UnityEngine.Vector3((float)UnityEngine.Screen.width / 2f - (float)this.m_label.font.size, UnityEngine.Random.Range(50f - (float)UnityEngine.Screen.height / 2f, (float)UnityEngine.Screen.height / 2f - 50f), gameObject.transform.localPosition.z);
			this.m_bx = gameObject.transform.localPosition.x - (float)this.m_label.font.size;
			this.m_ex = -(float)UnityEngine.Screen.width / 2f;
		}

		public bool update(float _time)
		{
			this.m_tick -= _time;
			// t = (5 − tick) / 5, so at tick 2.5 the label is halfway across; Mathf.Lerp clamps t
			// past 1.
			this.m_label.transform.localPosition = new UnityEngine.Vector3(UnityEngine.Mathf.Lerp(this.m_bx, this.m_ex, (5f - this.m_tick) / 5f), this.m_label.transform.localPosition.y, this.m_label.transform.localPosition.z);
			return this.m_tick <= 0f;
		}

		public void release()
		{
			UnityEngine.Object.Destroy(this.m_label.gameObject);
		}
	}

}
