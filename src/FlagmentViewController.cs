/*
 * Drives the card fragment screen: it lists fragment groups in a pooled row list, lets the player
 * select a row and requests fusion for it. Show merges the player's fragment counts with fragment
 * types whose u flag is 1 that the player lacks, sorts them, resizes the pool and refills every
 * row. OnSynthetic asks for confirmation, then sends the request. The reply adds items, shows the
 * resulting card and plays the effect behind the locked overlay, and the effect's callback
 * rebuilds the list. selectIndex links OnSelect to OnSynthetic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameCore;

public class FlagmentViewController : MonoBehaviour
{
	/// <summary>
	/// Pool of rows cloned from a template object. Length sets how many rows are active, and
	/// deactivated clones are kept for reuse.
	/// </summary>
	[Serializable]
	public class FlagmentItemList
	{
		public UIDraggablePanel panel;
		public UIGrid grid;
		public FlagmentItemController cloneObj;
		
		private List<FlagmentItemController> elements;
		public List<FlagmentItemController> Elements
		{
			get
			{
				if (null == elements)
				{
					elements = new List<FlagmentItemController>();	
				}	
				return elements;
			}
		}
		
		private int length;
		public int Length
		{
			get{return length;}
			// Growing reactivates pooled rows first, then clones new ones under the template's
			// parent, and repositions the grid only when clones were added. Shrinking deactivates
			// the surplus and resets the scroll. E.g. with 5 pooled rows and length 2, setting 7
			// reactivates rows 2 to 4 and clones rows 5 and 6.
			set
			{
				if (length < value)
				{
					if (Elements.Count < value)
					{
						for (int i = length; i < Elements.Count; i++)
						{
							FlagmentItemController elementCtr = Elements[i];
							elementCtr.gameObject.SetActive(true);
						}

						for (int i = Elements.Count; i < value; ++i)
						{
							GameObject go = (GameObject)UnityEngine.Object.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
							go.transform.name = "element:" + i;
							go.transform.parent	= cloneObj.transform.parent;
							go.transform.localScale = Vector3.one;
							go.SetActive(true);
							FlagmentItemController elementCtr = go.GetComponent<FlagmentItemController>();
							Elements.Add(elementCtr);								
						}
						grid.Reposition();
					}
					else
					{
						for (int i = length; i < value; i++)
						{
							FlagmentItemController elementCtr = Elements[i];
							elementCtr.gameObject.SetActive(true);
						}						
					}
				}
				else if (value < length)
				{
					for (int i = value; i < length; ++i)
					{
						FlagmentItemController elementCtr = Elements[i];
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

		/// <summary>
		/// A passing check also hides the template, so only its clones appear in the grid.
		/// </summary>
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
						FlagmentItemController controller = cloneObj.GetComponent<FlagmentItemController>();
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
	public FlagmentShowCardController flagmentShowCardController;
	public FlagmentFxController flagmentFxController;
	public UILabel orangeSpecNum;
	public UILabel redSpecNum;
	public UILabel goldSpecNum;
	public GameObject locked;
	public GameObject btn;
	private int curIndex = 0;
	private int selectIndex = -1;

	/// <summary>
	/// If any required reference is missing, this object is destroyed and an exception is thrown.
	/// </summary>
	void Awake()
	{
		bool state = orangeSpecNum && redSpecNum && goldSpecNum;
		state &= null != flagmentItemList && flagmentItemList.Completed;
		state &= flagmentShowCardController && flagmentShowCardController.Completed;
		state &= flagmentFxController && flagmentFxController.Completed && locked;
		if (!state) {
			UnityEngine.Object.Destroy(this.gameObject); 
			throw new Exception("the FlagmentViewController has not completed");
		}
	}
	
	void OnEnable()
	{
		// After the rebuild, the first row is selected whenever the pool holds any row.
		Show();
		if(flagmentItemList.Elements != null && flagmentItemList.Elements.Count != 0)
		{
			OnSelect(0);
		}
	}

	public void Show()
	{
		int orangeNum = GameCore.GameInfo.GetAttElement(GameCore.BankAttType.Fragment_Orange);
		int redNum = GameCore.GameInfo.GetAttElement(GameCore.BankAttType.Fragment_Red);
		int goldNum = GameCore.GameInfo.GetAttElement(GameCore.BankAttType.Fragment_Gold);
		Dictionary<int, int> dictionary = GameCore.GameInfo.GetFlagmentGroup();

		List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
		foreach (KeyValuePair<int, int> pair in dictionary)
		{
			list.Add(pair);
		}
		// Entries added here get a count of 0 and come only from types missing in the player's
		// dictionary, so no key appears twice.
		foreach(NetworkFrame.MeltaniaCardCrumbData data in GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.Values)
		{
			if(data.u == 1 && !dictionary.ContainsKey(data._id))
			{
				KeyValuePair<int,int> kv = new KeyValuePair<int,int>(data._id,0);
				list.Add(kv);
			}
		}
		
		orangeSpecNum.text = orangeNum.ToString();
		redSpecNum.text = redNum.ToString();
		goldSpecNum.text = goldNum.ToString();
		
		// Sorting happens before rows are filled, so row positions follow _compass order.
		list.Sort(_compass);
		flagmentItemList.Length = list.Count;
		int index = -1;
		foreach (KeyValuePair<int, int> item in list)
		{		
			// selectIndex is cleared inside the loop, so it is reset only when the list has
			// entries. Each row also receives its position in the sorted list.
			selectIndex = -1;
			flagmentItemList.Elements[++index].Show(item.Key, item.Value, orangeNum, redNum, goldNum,index);
			flagmentItemList.Elements[index].setSelected(false);
		}
		btn.SetActive(false);
	}

	/// <summary>
	/// Rows with a positive count come before rows with none; ties are ordered by the card's
	/// quality code, highest first. E.g. an owned quality-3 row sorts ahead of an unowned quality-6
	/// row, and between two owned rows quality 6 comes first.
	/// </summary>
	public static int _compass(KeyValuePair<int, int> _l, KeyValuePair<int, int> _r)
	{
		int quality_l = GameCore.NewStaticData.Instance.PlayerDataList.GetElement(GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(_l.Key).pid).q;
		int quality_r = GameCore.NewStaticData.Instance.PlayerDataList.GetElement(GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(_r.Key).pid).q;
		if(_l.Value > 0 && _r.Value <= 0) return -1; 
		if(_l.Value <= 0 && _r.Value > 0) return 1;
		if(quality_l > quality_r) return -1;
		if(quality_l < quality_r) return 1;
		return 0;
	}
	
	/// <summary>
	/// Handles the fusion reply. curIndex, set in OnSynthetic, selects the fragment type whose card
	/// is shown. The locked overlay stays up until the effect's callback hides it and rebuilds the
	/// list.
	/// </summary>
	void PlayCardCrubFusionCallBack(uint msgId, object msg)
	{
		NetworkFrame.CardCrumbData cardCrumbData = msg as NetworkFrame.CardCrumbData;
		GameCore.GameInfo.AddItems(cardCrumbData.i1, cardCrumbData.i2, cardCrumbData.cards);
		NetworkFrame.MeltaniaCardCrumbData meltaniaData = GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(curIndex);
		NetworkFrame.CommonCardData playerData = GameCore.NewStaticData.Instance.PlayerDataList.GetElement(meltaniaData.pid);
		
		locked.gameObject.SetActive(true);
		flagmentShowCardController.Init(playerData, (GameCore.LayoutPosition)playerData.c[0],GameCore.GameInfo.mPlayerLogoID,0,0,1);
		flagmentFxController.Play(delegate() 
		{
			locked.gameObject.SetActive(false);
			Show();
		});
	}
	
	/// <summary>
	/// Expects selectIndex to point at a row. That row's stored index becomes curIndex, which both
	/// the request and the reply handler use.
	/// </summary>
	public void OnSynthetic()
	{
		curIndex = flagmentItemList.Elements[selectIndex].thisindex;
		string name = GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(curIndex).n;
		// The card name is shown with its last six characters dropped, and the request goes out
		// only when the dialog returns "confirm".
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 9000453, string.Format(NLocalizer.get_single().get_info(9000452), name.Substring(0, name.Length - 6)), delegate(string msg)
		{
			if (msg == ("confirm")) 
			{
				NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
				arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				arg.AddParam("crumid", curIndex.ToString());
				NetworkFrame.NetworkHandler.Instance.Request(13300, arg,PlayCardCrubFusionCallBack,ActiveTaskMgr.ErrorMessageCallBack);
			}
		},
		false);
	}
	
	public void OnDetail(int index)
	{
		NetworkFrame.MeltaniaCardCrumbData meltaniaData = GameCore.NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(index);
		NetworkFrame.CommonCardData data = GameCore.NewStaticData.Instance.PlayerDataList.GetElement(meltaniaData.pid);
		UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
		{
		    control.GetComponent<CardInfoController>().SetInfo(data, UIManager.ControlStyle.CS_SCAN);
		});
	}
	
	/// <summary>
	/// Selecting the current row again does nothing. Otherwise the old highlight is cleared if that
	/// row still exists, and the fusion button is shown only when the new row reports isEnough.
	/// </summary>
	public void OnSelect(int index)
	{
		if(selectIndex != index)
		{
			if (selectIndex != -1 && selectIndex < flagmentItemList.Elements.Count) 
			{
				flagmentItemList.Elements[selectIndex].setSelected(false);
			}
			selectIndex = index;
			flagmentItemList.Elements[index].setSelected(true);
			if(flagmentItemList.Elements[index].isEnough)
			{
				btn.SetActive(true);
			}
			else
			{
				btn.SetActive(false);
			}
		}
	}
}
