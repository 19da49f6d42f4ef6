/*
 * Unity component that fills its required UILabel from the localizer entry chosen by id, and can
 * apply that entry's font and scale; an id of 0 turns lookup off.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("CustomUI/NLocalizer")]
public class NLocalizeAgent : NewLocalizer
{
	public int id;
	public bool use_dyn_font = false;
	public bool style_on = false;
	public bool not_changed_by_wizard = false;

	/// <summary>
	/// Fetched lazily from the same GameObject in each method, so calls made before Awake still
	/// find the label.
	/// </summary>
	private UILabel label_cach;

	private void Awake()
	{
		if (label_cach == null)
		{
			label_cach = GetComponent<UILabel>();
		}
		// Skips the automatic text when the label's inited flag is already set or no entry is
		// chosen.
		if(label_cach.inited || id==0)
		{
			return;
		}
			
		set_text();

	}

	public void set_font()
	{
		if (label_cach == null)
		{
			label_cach = GetComponent<UILabel>();
		}
		NLocalizeElement element = NLocalizer.get_single().get_element(id);
		element.SetFont(label_cach, use_dyn_font, style_on);
	}

	public void set_text(params object [] args)
	{
		if( id == 0)
		{
			return ;
		}
		
		if (label_cach == null)
		{
			label_cach = GetComponent<UILabel>();
		}
		NLocalizeElement element = NLocalizer.get_single().get_element(id);
		element.SetText(label_cach, args);
	}

	public override string GetKey()
	{
		return id.ToString();
	}

	public override string GetValue()
	{
		if (label_cach == null)
		{
			label_cach = GetComponent<UILabel>();
		}

		return label_cach.text;
	}

	public override void SetValue(string value)
	{
		// When set, writes through SetValue are ignored and the label keeps its current text.
		if (not_changed_by_wizard)
		{
			return;
		}

		if (label_cach == null)
		{
			label_cach = GetComponent<UILabel>();
		}

		label_cach.text = value;
		label_cach.MarkAsChanged();
	}
	
}
