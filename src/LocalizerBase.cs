/*
 * Abstract component contract for reading and writing a localized value, its key, a path
 * identifier and a layout string.
 */
using UnityEngine;

public abstract class LocalizerBase : MonoBehaviour
{
	public abstract string GetKey();
	public abstract string GetValue();
	public abstract void SetValue(string value);
	public abstract string GetGUID();
	public abstract void SetLayout(string value);
	public abstract bool IsLayoutSatified(string value);
	public abstract string GetLayout();
}
