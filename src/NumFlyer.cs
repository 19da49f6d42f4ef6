/*
 * Queues copies of a template label with push. fly then starts the queued copies with staggered
 * delays and moves them into the active list that Update advances every frame. Disabling the
 * component destroys the active copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NumFlyer : MonoBehaviour
{
	public UILabel label;

	private List<NumFlyElement> m_ready_list = new List<NumFlyElement>();

	private List<NumFlyElement> m_element_list = new List<NumFlyElement>();

	public void push(string _info, float _dis = 100f)
	{
		// Each copy takes the template's parent, position and scale, so every number starts from
		// the template's spot.
		GameObject gameObject = UnityEngine.Object.Instantiate(this.label.gameObject) as GameObject;
		gameObject.transform.parent = this.label.transform.parent;
		gameObject.transform.localPosition = this.label.transform.localPosition;
		gameObject.transform.localScale = this.label.transform.localScale;
		gameObject.GetComponent<UILabel>().text = _info;
		this.m_ready_list.Add(new NumFlyElement(gameObject, _dis));
	}

	public void fly()
	{
		for (int i = 0; i < this.m_ready_list.Count; i++)
		{
			// Delays go 0.2, 0.4, 0.6 s in push order; they are always positive, so every element
			// starts.
			this.m_ready_list[i].play((float)(i + 1) * 0.2f);
			this.m_element_list.Add(this.m_ready_list[i]);
		}
		this.m_ready_list.Clear();
	}

	private void Update()
	{
		for (int i = 0; i < this.m_element_list.Count; i++)
		{
			this.m_element_list[i].update();
		}
	}

	private void OnDisable()
	{
		// Only active elements are destroyed. Copies still waiting in m_ready_list survive and fly
		// on a later fly call. Finished elements stay in the list until this runs.
		if (this.m_element_list.Count > 0)
		{
			for (int i = 0; i < this.m_element_list.Count; i++)
			{
				this.m_element_list[i].release();
			}
			this.m_element_list.Clear();
		}
	}
}
