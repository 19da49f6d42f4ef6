/*
 * Base localizer component that reads and writes an attached UILabel's text and stores its layout
 * as the transform's local scale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public partial class NewLocalizer : LocalizerBase
{
	/// <summary>
	/// Not serialized or shown, so it is empty until set at runtime.
	/// </summary>
	[NonSerialized]
	[HideInInspector]
	public string key;

	public UILabel label;

	public override string GetKey()
	{
		return key;
	}

	public override string GetValue()
	{
		return label.text;
	}

	public override void SetValue(string value)
	{
		label.text = value;
		label.MarkAsChanged();
	}

	public override string GetGUID()
	{
		// Parents are pushed nearest first and enumerated root first, so Root/Panel/Label with key
		// 7 gives "Root/Panel/Label-7".
		Stack<Transform> nodes = new Stack<Transform>();
		Transform n = transform.parent;
		while (n != null)
		{
			nodes.Push(n);
			n = n.parent;
		}
		string guid = string.Empty;
		foreach (Transform t in nodes)
		{
			guid += t.name + "/";
		}
		guid += transform.name + "-" + GetKey();

		return guid;
	}

	public override string GetLayout()
	{
		string layoutStr = string.Empty;
		layoutStr += Vector3ToString(transform.localScale);

		return layoutStr;
	}

	public override void SetLayout(string s)
	{
		transform.localScale = StringToVector3(s);
	}

	public override bool IsLayoutSatified(string s)
	{
		Vector3 dummyResult;
		return TryStringToVector3(s, out dummyResult);
	}

	public string Vector3ToString(Vector3 v3)
	{
		return string.Format("{0},{1},{2}", v3.x, v3.y, v3.z);
	}

	public Vector3 StringToVector3(string s)
	{
		// Expects three comma-separated floats as Vector3ToString writes them; fewer parts or
		// non-numeric text throws.
		string[] values = s.Split(new char[] { ',' });
		return new Vector3(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]));
	}


}
