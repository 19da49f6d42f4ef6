/*
 * Runs the team talent page, where the player picks one of three talent types and then spends
 * talent points on a grid of talent items whose levels, prerequisites and effects come from
 * NewStaticData. PageStart requests the saved settings (11000), and TalentCallback passes them to
 * Init. UpdateInfo rebuilds the grid from mSettings, then UpdatePoint, UpdateState and UpdateView
 * work out the free points, which items can be raised and the detail panel. talentType is the type
 * being shown and tmp_talentType is the one the server has activated. Adding a point first
 * activates a type (11001) if none is active, then sends 11002 or 11003 while selectLock holds;
 * reset requests (11004) deduct their cost from GameInfo.Bank on the client.
 */
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UnityEngine;
using UIManager;

public class TalentViewController : Page
{
    public List<GameObject> TalentViews;
    /// <summary>
    /// Grid cells of the tree, five per row: index i maps to talent key (talentType-1)*30 + i + 16
    /// and to grid position (pos[0]-1) + (pos[1]-1)*5.
    /// </summary>
    public List<TalentItemController> TalentsList;
    /// <summary>
    /// Description labels on the type selection screen, three per type: type i owns entries i*3 to
    /// i*3+2, filled by SetSelectViewInfo.
    /// </summary>
    public List<GameObject> SelectListTalent;

    public UILabel FirstName;
    public GameObject Btns;
    public GameObject Des;
    public UILabel SecondName;
    public UILabel TalentTypeName;
    public UILabel TalentPoints;
    public UISprite TalentIcon;
    public UILabel TalentTypeName0;
    public UILabel TalentTypeName1;
    public UILabel TalentTypeName2;


    public Transform Arrow;
    public GameObject SelectView;
    public GameObject SettingView;

    /// <summary>
    /// Type currently displayed; -1 until the server reports one and again after a type reset.
    /// Values 1 to 3 index Talent_type directly and TeamTalentList after subtracting one.
    /// </summary>
    private int talentType = -1;//球员天赋类型
    /// <summary>
    /// Type the server has activated. When it is 1 to 3 and differs from talentType, UpdateState
    /// disables every item and ShowBtns shows the tip instead of the point-reset button.
    /// </summary>
    private int tmp_talentType = -1;//球员天赋类型
    public List<GameObject> Talents;
    public UILabel Label_Des;
    private string TalentType;
    private int talentPoint;
    private Settings mSettings;
    /// <summary>
    /// Callers must zero this before UpdateInfo, because UpdateInfo adds every owned talent's p to
    /// it rather than resetting it.
    /// </summary>
    private int SettedPoints;//已经点击增加属性点的数量
    /// <summary>
    /// Zero-based index into TalentsList of the selected item, or -1 for none.
    /// </summary>
    private int curSelect = -1;
    /// <summary>
    /// Item that an add-point request in flight applies to; AddPointCallback uses this instead of
    /// curSelect.
    /// </summary>
    private int pendingSelect = -1;

    public UILabel TalentItemDes;
    public UILabel TalentItemInfo1;
    public UILabel TalentItemInfo2;

    public CostMoneyBtnController MoneyBtn;
    public GameObject AddBtn;
    public TweenRotation arrow;
    public GameObject info_Btn;
    public GameObject resetTalentBtn;
    /// <summary>
    /// Flipped on every page toggle; it picks the arrow tween direction and which page name is
    /// greyed.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// Keeps Update bobbing the arrow; cleared the first time a toggle sets isFirst back to true
    /// and never set again in this class.
    /// </summary>
    private bool playArrow = true;
    private bool selectLock = false;



    /// <summary>
    /// Phase in radians for the arrow bob; x and z hold the arrow's resting coordinates, captured
    /// in OnEnable.
    /// </summary>
    private float t = 0;
    private float x, z;

    /// <summary>
    /// Shows the type-reset price (Talent_reset[0].jb) on MoneyBtn and names the three type buttons
    /// from Talent_type entries 1 to 3.
    /// </summary>
    void Awake()
    {
        MoneyBtn.number = NewStaticData.Instance.Talent_reset[0].jb;
        TalentTypeName0.text = NewStaticData.Instance.Talent_type[1].n;
        TalentTypeName1.text = NewStaticData.Instance.Talent_type[2].n;
        TalentTypeName2.text = NewStaticData.Instance.Talent_type[3].n;
    }

    /// <summary>
    /// Shows the server's error text in a confirm-only dialog; err is cast to ErrMessage.
    /// </summary>
    void GetInfoErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }
    
    /// <summary>
    /// Success handler for request 11000: copies the saved type into both type fields, keeps the
    /// settings for UpdateInfo, and rebuilds the selection screen through Init before raising
    /// ENTER_MANAGE_PAGE_OK.
    /// </summary>
    void TalentCallback(uint msgId, object msg)
    {
        Debug.Log("TalentCallback success!");
        TalentSettings response = msg as TalentSettings;
        talentType = response.data.settings.t;
        tmp_talentType = response.data.settings.t;
        mSettings = response.data.settings;
        Init();
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_MANAGE_PAGE_OK);
    }

    /// <summary>
    /// Restores the title bar's right widgets that OnEnable may have hidden, forgets the selection
    /// index and hides both views.
    /// </summary>
    void OnDisable()
    {
        TopTitleController.Instance.ShowRightWidgets(true);
        curSelect = -1;
        SelectView.SetActive(false);
        SettingView.SetActive(false);
    }

    void TalentErrorCallback(uint msgId, object err)
    {
        Debug.Log("TestNetWork: error!");
    }

 
    /// <summary>
    /// Fills the selection texts from static data, then requests the player's settings; the rest of
    /// the page is built when TalentCallback arrives, while ENTER_MANAGE_PAGE is raised at once
    /// without waiting for the answer.
    /// </summary>
    public override void PageStart()
    {
        SetSelectViewInfo();
         
        NetworkArgument req = new NetworkArgument();
        req.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(11000u, req, TalentCallback,
            GetInfoErrorCallback);

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_MANAGE_PAGE);     
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("PLBG", isAnim);
        // A lock left over from a request that never answered would otherwise block selection on
        // the next show.
        selectLock = false;
        // Update bobs the arrow around this resting x and z.
        x = Arrow.localPosition.x;
        z = Arrow.localPosition.z;

        UpdatePoint();
        bool hasRight = RightsMgr.HasRight(RightsMgr.Function.F_TEAM_HAND);

        // Without the F_TEAM_HAND right, the confirm button gets the grey sprite and a grey
        // [888888] colour prefix on its label, and the title bar's right widgets are hidden.
        if (hasRight)
        {
            transform.Find("Offset/Offset/Node1/View1/SelectView/ConfirmBtn/Background").GetComponent<UISprite>().spriteName =
            "button background_S";
            transform.Find("Offset/Offset/Node1/View1/SelectView/ConfirmBtn/Label").GetComponent<UILabel>().text =
                NLocalizer.get_single().get_info(11113);
        }
        else
        {
            TopTitleController.Instance.ShowRightWidgets(false);
            transform.Find("Offset/Offset/Node1/View1/SelectView/ConfirmBtn/Background").GetComponent<UISprite>().spriteName =
            "button background_M";
            transform.Find("Offset/Offset/Node1/View1/SelectView/ConfirmBtn/Label").GetComponent<UILabel>().text =
            "[888888]" + NLocalizer.get_single().get_info(11113);
        }
    }

    void Update()
    {
        if (playArrow)
        {
            // t advances 6 radians per second, so the arrow swings between y = -6 and 6 with a
            // period of about 1.05 s (2π/6).
            t += 6 * Time.deltaTime;
            Arrow.localPosition = new Vector3(x, (float)(6 * (Math.Sin(t))), z);
        }


    }

    /// <summary>
    /// Shows the type selection screen. A filter overlay covers the buttons of the two types other
    /// than talentType; with no valid type (for example -1 after a reset), no button is covered and
    /// the reset button is hidden as well.
    /// </summary>
    void Init()
    {
        SelectView.SetActive(true);
        SettingView.SetActive(false);
        info_Btn.SetActive(false);
        resetTalentBtn.SetActive(true);

        // The reset button shows the type-reset price.
        resetTalentBtn.transform.Find("num1").GetComponent<UILabel>().text = NewStaticData.Instance.Talent_reset[0].jb.ToString();
        switch (talentType)
        {
            case 1:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(true);
                break;
            case 2:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(true);
                break;
            case 3:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(false);
                break;
            default:
                info_Btn.SetActive(false);
                resetTalentBtn.SetActive(false);
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// For each of the three types, copies the ed text of every level-0 unit whose pos[0] is 1 into
    /// SelectListTalent, with pos[1] picking the slot: type 2 with pos[1] = 3 lands at 2*3 + 3 - 1
    /// = 8. pos[1] has to stay between 1 and 3 to remain within that type's slots.
    /// </summary>
    void SetSelectViewInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            CommonTeamTalent mData = NewStaticData.Instance.TeamTalentList[i];
            foreach (var kv in mData.d[0].TalentUnits)
            {
                if (kv.Value.d[0].pos[0] == 1)
                {
                    var mTalent = SelectListTalent[i*3 + kv.Value.d[0].pos[1] - 1];
                    mTalent.transform.Find("LabelDes").GetComponent<UILabel>().text = kv.Value.d[0].ed;
                }
            }
        }
    }
    
    /// <summary>
    /// Runs once the server has activated talentType: records it as the active type, then re-enters
    /// OnAddPoint, which now passes its activation check and sends the point for the current
    /// selection.
    /// </summary>
    void ActiveTalentCallback(uint msgId, object msg)
    {
        tmp_talentType = talentType;
        OnAddPoint();
    }

    void ActiveTalentErrorCallback(uint msgId, object err)
    {
    }


    /// <summary>
    /// Prepares the tree for talentType. It zeroes SettedPoints so that UpdateInfo can recount it,
    /// registers the page toggle handler, sets the type name and icon, and then builds the grid
    /// through UpdateInfo.
    /// </summary>
    void SetInfo()
    {
        SettedPoints = 0;
        // Each toggle flips isFirst and plays the arrow tween forward or backward; the forward
        // play also stops the bobbing arrow for good.
        GetComponent<ToggleController>().SetInfo(TalentViews, 1, 1, (obj) => {
            isFirst = !isFirst;
            if (isFirst)
            {
                arrow.Play(true);
                playArrow = false;
                FirstName.color = Color.gray;
                SecondName.color = Color.white;
            }
            else
            {
                arrow.Play(false);
                FirstName.color = Color.white;
                SecondName.color = Color.gray;
            }
        });

        // Types outside 1 to 3 leave the name, icon and page labels unchanged.
        switch (talentType)
        {
            case 1:
                TalentTypeName.text = NewStaticData.Instance.Talent_type[1].n;
                TalentIcon.spriteName = "Temp_icon 01";
                break;
            case 2:
                TalentTypeName.text = NewStaticData.Instance.Talent_type[2].n;
                TalentIcon.spriteName = "Temp_icon 02";
                break;
            case 3:
                TalentTypeName.text = NewStaticData.Instance.Talent_type[3].n;
                TalentIcon.spriteName = "Temp_icon 03";
                break;
        }
        if (talentType > 0 && talentType < 4)
        {
            FirstName.text = "Page 1";
            SecondName.text = "Page 2";
        }
        UpdateInfo();
    }

    /// <summary>
    /// Stores the refreshed settings and rebuilds the tree from them through SetInfo.
    /// </summary>
    void TalentRefreshCallback(uint msgId, object msg)
    {
        TalentSettings mTalentSettings = msg as TalentSettings;
        mSettings = mTalentSettings.data.settings;
        SetInfo();
    }

    /// <summary>
    /// 加载天赋树的数据
    /// </summary>
    void UpdateInfo()
    {
        // Each slot is Reset and then looked up among the type's level-1 units; for talentType 2
        // and i = 0 the key is 46. Slots without a unit stay empty. Owned talents get their saved
        // data and add their points to SettedPoints. talentType must be 1 to 3 here.
        for (int i = 0; i < TalentsList.Count; i++)
        {
            TalentsList[i].Reset();
            if (NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits.ContainsKey((talentType - 1) * 30 + i + 16))
            {
                TalentUnit mTalentUnit = NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits[(talentType - 1) * 30 + i + 16];
                if (mSettings.MyTalents.Count > 0 && mSettings.MyTalents.ContainsKey((talentType - 1) * 30 + i + 16))
                {
                    TalentsList[i].SetInfo(mTalentUnit, mSettings.MyTalents[(talentType - 1) * 30 + i + 16], i, TalentsList);
                    SettedPoints += mSettings.MyTalents[(talentType - 1) * 30 + i + 16].p;
                }
                else
                {
                    TalentsList[i].SetInfo(mTalentUnit, null, i, TalentsList);
                }
                // con[0] of level 0 is the prerequisite's key. Its grid index is (pos[0]-1) +
                // (pos[1]-1)*5, so pos (2,3) gives 11. A prerequisite directly left (i - index =
                // 1) or directly above (i - index = 5) gets a connector flag; any other offset
                // gets none.
                int con_id = TalentsList[i].GetInfo().d[0].con[0];
                if (con_id > 0 && NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits.ContainsKey(con_id))
                {
                    TalentLvl _pretalentlvl = NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits[con_id].d[0];
                    int index = (_pretalentlvl.pos[0] - 1) + (_pretalentlvl.pos[1] - 1) * 5;
                    if (index >= 0 && index != i)
                    {
                        if (i - index == 1)
                        {
                            TalentsList[index].PreTalentHorizontal = true;
                        }
                        else if (i - index == 5)
                        {
                            TalentsList[index].PreTalentVertical = true;
                        }
                    }
                }
            }
        }
        // UpdateState reads talentPoint, so it is set before the refresh calls below.
        talentPoint = GameInfo.Bank.TalentPoints - SettedPoints;
        UpdateView();
        UpdateState();

        UpdatePoint();
    }

    /// <summary>
    /// Free points are the bank total minus the points spent in this tree, written into the
    /// localized label in yellow.
    /// </summary>
    void UpdatePoint()
    {
        talentPoint = GameInfo.Bank.TalentPoints - SettedPoints;
        TalentPoints.text = string.Format(NLocalizer.get_single().get_info(11107), Utility.YellowColor(talentPoint.ToString()));
    }

    /// <summary>
    /// Zeroes the spent points; UpdatePoint then leaves talentPoint equal to the full bank total.
    /// </summary>
    void ResetPoints()
    {
        talentPoint = GameInfo.Bank.TalentPoints;
        SettedPoints = 0;
        UpdatePoint();
    }

    /// <summary>
    /// Opens SkillListPage with skill style id - 1 and the raw id.
    /// </summary>
    void SelectTalent(int id)
    {
        UIManager.UIHandler.Instance.ShowPage("SkillListPage",
            (page) => { page.GetComponent<SkillListPageController>().SetInfo((UIManager.SkillStyle)(id - 1), id); }, false);
    }

    /// <summary>
    /// index is 1-based, and 0 clears the selection. Clicking the selected item again, or an item
    /// whose CanSelect is false, also clears it. Clicks are ignored while an add-point request
    /// holds selectLock.
    /// </summary>
    void SelectTalentItem(int index)
    {
        if (selectLock)
        {
            return;
        }
        if (curSelect >= 0)
        {
            TalentsList[curSelect].UnSelect();
        }
        if (index == 0 || !TalentsList[index - 1].CanSelect() || index - 1 == curSelect)
        {
            curSelect = -1;
        }
        else
        {
            curSelect = index - 1;
            TalentsList[curSelect].Select();
        }
        UpdateView();
    }

    /// <summary>
    /// Shows the help dialog for the shown type; type 3 and every other value share the default
    /// texts.
    /// </summary>
    void aboutTalent()
    {
        switch (talentType)
        {
            case 1:
                UIManager.UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                    NLocalizer.get_single().get_info(9000349), NLocalizer.get_single().get_info(9000350),null,false,true,null,true);
                break;
            case 2:
                UIManager.UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                    NLocalizer.get_single().get_info(9000406), NLocalizer.get_single().get_info(9000355), null, false, true, null, true);
                break;
            default:
                UIManager.UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                    NLocalizer.get_single().get_info(9000407), NLocalizer.get_single().get_info(9000356), null, false, true, null, true);
                break;
        }
    }

    /// <summary>
    /// Fills the detail panel for the selected item, or shows the button bar when nothing is
    /// selected. TalentItemInfo1 and TalentItemInfo2 serve as scratch: at the end their texts are
    /// appended in white to TalentItemDes and then cleared.
    /// </summary>
    void UpdateView()
    {
        if (curSelect >= 0)
        {
            // The item's point count is its level, so d[curLevel] is the next level to buy and
            // d[curLevel-1] is the level owned.
            int curLevel = TalentsList[curSelect].CurPoints();
            TalentItemInfo1.text = string.Empty;
            TalentItemInfo2.text = string.Empty;
            TalentItemDes.text = string.Empty;
            ShowDes();
            if (!TalentsList[curSelect].FullPoints)//还可以增加
            {
                string str = string.Empty;
                // For the next level, con[0] is the prerequisite key and con[1] the points it
                // needs. The prerequisite's name is green when its item has at least that many
                // points and red otherwise.
                int preid = TalentsList[curSelect].GetInfo().d[curLevel].con[0];
                if (preid > 0)
                {
                    Debug.Log(">>>>>>>>>>>>GameCore.NewStaticData.Instance.TeamTalentList[talentType-1].d:" + NewStaticData.Instance.TeamTalentList[talentType - 1].d.Count);
                    if (NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits.ContainsKey(preid))
                    {
                        TalentLvl _pretalentlvl = NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits[preid].d[0];
                        int index = (_pretalentlvl.pos[0] - 1) + (_pretalentlvl.pos[1] - 1) * 5;
                        bool flag = TalentsList[index].CurPoints() >= TalentsList[curSelect].GetInfo().d[TalentsList[curSelect].CurPoints()].con[1] ? true : false;
                        if (flag)
                        {
                            str += string.Format(NLocalizer.get_single().get_info(11125),
                                Utility.GreenColor(NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits[preid].d[0].n));
                        }
                        else
                        {
                            str += string.Format(NLocalizer.get_single().get_info(11125),
                                Utility.RedColor(NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits[preid].d[0].n));
                        }
                    }
                }
                // con[2] is how many points must already be spent in this tree, checked against
                // SettedPoints: consp 5 with 3 spent shows red.
                int consp = TalentsList[curSelect].GetInfo().d[curLevel].con[2];
                if (consp > 0)
                {
                    if (preid > 0)
                    {
                        str += " and ";
                    }
                    if (consp <= SettedPoints)
                    {
                        str += string.Format(NLocalizer.get_single().get_info(11126), Utility.GreenColor(consp.ToString()));
                    }
                    else
                    {
                        str += string.Format(NLocalizer.get_single().get_info(11126), Utility.RedColor(consp.ToString()));
                    }
                }
                // With no requirement at all, the localized "none" text is shown in green.
                if (str == string.Empty)
                {
                    str = Utility.GreenColor(NLocalizer.get_single().get_info(27009)); //在"无"
                }

                TalentItemDes.text = TalentsList[curSelect].GetInfo().d[curLevel].n +
                                     string.Format(NLocalizer.get_single().get_info(11108),
                                         TalentsList[curSelect].GetInfo().d[curLevel].d, str);
                // Info1 carries the effect of the owned level (only when one is owned), and Info2
                // the effect of the next one.
                if (curLevel > 0)
                {
                    string str1 = TalentsList[curSelect].GetInfo().d[curLevel - 1].ed != null ? TalentsList[curSelect].GetInfo().d[curLevel - 1].ed : string.Empty;
                    TalentItemInfo1.text = string.Format(NLocalizer.get_single().get_info(478), str1);
                }
                string str2 = TalentsList[curSelect].GetInfo().d[curLevel].ed != null ? TalentsList[curSelect].GetInfo().d[curLevel].ed : string.Empty;
                TalentItemInfo2.text = string.Format(NLocalizer.get_single().get_info(510), str2);
                // The add button needs an item that UpdateState marked available and a free point.
                // The shown type must also be the active one, or no type may be active yet, in
                // which case OnAddPoint asks to activate it first.
                if (TalentsList[curSelect].State && (talentPoint > 0))
                {
                    if (tmp_talentType == talentType || tmp_talentType <= 0 || tmp_talentType >= 4)
                    {
                        AddBtn.SetActive(true);
                    }
                    else
                    {
                        AddBtn.SetActive(false);
                    }
                }
                else
                {
                    AddBtn.SetActive(false);
                }

                Des.transform.Find("TalentItem").transform.Find("LabelName").GetComponent<UILabel>().text =
                    TalentsList[curSelect].GetInfo().d[curLevel].n;
                Des.transform.Find("TalentItem").transform.Find("SkillIcon").GetComponent<UISprite>().spriteName =
                    TalentsList[curSelect].GetInfo().d[curLevel].i[0] + "";
                Des.transform.Find("TalentItem").transform.Find("SkillIcon").GetComponent<UISprite>().MakePixelPerfect();
                // Points are shown as the current count over d.Count, the number of levels.
                Des.transform.Find("TalentItem").transform.Find("LabelPoint").GetComponent<UILabel>().text =
                    string.Format(NLocalizer.get_single().get_info(11104), TalentsList[curSelect].CurPoints(),
                        TalentsList[curSelect].GetInfo().d.Count);
            }
            else
            {
                // A maxed item shows its last level d[curLevel-1] with no requirements and no
                // next-level effect, and the add button stays hidden.
                string st = Utility.GreenColor(NLocalizer.get_single().get_info(27009)); //在"无"
                TalentItemDes.text = TalentsList[curSelect].GetInfo().d[curLevel - 1].n + string.Format(NLocalizer.get_single().get_info(11108),
                    TalentsList[curSelect].GetInfo().d[curLevel - 1].d,st);
                if (curLevel > 0)
                {
                    string str1 = TalentsList[curSelect].GetInfo().d[curLevel - 1].ed != null
                        ? TalentsList[curSelect].GetInfo().d[curLevel - 1].ed
                        : string.Empty;
                    TalentItemInfo2.text = string.Empty;
                    TalentItemInfo1.text = string.Format(NLocalizer.get_single().get_info(478), str1);
                }

                AddBtn.SetActive(false);
                Des.transform.Find("TalentItem").transform.Find("LabelName").GetComponent<UILabel>().text =
                    TalentsList[curSelect].GetInfo().d[curLevel - 1].n;
                Des.transform.Find("TalentItem").transform.Find("SkillIcon").GetComponent<UISprite>().spriteName =
                    TalentsList[curSelect].GetInfo().d[curLevel - 1].i[0] + "";
                Des.transform.Find("TalentItem").transform.Find("SkillIcon").GetComponent<UISprite>().MakePixelPerfect();
                Des.transform.Find("TalentItem").transform.Find("LabelPoint").GetComponent<UILabel>().text =
                    string.Format(NLocalizer.get_single().get_info(11104), TalentsList[curSelect].CurPoints(),
                        TalentsList[curSelect].GetInfo().d.Count);
            }
        }
        else
        {
            ShowBtns();
        }
        if (!TalentItemInfo1.text.Equals(string.Empty))
        {
            TalentItemDes.text = TalentItemDes.text + "\n" + Utility.WhiteColor(TalentItemInfo1.text);
        }
        if (!TalentItemInfo2.text.Equals(string.Empty))
        {
            TalentItemDes.text = TalentItemDes.text + "\n" + Utility.WhiteColor(TalentItemInfo2.text);
        }
        TalentItemInfo1.text = string.Empty;
        TalentItemInfo2.text = string.Empty;
    }

    void ShowDes()
    {
        Btns.SetActive(false);
        Des.SetActive(true);
    }

    /// <summary>
    /// With an active type, shows the cost box and either the point-reset button (when the active
    /// type is shown) or the tip (when another type is shown); with no active type, all three are
    /// hidden.
    /// </summary>
    void ShowBtns()
    {
        Btns.SetActive(true);
        if (tmp_talentType > 0 && tmp_talentType < 4)
        {
            if (tmp_talentType != talentType)
            {
                Btns.transform.Find("BtnPointReset").gameObject.SetActive(false);
                Btns.transform.Find("Tip").gameObject.SetActive(true);
            }
            else
            {
                Btns.transform.Find("BtnPointReset").gameObject.SetActive(true);
                Btns.transform.Find("Tip").gameObject.SetActive(false);
            }
            Btns.transform.Find("CostMoney").gameObject.SetActive(true);
        }
        else
        {
            Btns.transform.Find("BtnPointReset").gameObject.SetActive(false);
            Btns.transform.Find("CostMoney").gameObject.SetActive(false);
            Btns.transform.Find("Tip").gameObject.SetActive(false);
        }

        Des.SetActive(false);
    }

    /// <summary>
    /// Returns to the selection screen, with filters covering the types other than the active
    /// tmp_talentType; unlike Init it leaves the info and reset buttons as they are.
    /// </summary>
    void OnBackSelect()
    {
        SelectView.SetActive(true);
        SettingView.SetActive(false);
        switch (tmp_talentType)
        {
            case 1:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(true);
                break;
            case 2:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(true);
                break;
            case 3:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(true);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(false);
                break;
            default:
                SelectView.transform.Find("Btn0/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn1/filter").gameObject.SetActive(false);
                SelectView.transform.Find("Btn2/filter").gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Point reset checks both currencies against Talent_reset[1], asks for confirmation, and then
    /// sends 11004 with resetType 2; without enough funds it opens the buy-coin dialog.
    /// </summary>
    void OnResetPoint()
    {
        if (GameInfo.Bank.yb >= NewStaticData.Instance.Talent_reset[1].yb && GameInfo.Bank.jb >= NewStaticData.Instance.Talent_reset[1].jb)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000319),
                string.Format(NLocalizer.get_single().get_info(11131), NewStaticData.Instance.Talent_reset[1].yb),
                (string msg) =>
                {
                    if (msg == "confirm")
                    {
                        NetworkArgument arg = new NetworkArgument();
                        arg.AddParam("uid", GameInfo.mUserID.ToString());
                        arg.AddParam("resetType", "2");
                        NetworkHandler.Instance.Request(11004u, arg,
                            TalentPointResetCallback, TalentPointResetErrorCallback);
                    }
                });
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, NLocalizer.get_single().get_info(9000319),
              string.Format(NLocalizer.get_single().get_info(11131), NewStaticData.Instance.Talent_reset[1].yb));
        }
    }

    /// <summary>
    /// Applies the server's e, zeroes the spent points before UpdateInfo recounts them, deducts the
    /// point-reset price locally, and rebuilds the tree from the emptied settings, keeping the
    /// active type.
    /// </summary>
    void TalentPointResetCallback(uint msgId, object msg)
    {
        GameInfo.Bank.e = (msg as TalentEffect).e;
        ResetPoints();
        UpdateBank(1);
        mSettings.MyTalents.Clear();
        UpdateInfo();
    }

    void TalentPointResetErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(11127));
    }

    /// <summary>
    /// Type reset uses the same checks against Talent_reset[0] and sends 11004 with resetType 1;
    /// without enough funds it opens the recharge dialog.
    /// </summary>
    void OnResetTalent()
    {
        if (GameInfo.Bank.yb >= NewStaticData.Instance.Talent_reset[0].yb && GameInfo.Bank.jb >= NewStaticData.Instance.Talent_reset[0].jb)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000319),
               string.Format(NLocalizer.get_single().get_info(11135)),
               (string msg) =>
               {
                   if (msg == "confirm")
                   {
                       NetworkArgument arg = new NetworkArgument();
                       arg.AddParam("uid", GameInfo.mUserID.ToString());
                       arg.AddParam("resetType", "1");
                       NetworkHandler.Instance.Request(11004u, arg,
                           TalentTypeResetCallback, TalentTypeResetErrorCallback);
                   }
               });
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, NLocalizer.get_single().get_info(9000319),
              string.Format(NLocalizer.get_single().get_info(19003)));
        }
    }

    /// <summary>
    /// type indexes Talent_reset: 0 is the type-reset price and 1 the point-reset price. Both
    /// currencies are deducted on the client before bank listeners are notified.
    /// </summary>
    void UpdateBank(int type)
    {
        GameInfo.Bank.jb -= NewStaticData.Instance.Talent_reset[type].jb;
        GameInfo.Bank.yb -= NewStaticData.Instance.Talent_reset[type].yb;
        GameInfo.InvokeBankInfoUpdate();
    }

    /// <summary>
    /// Clearing both type fields to -1 along with the owned talents makes Init show the selection
    /// screen with no filter and the reset button hidden.
    /// </summary>
    void TalentTypeResetCallback(uint msgId, object msg)
    {
        GameInfo.Bank.e = (msg as TalentEffect).e;
        ResetPoints();
        UpdateBank(0);
        talentType = -1;
        tmp_talentType = -1;
        mSettings.MyTalents.Clear();
        Init();

    }

    void TalentTypeResetErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    /// <summary>
    /// Works in two stages. With no active type, it asks to activate talentType for
    /// Talent_reset[0].jb and sends 11001, and ActiveTalentCallback then calls back here. With an
    /// active type, it sends one point for the selection if the item is not maxed and a point is
    /// free.
    /// </summary>
    void OnAddPoint()
    {
        if (tmp_talentType <= 0 || tmp_talentType > 3)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000319),
                string.Format(NLocalizer.get_single().get_info(9000367), NewStaticData.Instance.Talent_reset[0].jb, NewStaticData.Instance.Talent_type[talentType].n), (string msg) =>
                {
                    if (msg != "confirm")
                    {
                        return;
                    }
                    NetworkArgument arg = new NetworkArgument();
                    arg.AddParam("uid", GameInfo.mUserID.ToString());
                    arg.AddParam("typeId", talentType.ToString());
                    NetworkHandler.Instance.Request(11001u, arg,
                        ActiveTalentCallback, ActiveTalentErrorCallback);
                });
            return;
        }

        if (curSelect >= 0 && !TalentsList[curSelect].FullPoints && talentPoint > 0)
        {
            // The lock blocks changing the selection until the server answers.
            // AddPointCallback applies the point to the talent selected here. Both callbacks release it.
            selectLock = true;
            pendingSelect = curSelect;
            // A talent's first point uses request 11002 and later points use 11003; both send the
            // same parameters and share the same callbacks.
            if (TalentsList[curSelect].CurPoints() == 0)
            {
                NetworkArgument arg = new NetworkArgument();
                arg.AddParam("uid", GameInfo.mUserID.ToString());
                arg.AddParam("categoryId", "1");
                arg.AddParam("talentId", TalentsList[curSelect].GetInfo()._id.ToString());
                NetworkHandler.Instance.Request(11002u, arg,
                    AddPointCallback, AddPointErrorCallback);
            }
            else
            {
                NetworkArgument arg = new NetworkArgument();
                arg.AddParam("uid", GameInfo.mUserID.ToString());
                arg.AddParam("categoryId", "1");
                arg.AddParam("talentId", TalentsList[curSelect].GetInfo()._id.ToString());
                NetworkHandler.Instance.Request(11003u, arg,
                    AddPointCallback, AddPointErrorCallback);
            }
        }
    }

    /// <summary>
    /// Sets each item's State, which gates the add button. Showing a type other than the active one
    /// disables every item, items without data are disabled, and maxed items stay enabled.
    /// </summary>
    void UpdateState()
    {
        for (int i = 0; i < TalentsList.Count; i++)
        {
            if (tmp_talentType > 0 && tmp_talentType < 4 && talentType != tmp_talentType)
            {
                TalentsList[i].State = false;
                continue;
            }
            if (TalentsList[i].GetInfo() == null)
            {
                TalentsList[i].State = false;
            }
            else if (TalentsList[i].FullPoints)
            {
                TalentsList[i].State = true;
            }
            else
            {
                // The next level is blocked if the prerequisite item lacks con[1] points, if fewer
                // than con[2] points are spent in the tree, or if the item has no points and none
                // are free; con[2] = 5 with SettedPoints = 3 disables it.
                int consp = TalentsList[i].GetInfo().d[TalentsList[i].CurPoints()].con[2];
                int preid = TalentsList[i].GetInfo().d[TalentsList[i].CurPoints()].con[0];
                bool flag = true;
                if (preid > 0 && NewStaticData.Instance.TeamTalentList[talentType-1].d[1].TalentUnits.ContainsKey(preid))
                {
                    TalentLvl _pretalentlvl = NewStaticData.Instance.TeamTalentList[talentType - 1].d[1].TalentUnits[preid].d[0];
                    int index = (_pretalentlvl.pos[0] - 1) + (_pretalentlvl.pos[1] - 1) * 5;
                    flag = TalentsList[index].CurPoints() >= TalentsList[i].GetInfo().d[TalentsList[i].CurPoints()].con[1] ? true : false;
                }
                if ((TalentsList[i].CurPoints() == 0 && talentPoint == 0) || consp > SettedPoints || flag == false)
                {
                    TalentsList[i].State = false;
                }
                else
                {
                    TalentsList[i].State = true;
                }
            }
        }
    }

    /// <summary>
    /// Applies the point to pendingSelect and counts it as spent, then refreshes in order:
    /// UpdatePoint sets talentPoint, which UpdateState reads, and UpdateState sets State, which
    /// UpdateView reads for the add button. The lock is released last.
    /// </summary>
    void AddPointCallback(uint msgId, object msg)
    {
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_SUC);
        }
        GameInfo.Bank.e = (msg as TalentEffect).e;
        TalentsList[pendingSelect].AddPoint();
        SettedPoints += 1;
        UpdatePoint();
        UpdateState();
        UpdateView();
        selectLock = false;
    }

    /// <summary>
    /// Releases the lock without changing any point counts, so the selection can change again.
    /// </summary>
    void AddPointErrorCallback(uint msgId, object err)
    {
        selectLock = false;
        Debug.Log("AddPointError!");
    }

    /// <summary>
    /// Button handler that turns the tree toggle to the first page; second_talent_b turns it to the
    /// second.
    /// </summary>
    void first_talent_b()
    {
        GetComponent<ToggleController>().TurnLeft();
    }
    void second_talent_b()
    {
        GetComponent<ToggleController>().TurnRight();
    }

    
}
