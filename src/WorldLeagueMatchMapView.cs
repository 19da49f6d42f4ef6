/*
 * Places league matches onto fixed bracket slots. Awake indexes the slot views by SerialID * 10 +
 * MatchID, and assigning DataList blanks every slot and then fills the slots whose key matches a
 * model.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldLeagueMatchMapView : MonoBehaviour 
{
    public WorldLeagueMatchView[] ViewList;
    
    /// <summary>
    /// Slot lookup keyed like the models. For example, serial 2 with match 3 gives key 23.
    /// </summary>
    protected Dictionary<int,WorldLeagueMatchView> _viewList = new Dictionary<int,WorldLeagueMatchView>();
    protected List<WorldLeagueMatchModel> _dataList = new List<WorldLeagueMatchModel>();

    public List<WorldLeagueMatchModel> DataList
    {
         get
         {
             return _dataList;
         }
		 set
		 {
			 // A null list is ignored: the previous data and display stay as they are.
			 if(value == null)
			 {
				 return ;
			 }
			 _dataList = value;
			 SyncDataToUI();
		 }
    }
    
    void Awake()
    {
        foreach(WorldLeagueMatchView view in ViewList)
        {
           int key = Mathf.CeilToInt(view.SerialID * 10 + view.MatchID);
           // When two views share a key, the first in ViewList keeps the slot.
           if(!_viewList.ContainsKey(key))
           {
              _viewList.Add(key,view);
           }
        }
    }

    public void SyncDataToUI()
    {
        int key = 0;
        // Every slot is cleared first, so slots missing from the new list show an empty model.
        ResetView();
        foreach(WorldLeagueMatchModel data in _dataList)
        {
            key = data.SerialID * 10 + data.MatchID;
            // Models without a matching slot are skipped.
            if(_viewList.ContainsKey(key))
            {
                   _viewList[key].Data = data;
             }
        }
    }

    public void ResetView()
    {
        foreach(WorldLeagueMatchView view in ViewList)
        {
            view.Data = new WorldLeagueMatchModel();
        }
    }

   
}
