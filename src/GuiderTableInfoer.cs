/*
 * Shows a panel with three localized texts chosen by a layout position, and hides it again on
 * request; the button's messages go to the guider singleton.
 */
using UnityEngine;
using GameCore;

public class GuiderTableInfoer : MonoBehaviour
{
	public UILabel title;
	public UILabel info1;
	public UILabel info2;

	void Awake()
	{
		transform.FindChild("Button").GetComponent<UIButtonMessage>().target = NaGuider.get_single().gameObject;
	}

	public void show(LayoutPosition _lp)
	{
		gameObject.SetActive(true);
		int t_pos = 0;
		// PF, SG, PG, SF and C map to offsets 0 to 4; any other value keeps 0, so it reads the
		// same texts as PF.
		switch(_lp)
		{
		case LayoutPosition.LayoutPosition_PF:
			t_pos = 0;
			break;
		case LayoutPosition.LayoutPosition_SG:
			t_pos = 1;
			break;
		case LayoutPosition.LayoutPosition_PG:
			t_pos = 2;
			break;
		case LayoutPosition.LayoutPosition_SF:
			t_pos = 3;
			break;
		case LayoutPosition.LayoutPosition_C:
			t_pos = 4;
			break;
		}

		// Each label reads its own run of five keys; for example, SF gives 53004, 53015 and 53010.
		title.text = NLocalizer.get_single().get_info(53001 + t_pos);
		info1.text = NLocalizer.get_single().get_info(53012 + t_pos);
		info2.text = NLocalizer.get_single().get_info(53007 + t_pos);
	}

	public void close()
	{
		gameObject.SetActive(false);
	}
}
