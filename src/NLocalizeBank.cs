/*
 * Scene singleton holding the four fonts and the base scale that localized labels choose between.
 */
using UnityEngine;

public class NLocalizeBank : MonoSingle <NLocalizeBank>
{
	public UIFont dynamic_font;
	public UIFont dynamic_font_d;
	public UIFont static_font;
	public UIFont static_font_d;

	public Vector3 fontScaleOffset = new Vector3(1.4f,1.4f,1.4f);
}
