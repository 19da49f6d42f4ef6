/*
 * Runs the activity page for task 19, where the player spends limited uses to raise a chosen
 * card's ql value at one of four levels. On Show, it fetches the activity state with request
 * 166000 once per show cycle, storing remaining uses, the current level, per-level point values
 * and the reroll price. Later shows reuse that state until Hide or OnDisable marks it dirty.
 * select_b swaps the page for a card picker and hides sibling panels, and set_player fills the
 * card panel. teach_b sends 166001 and teach_del applies the returned ql gain, while refresh_b
 * pays the price to reroll the level with 166002. ok_check keeps the confirm and price controls in
 * step with uses, selection and level.
 */
using UnityEngine;
using System;

using NetworkFrame;

using System.Collections.Generic;

using GameCore;
using UIManager;

public class ActiveTeachController : MonoBehaviour 
{
    /// <summary>
    /// Task id used in the new-badge PlayerPrefs key and the page controller's badge state.
    /// </summary>
    const int mc_task_id = 19;
    /// <summary>
    /// Levels run from 1 to this value; teach_list and teach_cost_list are indexed by level minus
    /// one and need at least this many entries.
    /// </summary>
    const int mc_max_level = 4;
    ActiveTeachMList m_mlist = null;
    public MsgMasterTeach m_teach_info = null;
    public Card g_current_op_player = null;
    #region define
    #region Root
	public GameObject offset;
    public GameObject ml_root;
    #endregion

    ActivityTask task;
    DateTime endTime;
    bool inited = false;

    public UILabel title_label;
    public UILabel money_label;
    public UITexture player_front;
    public UILabel player_name;
    public UILabel player_lv;
    public GameObject money_go;
    public GameObject ok_go;

    public UISprite[] teach_list;

    public UILabel[] teach_cost_list;

    public UILabel life_label;
    public UILabel ql_label;
    public UILabel ql_tip_label;
    public UISprite ql_back;

    #endregion

    int m_level = 1;
    int m_life;
    int m_cost;

    /// <summary>
    /// While true, the next refresh_info fetches state from the server instead of reusing it; Hide
    /// and OnDisable set it again.
    /// </summary>
    bool m_ditry = true;

    public GameObject TrainHeadPref;
    public ActiveTeachUpEffecter m_effecter;

    public NumFlyer m_num_fly;

    public UISprite add_sprite;

    private static ActiveTeachController instance = null;
    /// <summary>
    /// Lazily finds the scene's instance with FindObjectOfType and caches it; logs an error when
    /// none exists.
    /// </summary>
    public static ActiveTeachController get_single()
    {
        if (!instance)
        {
            instance = (ActiveTeachController)GameObject.FindObjectOfType(typeof(ActiveTeachController));
            if (!instance)
                Debug.LogError("There needs to be one active test script on a ActiveTeachController in your scene.");
        }

        return instance;
    }

    /// <summary>
    /// Hides all content until server state arrives and builds the card picker list around ml_root.
    /// </summary>
    private void Awake()
    {
        get_single();
        offset.SetActive(false);
        title_label.gameObject.SetActive(false);
        m_effecter.gameObject.SetActive(false);
		MonoTimer.TimeUpdate += new MonoTimer.TimeUpdateCallBack(TimeUpdate);
        m_mlist = new ActiveTeachMList(ml_root);
    }
    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= new MonoTimer.TimeUpdateCallBack(TimeUpdate);
    }
    /// <summary>
    /// Set by Show and cleared by Hide; OnEnable uses it to reload state when the page comes back
    /// while still shown.
    /// </summary>
    bool m_is_show = false;

    void Update()
    {
        m_mlist.update();
    }

    void Show(ActivityTask t)
    {
		if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(mc_task_id))
		{
			PlayerPrefs.SetInt(GameInfo.mPlayerID +  "new active task state " + mc_task_id, 0);
			MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        }
        task = t;
        refresh_info();

        m_is_show = true;
    }

    

    /// <summary>
    /// Sends 166000 when dirty and completes setup in master_teach_del; otherwise it finishes at
    /// once with the stored state.
    /// </summary>
    void refresh_info()
    {
        if (task == null)
        {
            return;
        }

        title_label.text = task.n;

        if (m_ditry)
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request(166000, arg, master_teach_del, error_del);

            m_ditry = false;
        }
        else
        {
            init_finish();
        }
    }

    void Hide()
    {
        m_is_show = false;
        m_ditry = true;
        offset.SetActive(false);
        set_player(null);
    }

    /// <summary>
    /// Marks state dirty, clears the selection, and undoes select_b's layout by closing the picker
    /// and reshowing the level rows and sibling panels.
    /// </summary>
    void OnDisable()
    {
        m_ditry = true;
        set_player(null);

        m_mlist.switch_active(false);
        foreach (UISprite sprite in teach_list)
        {
            sprite.transform.parent.gameObject.SetActive(true);
        }
        foreach (GameObject go in other_go_list)
        {
            go.SetActive(true);
        }
    }

    void OnEnable()
    {
        if (m_is_show)
        {
            refresh_info();
        }
    }

    /// <summary>
    /// Confirm is visible only with a card selected and uses left; the price is shown only with
    /// uses left and the level below max, matching refresh_b's early return at max level.
    /// </summary>
    void ok_check()
    {
        if (g_current_op_player != null)
        {
            ok_go.SetActive(m_life > 0);
        }
        else
        {
            ok_go.SetActive(false);
        }

        if (m_life > 0)
        {
            if (m_level >= mc_max_level)
            {
                money_go.SetActive(false);
                m_effecter.gameObject.SetActive(false);
            }else
            {
                money_go.SetActive(true);
            }
        }
        else
        {
            money_go.SetActive(false);
            m_effecter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Siblings of this object's parent, collected on the first select_b and reused to hide and
    /// restore them.
    /// </summary>
    List<GameObject> other_go_list = new List<GameObject>();

    /// <summary>
    /// inited is set only in init_finish, so expiry checks begin after server state has been
    /// applied.
    /// </summary>
    void TimeUpdate(DateTime serverTime)
    {
        if (this == null)
        {
            return;
        }
        
        if (gameObject == null)
        {
            return;
        }
        
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if(!inited)
        {
            return;
        }

        if (serverTime > endTime)
        {
			if (WaitFlower.get_single().is_locked())
			{
				WaitFlower.get_single().WaitLockFinished(delegate
				{
					ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);
 
					MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
					SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
				});
			}
			else
			{
				ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);

				MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
				SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
			}
        }
    }
	


    /// <summary>
    /// Remaining ql capacity is the limit for the card's quality minus qla. Example: q = 3, limit
    /// [10, 20, 30] and qla 12 give 30 - 12 = 18. Returns 0 without a card, state or limit list, or
    /// when q exceeds the list.
    /// </summary>
    int get_card_life()
    {
        if (g_current_op_player != null && m_teach_info != null && m_teach_info.limit != null)
        {
            int q = g_current_op_player.card.q - 1;

            if (q < m_teach_info.limit.Count)
            {
                return m_teach_info.limit[q] - g_current_op_player.qla;
            }
        }
        return 0;
    }

    /// <summary>
    /// Requires uses left, a selected card and positive remaining capacity; a card with no capacity
    /// shows message 3000046 and is deselected.
    /// </summary>
    void teach_b()
    {
        if (m_life > 0)
        {
            if (g_current_op_player != null)
            {
                int left_life = get_card_life();

                if (left_life > 0)
                {
                    NetworkArgument arg = new NetworkArgument();
                    arg.AddParam("uid", GameInfo.mUserID.ToString());
                    arg.AddParam("card_id", g_current_op_player._id.ToString());

                    NetworkHandler.Instance.Request(166001, arg, teach_del, error_del);
                }
                else
                {
                    UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, 3000046, false);
                    set_player(null);
                }
            }
            else
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, "Op card null");
            }
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, 3000046, false);
        }
    }

    void mclick(int _index)
    {
        m_mlist.mclick(_index);
    }

    /// <summary>
    /// Shows the content only if Show is still in effect, since the server reply may arrive after
    /// Hide.
    /// </summary>
    void init_finish()
    {
        endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
        offset.SetActive(m_is_show);
        inited = true;
    }

    #region del
    /// <summary>
    /// A null card clears the panel and shows the add sprite; otherwise the panel is filled and the
    /// portrait loads asynchronously into tex_load. Either way ok_check runs afterward.
    /// </summary>
    public void set_player(Card _c)
    {
        g_current_op_player = _c;
        if (g_current_op_player != null)
        {
            player_lv.text = "Lv" + _c.lv;
            player_name.text = Utility.GetQualityColorStr((Utility.QualityColor)_c.card.q) + _c.card.n + "[-]";
            ResourceLoad.TextureHandler.Instance.LoadPortrait(_c.card._id.ToString(), tex_load);

            ql_tip_label.enabled = true;
            ql_back.enabled = true;
            ql_label.text = get_card_life().ToString();

            player_lv.enabled = player_name.enabled = true;

            add_sprite.enabled = false;
        }
        else
        {
            player_front.enabled = false;
            player_lv.text = string.Empty;
            player_name.text = string.Empty;
            ql_label.text = string.Empty;
            ql_tip_label.enabled = false;
            ql_back.enabled = false;

            player_lv.enabled = player_name.enabled = false;

            add_sprite.enabled = true;
        }
        ok_check();
    }

    /// <summary>
    /// The portrait stays hidden when loading yields no texture.
    /// </summary>
    private void tex_load(Texture2D _tex)
    {
        player_front.mainTexture = _tex;
        if (_tex != null)
        {
            player_front.enabled = true;
        }
        else
        {
            player_front.enabled = false;
        }
    }

    /// <summary>
    /// Called with uses at 0 and level at 1 from the server's clv without playing the effect;
    /// negative uses are clamped to 0 before display.
    /// </summary>
    private void master_teach_del(UInt32 msgId, object msg)
    {
        MsgMasterTeachRoot root = (MsgMasterTeachRoot)msg;
        m_teach_info = root.data;

        m_life = root.data.left;
        refresh_level(root.data.clv, false);
        if (m_life < 0)
        {
            m_life = 0;
        }
        life_label.text = NLocalizer.get_single().get_format_info(3000018, m_life);

        for (int i = 0; i < mc_max_level; i++)
        {
            teach_cost_list[i].text = NLocalizer.get_single().get_info(206) + "+" + root.data.lv_points[i];
        }

        m_cost = root.data.price;
        money_label.text = m_cost.ToString();

        offset.SetActive(true);
        title_label.gameObject.SetActive(true);
        ok_check();
        init_finish();
    }

    /// <summary>
    /// Deducts the price just paid from the local balance before reading the new price from the
    /// reply, so the order of these steps matters.
    /// </summary>
    private void refresh_del(UInt32 msgId, object msg)
    {
        GameInfo.Bank.jb -= m_cost;

        MsgMasterTeachRefreshResultRoot root = (MsgMasterTeachRefreshResultRoot)msg;

        refresh_level(root.data.clv, true);

        m_cost = root.data.price;
        money_label.text = m_cost.ToString();
        GameInfo.InvokeBankInfoUpdate();

    }

    /// <summary>
    /// The gain is the server's new ql minus the old; adding it to both ql and qla lowers the
    /// remaining capacity by the same amount. Example: ql 40 to 45 gives +5, so get_card_life falls
    /// by 5. One use is then deducted locally.
    /// </summary>
    private void teach_del(UInt32 msgId, object msg)
    {
        MsgMasterTeachResultRoot root = (MsgMasterTeachResultRoot)msg;
        int addva = root.data.ql - g_current_op_player.ql;
        g_current_op_player.ql += addva;
        g_current_op_player.qla += addva;

        m_num_fly.push(NLocalizer.get_single().get_info(206) + "+" + addva, 60);
        m_num_fly.fly();

        g_current_op_player.refresh();

        m_life --;
        life_label.text = NLocalizer.get_single().get_format_info(3000018, m_life);
        ql_label.text = get_card_life().ToString();

        ok_check();
    }

    void error_del(UInt32 msgId, object msg)
    {
        ErrMessage err = msg as ErrMessage;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, err.msg);
    }

    #endregion

    /// <summary>
    /// Levels outside 1 to max are ignored. The effect plays with a flag telling whether the level
    /// rose; the old level's sprite reverts to "tN" and the new one becomes "tNa".
    /// </summary>
    void refresh_level(int _lv, bool _fx)
    {
        if (_lv < 1 || _lv > mc_max_level)
        {
            return;
        }

        if(_fx)
        {
            m_effecter.gameObject.SetActive(true);
            m_effecter.play(_lv > m_level);
        }
        

        if (_lv != m_level)
        {
            teach_list[(m_level - 1)].spriteName = "t" + m_level;
            m_level = _lv;

            teach_list[(m_level - 1)].spriteName = "t" + m_level + "a";
            teach_list[(m_level - 1)].MakePixelPerfect();
            ok_check();
        }
    }

    /// <summary>
    /// No request is sent at max level, and the balance is checked on the client before request
    /// 166002 is sent.
    /// </summary>
    void refresh_b()
    {
        if (m_level >= mc_max_level)
        {
            return;
        }

        if (GameInfo.Bank.jb >= m_cost)
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request(166002, arg, refresh_del, error_del);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(615).get_info());
        }
    }

    /// <summary>
    /// With uses left, it opens the picker and hides the level rows, the controls and every sibling
    /// panel; without uses it shows message 3000054.
    /// </summary>
    void select_b()
    {
        if (m_life > 0)
        {
            m_mlist.switch_active(true);
            foreach (UISprite sprite in teach_list)
            {
                sprite.transform.parent.gameObject.SetActive(false);
            }
            ok_go.SetActive(false);
            money_go.SetActive(false);

            if (other_go_list.Count == 0)
            {
                for (int i = 0; i < transform.parent.parent.childCount; i++)
                {
                    Transform t = transform.parent.parent.GetChild(i);
                    if (t != transform.parent)
                    {
                        other_go_list.Add(t.gameObject);
                    }
                }
            }

            foreach (GameObject go in other_go_list)
            {
                go.SetActive(false);
            }
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(3000054).get_info());
        }
    }

    /// <summary>
    /// Restores the layout hidden by select_b and re-evaluates the controls for the current
    /// selection.
    /// </summary>
    public void back_enter_root()
    {
        foreach (UISprite sprite in teach_list)
        {
            sprite.transform.parent.gameObject.SetActive(true);
        }
        m_mlist.switch_active(false);
        foreach (GameObject go in other_go_list)
        {
            go.SetActive(true);
        }
        ok_check();
    }
}
