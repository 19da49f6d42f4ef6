/// <summary>
/// PlayerModel holds one head's card, index and flags. PlayerHeadView pushes that model into the
/// PlayerUnitController on the same object, and PlayerViewPool finds a view by model Index,
/// returning the first match or null.
/// </summary>
public class PlayerModel
{
	public NetworkFrame.Card Card;
	public int Index = -1;
	public bool CanSelect = true;
	public bool IsMark = false;
	public bool IsDragEnable = false;
	
	public void SetInfo(NetworkFrame.Card card, int index)
	{
		Card = card;	
		Index = index;
		CanSelect = true;
	}
	public void DragEnable(bool b)
	{
		IsDragEnable = b;
	}
	public void SetMark(bool b)
	{
		IsMark = b;
	}
}

public class PlayerHeadView : GUIView<PlayerModel>
{
	public PlayerUnitController PlayerUnit;
	public bool CanSelect
	{
		get
		{
			return _data.CanSelect;
		}
	}
	
	public void SetMark(bool b)
	{
		// Writes the model as well as the controller so a later SyncDataToUI keeps the mark.
		_data.IsMark = b;
		PlayerUnit.SetMark(b);
	}
	
	protected override void CloneImp()
	{
		// A cloned view binds to its own controller instead of the source's.
		Init();
	}
	
	public void Init()
	{
		PlayerUnit = gameObject.GetComponent<PlayerUnitController>();
		ItemTransform = PlayerUnit.gameObject.transform;
	}
	
	public override void SyncDataToUI()
	{
		PlayerUnit.SetInfo(_data.Card, _data.Index);	
		PlayerUnit.DragEnable(_data.IsDragEnable);
		PlayerUnit.CanSelect = _data.CanSelect;
		PlayerUnit.SetMark(_data.IsMark);
	}
}

public class PlayerViewPool : GUIViewPool<PlayerModel>
{
	
	public PlayerUnitController GetPlayerUnitByIndex(int index)
	{
		foreach (GUIView<PlayerModel> view in _viewList)
		{
			if(view.Data.Index == index)
			{
				// Views in the pool are taken to be PlayerHeadView; any other type would make the
				// cast null.
				return (view as PlayerHeadView).PlayerUnit;
			}
		}		
		return null;
	}
	
	public PlayerHeadView GetPlayerViewByIndex(int index)
	{
		foreach (GUIView<PlayerModel> view in _viewList)
		{
			if(view.Data.Index == index)
			{
				return view as PlayerHeadView;
			}
		}		
		return null;
	}
}
