/*
 * Runs the equipment fragment screen with a pooled list of FlagmentItemController1 rows. Show
 * fills one row per entry of GetFlagmentGroup1, in dictionary order, and passes zero for all three
 * spare-count arguments. OnSynthetic sends the fusion request without a confirmation dialog. The
 * reply shows the resulting equipment and plays the effect behind the locked overlay, and the
 * effect's callback hides the overlay and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore;

public class FlagmentViewController1 : MonoBehaviour
{
	[Serializable]
	public class FlagmentItemList
	{
		public UIDraggablePanel panel;
		public UIGrid grid;
		public FlagmentItemController1 cloneObj;
		
		private List<FlagmentItemController1> elements;
		public List<FlagmentItemController1> Elements
		{
			get
			{
				if (null == elements)
				{
					elements = new List<FlagmentItemController1>();	
				}	
				return elements;
			}
		}
		
		private int length;
		public int Length
		{
			get{return length;}
			set
			{
				if (length < value)
				{
					if (Elements.Count < value)
					{
						for (int i = length; i < Elements.Count; i++)
						{
							FlagmentItemController1 elementCtr = Elements[i];
							elementCtr.gameObject.SetActive(true);
						}

						for (int i = Elements.Count; i < value; ++i)
						{
							GameObject go = (GameObject)UnityEngine.Object.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
							go.transform.name = "element:" + i;
							go.transform.parent	= cloneObj.transform.parent;
							go.transform.localScale = Vector3.one;
							go.SetActive(true);
							FlagmentItemController1 elementCtr = go.GetComponent<FlagmentItemController1>();
							Elements.Add(elementCtr);								
						}
						grid.Reposition();
					}
					else
					{
						for (int i = length; i < value; i++)
						{
							FlagmentItemController1 elementCtr = Elements[i];
							elementCtr.gameObject.SetActive(true);
						}						
					}
				}
				else if (value < length)
				{
					for (int i = value; i < length; ++i)
					{
						FlagmentItemController1 elementCtr = Elements[i];
						elementCtr.gameObject.SetActive(false);
					}
					panel.ResetPosition();
				}
				length = value;
			}
		}
		public void Tirm()
		{
			for (int i = elements.Count; i < length; ++i)
			{
				GameObject.DestroyImmediate(elements[i].gameObject);
			}
		}

		public bool Completed
		{
			get 
			{
				bool completed = panel && grid && cloneObj;
				if (completed) 
				{
					completed &= panel && grid && cloneObj;
					if (completed)
					{
						FlagmentItemController1 controller = cloneObj.GetComponent<FlagmentItemController1>();
						completed &= (controller != null) && controller.Completed;
						if (completed) 
						{
							cloneObj.gameObject.SetActive(false);
							return completed;
						}
					}
				}
				return false;
			}
		}
	}
	
	public FlagmentItemList flagmentItemList;
	public FlagmentShowCardController1 flagmentShowCardController;
	public FlagmentFxController1 flagmentFxController;
	public GameObject locked;

	private int curIndex = 0;
	
	void Awake()
	{
		bool state = (null != flagmentItemList) && flagmentItemList.Completed;
		state &= flagmentShowCardController && flagmentShowCardController.Completed;
		state &= flagmentFxController && flagmentFxController.Completed && locked;
		if (!state) {
			UnityEngine.Object.Destroy(this.gameObject); 
			throw new Exception("the FlagmentViewController has not completed");
		}
	}
	
	void OnEnable()
	{
		Show();
	}

	/// <summary>
	/// Because the spare counts are zero, a row's synthesis button is enabled only when its own
	/// count reaches the requirement. No sorting or selection happens here.
	/// </summary>
	public void Show()
	{
		Dictionary<int, int> dictionary = GameCore.GameInfo.GetFlagmentGroup1();
		flagmentItemList.Length = dictionary.Count;
		int index = -1;
		foreach (KeyValuePair<int, int> pair in dictionary)
		{		
			flagmentItemList.Elements[++index].Show(pair.Key, pair.Value,0,0,0);
		}
	}
	
	/// <summary>
	/// curIndex from OnSynthetic picks the fragment type, and that type's pid leads to the
	/// equipment data shown on the card.
	/// </summary>
	void PlayCardCrubFusionCallBack(uint msgId, object msg)
	{
		NetworkFrame.EquipCrumbData equipCrumbData = msg as NetworkFrame.EquipCrumbData;
		GameCore.GameInfo.AddItems(equipCrumbData.i1, equipCrumbData.i2, equipCrumbData.cards);
		NetworkFrame.MeltaniaEquipCrumb meltaniaData = GameCore.NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(curIndex);
		NetworkFrame.CommonEquipData playerData = GameCore.NewStaticData.Instance.EquipDataList.GetElement(meltaniaData.pid);
		
		locked.gameObject.SetActive(true);
		flagmentShowCardController.Show(playerData);
		flagmentFxController.Play(delegate() 
		{
			locked.gameObject.SetActive(false);
			Show();
		});
	}
	
	/// <summary>
	/// curIndex must be set before the request, since the reply handler reads it to find the
	/// produced equipment.
	/// </summary>
	public void OnSynthetic(int index)
	{
		curIndex = index;
		NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
		arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		arg.AddParam("crumid", curIndex.ToString());
		NetworkFrame.NetworkHandler.Instance.Request(13301, arg, PlayCardCrubFusionCallBack,ActiveTaskMgr.ErrorMessageCallBack);
	}
	
	public void OnDetail(int index)
	{
		// index is used as a key into ItemDataList once the control has been created.
		UIManager.UIHandler.Instance.ShowControl("DetailInfoControl", delegate(GameObject control)
		{
			NetworkFrame.CommonItemData data = GameCore.NewStaticData.Instance.ItemDataList.GetElement(index);
			control.GetComponent<DetailInfoController>().SetInfo(data, UIManager.ControlStyle.CS_SCAN);
		});
	}
}
