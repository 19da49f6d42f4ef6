/*
 * Generic pool of list rows of type T cloned from a template under a UIDraggablePanel and a
 * UIGrid. Setting Length shows the first Length rows, reactivating pooled ones before cloning new
 * ones and repositioning the grid only after cloning; shrinking hides the tail and resets the
 * panel. Completed checks the references and the template's own Completed, and hides the template
 * when they pass, so the template itself is not shown as a row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ActiveList<T> where T : MonoBehaviour, ICompleted
{
	public UIDraggablePanel panel;
	public UIGrid grid;
	public T cloneObj;
	List<T> elements;
	public List<T> Elements
	{
		get
		{
			if (elements == null)
			{
				elements = new List<T>();
			}
			return elements;
		}
	}
	int length;
	public int Length
	{
		get
		{
			return length;
		}
		// Example: Length 3 with 5 pooled rows, set to 1: rows 1 and 2 are hidden. Set to 6 from
		// there: rows 1 to 4 are reactivated and row 5 is cloned.
		set
		{
			if (length < value)
			{
				if (Elements.Count < value)
				{
					for (int i = length; i < Elements.Count; i++)
					{
						T el = Elements[i];
						el.gameObject.SetActive(true);
					}
					for (int i = Elements.Count; i < value; i++)
					{
						GameObject go = (GameObject)MonoBehaviour.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
						go.transform.name = "element:" + i;
						go.transform.parent = cloneObj.transform.parent;
						go.transform.localScale = Vector3.one;
						go.SetActive(true);
						T el = go.GetComponent<T>();
						Elements.Add(el);
					}
					grid.Reposition();
				}
				else
				{
					for (int i = length; i < value; i++)
					{
						T el = Elements[i];
						el.gameObject.SetActive(true);
					}
				}
			}
			else if (value < length)
			{
				for (int i = value; i < length; i++)
				{
					T el = Elements[i];
					el.gameObject.SetActive(false);
				}
                panel.ResetPosition();
            }
			length = value;
		}
	}
	public bool Completed
	{
		get
		{
			bool ret = panel && grid && cloneObj;
			if (ret)
			{
				ret &= panel && grid && cloneObj;
				if (ret)
				{
					T script = cloneObj.GetComponent<T>();
					ret &= (script != null && script.Completed);
					if (ret)
					{
						cloneObj.gameObject.SetActive(false);
						return ret;
					}
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Destroys the pooled rows past Length, which are the hidden ones. Their list entries are
	/// removed as well.
	/// </summary>
	public void Tirm()
	{
		for (int i = length; i < elements.Count; i++)
		{
			MonoBehaviour.DestroyImmediate(elements[i].gameObject);
		}
		elements.RemoveRange(length, elements.Count - length);
	}
}
