/*
 * Runs the ladder season reward page, which has two tabs. The first tab builds LadderSeasonAward
 * rows under m_member_root from local season data. The second tab requests last rewards from the
 * server and builds LadderLastReward rows under m_member_root1 when the reply arrives. Both
 * builders destroy their previous rows before adding new ones. Card slots in the rows call back
 * into card_click through the singleton that get_single returns.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;

public class LadderSeasonAwarder : Page {

    public GameObject LadderSeasonAwardPref;
    public GameObject LadderLastRewardPref;
    public List<GameObject> TabLabels;
    public List<GameObject> TabPanels;

    List<LadderSeasonAward> m_award_list = new List<LadderSeasonAward>();
    List<LadderLastReward> m_last_reward_list = new List<LadderLastReward>(); 
    public Transform m_member_root;
    public Transform m_member_root1;
    public UILabel m_season_label;
    int m_season_id = -1;
    private int curTab;

    private static LadderSeasonAwarder instance = null;
    /// <summary>
    /// Looked up lazily with FindObjectOfType and cached. When no active instance exists, it logs
    /// an error and returns null, and LadderSeasonAward's constructor then has no prefab to clone.
    /// </summary>
    public static LadderSeasonAwarder get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(LadderSeasonAwarder)) as LadderSeasonAwarder;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a LadderSeasonAwarder in your scene.");
            }
        }
        return instance;
    }

    void Awake()
    {
        
    }

    /// <summary>
    /// Each enable resets to the first tab, so the season rows are rebuilt from
    /// LadderDatar.season_info every time the page opens.
    /// </summary>
    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("paiming_pic_background", isAnim: isAnim);

        m_season_id = LadderDatar.season_info._id;
        curTab = 0;
        showTabInfo(curTab);

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_LADDER_SEASON_AWARD_INFO);
    }

    /// <summary>
    /// Ranks arrive as the upper bound of each band. With ranks 1, 2, 3 and 10, the labels become
    /// 1, 2, 3 and 4-10. Entries with no items are skipped and leave cur_start_num alone, so ranks
    /// 1, 5 (empty) and 10 give the labels 1 and 2-10.
    /// </summary>
    public void set_info(TianTiData _s)
    {
        foreach (LadderSeasonAward b in m_award_list)
        {
            b.release();
        }
        m_award_list.Clear();
        m_season_label.text = string.Format(NLocalizer.get_single().get_info(51027), _s._id);
        int index = 0;
        if (_s.reward != null)
        {
            int cur_start_num = 1;
            foreach (TianTiReward a in _s.reward)
            {
                if (a.i == null || a.i.Count <= 0)
                {
                }
                else
                {
                    if (a.rank == cur_start_num)
                    {
                        m_award_list.Add(new LadderSeasonAward(m_member_root, index, a, a.rank.ToString(), a.rank));
                    }
                    else
                    {
                        m_award_list.Add(new LadderSeasonAward(m_member_root, index, a, cur_start_num + "-" + a.rank, a.rank));
                    }
                    cur_start_num = a.rank + 1;
                    ++index;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same band labelling as set_info, but no entry is skipped. A null list only clears
    /// the old rows and leaves the grid unrepositioned.
    /// </summary>
    public void set_lastreward_info(List<LastReward> data)
    {
        foreach (LadderLastReward b in m_last_reward_list)
        {
            b.release();
        }
        m_last_reward_list.Clear();
        int index = 0;
        if (data != null)
        {
            int cur_start_num = 1;
            foreach (LastReward a in data)
            {
                if (a.rank == cur_start_num)
                {
                    m_last_reward_list.Add(new LadderLastReward(m_member_root1, index, a, a.rank.ToString(), a.rank));
                }
                else
                {
                    m_last_reward_list.Add(new LadderLastReward(m_member_root1, index, a, cur_start_num + "-" + a.rank, a.rank));
                }
                cur_start_num = a.rank + 1;
                ++index;
            }
            // These rows are laid out by the UIGrid, while season rows place themselves by index.
            UIGrid grid = m_member_root1.GetComponent<UIGrid>();
            grid.Reposition();
        }
    }

    void award_b()
    {
        UIManager.UIHandler.Instance.ShowPage("LadderPage");
    }

    //显示卡牌详细信息
    void card_click(int index)
    {
        // The index is the key LadderSeasonAward sets on card slots, the reward's first icon
        // value, and it is passed to PlayerDataList.GetElement before the control is shown in
        // CS_SCAN style.
        UIManager.UIHandler.Instance.ShowControl("CardInfoControl", control =>
        {
            control.GetComponent<CardInfoController>().SetInfo(NewStaticData.Instance.PlayerDataList.GetElement(index), UIManager.ControlStyle.CS_SCAN);
        });
    }

    //点击选项卡调用函数
    void onPressTab(int index)
    {
        // Pressing the tab already shown does nothing, so the second tab does not resend its
        // server request.
        if (curTab == index)
            return;

        curTab = index;

        showTabInfo(curTab);
    }

    /// <summary>
    /// 显示当前操作的选项卡信息
    /// </summary>
    /// <param name="curTab"></param>
    public void showTabInfo(int curTab)
    {
        // Any index other than 0 is treated as the second tab. Tab 0 builds from local season
        // data, while the other tab sends the user id to the server and builds its rows in
        // last_reward_del.
        if (curTab == 0)
        {
            TabLabels[0].SetActive(true);
            TabLabels[1].SetActive(false);
            TabLabels[2].SetActive(false);

			TabLabels[3].SetActive(true);

            TabPanels[1].SetActive(false);
            TabPanels[0].SetActive(true);

            set_info(LadderDatar.season_info);
        }
        else
        {
            TabLabels[0].SetActive(false);
            TabLabels[1].SetActive(true);
            TabLabels[2].SetActive(true);

			TabLabels[3].SetActive(false);

            TabPanels[0].SetActive(false);
            TabPanels[1].SetActive(true);

            NetworkArgument _arg = new NetworkArgument();
            _arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request(156080, _arg, last_reward_del, last_reward_error_del);

        }
    }

    void last_reward_del(uint msgId, object msg)
    {
        LadderLastRewards _msg = msg as LadderLastRewards;
        set_lastreward_info(_msg.data);
    }

    void last_reward_error_del(uint msgId, object msg)
    {
        ErrMessage _msg = msg as ErrMessage;
        Debug.LogWarning("NC_MSG_ACHIEVEMENT_SIMPLE_GET failed! Details: " + _msg.msg);
    }
}
