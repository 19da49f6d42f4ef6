/*
 * Shows the union ranking on its own page. PageStart calls SwitchView(1), which requests ranking
 * data, and rank_del fills pooled UnionLeaderboardItem rows under Grid2. A row controller is made
 * from the prefab only when the list outgrows the pool; extra rows are hidden and the grid is
 * repositioned.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using ResourceLoad;
using NetworkFrame;
using GameCore;
public class UnionLeaderboardPageController : Page
{
    
    public UIGrid Grid2;
    public UIScrollBar ScrollBar2;

    List<UnionLeaderboardItemController> JoinLeaderboardControllerList = new List<UnionLeaderboardItemController>();
    private static UnionLeaderboardPageController instance = null;
    /// <summary>
    /// Caches the first instance found in the scene and logs an error if there is none.
    /// </summary>
    public static UnionLeaderboardPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(UnionLeaderboardPageController)) as UnionLeaderboardPageController;
            if(!instance)
            {
                Debug.LogError("There needs to be one active test script on a UnionLeaderboardPageController in your scene.");
            }
        }

        return instance;
    }


	protected void OnEnable()
	{
		UIHandler.Instance.SwitchBG("union_bg", isAnim);
	}

    public override void PageStart()
    {
        SwitchView(1);
    }

    private void refresh_rank()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169035u, args, rank_del, UnionInfo.default_union_error_logic);
    }

    /// <summary>
    /// A reply with null data hides every row instead of clearing the pool.
    /// </summary>
    void rank_del(uint msgId, object ms)
    {
        MsgUnionRank mur = (MsgUnionRank)ms;
        if (mur.data != null)
        {
            refresh_leaderboard_items(mur.data);
        }
        else
        {
            refresh_leaderboard_items(null);
        }
    }

    /// <summary>
    /// A null list hides all rows without loading the prefab; otherwise rows are filled in the
    /// LoadRes callback.
    /// </summary>
    void refresh_leaderboard_items(List<MsgUnion> _list, bool _force_head = false)
    {
        if (_list == null)
        {
            for (int i = 0; i < JoinLeaderboardControllerList.Count; i++)
            {
                JoinLeaderboardControllerList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/UnionLeaderboardItem", (UnityEngine.Object prefab) =>
            {
                int a = 0;
                for (int i = 0; i < _list.Count; i++)
                {
                    // a tracks i, so a new controller is appended exactly when the pool is one
                    // short of index i.
                    if (a >= JoinLeaderboardControllerList.Count)//需要新生成的prefab
                    {
                        GameObject obj = ResourceHandler.Instance.Instantiate(prefab, this.Grid2.gameObject.transform) as GameObject;
                        obj.transform.localPosition = new Vector3(0, 0, 0);
                        JoinLeaderboardControllerList.Add(obj.GetComponent<UnionLeaderboardItemController>());
                    }
                    JoinLeaderboardControllerList[i].SetInfo(_list[i], a);
                    JoinLeaderboardControllerList[i].gameObject.SetActive(true);
                    a++;
                }
                // Hides pooled rows beyond the list; for example, 8 pooled and 3 listed leaves
                // rows 3 to 7 hidden.
                for (int i = a; i < JoinLeaderboardControllerList.Count; i++)
                {
                    JoinLeaderboardControllerList[i].gameObject.SetActive(false);
                }
                // Called after the show and hide steps so layout uses only active rows.
                Grid2.Reposition();
                if (_force_head)
                {
                    ScrollBar2.scrollValue = 0;
                }
            });
        }
    }
    
    /// <summary>
    /// Only index 1 does anything; any other value leaves the page unchanged.
    /// </summary>
    void SwitchView(int index)
    {
        if(index == 1)
        {
            refresh_rank();
        }
    }
    
}
