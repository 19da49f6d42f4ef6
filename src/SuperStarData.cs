/*
 * Singleton holding super-star state that several pages share. Assigning SuperStarInfo sends the
 * "UI_SuperStarPage" event so listeners refresh. Changing tf inside it does not send that event.
 */
using GameCore;
using System.Collections.Generic;
using NetworkFrame;

public class SuperStarData : Single<SuperStarData>
{
    public int CurrentPos = -1;
    public Dictionary<string, FansData> fansData = new Dictionary<string, FansData>();
    public SuperFightData fightData = null;
    private SuperStar superStarInfo = null;
    public List<Super> SuperList;

    public Dictionary<int, Super> superTeam = new Dictionary<int,Super>();
    public int claimed = 0;

    /// <summary>
    /// Stays at -1 until a page chooses a track.
    /// </summary>
    public int curTalentView = -1;
    public void SyncData()
    {
        EventManager.Instance.SendEvent("UI_SuperStarPage");
    }

    public SuperStar SuperStarInfo
    {
        get { return superStarInfo; }
        set { superStarInfo = value; SyncData(); }
    }

    /// <summary>
    /// Compares only u._id against the members of superTeam, one by one.
    /// </summary>
    public bool HasInvited(Super super)
    {
        foreach(var item in Single<SuperStarData>.Instance.superTeam.Values){
            if(super.u._id == item.u._id){
                return true;
            }
        }
        return false;
    }
}
