// The other part of the game's partial NewLocalizer: the layout-string check its IsLayoutSatified reads.
using UnityEngine;

public partial class NewLocalizer
{
	/// <summary>
	/// The non-throwing form of StringToVector3: true, with the vector, when the string holds at
	/// least three comma-separated floats; otherwise false and Vector3.zero.
	/// </summary>
	public bool TryStringToVector3(string s, out Vector3 result)
	{
		result = Vector3.zero;
		if (string.IsNullOrEmpty(s))
		{
			return false;
		}
		string[] values = s.Split(new char[] { ',' });
		if (values.Length < 3)
		{
			return false;
		}
		float x, y, z;
		if (!float.TryParse(values[0], out x) || !float.TryParse(values[1], out y) || !float.TryParse(values[2], out z))
		{
			return false;
		}
		result = new Vector3(x, y, z);
		return true;
	}
}
