/*
 * Drives a skill page with two modes. Styles below PS_TalentAll spend, activate and reset talent
 * points for one talent type. PS_TalentAll upgrades team skills and places them into one of five
 * layout slots. SetInfo starts the WaitFlower lock and requests data; the data callbacks only set
 * init, and Update then calls UpdateView, which builds tab 1 through SkillList and
 * InitSkillViewList, selects item 0 via mclick and releases the lock. mclick records the chosen
 * model in preModel and mSelectedIndex, which the confirm, upgrade, replace and network callbacks
 * all read. Success callbacks patch local state (points, tags, levels, slot positions) instead of
 * refetching, then refresh the pooled views and call mclick again on the same index.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using NetworkFrame;
using GameCore;
using ResourceLoad;



/// <summary>
/// Styles are compared by order: any style below PS_TalentAll takes the talent branch and
/// PS_TalentAll takes the team-skill branch. A style above PS_TalentAll matches neither branch, so
/// the style-specific parts of each method do nothing for it.
/// </summary>
public class SkillListPageController : Page {
	// constants
	private const int maxCount = 10;
	
	public UILabel Label1_Name;
	public UILabel Label1_Value;
	public UILabel Label2_Name;
    public UILabel Label2_Title;
	public UILabel Label2_Value;
	public UILabel Label3_Num;
    public UnityEngine.Transform Grid;
    public GameObject title2;
    public GameObject title3;


	public UILabel titleLabel1;
	public UILabel titleLabel2;
	public UILabel titleLabel3;

	public UILabel titleLabel1_Bold;
	public UILabel titleLabel2_Bold;
	public UILabel titleLabel3_Bold;
	
	public UISprite activeBg1;
	public UISprite activeBg2;
	public UISprite activeBg3;
  
    public GameObject Tip1;
    public GameObject Tip2;
    public GameObject Tip3;
    
    public GameObject Btn;
    public UILabel Label_Confirm_Btn;
    public UILabel Label_Upgrade_Btn;
    public UILabel Label_Reset_Btn;
    public UIButton btn_reset;
    public UIButton btn_confirm;
    public UIButton btn_upgrade;

    /// <summary>
    /// Layout slot chosen in OnReplace. It is kept in a field because SwitchCallback needs it after
    /// the server answers.
    /// </summary>
    private int mPosition;
    /// <summary>
    /// Tab (1–3) whose list SkillList last built; OnSelect1–3 compare against it so the tab already
    /// shown is not rebuilt.
    /// </summary>
    private int nowTab;
	/// <summary>
	/// Pool index of the marked item, or -1 after a rebuild or a failed switch; mclick uses the old
	/// value to unmark before overwriting it.
	/// </summary>
	private int mSelectedIndex;
	
    private UIManager.SkillStyle mPageStyle = UIManager.SkillStyle.PS_Default;
    
    public UIScrollBar ScrollBar;
    public GameObject playerView;
    public UILabel name_label;
    public UILabel des_label;
    public UISprite skill_icon;

    public List<PortraitUnitUSController> head_list;
    public List<GameObject> skill_list;
    
    public UISprite head_icon;
    public UISprite active_icon;
    public Transform select_icon;
    
    private NetworkFrame.Settings mSettings;
    private TeamSkillInfo mSkillInfo;
    /// <summary>
    /// Unspent talent points as shown in Label1_Value. UpdateView derives it, AddPointCallback
    /// decrements it and TalentPointResetCallback restores it, and each time it is copied into
    /// every model.
    /// </summary>
    private int mPoints;
    /// <summary>
    /// Starts at zero and is not assigned anywhere in this class, so Update takes its else branch
    /// on the first frame after init is set.
    /// </summary>
    private int mScrollIndex = 0;
    private int mCount = 0;
	
	/// <summary>
	/// Set by TalentRefreshCallback or GetTeamCallback once data has arrived. Update consumes it on
	/// the next frame, so the view is built from Update and not inside the network handler.
	/// </summary>
	private bool init =  false;
    /// <summary>
    /// Model of the item last picked in mclick. When the view for mSelectedIndex cannot be found in
    /// the pool, mclick clears BeSelected on this model instead.
    /// </summary>
    private SelectSkillModel preModel;
	
	/// <summary>
	/// Starts the list scrolled to the top with the scroll bar visible.
	/// </summary>
	void Awake() {
		ScrollBar.scrollValue = 0.0f;
        ScrollBar.gameObject.SetActive(true);
	}
	
	void Update() {
		// Runs once per data load: with mScrollIndex at zero, the else branch clears init, resets
		// the scroll and builds the view. In talent styles the back handler is installed on that
		// same frame.
		if(init) {
            if(mScrollIndex > 0)
                ScrollBar.scrollValue = 0.0f;
            else {                
                init = false;
        		ScrollBar.scrollValue = 0.0f;
                UpdateView();
            }
            
            if(mPageStyle < UIManager.SkillStyle.PS_TalentAll)
            {
                Single<UIManager.UIHelper>.Instance.BackCallback = OnBack;
            }
        }
	}
	
    /// <summary>
    /// Every style returns to the page named TalentPage; both branches make the same call.
    /// </summary>
    private void OnBack()
    {
        switch (mPageStyle)
        {
            case UIManager.SkillStyle.PS_Default:
            UIManager.UIHandler.Instance.ShowPage("TalentPage", false);
            break;
            default:
            UIManager.UIHandler.Instance.ShowPage("TalentPage", false);
            break;
        }
    }
    
    void Reset() {
        while(mScrollIndex > 0)
            ScrollBar.scrollValue = 0.0f;
		ScrollBar.scrollValue = 0.0f;
    }
    
    // Use this for initialization
    void Start()
    {
        
    }
	
	void OnEnable() {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_EQUIP_LIST);
        UIManager.UIHandler.Instance.SwitchBG("PLBG", isAnim);
	}
	
	/// <summary>
	/// Hides the grid and drops the back handler so it does not stay active after the page closes;
	/// Update installs it again after the next data load.
	/// </summary>
	void OnDisable() {
        Grid.gameObject.SetActive(false);
        Single<UIManager.UIHelper>.Instance.BackCallback = null;
	}
	
	void infoClick(int index) {
	}
	
    /// <summary>
    /// Selects the item at a pool index. It ignores unknown indexes and items whose unit refuses
    /// selection, moves the mark from mSelectedIndex to this item, then fills Tip2 and the button
    /// states from the item's model. Callers pass 0 after a rebuild and mSelectedIndex after a
    /// local state change, so this also refreshes the detail panel.
    /// </summary>
    private void mclick(int index)
    {
        // There is nothing to select until the load callback in InitSkillViewList has created the
        // pool.
        if (_guiViewPool == null) { return; }

        GUIView<SelectSkillModel> gui;
        if (!_guiViewPool.TryGetSkillViewByIndex(index, out gui)) 
        {
            return;
        }
        var skillView = gui as SelectSkillView;
        if(!skillView.SkillUnit.get_can_select())
            return;

        if (mPageStyle < UIManager.SkillStyle.PS_TalentAll)
        {
            if (_guiViewPool.TryGetSkillViewByIndex(mSelectedIndex, out gui))
            {
                var preSkillView = gui as SelectSkillView;
                preSkillView.set_mark(false);
            }
            else if (preModel != null)
            {
                preModel.BeSelected = false;
            }
            mSelectedIndex = index;
            skillView.set_mark(true);
            preModel = skillView.Data;

            // Adding a point needs the talent to be below its maximum, not covered, and at least
            // one unspent point left.
            if (skillView.Data.FullPoints || skillView.SkillUnit.get_cover() || mPoints <= 0)
            {
                btn_confirm.isEnabled = false;
            }
            else
            {
                btn_confirm.isEnabled = true;
            }
            this.Tip2.SetActive(true);
            Label2_Name.text = skillView.Data.mTalentUnit.d[0].n;
            Label2_Title.enabled = true;
            // The text previews the next point: with no tag it reads entry 0, and with p points
            // spent it reads entry p (p = 2 reads d[2]). At full points there is no next entry, so
            // the current one, d[p - 1], is shown and the title is hidden.
            if(skillView.Data.FullPoints)
            {
                Label2_Title.enabled = false;
                Label2_Value.text = skillView.Data.mTalentUnit.d[skillView.Data.mTalentTag.p -1].ed;
            }
            else if (skillView.Data.mTalentTag == null)
            {
                Label2_Value.text = skillView.Data.mTalentUnit.d[0].ed;
            }
            else
            {
                Label2_Value.text = skillView.Data.mTalentUnit.d[skillView.Data.mTalentTag.p].ed;
            }
            Label_Confirm_Btn.color = new Color(0.25f, 0.25f, 0.25f);
        }
        else if(mPageStyle == UIManager.SkillStyle.PS_TalentAll)
        {
            if (_guiViewPool.TryGetSkillViewByIndex(mSelectedIndex, out gui))
            {
                var preSkillView = gui as SelectSkillView;
                preSkillView.set_mark(false);
            }
            else if (preModel != null)
            {
                preModel.BeSelected = false;
            }
            mSelectedIndex = index;
            skillView.set_mark(true);
            preModel = skillView.Data;
            
            // Upgrade cost is the cost-table entry for the current level times the skill's a
            // factor; for example, cur_lv 2, data[2] = 50 and a = 3 give 150. It stays 0 at max
            // level (cur_lv equal to the number of level rows for _id1) or when the skill is
            // covered.
            int costYb = 0;
            if(skillView.Data.mskillLevel.cur_lv != GameCore.NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(skillView.Data.mskillLevel._id1).Count && 
                !skillView.SkillUnit.get_cover())
            {
                costYb = NewStaticData.Instance.TeamSkillCostList.data[skillView.Data.mskillLevel.cur_lv] * skillView.Data.mskillLevel.a;
            }
            // Upgrading needs a level left, no cover, and yb of at least costYb.
            if (skillView.Data.mskillLevel.cur_lv == GameCore.NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(skillView.Data.mskillLevel._id1).Count
                || skillView.SkillUnit.get_cover() || GameInfo.Bank.yb < costYb)
            {
                btn_upgrade.isEnabled = false;
            }
            else
            {
                btn_upgrade.isEnabled = true;
            }

            // In this style Confirm opens slot placement, which depends only on cover and not on
            // level or cost.
            if(skillView.SkillUnit.get_cover())
            {
                btn_confirm.isEnabled = false;
            }
            else
            {
                btn_confirm.isEnabled = true;
            }

            this.Tip2.SetActive(true);
            // The name comes from the rows for the skill's own _id, while level rows and
            // descriptions come from _id1, which SkillList may have remapped through th.
            Label2_Name.text = NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(skillView.Data.mskillLevel._id)[0].n;
            this.Tip3.SetActive(true);
            this.Label3_Num.text = costYb.ToString();
            Label2_Title.enabled = true;
            // As in the talent branch, the description previews the next level (row cur_lv) and
            // falls back to the current row cur_lv - 1 at max level.
            if(skillView.Data.mskillLevel.cur_lv == GameCore.NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(skillView.Data.mskillLevel._id1).Count)
            {
                Label2_Title.enabled = false;
                Label2_Value.text = GameCore.NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(skillView.Data.mskillLevel._id1)[skillView.Data.mskillLevel.cur_lv - 1].d;
            }
            else
            {
                Label2_Value.text = GameCore.NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(skillView.Data.mskillLevel._id1)[skillView.Data.mskillLevel.cur_lv].d;
            }
            Label_Upgrade_Btn.color = new Color(0.25f, 0.25f, 0.25f);
            Label_Confirm_Btn.color = new Color(0.25f, 0.25f, 0.25f);
        }
    }

    /// <summary>
    /// Applies a successful slot assignment locally by swapping. The slot that held the selected
    /// skill takes over what mPosition held, then mPosition receives the selected skill and its
    /// level. Example: with A in slot 1 and B in slot 3, placing A at 3 leaves B in slot 1 and A in
    /// slot 3. The loop must run before my1[mPosition] is overwritten, or it would copy the
    /// already-replaced slot.
    /// </summary>
    private void SwitchCallback(uint msgId, object msg)
    {
        playerView.SetActive(false);

        foreach(var skill in mSkillInfo.my1)
        {
            if(skill.i == preModel.mskillLevel._id)
            {
                skill.i = mSkillInfo.my1[mPosition].i;
                skill.lv = mSkillInfo.my1[mPosition].lv;
                break;
            }
        }
        mSkillInfo.my1[mPosition].i = preModel.mskillLevel._id;
        mSkillInfo.my1[mPosition].lv = preModel.mskillLevel.cur_lv;

        // Model positions swap the same way: the model at mPosition takes the selected model's old
        // position p (-1 if it was unplaced), and the selected model takes mPosition.
        var p = preModel.mPos;
        foreach(var tmp in _guiViewPool.DataList)
        {
            if(tmp.mPos == mPosition)
            {
                tmp.mPos = p;
            }
            if(tmp == preModel)
            {
                tmp.mPos = mPosition;
            }
        }
        _guiViewPool.updatPoints();
    }
    /// <summary>
    /// Shows the server's message and drops the selection index to -1. Slot data stays unchanged
    /// because SwitchCallback did not run.
    /// </summary>
    private void SwitchErrorCallback(uint msgId, object msg)
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (msg as NetworkFrame.ErrMessage).msg);
        mSelectedIndex = -1;
    }
    
    /// <summary>
    /// Asks the server to put the selected skill into slot pos. mPosition must be written before
    /// the request because SwitchCallback reads it to apply the swap.
    /// </summary>
    private void OnReplace(int pos)
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.TEAM_SKILL_CHOOSE);

        mPosition = pos;
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("sid", preModel.mskillLevel._id.ToString());
        arg.AddParam("career", pos.ToString());
        NetworkHandler.Instance.Request(10609u, arg, SwitchCallback, SwitchErrorCallback);
    }
    
    private void Replace()
    {
    }
    
    /// <summary>
    /// Switches to tab 1 unless it is already shown: clears the selection, rebuilds the list for
    /// the tab, shows the bold title only for the active tab and selects the first item. OnSelect2
    /// and OnSelect3 do the same for their tabs.
    /// </summary>
    private void OnSelect1()
    {
        if(nowTab == 1) return;
        mSelectedIndex = -1;
        InitSkillViewList(SkillList(mPageStyle, 1));
        this.activeBg1.enabled = false;
        this.activeBg2.enabled = false;
        this.activeBg3.enabled = false;
        this.titleLabel1_Bold.enabled = true;
        this.titleLabel1.enabled = false;
        this.titleLabel2_Bold.enabled = false;
        this.titleLabel2.enabled = true;
        this.titleLabel3_Bold.enabled = false;
        this.titleLabel3.enabled = true;
        mclick(0);
    }
    
    private void OnSelect2()
    {
        if(nowTab == 2) return;
        mSelectedIndex = -1;
        InitSkillViewList(SkillList(mPageStyle, 2));
        this.activeBg1.enabled = false;
        this.activeBg2.enabled = false;
        this.activeBg3.enabled = false;
        this.titleLabel1_Bold.enabled = false;
        this.titleLabel1.enabled = true;
        this.titleLabel2_Bold.enabled = true;
        this.titleLabel2.enabled = false;
        this.titleLabel3_Bold.enabled = false;
        this.titleLabel3.enabled = true;
        mclick(0);
    }
    
    private void OnSelect3()
    {
        if(nowTab == 3) return;
        mSelectedIndex = -1;
        InitSkillViewList(SkillList(mPageStyle, 3));
        this.activeBg1.enabled = false;
        this.activeBg2.enabled = false;
        this.activeBg3.enabled = false;
        this.titleLabel1_Bold.enabled = false;
        this.titleLabel1.enabled = true;
        this.titleLabel2_Bold.enabled = false;
        this.titleLabel2.enabled = true;
        this.titleLabel3_Bold.enabled = true;
        this.titleLabel3.enabled = false;
        mclick(0);
    }
    
    /// <summary>
    /// Reset is offered only when both yb and jb cover the costs in Talent_reset[1]; otherwise a
    /// buy-coin dialog appears. The text quotes only the yb cost, and the request is sent only when
    /// the dialog returns "confirm".
    /// </summary>
    private void OnReset()
    {
        if (GameInfo.Bank.yb >= NewStaticData.Instance.Talent_reset[1].yb && GameInfo.Bank.jb >= NewStaticData.Instance.Talent_reset[1].jb)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000319),
                string.Format(NLocalizer.get_single().get_info(11131), NewStaticData.Instance.Talent_reset[1].yb)
                , delegate(string msg)
                {
                    if(msg == "confirm")
                    {
                        var arg = new NetworkArgument();
                        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                        arg.AddParam("resetType", "2");
                        NetworkHandler.Instance.Request(11004u, arg, TalentPointResetCallback, TalentPointResetErrorCallback);
                    }
                });
        }
        else
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyCoinCancel, NLocalizer.get_single().get_info(9000319),
                string.Format(NLocalizer.get_single().get_info(11131), NewStaticData.Instance.Talent_reset[1].yb));
        }
    }
    /// <summary>
    /// Checks run in order: a non-negative level, a level below the number of rows for _id1, and yb
    /// of at least cost[cur_lv] * a. The first failed check shows its dialog and stops, and the
    /// upgrade request is sent only after the user confirms.
    /// </summary>
    private void OnUpgrade()
    {
        var cost = NewStaticData.Instance.TeamSkillCostList.data;

        // team is captured by the success lambda, so the level increment lands on the model
        // selected when the dialog opened, even if the selection has changed since.
        var team = preModel.mskillLevel;
        if(team.cur_lv >= 0)
        {
            if(team.cur_lv >= GameCore.NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(team._id1).Count)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 
                    NLocalizer.get_single().get_element(9000316).get_info(), 
                    NLocalizer.get_single().get_element(11208).get_info());
                return;
            }

            if(GameInfo.Bank.yb < cost[team.cur_lv] * team.a)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyCoinCancel, 
                                                        NLocalizer.get_single().get_element(9000033).get_info(),
                                                        string.Format(NLocalizer.get_single().get_element(11206).get_info(), cost[team.cur_lv] * team.a));
                return;
            }
            else
            {

            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 
                NLocalizer.get_single().get_element(9000033).get_info(),                
                string.Format(NLocalizer.get_single().get_element(11204).get_info(), cost[team.cur_lv] * team.a),
                delegate(string msg)
                {
                    if(msg == "confirm")
                    {

                        var arg = new NetworkArgument();
                        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                        arg.AddParam("jid", team._id.ToString());
                        NetworkHandler.Instance.Request(10601u, arg, delegate(uint msgId, object o)
                        {
                            var upgrade = o as TeamSkillUpgrade;
                            // The answer replaces the bank info and both skill lists, but the
                            // model's level is raised locally; mclick then recomputes cost and
                            // buttons for the new level.
                            team.cur_lv++;
                            GameInfo.SetBankInfo(upgrade.i1);
                            mSkillInfo.my1 = upgrade.my1;
                            mSkillInfo.my2 = upgrade.my2;
                            if(SoundMgr.get_single() != null)
                            {
                                SoundMgr.get_single().play_se(SeType.UI_SUC, 0f);
                            }
							
							if (_guiViewPool == null) { return; }
							
                            _guiViewPool.updatPoints();
                            mclick(mSelectedIndex);
                        }, ActiveTalentErrorCallback);
                    }
                });
            }
        }
        else
        {
            // A negative level shows a dialog formatted with team.lv instead of upgrading.
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
                NLocalizer.get_single().get_element(9000316).get_info(),
                string.Format(NLocalizer.get_single().get_element(11205).get_info(),team.lv));
        }
    }
    
    private void OnCloseView()
    {
        playerView.SetActive(false);
    }
    
	
	/// <summary>
	/// In talent styles, when no type in the range 1–3 is active, the first confirm offers to
	/// activate the shown type. ActiveTalentCallback then calls OnConfirm again, and that second
	/// pass reaches the add-point branch once the new type lies in 1–3. In PS_TalentAll it opens
	/// playerView for placing the selected skill into a slot.
	/// </summary>
	private void OnConfirm() {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ASSIGN_TEAM_SKILL);
        if(mPageStyle < UIManager.SkillStyle.PS_TalentAll)
        {
            if(m_talentType <= 0 || m_talentType >= 4)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000319),
                string.Format(NLocalizer.get_single().get_info(9000367), NewStaticData.Instance.Talent_reset[0].jb, NewStaticData.Instance.Talent_type[m_show_talentType].n),
                delegate(string msg)
                {
                    if(msg != "confirm")
                    {
                        return;
                    }
                    var arg = new NetworkArgument();
                    arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    arg.AddParam("typeId", m_show_talentType.ToString());

                    NetworkHandler.Instance.Request(11001u, arg, ActiveTalentCallback, ActiveTalentErrorCallback);
                });
            }
			else if (mSelectedIndex >= 0 && !preModel.FullPoints && mPoints > 0) 
            {
                // A talent's first point (no tag, or p == 0) uses a different request than later
                // points; both share AddPointCallback.
                if(preModel.mTalentTag == null || preModel.mTalentTag.p == 0)
                {
                    var arg = new NetworkArgument();
				    arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				    arg.AddParam("categoryId", "1");
                    arg.AddParam("talentId", preModel.mTalentUnit._id.ToString());
    				
				    NetworkHandler.Instance.Request(11002u, arg, AddPointCallback, AddPointErrorCallback);
                }
                else
                {
                    var arg = new NetworkArgument();
				    arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				    arg.AddParam("categoryId", "1");
                    arg.AddParam("talentId", preModel.mTalentUnit._id.ToString());
    				
				    NetworkHandler.Instance.Request(11003u, arg, AddPointCallback, AddPointErrorCallback);
                }
			}
        }
        else if(mPageStyle == UIManager.SkillStyle.PS_TalentAll)
        {
            var prev = this.preModel.mskillLevel;

            playerView.SetActive(true);
            skill_icon.spriteName = NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(prev._id)[0].i[0].ToString();
            name_label.text = NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(prev._id)[0].n;
            // Row cur_lv - 1 is the current level, unlike mclick, which previews the next one.
            des_label.text = NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(prev._id1)[prev.cur_lv - 1].d;

            // head_list and skill_list are indexed 0–4, so each needs at least five entries.
            for(int i = 0; i < 5; ++i)
            {
                head_list[i].SetUnit(GameInfo.GetLayoutCard(i), -1);
            }

            // The select marker is placed 160 units apart per slot, starting at -290, so slot 2
            // lands at x = 30. The portrait loads asynchronously and head_load_del shows it when
            // ready.
            if (preModel.mPos != -1)
            {
                SpriteHandler.Instance.LoadIcon(GameInfo.GetLayoutCard(preModel.mPos).card.i1, head_load_del);
                select_icon.gameObject.SetActive(true);
                select_icon.localPosition = new Vector3(-290f + preModel.mPos * 160f, select_icon.localPosition.y, select_icon.localPosition.z);
            }
            else
            {
                head_icon.enabled = false;
                active_icon.enabled = false;
                select_icon.gameObject.SetActive(false);
            } 
            // Slots whose skill id is 0 or below count as empty and are hidden.
            for (int i = 0; i < 5; ++i)
            {
                if(mSkillInfo.my1[i].i > 0)
                {
                    skill_list[i].SetActive(true);
                    skill_list[i].transform.FindChild("Level").GetComponent<UILabel>().text = mSkillInfo.my1[i].lv.ToString();
                    skill_list[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = NewStaticData.Instance.SkillDataList.GetElement<int, List<CommonSkillData>>(mSkillInfo.my1[i].i)[0].i[0].ToString();
                }
                else
                {
                    skill_list[i].SetActive(false);
                }
            }
        }
	}

	/// <summary>
	/// Load callback for the placed card's portrait: both icons stay disabled until this sets the
	/// atlas and sprite.
	/// </summary>
	private void head_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
	{
        head_icon.enabled = true;
        active_icon.enabled = true;
        head_icon.atlas = _atlas;
        head_icon.spriteName = _us.name;
        head_icon.MakePixelPerfect();
	}

	
	/// <summary>
	/// Records the shown type as active and calls OnConfirm again, so the pending point goes in
	/// without a second tap.
	/// </summary>
	void ActiveTalentCallback(uint msgId, object msg)
	{
		// set cur Type
		m_talentType = m_show_talentType;
		btn_reset.isEnabled = true;
		Label_Reset_Btn.color = new Color(0.25f, 0.25f, 0.25f);
        OnConfirm();
	}
	
	private void ActiveTalentErrorCallback(uint msgId, object err)
	{
	}
	
	/// <summary>
	/// Rebuilds local state after a reset. The spent-talent map is emptied, unspent points revert
	/// to the bank total and the Talent_reset[1] costs are deducted locally. Every model then loses
	/// its tag before the pool and detail panel refresh.
	/// </summary>
	private void TalentPointResetCallback(uint msgId, object msg) {
        GameInfo.Bank.e = (msg as TalentEffect).e;
        mSettings.MyTalents.Clear();
		mPoints = GameInfo.Bank.TalentPoints;
        GameInfo.Bank.jb -= NewStaticData.Instance.Talent_reset[1].jb;
        GameInfo.Bank.yb -= NewStaticData.Instance.Talent_reset[1].yb;
        GameInfo.InvokeBankInfoUpdate();
        
        foreach(SelectSkillModel tmp in _guiViewPool.DataList)
        {
            tmp.points = mPoints;
            tmp.mTalentTag = null;
        }
		
        _guiViewPool.updatPoints();
        
		Label1_Value.text = mPoints.ToString();
		
		mclick(mSelectedIndex);
	}
	
	private void TalentPointResetErrorCallback(uint msgId, object err) {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(11127));
	}
	
	/// <summary>
	/// A talent's first point creates its tag with p = 1 and registers it in mSettings, which
	/// UpdateView and SkillList read later; further points only increment p. One unspent point is
	/// then removed and copied into every model before the views and detail panel refresh.
	/// </summary>
	private void AddPointCallback(uint msgId, object msg) {
		if(SoundMgr.get_single() != null) {
			SoundMgr.get_single().play_se(SeType.UI_SUC, 0f);
		}
        GameInfo.Bank.e = (msg as TalentEffect).e;
        if(preModel.mTalentTag == null)
        {
            preModel.mTalentTag = new TalentTag();
            preModel.mTalentTag.i = preModel.mTalentUnit._id;
            preModel.mTalentTag.p = 1;
            mSettings.AddTags(preModel.mTalentTag);
        }
        else
        {
            preModel.mTalentTag.p++;
        }
		
		if (_guiViewPool == null) { return; }
		
		mPoints--;
		Label1_Value.text = mPoints.ToString();
        foreach(SelectSkillModel tmp in _guiViewPool.DataList)
        {
            tmp.points = mPoints;
        }
        _guiViewPool.updatPoints();
		mclick(mSelectedIndex);
	}
	
	private void AddPointErrorCallback(uint msgId, object err) {
		Debug.Log("AddPointError!");
	}
    
    public void SetInfo(UIManager.SkillStyle style, LayoutPosition position, TeamSkillInfo info)
    {

    }
    /// <summary>
    /// Type the server reports as active; values outside 1–3 make OnConfirm offer activation first.
    /// </summary>
    private int m_talentType;
    /// <summary>
    /// Type being browsed; it indexes TeamTalentList as m_show_talentType - 1 and Talent_type
    /// directly.
    /// </summary>
    private int m_show_talentType;

    /// <summary>
    /// m_show_talentType can be set after the request, because UpdateView, which reads it, runs
    /// only from Update after the data callback has set init.
    /// </summary>
    public void SetInfo(UIManager.SkillStyle style, int tmp_talentType)
    {
        SetInfo(style, false);
        m_show_talentType = tmp_talentType;
    }


    /// <summary>
    /// Starts the WaitFlower lock, then either rebuilds at once from already-loaded data
    /// (changeNow) or requests fresh data whose callback leads to UpdateView via Update. The lock
    /// is released in UpdateView or GetInfoErrorCallback. The rest sets tab titles and which
    /// buttons exist for the style.
    /// </summary>
    public void SetInfo(UIManager.SkillStyle style, bool changeNow)
    {
        WaitFlower.get_single().begin_lock();
        if(changeNow)
        {
            mPageStyle = style;
            UpdateView();
        }
        else
        {
            mPageStyle = style;

            if(mPageStyle < UIManager.SkillStyle.PS_TalentAll)
            {
	            NetworkArgument arg = new NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                
                NetworkHandler.Instance.Request(11000u, arg, TalentRefreshCallback, GetInfoErrorCallback);
            }
            else if(mPageStyle == UIManager.SkillStyle.PS_TalentAll)
            {
                NetworkArgument arg = new NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

                NetworkHandler.Instance.Request(10600u, arg, GetTeamCallback, GetInfoErrorCallback);
                // Entering the manage page fires both of these events, one after the other.
                meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_MANAGE_PAGE);
                meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_MANAGE_PAGE_OK);
            }
        }

        playerView.SetActive(false);

        if(mPageStyle < UIManager.SkillStyle.PS_TalentAll)
        {
            title2.SetActive(true);
            title3.SetActive(true);

            activeBg1.enabled = false;
            activeBg2.enabled = false;
            activeBg3.enabled = false;

            Tip1.SetActive(false);
            Tip2.SetActive(false);
            Tip3.SetActive(false);

            titleLabel1_Bold.enabled = true;
            titleLabel1.enabled = false;
            titleLabel2_Bold.enabled = false;
            titleLabel2.enabled = true;
            titleLabel3_Bold.enabled = false;
            titleLabel3.enabled = true;


            titleLabel1_Bold.text = NLocalizer.get_single().get_info(9000386);
            titleLabel2_Bold.text = NLocalizer.get_single().get_info(9000387);
            titleLabel3_Bold.text = NLocalizer.get_single().get_info(9000388);
            titleLabel1.text = NLocalizer.get_single().get_info(9000386);
            titleLabel2.text = NLocalizer.get_single().get_info(9000387);
            titleLabel3.text = NLocalizer.get_single().get_info(9000388);

            btn_confirm.gameObject.SetActive(true);
            Label_Confirm_Btn.text = NLocalizer.get_single().get_info(496);
            btn_reset.gameObject.SetActive(true);
            btn_upgrade.gameObject.SetActive(false);
        }
        else if(mPageStyle == UIManager.SkillStyle.PS_TalentAll)
        {
            title2.SetActive(true);
            title3.SetActive(true);

            activeBg1.enabled = false;
            activeBg2.enabled = false;
            activeBg3.enabled = false;

            Tip1.SetActive(false);
            Tip2.SetActive(false);
            Tip3.SetActive(false);

            titleLabel1_Bold.enabled = true;
            titleLabel1.enabled = false;
            titleLabel2_Bold.enabled = false;
            titleLabel2.enabled = true;
            titleLabel3_Bold.enabled = false;
            titleLabel3.enabled = true;

            titleLabel1_Bold.text = NLocalizer.get_single().get_info(504);
            titleLabel2_Bold.text = NLocalizer.get_single().get_info(505);
            titleLabel3_Bold.text = NLocalizer.get_single().get_info(506);
            titleLabel1.text = NLocalizer.get_single().get_info(504);
            titleLabel2.text = NLocalizer.get_single().get_info(505);
            titleLabel3.text = NLocalizer.get_single().get_info(506);

            btn_upgrade.gameObject.SetActive(true);
            btn_confirm.gameObject.SetActive(true);
            Label_Confirm_Btn.text = NLocalizer.get_single().get_info(11201);
            Label_Upgrade_Btn.text = NLocalizer.get_single().get_info(496);
            btn_reset.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Keeps the settings and the active talent type; the view is built later by Update, and
	/// UpdateView releases the lock.
	/// </summary>
	private void TalentRefreshCallback(uint msgId, object msg) {
        var set = msg as TalentSettings;
        mSettings = set.data.settings;
        m_talentType = set.data.settings.t;
		init = true;
	}

	#region game
    
    /// <summary>
    /// Keeps the team data that SkillList, mclick and OnConfirm read; Update builds the view on the
    /// next frame.
    /// </summary>
    private void GetTeamCallback(uint msgId, object msg)
    {
        mSkillInfo = msg as TeamSkillInfo;
        
        init = true;
    }

	/// <summary>
	/// Ends the lock here, because UpdateView, which normally ends it, will not run for this load.
	/// </summary>
	private void GetInfoErrorCallback(uint msgId, object err) {
        WaitFlower.get_single().end_lock();
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg);
	}
	
    #endregion

    #region SelectSkillViewList
    
    SelectSkillView _templateView;
    SelectSkillViewPool _guiViewPool;
    /// <summary>
    /// The first call loads the item prefab and builds the template view and pool in the load
    /// callback; the pool is registered with ProcessManager and removed again in OnDestroy. Each
    /// call then resets the panel, hands the pool the new model list and shows the grid.
    /// </summary>
    void InitSkillViewList(List<SelectSkillModel> skillList)
    {
        if (_templateView == null)
        {
            ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/SkillMgrItem", (prefab) =>
            {
                GameObject go = new GameObject("SelectSkillView");
                go.transform.parent = Grid.transform;
                _templateView = go.AddComponent<SelectSkillView>();
                _templateView.Init(prefab as GameObject, Grid);
                
                _guiViewPool = new SelectSkillViewPool();
				_guiViewPool.DraggablePanel = Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
				_guiViewPool.Grid = Grid.gameObject.GetComponent<UIGrid>();
				_guiViewPool.FirstItemPos = new Vector3(-245, 0);
				_guiViewPool.ExceedLineNum = 4;
                _guiViewPool.Init(_templateView);
                
                Single<ProcessManager>.Instance.Add(_guiViewPool);
            });
        }
        _guiViewPool.PanelInit();
		_guiViewPool.DataList = skillList;
        Grid.gameObject.SetActive(true);
    }

    
    /// <summary>
    /// Builds the models for one tab and records the tab in nowTab. Each model's index is its
    /// position in the returned list, and mCount ends as the list length.
    /// </summary>
    List<SelectSkillModel> SkillList(UIManager.SkillStyle pageType, int pos)
    {
         int index = 0;
         List<SelectSkillModel> skilList = new List<SelectSkillModel>();

        if(pageType < UIManager.SkillStyle.PS_TalentAll)
        {
            this.nowTab = pos;
    	    // Talent style: only units of the shown type whose first row has pos[0] equal to the
    	    // tab are kept, each with its saved tag if mSettings has one. A unit is marked covered
    	    // when a valid type other than the shown one is active.
    	    foreach (TalentUnit tmpTalent in NewStaticData.Instance.TeamTalentList[m_show_talentType - 1].d[1].TalentUnits.Values)
    	    {
                if(tmpTalent.d[0].pos[0] == pos)
    			{
        			if (mSettings.MyTalents.Count > 0 && mSettings.MyTalents.ContainsKey(tmpTalent._id))
                    {
                        var skillModel = SelectSkillModel.Create(pageType, mSettings.MyTalents[tmpTalent._id], tmpTalent, index, this.gameObject);
                        if(m_show_talentType != m_talentType && m_talentType > 0 && m_talentType < 4)
                        {
                            skillModel.set_cover(true);
                        }
                        skillModel.points = mPoints;
                        skilList.Add(skillModel);
                    }
                    else
                    {
                        var skillModel = SelectSkillModel.Create(pageType, null, tmpTalent, index, this.gameObject);
                        if(m_show_talentType != m_talentType && m_talentType > 0 && m_talentType < 4)
                        {
                            skillModel.set_cover(true);
                        }
                        skillModel.points = mPoints;
                        skilList.Add(skillModel);
                    }
                    index++;
    			}
    		}
        }
        else if(pageType == UIManager.SkillStyle.PS_TalentAll)
        {          
            this.nowTab = pos;
            // Team style: the level defaults to 1 and takes the server level from my2. Because
            // fields of the loop variable are assigned, it is a reference type, so these writes
            // change the shared static-data entries.
            foreach(var tmpSkill in NewStaticData.Instance.TeamSkillTypeList.data[pos - 1].s)
            {
                tmpSkill.cur_lv = 1;
                foreach(var s in mSkillInfo.my2)
                {
                    if(s.i == tmpSkill._id)
                    {
                        tmpSkill.cur_lv = s.lv;
                    }
                }

                tmpSkill._id1 = tmpSkill._id;

                // th is read as flat pairs of (skill id, replacement id); for example, th = [7,
                // 12, 9, 15] sets _id1 = 15 for skill 9. Stopping at Count - 1 keeps th[i + 1] in
                // range and ignores an odd trailing entry.
                for(int i = 0 ; i < mSkillInfo.th.Count - 1; i += 2)
                {
                    if(mSkillInfo.th[i] == tmpSkill._id)
                        tmpSkill._id1 = mSkillInfo.th[i + 1];
                }

                var skillModel = SelectSkillModel.Create(tmpSkill, index, this.gameObject);
                
                // mPos is the slot 0–4 in my1 that holds this skill, or -1 when the skill is
                // unplaced.
                skillModel.mPos = - 1;
                for (int i = 0; i < 5; ++i)
                {
                    if(mSkillInfo.my1[i].i == tmpSkill._id)
                    {
                        skillModel.mPos = i;
                    }
                }
                
                skilList.Add(skillModel);
                index++;
            }
        }

         mCount = index;
        return skilList;
    }
    
    #endregion
    
    /// <summary>
    /// In talent styles the unspent count is the bank total minus every point spent on units of the
    /// shown type, but only when the shown type is the active one. For example, a total of 20 with
    /// tags of 3 and 2 leaves 15. Otherwise the raw total is shown and reset is disabled.
    /// </summary>
    public void UpdateView()
	{
        mSelectedIndex = -1;
        
        if(mPageStyle < UIManager.SkillStyle.PS_TalentAll)
        {
            Tip1.SetActive(true);
            btn_reset.gameObject.SetActive(true);
		    mPoints = GameInfo.Bank.TalentPoints;
            if(m_show_talentType != m_talentType)
            {
                Label1_Value.text = mPoints.ToString();
                btn_reset.isEnabled = false;
            }
            else
            {
    			foreach (TalentUnit tmpTalent in NewStaticData.Instance.TeamTalentList[m_show_talentType - 1].d[1].TalentUnits.Values)
    			{
        			if (mSettings.MyTalents.Count > 0 && mSettings.MyTalents.ContainsKey(tmpTalent._id))
                    {
        			    mPoints -= mSettings.MyTalents[tmpTalent._id].p;
        			}
                }

                Label1_Value.text = mPoints.ToString();
                btn_reset.isEnabled = true;
            }
            Label_Reset_Btn.color = new Color(0.25f, 0.25f, 0.25f);
            InitSkillViewList(SkillList(mPageStyle, 1));
            mclick(0);
        }
        else if(mPageStyle == UIManager.SkillStyle.PS_TalentAll)
        {
            Tip1.SetActive(false);
            btn_reset.gameObject.SetActive(false);
            
            InitSkillViewList(SkillList(mPageStyle, 1));
            mclick(0);
        }

        // Releases the lock taken in SetInfo.
        WaitFlower.get_single().end_lock();
	}
    
    /// <summary>
    /// Unregisters the pool that InitSkillViewList added to ProcessManager.
    /// </summary>
    void OnDestroy()
    {
        Single<ProcessManager>.Instance.Remove(_guiViewPool);
    }

}
