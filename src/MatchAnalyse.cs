/*
 * Shows a post-match analysis page as nine comparison bar rows plus a tip line. check chooses a
 * layout: PvE, PvP from the current replay, or a friend comparison that setinfo sets up. It then
 * fills the team name and score labels and passes value pairs from benchData to MatchAnalyseLine
 * rows, cloning the row template when more rows are needed. Update runs check once per showing,
 * guarded by init, and close_b clears init so the next showing rebuilds. The network callbacks add
 * levels into private totals, which OnEnable zeroes, and then rerun check.
 */
using UnityEngine;
using UIManager;
using GameCore;
using System.Collections.Generic;
using NetworkFrame;

public class MatchAnalyse : MonoBehaviour
{
    /// <summary>
    /// Shown only in the PvE layout; the left and right groups below are shown only in the PvP and
    /// friend layouts.
    /// </summary>
    public GameObject pveObject;

    public GameObject leftGameObject;
    public UILabel leftName;
    public UILabel leftValue;
    public GameObject rightGameObject;
    public UILabel rightName;
    public UILabel rightValue;


    public GameObject LineUnit;
    public GameObject LineUnitPvP;
    public UILabel Tiper;
    private int m_fit_num = 0;

    /// <summary>
    /// These accumulators are zeroed in OnEnable. GetTeamCallback adds team skill levels into
    /// m_team_skill_value and GetTeamCoachCallback adds coach levels into m_coah_train_value.
    /// </summary>
    private float m_player_q_value = 0;
    private float m_player_l_value = 0;
    private float m_player_s_value = 0;
    private float m_equip_q_value = 0;
    private float m_equip_p_value = 0;
    private float m_team_skill_value = 0;
    private float m_coah_train_value = 0;

    /// <summary>
    /// Vertical spacing between rows. Row n, counting from 0, sits at the template's position plus
    /// n * -41, so row 3 lands 123 units below the template.
    /// </summary>
    private const int mc_indev_height = -41;

    /// <summary>
    /// Row caches, one per layout. Each starts with its template from Awake and grows in check by
    /// cloning. Clones stay in the list, so later calls reuse them instead of creating new ones.
    /// </summary>
    private List<MatchAnalyseLine> m_line_list = new List<MatchAnalyseLine>();
    private List<MatchAnalyseLine> m_line_listPvP = new List<MatchAnalyseLine>();

    /// <summary>
    /// check reads indices 0 to 17, so at least eighteen values are needed: 0-8 give each row's
    /// first value and 9-17 its second. Filled from the replay's benchmark unless setinfo supplied
    /// it.
    /// </summary>
    List<int> benchData;
    /// <summary>
    /// Set by setinfo and cleared by close_b. While true, check uses the supplied data and names
    /// instead of the replay.
    /// </summary>
    bool isFriend;

    /// <summary>
    /// False until Update has run check for the current showing.
    /// </summary>
    bool init;
    string teamName;


    void Awake()
    {
        // Each template becomes row 0 of its list, so check can init row 0 without cloning.
        m_line_list.Add(LineUnit.GetComponent<MatchAnalyseLine>());
        m_line_listPvP.Add(LineUnitPvP.GetComponent<MatchAnalyseLine>());
    }

    void Start()
    {
    }

    /// <summary>
    /// On a failed request the page still renders with whatever values have been gathered so far.
    /// </summary>
    void error_del(uint msgId, object msg)
    {
        check();
    }

    void GetTeamCallback(uint msgId, object msg)
    {
        // Adds the level of every entry in my1 to the running team skill total, then redraws.
        var _teamSkill = msg as TeamSkillInfo;

        foreach(TeamSkill per in _teamSkill.my1)
        {
            m_team_skill_value += per.lv;
        }
        check();
    }

    void GetTeamCoachCallback(uint msgId, object msg)
    {
        // Stores the coach data globally before reading it back. maxLv is the last index of the
        // first upgrade row. Coach entry i is scored against upgrade row i, so the upgrade table
        // needs at least as many rows as there are entries.
        GameCore.GameInfo.mTeamCoach = msg as TeamCoach;
        int maxLv = GameCore.NewStaticData.Instance.CoachTexunUpgradeList.data[0].Count - 1;
        for (int i = 0; i < GameCore.GameInfo.mTeamCoach.my.Count; i++)
        {
            m_coah_train_value += CoachSkillView.GetLevel(GameCore.GameInfo.mTeamCoach.my[i], GameCore.NewStaticData.Instance.CoachTexunUpgradeList.data[i], maxLv);
        }
        check();
    }

    void OnEnable()
    {
        // Runs each time the page is shown. init is not reset here, only in close_b.
        m_fit_num = 0;
        m_player_q_value = m_player_l_value = m_player_s_value = m_equip_q_value = m_equip_p_value = m_team_skill_value = m_coah_train_value = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // check runs on the first frame rather than in OnEnable, so a setinfo call made after
        // enabling in that same frame is already in place when check reads isFriend.
        if (!init)
        {
            init = true;
            check();
        }

    }

    /// <summary>
    /// Switches the next check to friend mode. info supplies the eighteen values and name becomes
    /// the right-hand label; the left side shows the local player.
    /// </summary>
    public void setinfo(List<int> info, string name)
    {
        isFriend = true;
        benchData = info;
        teamName = name;
    }

    /// <summary>
    /// Clearing init lets Update run check again the next time the page opens. Clearing isFriend
    /// returns check to replay data.
    /// </summary>
    void close_b()
    {
        init = false;
        isFriend = false;
        UIManager.UIHandler.Instance.HideControl("MatchAnalysePage");
    }

    void check()
    {

        int _settle = 0;
        bool _isPvP;
        List<MatchAnalyseLine> _list = null;
        GameObject _lineUnit;
        if (!isFriend)
        {

            // Replay mode reloads benchData from the current replay every time, overwriting any
            // values left over from a friend comparison.
            benchData = GameInfo.mReplayInfo.benchmark;

            switch (GameInfo.mReplayType)
            {
                // PvE and PATA replays use the single-bar rows; every other replay type takes the
                // PvP layout.
                case REPLAY_TYPE.PVE:
                case REPLAY_TYPE.PATA:
                    _isPvP = false;
                    _list = m_line_list;
                    _lineUnit = LineUnit;
                    pveObject.SetActive(true);
                    rightGameObject.SetActive(false);
                    leftGameObject.SetActive(false);
                    // Rows of the other layout are hidden so that only one set is visible.
                    for (int i = 0; i < m_line_listPvP.Count; i++)
                    {
                        m_line_listPvP[i].gameObject.SetActive(false);
                    }
                    break;
                default:
                    _isPvP = true;
                    _list = m_line_listPvP;
                    _lineUnit = LineUnitPvP;
                    pveObject.SetActive(false);
                    rightGameObject.SetActive(true);
                    leftGameObject.SetActive(true);
                    // The local player's team always goes on the left. If they played red, red's
                    // name and score go left and blue's go right; otherwise the sides swap.
                    if (MatchMain.get_single().get_match().get_match_info().red_team.get_name() == GameCore.GameInfo.mPlayerName)
                    {
                        leftName.text = MatchMain.get_single().get_match().get_match_info().red_team.get_name();
                        leftValue.text = MatchMain.get_single().get_match().get_match_info().red_score.ToString();
                        rightName.text = MatchMain.get_single().get_match().get_match_info().blue_team.get_name();
                        rightValue.text = MatchMain.get_single().get_match().get_match_info().blue_score.ToString();
                    }
                    else
                    {
                        leftName.text = MatchMain.get_single().get_match().get_match_info().blue_team.get_name();
                        leftValue.text = MatchMain.get_single().get_match().get_match_info().blue_score.ToString();
                        rightName.text = MatchMain.get_single().get_match().get_match_info().red_team.get_name();
                        rightValue.text = MatchMain.get_single().get_match().get_match_info().red_score.ToString();
                    }
                    for (int i = 0; i < m_line_list.Count; i++)
                    {
                        m_line_list[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }
        else
        {

            _isPvP = true;
            _list = m_line_listPvP;
            _lineUnit = LineUnitPvP;
            pveObject.SetActive(false);
            rightGameObject.SetActive(true);
            leftGameObject.SetActive(true);
            leftName.text = GameCore.GameInfo.mPlayerName;
            // Friend comparisons have no score, so both value labels are blanked.
            leftValue.text = string.Empty;
            rightName.text = teamName;
            rightValue.text = string.Empty;
            for (int i = 0; i < m_line_list.Count; i++)
            {
                m_line_list[i].gameObject.SetActive(false);
            }
        }




        // Re-activates every cached row of the chosen layout, including rows an earlier call may
        // have hidden.
        for (int i = 0; i < _list.Count; i++)
        {
            _list[i].gameObject.SetActive(true);
        }
        // _step_num is the number of rows filled so far plus one. Row 0 is filled first. Each
        // block below then grows the list to _step_num entries if needed, fills index _step_num -
        // 1, and increments.
        int _step_num = 2;

        _list[0].gameObject.SetActive(true);
        // Each row gets a localized caption id plus benchData[k] and benchData[k + 9]. In PvE the
        // second value is the maximum; in PvP it is the second bar's value.
        _list[0].init(53223, benchData[0], benchData[9]);

        // The clone takes the template's parent and scale and is offset down by (_step_num - 1) *
        // -41. For example, the second row (_step_num 2) lands 41 units below the template.
        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(53224, benchData[1], benchData[10]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(53225, benchData[2], benchData[11]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(9000430, benchData[3], benchData[12]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(9000431, benchData[4], benchData[13]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(53226, benchData[5], benchData[14]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(53227, benchData[6], benchData[15]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }

        _list[_step_num - 1].init(53228, benchData[7], benchData[16]);
        _step_num++;

        if (_list.Count < _step_num)
        {
            GameObject _new_obj = GameObject.Instantiate(_lineUnit) as GameObject;
            _new_obj.transform.parent = _lineUnit.transform.parent;
            _new_obj.transform.localScale = _lineUnit.transform.localScale;
            _new_obj.transform.localPosition = _lineUnit.transform.localPosition + new Vector3(0, (_step_num - 1) * mc_indev_height, 0);
            _list.Add(_new_obj.GetComponent<MatchAnalyseLine>());
        }
        // Ninth and last row, built from benchData[8] and benchData[17].
        _list[_step_num - 1].init(53229, benchData[8], benchData[17]);
        _step_num++;

        for (int i = _step_num; i < _list.Count; i++)
        {
            _list[i].gameObject.SetActive(false);
        }

        bool _isAllMax = true;
        for (int i = 0; i < _settle; i++)
        {
            if (_list[i].get_rate() < 1.0f)
            {
                _isAllMax = false;
                break;
            }
        }
        if (_isAllMax)
        {
            // For PvP, the tip depends on whether the bank level reaches the level of entry 15 in
            // FeatureList. PvE uses its own message.
            if (_isPvP)
            {
                if (GameInfo.Bank.lv >= GameCore.MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 15).lv)
                {
                    Tiper.text = NLocalizer.get_single().get_info(53231);
                }
                else
                {
                    Tiper.text = NLocalizer.get_single().get_info(53230);
                }
            }
            else
            {
                Tiper.text = NLocalizer.get_single().get_info(9010056);
            }
        }
        else
        {
            Tiper.text = string.Empty;
        }
    }
}
