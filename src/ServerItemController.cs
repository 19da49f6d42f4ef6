/*
 * Renders one server entry: its name, a status tag chosen from the server's w value, and a
 * highlight that Select toggles. The three-argument SetInfo also wires the button so that a click
 * sends this item's index to the given target.
 */
using UnityEngine;

public class ServerItemController : MonoBehaviour {

	public UILabel ServerName;
	
	private NetworkFrame.Servers mServerInfo;
	
	public UISprite SelectedLight;
	
	public UISprite Sprite_tag;
	
	public UISprite Sprite_select;
	
	public void Select(bool selected)
	{
		SelectedLight.enabled = selected;
		// Sprite_select is optional; only SelectedLight is required.
		if(Sprite_select != null)
		{
			Sprite_select.enabled = selected;
		}
	}
	
	public void SetInfo(NetworkFrame.Servers info)
	{
		mServerInfo = info;
		// The text is reset here before any suffix is added, so repeated SetInfo calls do not
		// stack suffixes.
		ServerName.text = info.n;
		// Bands of w: below 0 hides the tag and appends a red localized note; 0 gives FULL; above
		// 0 up to 0.5 gives HOT; 1 or more gives NEW. Between 0.5 and 1, e.g. 0.7, the tag keeps
		// whatever state it already had.
		if (info.w < 0)
		{
			Sprite_tag.enabled = false;
			ServerName.text += Utility.RedColor("(" + NLocalizer.get_single().get_info(53044) + ")");
		}
		else if (info.w == 0)
		{
			Sprite_tag.enabled = true;
			Sprite_tag.spriteName = "loading_image_FULL";
		}
		else if (info.w <= 0.5)
		{
			Sprite_tag.enabled = true;
			Sprite_tag.spriteName = "loading_image_HOT";
		}
		else if (info.w >= 1)
		{
			Sprite_tag.enabled = true;
			Sprite_tag.spriteName = "loading_image_NEW";
		}
	}
	
	public void SetInfo(NetworkFrame.Servers info, GameObject msgTarget, int index)
	{
		GetComponent<UIButtonKeyMessage>().target = msgTarget;
		// The key is the index the page uses to find this item in its list.
		GetComponent<UIButtonKeyMessage>().key = index;
		SetInfo(info);
	}
	
	public NetworkFrame.Servers GetServerInfo()
	{
		return mServerInfo;
	}
}
