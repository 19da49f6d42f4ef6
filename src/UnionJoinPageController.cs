/*
 * Runs the two tabs of the join page: unions the player may apply to, and a union ranking.
 * SwitchView requests the data for the chosen tab. union_del merges the player's pending
 * applications (data.a) into the listed unions (data.u) and records their ids in m_appled_list;
 * refresh_show then flags each listed union by whether its id is in that list. The public
 * add_applyed and remove_applyed keep that list current from outside, and every path that changes
 * the count rewrites the remaining-applications label. Row controllers are pooled: one is created
 * from the prefab only when a list outgrows the pool, and extra rows are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using ResourceLoad;
using NetworkFrame;
using GameCore;
public class UnionJoinPageController : Page
{
	public GameObject TabJoinGo;
	public GameObject TabLeaderboardGo;
    public UIGrid Grid;
    public UIScrollBar ScrollBar;
	public UILabel InputNameLabel;
	public UILabel RemainingLabel;
    public UIGrid Grid2;
    public UIScrollBar ScrollBar2;
	/// <summary>
	/// Text of the latest search press; it is only written in this class.
	/// </summary>
	private string mLastInputStr;

    /// <summary>
    /// Latest full list reply; add_applyed and refresh_show read its data.u, so they rely on a list
    /// reply having arrived.
    /// </summary>
    private MsgUnionList m_raw_list = null;
    List<UnionJoinItemController> JoinItemControllerList = new List<UnionJoinItemController>();
    List<UnionLeaderboardItemController> JoinLeaderboardControllerList = new List<UnionLeaderboardItemController>();
    private static UnionJoinPageController instance = null;
    public static UnionJoinPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(UnionJoinPageController)) as UnionJoinPageController;
            if(!instance)
            {
                Debug.LogError("There needs to be one active test script on a UnionJoinPageController in your scene.");
            }
        }

        return instance;
    }

    /// <summary>
    /// Ids of unions the player has applied to; num_max compares its count with union_apply_max.
    /// </summary>
    List<string> m_appled_list = new List<string>();

	protected void OnEnable()
	{
		UIHandler.Instance.SwitchBG("union_bg", isAnim);
	}

    public override void PageStart()
    {
        SwitchView(0);
    }

    private void refresh_rank()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169035u, args, rank_del, UnionInfo.default_union_error_logic);
    }

    private void refresh_list()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169002u, args, union_del, UnionInfo.default_union_error_logic);
    }
    /// <summary>
    /// Empty text shows a message and stops. Text equal to localized string 3000188 reloads the
    /// full list instead of searching by name.
    /// </summary>
    private void OnPressSearchBtn()
    {
        mLastInputStr = InputNameLabel.text;
        if (string.IsNullOrEmpty(InputNameLabel.text))
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(9010127).get_info());
            return;
        }

        if(InputNameLabel.text == NLocalizer.get_single().get_info(3000188))
        {
            refresh_list();
        }else
        {

            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            args.AddParam("nick", InputNameLabel.text);
            NetworkHandler.Instance.Request(169010u, args, union_search_del, UnionInfo.default_union_error_logic);
        }
    }

    /// <summary>
    /// The search returns at most one union, which is wrapped in a one-item list and scrolled to
    /// the top; a miss hides every row. Applied ids are left unchanged.
    /// </summary>
    void union_search_del(uint msgId, object ms)
    {
        MsgUnionSearchList mul = (MsgUnionSearchList)ms;
        if(mul.data != null)
        {
            List<MsgUnion> new_list = new List<MsgUnion>();
            new_list.Add(mul.data);
            refresh_join_items(new_list, true);
        }
        else
        {
            refresh_join_items(null);
        }
		RemainingLabel.text = string.Format(NLocalizer.get_single().get_info(3000176), m_appled_list.Count, NewStaticData.Instance.UnionConfig.data.union_apply_max);
    }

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
    /// The reply is kept as m_raw_list so later application changes can redraw without a new
    /// request.
    /// </summary>
    void union_del(uint msgId, object ms)
    {
        MsgUnionList mul = (MsgUnionList)ms;
        m_raw_list = mul;
        if (mul.data != null)
        {
            //先整合 我申请的
            if (m_appled_list == null)
            {
                m_appled_list = new List<string>();
            }
            else
            {
                m_appled_list.Clear();
            }
            // Every applied union is recorded and added to the shown list if absent. For example,
            // if u holds X and Y and a holds Y and Z, the ids become Y and Z and u becomes X, Y,
            // Z.
            foreach (MsgUnion mu in m_raw_list.data.a)
            {
                m_appled_list.Add(mu._id);
                bool have = false;
                foreach(MsgUnion mu2 in m_raw_list.data.u)
                {
                    if(mu2._id == mu._id)
                    {
                        have = true;
                        break;
                    }
                }
                if(!have)
                {
                    m_raw_list.data.u.Add(mu);
                }
            }
            refresh_show();
        }
        else
        {
            // With no data every row is hidden, and m_appled_list keeps its previous ids.
            refresh_join_items(null);
        }
		RemainingLabel.text = string.Format(NLocalizer.get_single().get_info(3000176), m_appled_list.Count, NewStaticData.Instance.UnionConfig.data.union_apply_max);
    }

    //等于最大值，无论服务器还是客户端操作，都禁止申请。（必须退出公会，可以重新申请）
    public bool num_max()
    {
        return m_appled_list.Count >= NewStaticData.Instance.UnionConfig.data.union_apply_max;
    }

    /// <summary>
    /// Matches by union id string.
    /// </summary>
    public bool is_applyed(string _id)
    {
        return m_appled_list.Contains(_id);
    }

    /// <summary>
    /// Records a new application; the union is also appended to the shown list, so it appears even
    /// if it came from a search result.
    /// </summary>
    public void add_applyed(MsgUnion _mu)
    {
        if (m_appled_list == null)
        {
            m_appled_list = new List<string>();
        }
        m_appled_list.Add(_mu._id);
        //防止公会搜索时，自己没有申请而查到的公会列表中看不到被自己申请的队伍
        bool is_add = true;
        foreach (MsgUnion mu in m_raw_list.data.u)
        {
            if (mu._id == _mu._id)
            {
                is_add = false;
                break;
            }
        }
        if(is_add)
        {
            m_raw_list.data.u.Add(_mu);
        }
		RemainingLabel.text = string.Format(NLocalizer.get_single().get_info(3000176), m_appled_list.Count, NewStaticData.Instance.UnionConfig.data.union_apply_max);
        refresh_show();
    }

    /// <summary>
    /// Every flag is reset first, so a union whose id was removed shows as not applied.
    /// </summary>
    private void refresh_show()
    {
        foreach (MsgUnion mu in m_raw_list.data.u)
        {
            mu.is_apply = false;
            if (m_appled_list.Contains(mu._id))
            {
                mu.is_apply = true;
            }
        }
        refresh_join_items(m_raw_list.data.u);
    }

    /// <summary>
    /// Removing an id that is not in the list changes nothing, but the label and rows are still
    /// redrawn.
    /// </summary>
    public void remove_applyed(string _id)
    {
        if (m_appled_list == null)
        {
            m_appled_list = new List<string>();
        }
        m_appled_list.Remove(_id);
		RemainingLabel.text = string.Format(NLocalizer.get_single().get_info(3000176), m_appled_list.Count, NewStaticData.Instance.UnionConfig.data.union_apply_max);
        refresh_show();
    }

    /// <summary>
    /// Rows are filled inside the LoadRes callback. A null list hides every pooled row without
    /// loading the prefab.
    /// </summary>
    void refresh_join_items(List<MsgUnion> _list, bool _force_head = false)
    {
        if (_list == null)
        {
            for (int i = 0; i < JoinItemControllerList.Count; i++)
            {
                JoinItemControllerList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/UnionJoinGuildItem", (UnityEngine.Object prefab) => {
                int a = 0;
                for (int i = 0; i < _list.Count; i++)
                {
                    // a always equals i, so a controller is added exactly when the pool is one
                    // short, and the index used below then exists.
                    if (a >= JoinItemControllerList.Count)//需要新生成的prefab
                    {
                        GameObject obj = ResourceHandler.Instance.Instantiate(prefab, this.Grid.gameObject.transform) as GameObject;
                        obj.transform.localPosition = new Vector3(0, 0, 0);
                        JoinItemControllerList.Add(obj.GetComponent<UnionJoinItemController>());
                    }
                    JoinItemControllerList[i].SetInfo(_list[i], a);
                    JoinItemControllerList[i].gameObject.SetActive(true);
                    a++;
                }
                // Hides leftover pooled rows; for example, with a pool of 5 and a list of 2, rows
                // 2 to 4 are hidden.
                for (int i = a; i < JoinItemControllerList.Count; i++)
                {
                    JoinItemControllerList[i].gameObject.SetActive(false);
                }
                // Reposition lays out only the rows left active.
                Grid.Reposition();
                if (_force_head)
                {
                    ScrollBar.scrollValue = 0;
                }
            });
        }
        
    }

    /// <summary>
    /// Same pooling as the join rows, but on Grid2 and ScrollBar2; no call in this class passes
    /// _force_head.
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
                for (int i = a; i < JoinLeaderboardControllerList.Count; i++)
                {
                    JoinLeaderboardControllerList[i].gameObject.SetActive(false);
                }
                Grid2.Reposition();
                if (_force_head)
                {
                    ScrollBar2.scrollValue = 0;
                }
            });
        }
    }


    void OnPressJoinBtn()
    {
        SwitchView(0);
    }

    void OnPressLeaderboardBtn()
    {
        SwitchView(1);
    }

    /// <summary>
    /// Each switch requests fresh data, and the tabs are toggled immediately, before the reply.
    /// </summary>
    void SwitchView(int index)
    {
        if(index == 0)
        {
            refresh_list();
        }else if(index == 1)
        {
            refresh_rank();
        }
        TabJoinGo.SetActive(index == 0);
        TabLeaderboardGo.SetActive(index == 1);
    }
}
