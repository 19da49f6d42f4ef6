/*
 * Builds the team skill page from the server's team skill info and the static skill tables, and
 * switches between the skill list and the five-slot skill setting view. PageStart requests the
 * info. GetTeamCallback stores it in mSkillInfo, fills the setting slots and lays out pooled
 * SkillItem prefabs in three tables. Selection and upgrade events from those items reach this page
 * through EventManager. They toggle curSelect, merge new levels into mSkillInfo and redraw the
 * description panel in UpdateView. isSetTab decides whether the upgrade button or the description
 * panel is shown and what the tab button says.
 */
using UnityEngine;


using System.Collections.Generic;
using System;
using System.Linq;
using GameCore;
using NetworkFrame;
using meltania;
using ResourceLoad;

public class TeamSkillView : Page
{
    public Transform TopTable;
    public Transform CenterTable;
    public Transform BottomTable;
    public GameObject BottomTip;

    public UILabel GoldValue;

    public StepsUnitController steps;

    public UILabel Btn_Label;
    /// <summary>
    /// True while the setting view is shown; SwitchTab flips it and UpdateView and OnEnable read
    /// it.
    /// </summary>
    private bool isSetTab = false;

    public GameObject SkillView;
    public GameObject SetView;
    public List<UITexture> portraits;
    public List<UISprite> skillIcons;
    public List<UILabel> skillNames;
    public List<UISprite> plusList;
    public List<UILabel> LvList;
    public List<UISprite> LvBgList;
    public List<UISprite> SpriteLvList;
    public UIButton btn;
    public GameObject des;
    /// <summary>
    /// Null until GetTeamCallback runs; UpdateInfo and UpdateSkillSetting index into it and so
    /// depend on that reply having arrived.
    /// </summary>
    private TeamSkillInfo mSkillInfo;
    /// <summary>
    /// The skill item whose description is shown, or null; TeamSkillSelect keeps at most one item
    /// marked as selected.
    /// </summary>
    private GameObject curSelect;

    public UILabel des1;
    public UILabel des2;
    public UILabel des3;

    /// <summary>
    /// Pool of SkillItem instances reused across GetTeamCallback calls, in the order top, center,
    /// bottom.
    /// </summary>
    private List<GameObject> Items = new List<GameObject>();

    void Awake()
    {
        curSelect = null;
        // The listeners are removed in OnDestroy with the same handlers, so the pair must stay
        // matched.
        EventManager.Instance.AddListener<GameObject>("TeamSkillSelect", TeamSkillSelect);
        EventManager.Instance.AddListener<TeamSkillUpgrade>("TeamSkillUpgrade", UpdateInfo);

        isSetTab = false;
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<GameObject>("TeamSkillSelect", TeamSkillSelect);
        EventManager.Instance.RemoveListener<TeamSkillUpgrade>("TeamSkillUpgrade", UpdateInfo);
    }

    void TeamSKillSelect()
    {
        // Clears the current selection.
        TeamSkillSelect(null);
    }

    /// <summary>
    /// Clicking the selected item again, or passing null, deselects it; any other item replaces the
    /// old selection. The previous item is always unmarked first, so two items are never marked at
    /// once.
    /// </summary>
    void TeamSkillSelect(GameObject item)
    {
        if (curSelect != null)
        {
            curSelect.GetComponent<SkillItemController>().Selected(false);
        }
        if (item == null || curSelect == item)
        {
            curSelect = null;
        }
        else
        {
            curSelect = item;
            curSelect.GetComponent<SkillItemController>().Selected(true);
        }
        UpdateView();
    }

    void UpdateView()
    {
        // With nothing selected, or in the setting tab, the upgrade button is shown instead of the
        // description.
        if (curSelect == null || isSetTab)
        {
            btn.gameObject.SetActive(true);
            des.SetActive(false);
        }
        else
        {
            btn.gameObject.SetActive(false);
            des.SetActive(true);
            SkillLevel info = curSelect.GetComponent<SkillItemController>().GetInfo();
            // Negative levels are treated as 0, so row [lv] of the skill table is the next level
            // and row [lv - 1] the current one.
            int lv = Math.Max(info.cur_lv, 0);
            if (lv == 0)
            {
                // At level 0 there is no current effect: des1 shows the name from row 0 with "Lv.
                // 0" and a red note, des2 is cleared and des3 shows row 0 as the next effect.
                des1.text = NLocalizer.get_single().get_format_info(53137,
                    (GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1)[lv].n.ToString() + Utility.OrangeColor(" Lv. " + lv))) +
                    Utility.RedColor(NLocalizer.get_single().get_info(53234));

                des2.text = string.Empty;
                des3.text = NLocalizer.get_single().get_format_info(510,
                    GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1)[lv].d);
            }
            else if (lv > 0)
            {
                // For lv 2 in a five-row table, des2 shows row 1 as the current effect.
                des2.text = NLocalizer.get_single().get_format_info(478,
                    GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1)[lv - 1].d);
                // While a higher row exists, des1 adds the upgrade cost TeamSkillCostList.data[lv]
                // times info.a, and des3 shows row lv as the next effect. For lv 2 that is data[2]
                // * a and row 2.
                if (lv < GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1).Count)
                {
                    des1.text = NLocalizer.get_single().get_format_info(53137,
                        (GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1)[lv - 1].n.ToString() + Utility.OrangeColor(" Lv. " + lv))) +
                        NLocalizer.get_single().get_format_info(53232,
                        Utility.GreenColor((GameCore.NewStaticData.Instance.TeamSkillCostList.data[lv] * info.a).ToString()));

                    des3.text = NLocalizer.get_single().get_format_info(510,
                        GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1)[lv].d);
                }
                else
                {
                    // At the top level, des1 ends with a red note instead of a cost and des3 is
                    // cleared.
                    des1.text = NLocalizer.get_single().get_format_info(53137,
                        (GameCore.NewStaticData.Instance.SkillDataList.GetElement(info._id1)[lv - 1].n.ToString() + Utility.OrangeColor(" Lv. " + lv))) +
                        Utility.RedColor(NLocalizer.get_single().get_info(53233));
                    des3.text = string.Empty;
                }
            }
        }
    }

    public void OnUpgrade()
    {
        if(curSelect != null)
            curSelect.GetComponent<SkillItemController>().Upgrade();
    }

    /// <summary>
    /// Handles the upgrade event. It refreshes the gold label and copies both slot arrays from the
    /// reply into mSkillInfo before redrawing.
    /// </summary>
    void UpdateInfo(TeamSkillUpgrade upgradeInfo)
    {
        GoldValue.text = GameCore.GameInfo.Bank.yb.ToString();
        mSkillInfo.my1 = upgradeInfo.my1;
        mSkillInfo.my2 = upgradeInfo.my2;
        UpdateView();
    }

#region life cycle
    void Start()
    {
    }

    protected void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG06", this.isAnim);

        this.GoldValue.text = GameCore.GameInfo.Bank.yb.ToString();


        // Without this right, the top bar's right widgets are hidden and the tab button label gets
        // an NGUI color tag prefix.
        bool hasIns = RightsMgr.HasRight(meltania.R.Instructor);
        if (hasIns)
        {
            base.transform.Find("Offset/Offset/Node2/View2/Panel/Button/Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(11201);
        }
        else
        {
            TopTitleController.Instance.ShowRightWidgets(false);
      
            base.transform.Find("Offset/Offset/Node2/View2/Panel/Button/Label").GetComponent<UILabel>().text = "[888888]" + NLocalizer.get_single().get_info(11201);
        }

        // Reopening in the setting tab overrides the label just set above. Only the skill tab
        // clears the page caches.
        if (isSetTab)
        {          
            base.transform.Find("Offset/Offset/Node2/View2/Panel/Button/Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(498);
        }
        else
        {
            Single<UIManager.UIHelper>.Instance.ClearPageCaches();
        }      

    }

    void OnDisable()
    {
        // Restores the right widgets that OnEnable may have hidden.
        TopTitleController.Instance.ShowRightWidgets(true);
    }   
#endregion

    public override void PageStart()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

        // Success goes to GetTeamCallback and failure to GetInfoErrorCallback.
        NetworkHandler.Instance.Request(10600u, arg, GetTeamCallback, GetInfoErrorCallback);

        ClientEventSys.get_single().send_event(ClientEventType.ENTER_MANAGE_PAGE);
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_MANAGE_PAGE_OK);
    }

    private void GetInfoErrorCallback(uint msgId, object err)
    {
        // Assumes err is an ErrMessage; any other type leaves the cast null.
        UIManager.UIHandler.Instance.ShowDialog(
            UIManager.DialogStyle.DS_ConfirmOnly,
            string.Empty, (err as ErrMessage).msg);
    }


    /// <summary>
    /// Draws slot i from the layout card and mSkillInfo.my1[i]. Portrait and icon load through
    /// callbacks, so the labels and sprites set here can appear before the images. The lists must
    /// hold at least i + 1 entries.
    /// </summary>
    public void UpdateSkillSetting(int i)
    {
        skillNames[i].text = string.Empty;
        LvList[i].text = string.Empty;
        // An empty slot still shows a portrait, the fixed "10000" one.
        if (GameCore.GameInfo.GetLayoutCard(i) != null)//空的还是要显示
        {
            ResourceLoad.TextureHandler.Instance.LoadPortrait(GameCore.GameInfo.GetLayoutCard(i).card._id.ToString(), (tex) =>
            {
                portraits[i].mainTexture = tex;
                portraits[i].MakePixelPerfect();
            });

        }
        else
        {
            ResourceLoad.TextureHandler.Instance.LoadPortrait("10000", (tex) =>
            {
                portraits[i].mainTexture = tex;
                portraits[i].MakePixelPerfect();
            });
        }
        


        // A skill id above 0 means the slot holds a skill.
        if (mSkillInfo.my1[i].i > 0)
        {
            // The icon is taken from the row for the current level. Level 3 uses row 2; level 0 is
            // clamped to row 0.
            int slv = Math.Max(mSkillInfo.my1[i].lv - 1, 0);
            var cdata = GameCore.NewStaticData.Instance.SkillDataList.GetElement(mSkillInfo.my1[i].i)[slv];
            int iconId = cdata.i[0];

            SpriteHandler.Instance.LoadIcon(iconId, (atlas, sprite) =>
            {
                skillIcons[i].enabled = true;
                skillIcons[i].atlas = atlas;
                skillIcons[i].spriteName = sprite.name;
                skillIcons[i].MakePixelPerfect();
            });

            plusList[i].enabled = false;
            skillNames[i].text = GameCore.NewStaticData.Instance.SkillDataList[mSkillInfo.my1[i].i][0].n;
            var slvSprite = SpriteLvList[i];
            var iconSlv = GameCore.GameInfo.GetSkillLV(mSkillInfo.my1[i].lv);
            slvSprite.spriteName = iconSlv;
            // GetSkillLV returning an empty string hides the level sprite.
            slvSprite.enabled = iconSlv == string.Empty ? false:true;
            LvList[i].text = mSkillInfo.my1[i].lv + " / 10";
            LvBgList[i].enabled = true;
        }
        else
        {
            skillIcons[i].enabled = false;
            // Empty skill slot: the plus marker is shown and all level widgets are hidden.
            plusList[i].enabled = true;
            skillNames[i].text = string.Empty;
            SpriteLvList[i].enabled = false;
            LvList[i].text = string.Empty;
            LvBgList[i].enabled = false;
        }
    }

    private void UpdateSkillSettingView()
    {
        // Slots 0 to 4 inclusive, so five slots.
        for (var i = 0; i <= 4; i++)
            UpdateSkillSetting(i);
    }

    private void GetTeamCallback(uint msgId, object msg)
    {
        // msg is cast with as, so a reply of another type leaves mSkillInfo null.
        mSkillInfo = msg as TeamSkillInfo;
        UpdateSkillSettingView();
       
        // One running index across all three groups, so pool items are handed out in order. With
        // groups of 4, 3 and 2 skills, items 0–3 go to the top table, 4–6 to the center and 7–8 to
        // the bottom. A later call reuses those nine and reparents them as needed.
        int idx = 0;

        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/SkillItem",(prefab) =>
            {

            foreach (SkillLevel j in GameCore.NewStaticData.Instance.TeamSkillTypeList.data[0].s)
            {
                // The pool grows only when a group needs more items than already exist.
                if (idx >= Items.Count)
                {
                    GameObject item = ResourceHandler.Instance.Instantiate(prefab, TopTable);
                    item.transform.localPosition = new Vector3(0, 0, 0);
                    Items.Add(item);
                }
                Items[idx].transform.parent = TopTable;
                Items[idx].GetComponent<SkillItemController>().SetInfo(j, mSkillInfo);
                idx++;
            }
            // Each grid is repositioned after its items are reparented so the layout includes
            // them.
            TopTable.GetComponent<UIGrid>().Reposition();

            foreach (SkillLevel j in GameCore.NewStaticData.Instance.TeamSkillTypeList.data[1].s)
            {
                if (idx >= Items.Count)
                {
                    GameObject item = ResourceHandler.Instance.Instantiate(prefab, CenterTable);
                    item.transform.localPosition = new Vector3(0, 0, 0);
                    Items.Add(item);
                }
                Items[idx].transform.parent = CenterTable;
                Items[idx].GetComponent<SkillItemController>().SetInfo(j, mSkillInfo);
                idx++;
            }
            CenterTable.GetComponent<UIGrid>().Reposition();

            foreach (SkillLevel j in GameCore.NewStaticData.Instance.TeamSkillTypeList.data[2].s)
            {
                if (idx >= Items.Count)
                {
                    GameObject item = ResourceHandler.Instance.Instantiate(prefab, BottomTable);
                    item.transform.localPosition = new Vector3(0, 0, 0);
                    Items.Add(item);
                }
                Items[idx].transform.parent = BottomTable;
                Items[idx].GetComponent<SkillItemController>().SetInfo(j, mSkillInfo);
                idx++;
            }
            BottomTable.GetComponent<UIGrid>().Reposition();
        });
        // Runs once the prefab load has been requested, independent of when the load callback
        // fills the tables.
        UpdateView();

    }
     
    /// <summary>
    /// Toggles between the skill list and the setting view. Entering the setting view redraws all
    /// five slots first and then sends the two setting-view events.
    /// </summary>
    private void SwitchTab()
    {
        if (isSetTab)
        {
            Btn_Label.text = NLocalizer.get_single().get_info(11201);
            SkillView.SetActive(true);
            SetView.SetActive(false);
            isSetTab = false;            
        }
        else
        {
            Btn_Label.text = NLocalizer.get_single().get_info(498);

            UpdateSkillSettingView();
            SkillView.SetActive(false);
            SetView.SetActive(true);
            isSetTab = true;            
            ClientEventSys.get_single().send_event(ClientEventType.ENTER_TEAM_SKILL_SET);
            ClientEventSys.get_single().send_event(ClientEventType.ENTER_TEAM_SKILL_SET_OK);            
        }       
    }

    private void GetTeamErrorCallback(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(
            UIManager.DialogStyle.DS_ConfirmOnly,
            string.Empty, "Get Team Info Error!");
    }

    private void SetTeamSkill(int pos)
    {
    }
}
