/*
 * Renders one selectable team entry showing its name and ID, and wires its button to send the
 * entry's index to the given target.
 */
using UnityEngine;

public class TeamItemController : MonoBehaviour {
	
	public UILabel TeamName;
	
	private NetworkFrame.User mUser;
	
	public UISprite SelectedLight;
	
	public void Select(bool selected)
	{
		SelectedLight.enabled = selected;
	}
	
	public void SetInfo(NetworkFrame.User info, GameObject msgTarget, int index)
	{
		// For example, name "Alpha" with _id 42 shows "Alpha" followed by "(ID:42)" in orange;
		// each entry starts deselected.
		TeamName.text = info.n + Utility.OrangeColor("(ID:" + info._id + ")");
		GetComponent<UIButtonKeyMessage>().target = msgTarget;
		GetComponent<UIButtonKeyMessage>().key = index;
		mUser = info;
		Select(false);
	}
	
	public NetworkFrame.User GetUserInfo()
	{
		return mUser;
	}

}
