/*
 * Runs the awakening screen. It passes button presses to an AwakeSys that holds the main card, the
 * catalyst count and the current xp, and it keeps GameCore.GameInfo.EvolStatusResult in step with
 * that object. PageStart takes a pending card id or clears the card, and handle_evolve_status then
 * sets the page state and loads AwakeSys. Each selection action sets a SELECT_* state and opens
 * PlayerListPage; enter_root later turns those states back into EVOLVING, or NO_MAIN_CARD when no
 * card is held. OnDisable writes the AwakeSys values back to EvolStatusResult so that the next
 * visit can restore them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;
using meltania;
using UIManager;

/// <summary>
/// 觉醒页面controller负责页面的显示，分页绑定
/// 各操作按钮绑定
/// </summary>
public class AwakePageController : Page
{
    /// <summary>
    /// Guards Start so that the NLocalizeAgent components are stripped only once.
    /// </summary>
    bool                        m_init = false;

    // 动作框
    private bool                                                m_in_fx;

    // 提示框绑定
    public GameObject                                           HeadPref;
    public GameObject                                           Header;

    //ev信息绑定
    public UILabel                                              AddTiper;

    // page ui sys 用于处理put each page 动作系统
    private AwakeSys                                            m_awake_sys;
    private AwakeMemberListSys                                  m_member_sys;
    public PriceUnitController                                  price_controller;
    public GameObject                                           Masker;
    // 记录各等级各属性数据，根据进化次数最高等级为第七级
    private List<List<List<int>>>                               m_data_rate_list = new List<List<List<int>>>();
    /// <summary>
    /// Read from RightsMgr.HasRight(12) on each OnEnable; every button handler returns early while
    /// it is false.
    /// </summary>
    private bool                                                m_open;

    // --------------------- per page member --------------------
    private AwakePageState                                      m_awake_state;
    // -------------------- end  per page member --------------------


    static AwakePageController instance = null;
    public AwakePageController() // 默认构造函数 ////
    {

    }
    public static AwakePageController get_single()
    {
        if(instance == null)
        {
            // Found lazily through FindObjectOfType; when none is active the error is logged and
            // null is returned, so callers of get_single can receive null.
            instance = FindObjectOfType(typeof(AwakePageController)) as AwakePageController;
            if(instance == null)
                Debug.LogError("There needs to be one active test script on a AwakePageController in your scene.");
        }
        return instance;
    }

    void Awake()
    {
        get_single();

        // Needs an Offset/Home child in the hierarchy; Update, OnEnable and every handler use
        // m_awake_sys without a null check.
        m_awake_sys = new AwakeSys(gameObject.transform.FindChild("Offset").FindChild("Home").gameObject);

        // 初始化m_data_rate_list
        for(int i = 0; i < 7; i ++)
        {
            // Builds 7 levels of 4 effects, each holding 7 copies of 1 + j + i; for example level
            // i = 2 and effect j = 1 give seven 4s, and the values range from 1 to 10.
            var level = new List<List<int>>();
            for(int j = 0; j < 4; j ++)
            {
                var effect = new List<int>();
                for(int k = 0; k < 7; k ++ )
                {
                    effect.Add(1 + j + i);
                }
                level.Add(effect);
            }
            m_data_rate_list.Add(level);
        }

        // Fills the locked-page label from a localized template with the level of the right the
        // page checks.
        Masker.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(30006), RightsMgr.GetRight(12).lv);
    }

    // Update is called once per frame
    void Update()
    {
        // 每帧执行sys的update
        m_awake_sys.update();
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("juexing_picture_background", isAnim);
        m_awake_sys.switch_active(true);

        ClientEventSys.get_single().send_event(ClientEventType.ENTER_AWAKE);

        m_in_fx = false;

        // Re-read on every enable, so a right gained while the page was hidden takes effect on the
        // next visit.
        m_open = RightsMgr.HasRight(12);

        // Hides the top-right widgets and shows the masker while the page is locked; OnDisable
        // always shows the widgets again.
        if (!m_open) TopTitleController.Instance.ShowRightWidgets(false);
        Masker.SetActive(!m_open);
    }

    public override void PageStart()
    {
        m_awake_state = AwakePageState.NO_MAIN_CARD;
        // A value other than -1 is a card id passed in from another page; it is reset to -1 so
        // that it is used only once, and the catalyst count starts from that card's ca.
        if (PlayerTrainDatar.m_awake != -1)
        {
            GameCore.GameInfo.EvolStatusResult.ucid = GameCore.GameInfo.GetCard(PlayerTrainDatar.m_awake);
            GameCore.GameInfo.EvolStatusResult.ucidc = GameCore.GameInfo.EvolStatusResult.ucid.ca;

            PlayerTrainDatar.m_awake = -1;
        }
        else
        {
            GameCore.GameInfo.EvolStatusResult.ucid = null;
            GameCore.GameInfo.EvolStatusResult.ucidc = 0;
        }
        handle_evolve_status();
    }

    void handle_evolve_status()
    {
        var card = GameCore.GameInfo.EvolStatusResult.ucid;
        var num = GameCore.GameInfo.EvolStatusResult.ucidc;
        var exper = GameCore.GameInfo.EvolStatusResult.exper;


        if (card != null)
        {
            // The state is set before the card is loaded, and enter_root then checks it against
            // whether AwakeSys really holds a card.
            AwakeState = AwakePageState.EVOLVING;
            set_awake_player(card, num, exper);
        }
        else
        {
            AwakeState = AwakePageState.NO_MAIN_CARD;
            set_awake_player(null);
        }

        enter_root();
    }


    void OnDisable()
    {
        TopTitleController.Instance.ShowRightWidgets(true);
        price_controller.gameObject.SetActive(false);
        // Must run before set_awake_player(null), or the card, catalyst count and xp that are
        // saved for the next visit would already be cleared.
        refresh_evol_status_result();
        AwakeState = AwakePageState.NO_MAIN_CARD;

        // 最后重置状态，以免进入此页面，界面混乱
        set_awake_player(null);
    }

    void refresh_evol_status_result()
    {
        GameCore.GameInfo.EvolStatusResult.ucid = m_awake_sys.get_raw_card();
        GameCore.GameInfo.EvolStatusResult.ucidc = m_awake_sys.UsedCataCardNum;
        GameCore.GameInfo.EvolStatusResult.exper = m_awake_sys.EvolCardCurXp;
    }
    
    /// <summary>
    /// Replaces the whole status with server data and adds the catalyst value rounded down after
    /// adding 0.1, so 2.9999 counts as 3 and 2.5 counts as 2.
    /// </summary>
    void get_status_ok_del(uint msgId, System.Object msg)
    {
        var msg_data = msg as EvolGetStatusResult;
        GameCore.GameInfo.EvolStatusResult = msg_data.data;
        GameCore.GameInfo.EvolStatusResult.ucidc += (int)(msg_data.cata + 0.1);

        if(GameCore.GameInfo.EvolStatusResult.ucid != null)
        {
            // Swaps the server card for the local card object with the same _id.
            GameCore.GameInfo.EvolStatusResult.ucid = GameCore.GameInfo.GetCard(GameCore.GameInfo.EvolStatusResult.ucid._id);
        }
        handle_evolve_status();
    }

    /// <summary>
    /// Shows the server message and returns to the root view without changing the loaded card.
    /// </summary>
    void get_status_fail_del(uint msgId, System.Object err)
    {
        UIHandler.Instance.ShowDialog(
            DialogStyle.DS_ConfirmOnly,
            null,
            (err as ErrMessage).msg
        );
        enter_root();
    }
    /// <summary>
    /// Empty; calling it has no effect.
    /// </summary>
    public void set_head_show(bool _head)
    {

    }

    /// <summary>
    /// Opens the list in mode 4, passing the current card's _id, or 0 when there is no card.
    /// </summary>
    void choose_b()
    {
        if (!m_open) return;
        if(m_in_fx)
        {
            return;
        }
        AwakeState = AwakePageState.SELECT_MAIN_CARD;

        int index = 0;
        if (m_awake_sys.get_raw_card() != null)
        {
            index = m_awake_sys.get_raw_card()._id;
        }
        UIHandler.Instance.ShowPage("PlayerListPage", page =>
        {
            page.GetComponent<PlayerListPageController>().SetInfo(
                UIManager.PageStyle.PS_SELECT,
                4,
                index
            );
        });
    }

    void upgrade_b()
    {
        if (!m_open) return;
        if (m_in_fx)
        {
            return;
        }
        m_awake_sys.play_evolve();

    }


    /// <summary>
    /// Goes through get_single rather than this, so the reset always reaches the scene instance.
    /// </summary>
    public void play_evolve_finish()
    {
        set_awake_player(null);
        get_single().AwakeState = AwakePageState.NO_MAIN_CARD;
        get_single().enter_root();
    }

    void add_material()
    {
        if (!m_open) return;
        if (m_in_fx)
        {
            return;
        }

        // When the stored catalyst count already meets GetEvolCaNeed for the card, the evolution
        // plays directly and the material list is skipped.
        if(GameCore.GameInfo.EvolStatusResult.ucidc >= GameCore.GameInfo.GetEvolCaNeed(m_awake_sys.get_raw_card()))
        {
            m_awake_sys.play_evolve();
        }
        else
        {
            AwakeState = AwakePageState.SELECT_XP_CARD;

            int index = 0;
            if (m_awake_sys.get_raw_card() != null)
            {
                index = m_awake_sys.get_raw_card()._id;
            }
            UIHandler.Instance.ShowPage("PlayerListPage", page =>
            {
                page.GetComponent<PlayerListPageController>().SetInfo(
                    UIManager.PageStyle.PS_SELECT,
                    6,
                    index,
                    m_awake_sys.EvolCardCurXp
                );
            });
        }
    }

    void add_catalyst()
    {
        if (!m_open) return;
        if (m_in_fx)
        {
            return;
        }
        // 如果觉醒达到材料数量最大限制
        if (m_awake_sys.UsedCataCardNum >= m_awake_sys.mc_data_max)
        {
            // Nothing opens once the catalyst count has reached mc_data_max.
            return;
        }

        AwakeState = AwakePageState.SELECT_CATALYST_CARD;

        int index = 0;
        if (m_awake_sys.get_raw_card() != null)
        {
            index = m_awake_sys.get_raw_card()._id;
        }
        // Mode 5 also receives the current catalyst count.
        UIHandler.Instance.ShowPage("PlayerListPage",
            page => page.GetComponent<PlayerListPageController>()
                        .SetInfo(UIManager.PageStyle.PS_SELECT, 5, index, m_awake_sys.UsedCataCardNum)
        );
    }

    public void add_main_confirm_ok_del(uint msgId, object msg)
    {
        var msg_data = msg as EvolGetStatusResult;
        // The new count is the rounded cata plus the server ucidc; cata 1.0 and ucidc 2 give 3.
        // EvolStatusResult itself is not updated here.
        m_awake_sys.UsedCataCardNum = (int)(msg_data.cata + 0.1) + msg_data.data.ucidc;
        m_awake_sys.EvolCardCurXp = msg_data.data.exper;
        enter_root();
    }

    public void add_main_confirm_fail_del(uint msgId, System.Object err)
    {
        UIHandler.Instance.ShowDialog(
            DialogStyle.DS_ConfirmOnly,
            null,
            (err as ErrMessage).msg
        );

        // After a rejected main card, the page drops the card.
        set_awake_player(null);
    }

    /// <summary>
    /// Empty; a successful material confirm changes nothing on the page.
    /// </summary>
    public void add_material_confirm_ok_del(uint msgId, object msg)
    {

    }

    public void add_material_confirm_fail_del(uint msgId, System.Object err)
    {
        UIHandler.Instance.ShowDialog(
            DialogStyle.DS_ConfirmOnly,
            null,
            (err as ErrMessage).msg
        );

    }

    public void add_catalyst_confirm_ok_del(uint msgId, object msg)
    {
        // Catalyst cards are consumed first and then cleared.
        m_awake_sys.consume_all_cata_card();
        m_awake_sys.clear_all_cata_card();

        enter_root();
    }

    public void add_catalyst_confirm_fail_del(uint msgId, System.Object err)
    {
        UIHandler.Instance.ShowDialog(
            DialogStyle.DS_ConfirmOnly,
            null,
            (err as ErrMessage).msg
        );

    }

    // 返回常规页面
    public void enter_root()
    {
        // Only the three selection states fold back to EVOLVING; a missing card then overrides any
        // state with NO_MAIN_CARD.
        if(AwakeState == AwakePageState.SELECT_MAIN_CARD ||
            AwakeState == AwakePageState.SELECT_XP_CARD ||
            AwakeState == AwakePageState.SELECT_CATALYST_CARD)
        {
            AwakeState = AwakePageState.EVOLVING;
        }

        if(m_awake_sys.get_raw_card() == null)
        {
            AwakeState = AwakePageState.NO_MAIN_CARD;
        }

        m_awake_sys.switch_active(true);
    }

    public void set_awake_player(Card _card, int cataNum = 0, int curXp = 0)
    {
        m_awake_sys.set_awake_player(_card, cataNum,curXp);
    }

    public AwakeSys get_awake_sys()
    {
        return m_awake_sys;
    }

    /// <summary>
    /// Index 3 is ignored, and any index outside 0 to 5 also does nothing.
    /// </summary>
    public void switch_yangc(int _index)
    {
        if(_index == 3)
            return;

        if(_index == 0)// 训练
        {
            UIManager.UIHandler.Instance.ShowPage("PlayerTrainPage");
        }
        else if(_index == 1)// 升星
        {
            UIManager.UIHandler.Instance.ShowPage("StarUpPage");
        }
        else if(_index == 2)// 洗练
        {
            UIManager.UIHandler.Instance.ShowPage("WashPage");
        }
        else if(_index == 4)// 继承
        {
            UIManager.UIHandler.Instance.ShowPage("InheritPage");
        }
        else if(_index == 5)// 合成
        {
            UIManager.UIHandler.Instance.ShowPage("SynthesisPage");
        }
    }

    void Start()
    {
        if (m_init == false)
        {
            m_init = true;

            //little hack for NGUI and NUILocal
            NLocalizeAgent[] children = HeadPref.GetComponentsInChildren<NLocalizeAgent>();
            foreach (NLocalizeAgent ag in children)
            {
                // Removes every NLocalizeAgent component under HeadPref; m_init limits this to the
                // first Start.
                Destroy(ag);
            }
        }
    }

    /// <summary>
    /// Shows a confirm-only dialog with a localized title and body.
    /// </summary>
    void aboutTraining()
    {
        UIManager.UIHandler.Instance.ShowDialog(
            UIManager.DialogStyle.DS_ConfirmOnly,
            NLocalizer.get_single().get_info(9000336),
            NLocalizer.get_single().get_info(9000404),
            null, false, true, null, true);
    }

    /// <summary>
    /// While this is true, every button handler returns at once.
    /// </summary>
    public void set_in_fx(bool _fx)
    {
        m_in_fx = _fx;
    }

    #region properities

    public AwakePageState AwakeState
    {
        get { return m_awake_state; }
        set { m_awake_state = value; }
    }


    #endregion
}
