/*
 * Shows one equipment item in an ItemGroupInfoItem slot by building a ShowElement from its icon,
 * name and quality with a count of one, and ignores null data.
 */
using UnityEngine;

public class FlagmentShowCardController1 : MonoBehaviour
{
	public ItemGroupInfoItem item;
	
	public bool Completed 
	{
		get
		{
			return item && item.Completed;
		}
	}
	
	public void Show(NetworkFrame.CommonEquipData data)
	{
		if (data != null)
        {
			ShowElement element = new ShowElement(GameCore.NewStaticData.Instance.GetIconID(data._id), data.n, 1, data.q);
			item.Show(element,true,true,false);
        }
	}
}
