/*
 * Builds the achievement page: a row of category tabs and a three-column grid of achievement
 * cards, filled from a server reply and from the static achievement tables. PageStart requests the
 * data, and the page's info_del stores it in m_mar, builds the tabs once, then calls
 * refresh_class. refresh_class groups the selected category's static entries by chain key c into
 * pooled AchievementItem cards. refresh_detail then moves each card past its claimed entries,
 * applies progress, sorts and lays out the cards, and syncs the selected card into the detail
 * panel. A card's claim reply adds its id to m_mar's claimed list and rebuilds the category.
 * AchievementReporter separately passes the google ids of completed entries to
 * MainMgr.doAndroidAch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIManager;
using UnityEngine;
using NetworkFrame;
using GameCore;
using meltania;

/// <summary>
/// One card in the grid, showing the current step of a chain of entries that share chain key c. It
/// also owns a lazily created detail popup that lists the rewards.
/// </summary>
public class AchievementItem
{
    /// <summary>
    /// The numeric order matters: _compass sorts higher values first, so CLAIM (3) cards come
    /// before IDLE (2), then LIMIT (1), then FINISH (0). refresh_head and the page's back_b test
    /// for FINISH as (int)m_state == 0.
    /// </summary>
    public enum State
    {
        FINISH,LIMIT,IDLE,CLAIM,ACTIVITY
    }
    /// <summary>
    /// Set by set_claim when every entry in the chain is already claimed, and by info_del after a
    /// successful claim. refresh_num then reports FINISH rather than CLAIM. The page clears it with
    /// close_claim before each refresh.
    /// </summary>
    public bool m_claim = false;
    private GameObject m_go;
    public AchListData m_data;
    private UILabel m_name_label;
    private UILabel m_info_label;
    public int m_max_num = 0;
    public int m_current_num = 0;
    public State m_state = State.IDLE;
    /// <summary>
    /// Progress ratio current/max from set_num, used only as the second sort key in _compass.
    /// </summary>
    private float m_finish_offset = 0;
    private UILabel m_num_label;
    private UISprite m_offset;
    private UISprite m_finish_sprite;
    private UISprite m_head_sprite;
    private UISprite m_arrow_sprite;
    private UISprite m_head_s_sprite;
    private UISprite m_back_sprite;
    private UILabel m_tip_label;
    private UISprite m_bg;
    private GameObject m_tip_mask;
    /// <summary>
    /// Ordered entries of one chain, pushed in AchList enumeration order. set_claim drops claimed
    /// entries from the front, so Peek is the step being shown.
    /// </summary>
    public Queue<AchListData> m_ach_queue = new Queue<AchListData>();
    private GameObject m_detail_p;
    private bool m_detail = false;
    public int m_index = 0;
    /// <summary>
    /// Count of claimed steps that have a successor. It is shown as m_level + 1 in the level
    /// number.
    /// </summary>
    public int m_level = 0;
    private PataNumer m_level_num;
    public int m_cid = 0;
    public int m_mid = 0;
    private int m_icon;
    /// <summary>
    /// Instantiates the DetailPref from the page singleton, so the page must exist before any card
    /// is built. The card is parented under the scroll root, and each child widget is looked up by
    /// path, which throws if the prefab lacks one.
    /// </summary>
    public AchievementItem(Transform _root)
    {
        m_go = UnityEngine.Object.Instantiate(AchievementPageControl.get_single().DetailPref) as GameObject;
        m_go.transform.parent = _root;
        m_go.transform.localScale = Vector3.one;
        m_name_label = m_go.transform.Find("Name").GetComponent<UILabel>();
        m_info_label = m_go.transform.Find("Info").GetComponent<UILabel>();
        m_tip_label = m_go.transform.Find("TipMask/Tip").GetComponent<UILabel>();
        m_num_label = m_go.transform.Find("Num").GetComponent<UILabel>();
        m_offset = m_go.transform.Find("Progress Bar/Foreground").GetComponent<UISprite>();
        m_finish_sprite = m_go.transform.Find("Finish").GetComponent<UISprite>();
        m_head_sprite = m_go.transform.Find("Head").GetComponent<UISprite>();
        m_head_s_sprite = m_go.transform.Find("HeadS").GetComponent<UISprite>();
        m_back_sprite = m_go.transform.Find("Back").GetComponent<UISprite>();
        m_level_num = m_go.transform.Find("LevelNum").GetComponent<PataNumer>();
        m_arrow_sprite = m_go.transform.Find("Arrow").GetComponent<UISprite>();
        m_bg = m_go.transform.FindChild("Back").GetComponent<UISprite>();
        m_tip_mask = m_go.transform.FindChild("TipMask").gameObject;
        m_level_num.tail_str = "h";

    }
    /// <summary>
    /// Comparison for List.Sort: higher state first, then higher finish ratio, then ascending text
    /// from get_name. For example, two IDLE cards at 0.8 and 0.3 sort 0.8 first.
    /// </summary>
    public static int _compass(AchievementItem _it1,AchievementItem _it2)
    {
        if (_it1.m_state > _it2.m_state)
        {
            return -1;
        }
        if (_it1.m_state < _it2.m_state)
        {
            return 1;
        }
        if (_it1.m_finish_offset > _it2.m_finish_offset)
        {
            return -1;
        }
        if (_it1.m_finish_offset < _it2.m_finish_offset)
        {
            return 1;
        }
        return string.Compare(_it1.get_name(), _it2.get_name());
    }
    /// <summary>
    /// Returns the d field, which set_info also writes to the info label, not the title field t.
    /// </summary>
    public string get_name()
    {
        return m_data.d;
    }
    /// <summary>
    /// Called when a pooled card is reused for another chain, so entries and level from the
    /// previous category do not carry over.
    /// </summary>
    public void reset()
    {
        m_ach_queue.Clear();
        m_level = 0;
    }


    /// <summary>
    /// Points the card's Back button at the page object with the card's sorted index as key. The
    /// page's handlers then use that index to reach m_current_list, so it must be called after
    /// sorting.
    /// </summary>
    public void set_index(int _index)
    {
        m_index = _index;
        var obj = m_go.transform.Find("Back").GetComponent<UIButtonKeyMessage>();
        if (obj != null)
        {
            obj.target = AchievementPageControl.get_single().gameObject;
            obj.key = _index;
        }
    }
    /// <summary>
    /// Later pushes overwrite m_cid, m_mid and m_icon, but entries of one chain are grouped by c,
    /// so the values come from the last entry pushed.
    /// </summary>
    public void push(AchListData _data)
    {
        m_ach_queue.Enqueue(_data);
        m_cid = _data.c;
        m_mid = _data.mid;
        m_icon = _data.icon;
    }
    /// <summary>
    /// Shows the card for one entry and resets the progress to 0 out of the entry's p. set_num must
    /// run afterwards to restore the real amount before refresh_num.
    /// </summary>
    public void set_info(AchListData _data)
    {
        m_go.SetActive(true);
        m_data = _data;
        m_name_label.text = _data.t;
        m_info_label.text = _data.d;
        m_max_num = m_data.p;
        m_current_num = 0;
        refresh_num();
        switch_mode(false);
    }
    private List<ItemGroupInfoItem> item_list = new List<ItemGroupInfoItem> ();
    /// <summary>
    /// Caches the popup's reward slots on first use, then hides them all. It finds the reward
    /// record with a linear search for an id equal to this entry's id, and shows at most four
    /// rewards with a positive amount, using the first icon or 0 when none. With no record found,
    /// every slot stays hidden.
    /// </summary>
    private void init_award()
    {
        if (item_list.Count <= 0) {
            foreach (var item in m_detail_p.GetComponentsInChildren<ItemGroupInfoItem>()) {
                item_list.Add(item);
            }
        }

        foreach (var item in item_list) {
            item.gameObject.SetActive(false);
        }

        var reward_data = (AchRewardData)null;
        
        foreach (var item in NewStaticData.Instance.AchRewardList) {
            if (item.Value.id == m_data.id) {
                reward_data = item.Value;
                break;
            }
        }

        if (reward_data != null) {
            var index = 0;
            if (reward_data.reward != null) {
                foreach (var item in reward_data.reward) {
                    if (item.a > 0) {
                        if (index >= 4) {
                            break;
                        }
                        item_list[index].Show(new ShowElement(item.icon != null && item.icon.Count > 0 ? item.icon[0] : 0, item.n, item.a, item.q), true, true, false);
                        item_list[index].gameObject.SetActive(true);
                        ++index;
                    }
                }
            }
        }

    }

    int mc_indev_d_height = 235;
    int mc_indev_s_height = 190;
    /// <summary>
    /// Places the card in a three-column grid with a step of 190. For example, index 4 gives row 1
    /// and column 1, so the position is (190, -190, 0).
    /// </summary>
    public void refresh_pos(int index)
    {
        int row = (int)Mathf.FloorToInt(index / 3f);
        int coloum = index % 3;
        m_go.transform.localPosition = new Vector3(mc_indev_s_height * coloum, -mc_indev_s_height * row, 0);
    }

    /// <summary>
    /// The detail popup is instantiated only on the first open and reused afterwards. The rewards
    /// are rebuilt each time it opens.
    /// </summary>
    public void switch_mode(bool _detail)
    {
        m_detail = _detail;
        if (m_detail)
        {
			if(m_detail_p == null)
			{
	            m_detail_p = UnityEngine.Object.Instantiate(AchievementPageControl.get_single().detail_detail_pref) as GameObject;
	            m_detail_p.transform.localScale = Vector3.one;
	            m_detail_p.transform.localPosition = Vector3.zero;
			}
            init_award();
        }
        if (m_detail_p != null)
        {
            m_detail_p.SetActive(_detail);
        }
        if (m_detail)
        {
            // The arrow turns 180 degrees while the detail is open and returns to identity when
            // closed.
            m_arrow_sprite.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else
        {
            m_arrow_sprite.transform.localRotation = Quaternion.identity;
        }
    }

    public void switch_mode()
    {
        switch_mode(!m_detail);
    }

    /// <summary>
    /// Only hides the object. The card stays in the page's pool for reuse by refresh_class.
    /// </summary>
    public void release()
    {
        m_go.SetActive(false);
    }

    public int get_mid()
    {
        return m_mid;
    }

    public int get_id()
    {
        return m_data.id;
    }

    /// <summary>
    /// Looks up the jump entry at key typeID * 100 + targetID (typeID 1011 and targetID 12 give
    /// 101112) and parses its access value as an int. It then checks the player's level, VIP level
    /// or both against that right. On failure it writes the right's message into the tip label and
    /// returns false. A right of none of these kinds passes. refresh_num checks that the key exists
    /// before calling this.
    /// </summary>
    private bool check_can_go()
    {
        int access = 0;
        access = int.Parse(NewStaticData.Instance.HowToJumpToList.GetElement(m_data.typeID *100 + m_data.targetID).access);
        
        if (RightsMgr.GetRight(access).IsLevel)
        {
            if (GameInfo.Bank.lv >= RightsMgr.GetRight(access).lv)
            {
                return true;
            }
            m_tip_label.text = RightsMgr.GetRight(access).msg;
            return false;
        }
        else if (RightsMgr.GetRight(access).IsVipLevel)
        {
            if (GameInfo.Bank.vip >= RightsMgr.GetRight(access).vip)
            {
                return true;
            }
            m_tip_label.text = RightsMgr.GetRight(access).msg;
            return false;
        }
        else if (RightsMgr.GetRight(access).IsLevelAndVip)
        {
            if (GameInfo.Bank.vip >= RightsMgr.GetRight(access).vip && GameInfo.Bank.lv >= RightsMgr.GetRight(access).lv)
            {
                return true;
            }
            m_tip_label.text = RightsMgr.GetRight(access).msg;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Works out the state from the progress. Below the maximum, the card is IDLE only if it has a
    /// positive typeID, a jump entry and passes check_can_go, and LIMIT otherwise. At or above the
    /// maximum it is FINISH if claimed and CLAIM if not.
    /// </summary>
    public void refresh_num()
    {
        if (m_current_num < m_max_num)
        {
            m_state = State.IDLE;
            if (m_data.typeID > 0)
            {
                if (NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.typeID * 100 + m_data.targetID))
                {
                    if (check_can_go())
                    {
                        m_state = State.IDLE;
                    }
                    else
                    {
                        m_state = State.LIMIT;
                    }
                }

                else
                {
                    m_state = State.LIMIT;
                }
            }
            else
            {
                m_state = State.LIMIT;
            }
            m_finish_sprite.enabled = false;
            m_level_num.tail_str = "h";
        }
        else
        {
            if (m_claim)
            {
                m_state = State.FINISH;
                m_finish_sprite.enabled = true;
            }
            else
            {
                m_state = State.CLAIM;
                m_finish_sprite.enabled = false;
            }
            m_level_num.tail_str = string.Empty;
        }

        // The progress bar width scales to current/max of 283 at a fixed height of 18. For
        // example, 3 out of 10 gives about 84.9.
        m_num_label.text = m_current_num+"/"+m_max_num;
        m_offset.transform.localScale = new Vector3((((float)m_current_num) / ((float)m_max_num) * m_max_lenght), 18, 1);
        refresh_head();   
    }


    float m_max_lenght = 283;
    /// <summary>
    /// The head sprite name is the icon id, with an h suffix for IDLE, LIMIT and FINISH. CLAIM and
    /// other states keep the plain id, use the other frame sprites and turn the info text green.
    /// LIMIT shows the tip and mask, while FINISH shows the mask and the Finish child without the
    /// tip.
    /// </summary>
    private void refresh_head()
    {
        int icon_id = (int)m_icon;
        string name = icon_id.ToString();
        if (m_state == State.IDLE || m_state == State.LIMIT || (int)m_state == 0)
        {
            name += "h";
            m_head_s_sprite.spriteName = "wangchao_kuangb05_bg";
            m_back_sprite.spriteName = "wangchao_kuang01_bg";
            m_info_label.color = Color.white;            
        }
        else
        {
            m_head_s_sprite.spriteName = "wangchao_kuangb04_bg";
            m_back_sprite.spriteName = "wangchao_kuang03_bg";
            m_info_label.color = Color.green;
        }
        //tip label
        if (m_state == State.LIMIT)
        {
            m_tip_label.enabled = true;
            m_tip_mask.SetActive(true);
        }
        else if ((int)m_state == 0)
        {
            m_tip_label.enabled = false;
            m_go.transform.FindChild("Finish").gameObject.SetActive(true);
            m_tip_mask.SetActive(true);
        }
        else
        {
            m_tip_label.enabled = false;
            m_go.transform.FindChild("Finish").gameObject.SetActive(false);
            m_tip_mask.SetActive(false);
        }
        m_head_sprite.spriteName = name;
        m_head_sprite.MakePixelPerfect();
        m_level_num.set_number(m_level + 1, 0);
    }

    /// <summary>
    /// Ignores progress lines for other entries, so the page can feed every line to every card. The
    /// amount is clamped to [0, max]. With a max of 0, the ratio is the float result of 0/0, which
    /// is NaN.
    /// </summary>
    public void set_num(int id,int _num)
    {
        if (m_data.id != id)
        {
            return;
        }
        m_current_num = _num;
        if (m_current_num > m_max_num)
        {
            m_current_num = m_max_num;
        }
        if (m_current_num < 0)
        {
            m_current_num = 0;
        }
        m_finish_offset = ((float)m_current_num) / ((float)m_max_num);
    }

    public int get_cid()
    {
        return m_cid;
    }

    public void close_claim()
    {
        m_claim = false;
    }


    /// <summary>
    /// Moves the chain forward past entries whose ids are in the claimed list. For example, with
    /// chain [A, B, C] and A and B claimed, the level becomes 2 and C is shown. If all three are
    /// claimed, C is shown with m_claim set. If A is not claimed, nothing is dequeued and A is
    /// shown.
    /// </summary>
    public void set_claim(List<int> _claim_list)
    {
        AchListData _ptr = null;
        while (true)
        {
            if (m_ach_queue.Count > 0)
            {
                if (_claim_list.Contains((int)m_ach_queue.Peek().id))
                {

                    _ptr = m_ach_queue.Dequeue();
                    if (m_ach_queue.Count > 0)
                    {
                        m_level++;
                    }
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        if (m_ach_queue.Count > 0)
        {
            set_info(m_ach_queue.Peek());
        }
        else if (_ptr != null)
        {
            m_claim = true;
            set_info(_ptr);
        }
    }

    /// <summary>
    /// IDLE cards with a jump entry navigate there. One typeID and targetID pair opens
    /// SupplyControl instead, and types 1001 and 1111 first save page params naming AchievePage.
    /// CLAIM cards send a claim request with the user and entry ids. Other states do nothing.
    /// </summary>
    public void click_b()
    {
        switch (m_state)
        {
            case State.IDLE:
                if (m_data.typeID <= 0)
                {
                }
                else
                {
                    if (NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.typeID * 100 + m_data.targetID))
                    {
                        if (m_data.typeID == 1011 && m_data.targetID == 12)
                        {
                            Single<UIHelper>.Instance.CurPagePrams = new SupplyParams(UIType.UI_CONRTOL, "SupplyControl", 3);
                            UIHandler.Instance.ShowControl("SupplyControl");
                        }
                        else
                        {
                            if (m_data.typeID == 1001 || m_data.typeID == 1111)
                            {
                                Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "AchievePage"));
                            }
                            PageMgr.FastGoTo((int)m_data.typeID, m_data.targetID.ToString());
                        }
                    }
                }
                break;
            case State.CLAIM:
                NetworkArgument _arg = new NetworkArgument();
                _arg.AddParam("uid", GameInfo.mUserID.ToString());
                _arg.AddParam("lid", m_data.id.ToString());
                NetworkHandler.Instance.Request(165001u, _arg, new NetworkCallback(info_del), new NetworkErrorCallback(error_del));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Draws the background in a checkerboard pattern: even rows on even columns, and odd rows on
    /// odd columns. For example, index 4 is row 1, column 1, so it is drawn. When selected, the
    /// card always draws its background with the selected sprite, raised 3 units.
    /// </summary>
    public void isSelected(bool visible,int index)
    {
        int row = (int)Mathf.FloorToInt(index / 3f);
        int coloum = index % 3;
        if (row%2 == 0)
        {
            m_bg.enabled = (coloum % 2 == 0);
        }
         else
        {
           m_bg.enabled = (coloum % 2 != 0);
        }
        m_bg.spriteName = visible ? "selectingSMALL" : "common_selectblock_ninegride";
        m_bg.transform.localPosition = new Vector3(m_bg.transform.localPosition.x, 0, m_bg.transform.localPosition.z);
        if (visible)
        {
            m_bg.enabled = true;
            m_bg.transform.localPosition = new Vector3(m_bg.transform.localPosition.x, 3, m_bg.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Marks the card finished at once, then shows the reward popup and adds the items to the bank.
    /// It then records the claim on the page, which rebuilds the whole category from m_mar, and
    /// refreshes the badges.
    /// </summary>
    private void info_del(uint msgId, object msg) {
        m_state = State.FINISH;
        m_claim = true;

        MsgMgmAwardResult _mmar = (MsgMgmAwardResult)msg;
        List<AttElement> _i1 = GameInfo.GetAddedBankInfo(_mmar.i1);

        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (value) => {
            ItemGroupInfoController _giic = value.GetComponent<ItemGroupInfoController>();
            _giic.Init().SetItems(_i1, _mmar.i2, _mmar.cards).Description = NLocalizer.get_single().get_info(53209);
            _giic.Title = NLocalizer.get_single().get_info(53208);
        });
        GameInfo.AddItems(_mmar.i1,_mmar.i2,_mmar.cards);        
        AchievementPageControl.get_single().add_claim(m_data.id);
        AchievementPageControl.get_single().checkNew();
    }

    private void error_del(uint msgId, object msg)
    {
        ErrMessage _em = msg as ErrMessage;
        //message box
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, _em.msg);
    }
}

/// <summary>
/// The page itself. It receives button messages by index from the cards and tabs, and holds the
/// latest server reply in m_mar for every refresh.
/// </summary>
public class AchievementPageControl : Page
{
    private static AchievementPageControl instance = null;
    
    /// <summary>
    /// Finds the instance with FindObjectOfType on first use and caches it. If none is active, it
    /// logs an error and returns null.
    /// </summary>
    public static AchievementPageControl get_single()
    {
        if (!instance)
        {
            instance = (AchievementPageControl)FindObjectOfType(typeof(AchievementPageControl));
            if (!instance)
            {
                UnityEngine.Debug.LogError("There needs to be one active test script on a AchievementPageControl in your scene.");
            }
        }
        return instance;
    }

    private bool m_init = false; 
    private List<UISprite> signNew = new List<UISprite>();
    /// <summary>
    /// Hides the content until PageStart's reply arrives, when info_del reactivates it.
    /// </summary>
    void OnEnable()
    {
        offset.SetActive(false);
        UIHandler.Instance.SwitchBG("BG24", isAnim);
    }

    /// <summary>
    /// Runs once per page object. It builds one tab per AchCateList entry in enumeration order, and
    /// records each tab's Sign sprite at the same index; checkNew reads it back as signNew[mid -
    /// 1].
    /// </summary>
    private void init()
    {
        if (m_init == false)
        {
            int _index = 0;
            signNew.Clear();
            m_ach_detail_item = new AchievementDetailItem(detail_item);
            foreach(KeyValuePair<int, AchCateData> item in NewStaticData.Instance.AchCateList)
            {
                m_class_list.Add(new AchievementClass(class_root, _index, item.Value));
                signNew.Add(m_class_list[_index].getObj().transform.Find("Sign").GetComponent<UISprite>());
                _index++;
            }
            m_init = true;
        }
    }

    public override void PageStart()
    {
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_ACHIVEMENT_PAGE);
        NetworkArgument _arg = new NetworkArgument();
        _arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(165000u, _arg, new NetworkCallback(info_del), new NetworkErrorCallback(error_del));
    }

    public GameObject offset;
    public GameObject ClassPref;
    public GameObject DetailPref;
    public Transform  class_root;
    public Transform  detail_root;
    public GameObject detail_item;
    public GameObject detail_detail_pref;
    private MsgAchieveRoot  m_mar;
    /// <summary>
    /// Set here but not read by any code in this class.
    /// </summary>
    private Vector3 mc_bpos = new Vector3(-739.7f, 210.57f, 0);
    private List<AchievementItem> m_item_list = new List<AchievementItem>();
    private List<AchievementClass> m_class_list = new List<AchievementClass>();
    private AchievementClass m_current_class = null;
    private List<AchievementItem> m_current_list = new List<AchievementItem>();
    public AchievementDetailItem m_ach_detail_item;
    private int m_select = 0;
    private int m_current = 0;
    /// <summary>
    /// Needs m_mar, so it does nothing before the first reply. The order matters: claim flags are
    /// cleared first, set_claim may call set_info and reset the progress, set_num then restores the
    /// progress, and refresh_num derives the state. Only after that can the list be sorted, indexed
    /// and placed.
    /// </summary>
    private void refresh_detail()
    {
        if (m_mar == null)
        {
            return;
        }
        foreach(AchievementItem item in m_item_list)
        {
            item.close_claim();
        }
        m_current_list.Clear();
        foreach (AchievementItem item in m_item_list)
        {
            if (item.get_mid() == m_current_class.get_mid())
            {
                item.set_claim(m_mar.data.l);
                foreach (MsgAchieveLine line in m_mar.data.i)
                {
                    item.set_num(line.i, line.a);
                }
                item.refresh_num();
                m_current_list.Add(item);
            }
        }
        m_current_list.Sort(AchievementItem._compass);
        for (int index = 0; index < m_current_list.Count; ++index)
        {
            m_current_list[index].set_index(index);
            m_current_list[index].isSelected(index == m_select, index);
        }
        int i = 0;
        foreach (AchievementItem item in m_current_list)
        {
            item.refresh_pos(i);
            i++;
        }
        // The detail panel follows the selected card only when it is CLAIM or IDLE. Otherwise the
        // selection is cleared and the panel released, and an empty list also releases it.
        if (m_current_list.Count > m_select)
        {
            if (m_current_list[m_select].m_state == AchievementItem.State.CLAIM 
                || m_current_list[m_select].m_state == AchievementItem.State.IDLE)
            {
                m_ach_detail_item.SyncData(m_current_list[m_select]);
            }
            else
            {
                m_current_list[m_select].isSelected(false, m_select);
                m_ach_detail_item.release();
            }
        }
        else
        {
            m_ach_detail_item.release();
        }
    }

    /// <summary>
    /// Adds the id to the claimed list without duplicates, then rebuilds the current category so
    /// set_claim advances that chain.
    /// </summary>
    public void add_claim(int _id)
    {
        if (!m_mar.data.l.Contains(_id))
        {
            m_mar.data.l.Add(_id);
        }
        refresh_class();
    }

    //network
    void info_del(uint msgId, object msg)
    {
        // Every reply restarts at the first category. refresh_class indexes m_class_list by
        // m_current, so AchCateList must be non-empty.
        offset.SetActive(true);
        m_mar = (MsgAchieveRoot)msg;
        init();
        m_current = 0;
        refresh_class();
    }
    private void error_del(uint msgId, object msg)
    {
        ErrMessage _em = msg as ErrMessage;
        //message box
					
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, _em.msg);
    }

    /// <summary>
    /// Fills the pooled cards in order of first appearance of each chain key within the category.
    /// Cards beyond the number of chains are hidden, and the selection resets to the first card.
    /// </summary>
    private void refresh_class()
    {
        if (m_current_class != null)
        {
            m_current_class.focus(false);
        }
        m_current_class = m_class_list[m_current];
        m_current_class.focus(true);
        detail_root.GetComponent<UIDraggablePanel>().ResetPosition();
        var _spring_panel=detail_root.GetComponent<SpringPanel>();
        if (_spring_panel != null)
        {
            _spring_panel.enabled = false;
        }
        int _index = 0;
        Dictionary<int, AchievementItem> _ach_items = new Dictionary<int, AchievementItem>();
        foreach(KeyValuePair<int,AchListData> item in NewStaticData.Instance.AchList)
        {
            if (item.Value.mid == m_current_class.get_mid())
            {
                if (!_ach_items.ContainsKey(item.Value.c))
                {
                    if(_index >= m_item_list.Count)
                    {
                        m_item_list.Add(new AchievementItem(detail_root));
                    }
                    _ach_items.Add(item.Value.c, m_item_list[_index]);                    
                    m_item_list[_index].reset();
                    _index++;
                }
                _ach_items[item.Value.c].push(item.Value);
            }
        }

        for (int i = _ach_items.Count; i < m_item_list.Count; i++)
        {
            m_item_list[i].release();
        }
        m_select = 0;
        refresh_detail();
 
        checkNew();

    }

    /// <summary>
    /// Clears every badge, then, for each progress line, finds its static entry and counts it if
    /// its amount reaches p. A completed but unclaimed entry lights the badge of its category. The
    /// count minus the claimed total is sent as AchiHint; for example, 5 completed and 3 claimed
    /// gives 2.
    /// </summary>
    public void checkNew()
    {
        int num = 0;
        for (int i = 0; i < signNew.Count;i++)
        {
            signNew[i].enabled = false;
        }
        foreach (MsgAchieveLine line in m_mar.data.i)
        {
            foreach (AchListData item1 in NewStaticData.Instance.AchList.Values)
            {
               if(line.i == item1.id)
               {
                   if(line.a >= item1.p)
                   {
                       num++;
                       if (m_mar.data.l.Contains(line.i) == false)
                       {
                           if(item1.mid-1 < signNew.Count && item1.mid-1 >= 0)
                           {
                               signNew[item1.mid - 1].enabled = true;
                           }
                       }
                   }
				   break;
               }
            }
        }
        num -= m_mar.data.l.Count;
        GameCore.EventManager.Instance.SendEvent<int>("AchiHint", num);
    }

    /// <summary>
    /// Tab handler; the index picks the category in m_class_list order.
    /// </summary>
    private void class_b(int _index)
    {
        ClientEventSys.get_single().send_event(ClientEventType.ACHIEVE_SELECT_CATA);
        m_current = _index;
        refresh_class();
    }

    private void click_b(int _index)
    {
        ClientEventSys.get_single().send_event(ClientEventType.ACHIEVE_CLAIM);
        m_current_list[_index].click_b();
    }

    /// <summary>
    /// FINISH and LIMIT cards cannot be selected. Any other card becomes the selection and is
    /// synced into the detail panel.
    /// </summary>
    private void back_b(int _index)
    {
        ClientEventSys.get_single().send_event(ClientEventType.ACHIEVE_SELECT_ITEM);
        if ((int)m_current_list[_index].m_state == 0 || m_current_list[_index].m_state == AchievementItem.State.LIMIT)
        {
            return;
        }
        m_select = _index;
        for(int i = 0;i < m_current_list.Count;i++)
        {
            m_current_list[i].isSelected(i == m_select,i);
        }
        m_ach_detail_item.SyncData(m_current_list[m_select]);
    }

    private void back_root_b()
    {
        UIHandler.Instance.ShowPage("MainPage");
        UIHandler.Instance.ShowControl("BroadCastControl");
    }
}
    /// <summary>
    /// 用于google成就的回报机制
    /// </summary>
    public class AchievementReporter {

        /// <summary>
        /// Does nothing unless the login flag is set. Lines with no static entry are skipped. A
        /// line whose amount reaches p is forwarded only when its entry has a non-empty google id
        /// and a progress of 100, and a warning is logged when the id is empty.
        /// </summary>
        public static void Do(List<MsgAchieveLine> achLineList) {

            if (!PrefsConfig.Instance.LOGIN_GPG) return;

            var srcObj = NewStaticData.Instance.AchList;
            foreach (var item in achLineList) {
                int achKey = item.i;
                if (srcObj.ContainsKey(achKey)) {
                    Debug.Log("id: " + achKey + "  count: " + item.a + "  max: " + srcObj[achKey].p);
                    if (item.a >= srcObj[achKey].p) {
                        if (!string.IsNullOrEmpty(srcObj[achKey].google)) {

                            if (srcObj[achKey].progress == 100) {
                                MainMgr.Instance.doAndroidAch(srcObj[achKey].google);
                            }

                        } else {
                            Debug.LogWarning("!!! Google achievement id not found");
                        }
                    }
                }
            }
        }

    }
