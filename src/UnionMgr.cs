/*
 * Opens the union screen after two chained requests: the player's union info, then an effect
 * refresh. union_del stores the union info and starts the second request. update_effect_del stores
 * e in the bank and then shows UnionInitPage when there is no union, or UnionMainPage otherwise.
 */
using UnityEngine;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;
public class UnionMgr : Single<UnionMgr> {

	public UnionMgr()
	{
	}

    public void OpenUnionPage()
    {
        //打开公会菜单时，增请求最新数据
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169000u, args, union_del);
    }


    void union_del(uint msgId, object ms)
    {
        MsgUnionMyInfo mmi = (MsgUnionMyInfo)ms;
        // A cached union with an empty reply means the player left the union, so julebu_gx is
        // reset to 0 before the cache is overwritten.
        if (UnionInfo.union_info != null && mmi.data == null) //如果在被踢
        {
            GameInfo.Bank.julebu_gx = 0;
        }
        UnionInfo.union_info = mmi.data;
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169037u, args, update_effect_del);
    }

    void update_effect_del(uint msgId, object ms)
    {
        MsgUpdateEffectResult mur = ms as MsgUpdateEffectResult;
        GameInfo.Bank.e = mur.e;
        // The page is chosen only after both replies, so it sees the new union info and e.
        real_open_union();
    }

    void real_open_union()
    {
        if(UnionInfo.union_info == null)
        {
            UIHandler.Instance.ShowPage("UnionInitPage");
        }
        else
        {
            UIHandler.Instance.ShowPage("UnionMainPage");
        }
    }

    /// <summary>
    /// Returns false only for the five listed ids and true for every other value.
    /// </summary>
    public bool NeedShowIconInResult(int i)
    {
        if(i == 30005 || i == 30007 || i == 30026 || i == 30099 || i == 30094)
        {
            return false;
        }else
        {
            return true;
        }
    }
}
