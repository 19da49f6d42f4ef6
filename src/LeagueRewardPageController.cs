/*
 * Fills league UI rows from server data and runs the league reward page, which covers reward
 * claiming, a reward-table overlay and an exchange shop. The three row classes each fill one row's
 * labels from a data record. LeagueRankItem and LeagueRecordItem also create their row from a
 * prefab held by LeagueNewPageController and place it by index. On PageStart, the page hides its
 * sub-views, fills the coin labels and the static reward table, then asks the server for reward
 * state using the value given to set_info. The claim and exchange responses add items through
 * GameInfo, show ItemGroupInfoControl and refresh the affected UI. Shop entries gather in
 * shop_list and are split into two categories by item id.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using UIManager;
using NetworkFrame;
using ResourceLoad;

/// <summary>
/// Wraps an existing row object, without creating one, and fills it with a single fight result.
/// </summary>
public class LeaguePlayAllItem
{
    private GameObject m_go;

    private GameObject m_Head;
    private UILabel m_point;
    private UILabel m_name;
    private UILabel m_score;
    private GameObject m_WL;

    /// <summary>
    /// The child names must match the row hierarchy, because Find returns null for a missing child
    /// and the member access that follows would then throw.
    /// </summary>
    public LeaguePlayAllItem(GameObject _go)
    {
        m_go = _go;

        m_Head = m_go.transform.Find("Head").gameObject;
        m_WL = m_go.transform.Find("WL").gameObject;
        m_point = m_go.transform.Find("Point").GetComponent<UILabel>();
        m_name = m_go.transform.Find("Name").GetComponent<UILabel>();
        m_score = m_go.transform.Find("Score").GetComponent<UILabel>();
    }

    /// <summary>
    /// The logo is requested by the i field as a string. The score reads "s1 - s2", so s1 3 and s2
    /// 1 give "3 - 1". The point text uses localized format 9000519 with p. Only w equal to 1 gets
    /// the win sprite; any other value gets the loss sprite.
    /// </summary>
    public void update_info(LeagueFightAllResultData _item)
    {
        // The logo arrives through a callback, so the head image can change after the labels below
        // are set. A null texture hides the head rather than showing a stale image.
        TextureHandler.Instance.LoadLogo(_item.i.ToString(), delegate(Texture2D texture) {
            if (texture == null)
            { m_Head.SetActive(false); }
            else
            {
                m_Head.SetActive(true);
                m_Head.transform.GetComponent<UITexture>().mainTexture = texture;
            }
        });

        m_name.text = _item.n;
        m_score.text = _item.s1.ToString() + " - " + _item.s2.ToString();
        m_point.text = string.Format(NLocalizer.get_single().get_info(9000519), _item.p.ToString());
        m_WL.SetActive(true);
        if (_item.w == 1) m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_win";
        else m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_loss";
    }
}

/// <summary>
/// One standings row, created from LeagueNewPageController's rank prefab under the given root.
/// </summary>
public class LeagueRankItem
{
    private Transform m_root;
    private GameObject m_go;

    private UILabel m_name;
    private UILabel m_rank;
    private UILabel m_point;
    private UISprite m_up_down;

    /// <summary>
    /// Rows stack downward as y = 55 - index * 35, so index 0 sits at 55 and index 2 at -15.
    /// </summary>
    private float startRankPos = 55f;
    private float deltaRankPos = 35f;

    public LeagueRankItem(Transform _root)
    {
        m_root = _root;
        m_go = GameObject.Instantiate(LeagueNewPageController.get_single().leagueRankPref) as GameObject;
        // Scale is reset to one after parenting so the new row keeps prefab size under the root.
        m_go.transform.parent = m_root;
        m_go.transform.localScale = Vector3.one;

        m_name = m_go.transform.Find("Name").GetComponent<UILabel>();
        m_rank = m_go.transform.Find("Rank").GetComponent<UILabel>();
        m_point = m_go.transform.Find("Point").GetComponent<UILabel>();
        m_up_down = m_go.transform.Find("Info").GetComponent<UISprite>();
    }

    public void set_enable(bool _active)
    {
        m_go.SetActive(_active);
    }

    /// <summary>
    /// A null record shows placeholder text 9000544, blanks rank and points, and hides the arrow
    /// icon. Otherwise status 3 picks the relegation icon, 2 the demote icon and any other value
    /// the promotion icon. A p of -1 overrides this with relegation whatever the status.
    /// </summary>
    public void update_info(int _index, LeagueRankData lrd, int status)
    {
        if (lrd == null)
        {
            m_name.text = NLocalizer.get_single().get_info(9000544);
            m_rank.text = string.Empty;
            m_point.text = string.Empty;
            m_up_down.enabled = false;
        }
        else
        {
            m_name.text = lrd.n;
            m_rank.text = lrd.p.ToString();
            m_point.text = lrd.v.ToString();

            if (status == 3) m_up_down.spriteName = "LEAGUE_Icon_Relegation";
            else if (status == 2) m_up_down.spriteName = "LEAGUE_Icon_Demote";
            else m_up_down.spriteName = "LEAGUE_Icon_Promotion";
            if (lrd.p == -1) m_up_down.spriteName = "LEAGUE_Icon_Relegation";

            string color = string.Empty;
            // Only the row whose name equals the local player's name gets a colour prefix: red for
            // status 3 or p of -1, yellow for 2, green otherwise. All other rows get an empty
            // prefix and keep their plain text.
            if (GameInfo.mPlayerName.Equals(lrd.n))
            {
                if (status == 3) color = "[ff0000]";
                else if (status == 2) color = "[ffff00]";
                else color = "[00ff00]";
                if (lrd.p == -1) color = "[ff0000]";
            }
            // The prefix is an NGUI bracket colour tag placed in front of text that has already
            // been assigned, so it tints the whole label.
            m_name.text = color + m_name.text;
            m_rank.text = color + m_rank.text;
            m_point.text = color + m_point.text;
            m_up_down.enabled = true;
        }
        // Position is set on every update, so reusing a row for another index moves it.
        m_go.transform.localPosition = new Vector3(0f, startRankPos - _index * deltaRankPos, 0f);
        set_enable(true);
    }
}

/// <summary>
/// One league history row, created from LeagueNewPageController's history prefab under the given
/// root.
/// </summary>
public class LeagueRecordItem
{
    private GameObject m_go;
    private Transform m_root;

    private UIButtonKeyMessage m_match;
    private UILabel m_point;
    private UILabel m_level;
    private UILabel m_rank;
    private UILabel m_date;
    private UILabel m_group;

    private float deltaPos = 40f;

    public LeagueRecordItem(Transform _root)
    {
        m_root = _root;
        m_go = GameObject.Instantiate(LeagueNewPageController.get_single().leagueHistoryPref) as GameObject;
        m_go.transform.parent = m_root;
        m_go.transform.localScale = Vector3.one;

        m_match = m_go.transform.Find("MatchButton").GetComponent<UIButtonKeyMessage>();
        m_point = m_go.transform.Find("Point").GetComponent<UILabel>();
        m_level = m_go.transform.Find("Level").GetComponent<UILabel>();
        m_rank = m_go.transform.Find("Rank").GetComponent<UILabel>();
        m_date = m_go.transform.Find("Date").GetComponent<UILabel>();
        m_group = m_go.transform.Find("Group").GetComponent<UILabel>();
    }

    public void set_enable(bool _active)
    {
        m_go.SetActive(_active);
    }

    public void update_info(NewLeagueRecordData _item, int _index)
    {
        // The background sprite shows only on even indices, which gives the list alternating row
        // backgrounds.
        m_go.transform.Find("Back").GetComponent<UISprite>().enabled = _index % 2 == 0;
        // The button carries the row index as its key and targets the LeagueNewPageController
        // object, so a press there can be matched back to this record.
        m_match.key = _index;
        m_match.target = LeagueNewPageController.get_single().gameObject;
        m_point.text = _item.p.ToString();
        m_rank.text = _item.r.ToString();
        m_date.text = _item.date;
        // Both texts are localized ids offset by the record's fields. A t of 1 reads id 9000546,
        // and a g of 2 reads id 9000494.
        m_group.text = NLocalizer.get_single().get_info(9000545 + _item.t);
        m_level.text = NLocalizer.get_single().get_info(9000492 + _item.g);
        // Rows stack downward 40 units apart from y 0.
        m_go.transform.localPosition = new Vector3(0f, -_index * deltaPos, 0f);
        set_enable(true);
    }
}

public class LeagueRewardPageController : Page
{
    /// <summary>
    /// The value passed to set_info. It is sent as rankS in every reward-state request.
    /// </summary>
    private int status;
    /// <summary>
    /// Set true in OnEnable and cleared after the first reward-state response, so the Claimed label
    /// text is written only on that first response.
    /// </summary>
    private bool isFirstEntry;
    /// <summary>
    /// When true, OnBack returns to the reward view instead of leaving the page, and Update runs
    /// the shop countdown.
    /// </summary>
    private bool inShop;

    /// <summary>
    /// The shop_list key picked in OnPressBuyBtn, read later by ConfirmBuy and
    /// do_exchange_info_del.
    /// </summary>
    private int selectItem;
    /// <summary>
    /// Server time in seconds when the shop refreshes. int.MaxValue means no deadline is known, and
    /// Update then skips the countdown.
    /// </summary>
    private int refreshTime = int.MaxValue;

    public GameObject shopView;
    public GameObject getRewardView;
    public GameObject smallDialog;
    public GameObject rewardCheckView;
    public GameObject confirmExchangeView;
    public GameObject shopItemPref;
    public List<GameObject> CoinItem;
    public List<GameObject> rewardItem;
    public List<GameObject> CategoryBtn;
    public List<GameObject> CategoryLabel;
    /// <summary>
    /// Keyed by item id. An entry with the same id from a later exchange response replaces the
    /// earlier one.
    /// </summary>
    private Dictionary<int, LeagueExchangeItem> shop_list = new Dictionary<int,LeagueExchangeItem>();
    /// <summary>
    /// Pooled shop rows, reused across category switches and grown on demand.
    /// </summary>
    private List<ShopItemController> shop_item_list = new List<ShopItemController>();

    public UIScrollBar shopBar;
    public UILabel confirmDes;
    public UISprite confirmIcon;
    public UILabel confirmCost;
    public UILabel timelabel;

    /// <summary>
    /// Current shop category, 0 or 1, used to skip redundant refreshes.
    /// </summary>
    private int shopType;
    
    #region Function
    #region singleton

    private static LeagueRewardPageController instance = null;

    /// <summary>
    /// Finds the scene instance lazily and caches it. If none exists it logs an error and returns
    /// null.
    /// </summary>
    public static LeagueRewardPageController get_single()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(LeagueRewardPageController)) as LeagueRewardPageController;
            if (instance == null)
                Debug.LogError("There needs to be one active test script on a LeaguePageController in your scene.");
        }

        return instance;
    }
    #endregion

    /// <summary>
    /// Must be called before PageStart for the value to reach the reward-state request.
    /// </summary>
    public void set_info(int id)
    {
        status = id;
    }

    /// <summary>
    /// Resets the page to its base state by closing every sub-view, clearing the shop deadline and
    /// leaving shop mode. It runs on PageStart and again after each successful claim.
    /// </summary>
    private void init()
    {
        refreshTime = int.MaxValue;
        inShop = false;
        shopView.SetActive(false);
        getRewardView.SetActive(false);
        smallDialog.SetActive(false);
        rewardCheckView.SetActive(false);
        confirmExchangeView.SetActive(false);

        refreshCoin();
        refreshReward();
    }

    private void refreshCoin()
    {
        // CoinItem needs at least four entries. Slots 0/2 and 1/3 show the same A and S balances
        // in two places.
        CoinItem[0].transform.Find("Num").GetComponent<UILabel>().text = GameInfo.Bank.LeagueA_Reward.ToString();
        CoinItem[1].transform.Find("Num").GetComponent<UILabel>().text = GameInfo.Bank.LeagueS_Reward.ToString();

        CoinItem[2].transform.Find("Num").GetComponent<UILabel>().text = GameInfo.Bank.LeagueA_Reward.ToString();
        CoinItem[3].transform.Find("Num").GetComponent<UILabel>().text = GameInfo.Bank.LeagueS_Reward.ToString();
    }

    /// <summary>
    /// Builds the reward overlay from NewLeagueReward. Entries with rt 1 write single values into
    /// group11 (t 1) or group12 (other t) at Stage{g}/Label{s}Value. Entries with rt 2 and t 1 go
    /// to group21, and entries with rt 3 and t 2 go to group22. Each is appended as the next Item
    /// slot of its stage.
    /// </summary>
    private void refreshReward()
    {
        Transform rewardTable = rewardCheckView.transform.Find("DragablePanel/Contents");
        Transform group11 = rewardTable.transform.Find("Group11");
        Transform group12 = rewardTable.transform.Find("Group12");
        Transform group21 = rewardTable.transform.Find("Group21");
        Transform group22 = rewardTable.transform.Find("Group22");

        // Eight per-stage item counters. Indices 0 to 3 hold group22 stages 1 to 4 (g - 1), and
        // indices 4 to 7 hold group21 stages 1 to 4 (g + 3).
        List<int> count = new List<int>();
        for (int i = 0; i < 8; i++) count.Add(0);

        for (int i = 0; i < NewStaticData.Instance.NewLeagueReward.Count; i++)
        {
            NetworkFrame.NewLeagueStaticReward item = NewStaticData.Instance.NewLeagueReward[i];
            if (item.rt == 1)
            {
                if (item.t == 1)
                {
                    string name = "Stage" + item.g.ToString() + "/Label" + item.s.ToString() + "Value";
                    group11.Find(name).GetComponent<UILabel>().text = item.n.ToString();
                }
                else
                {
                    string name = "Stage" + item.g.ToString() + "/Label" + item.s.ToString() + "Value";
                    group12.Find(name).GetComponent<UILabel>().text = item.n.ToString();
                }
            }
            else if (item.rt == 2 && item.t == 1)
            {
                string nodeName = "Stage" + item.g.ToString() + "/Item" + count[item.g + 3].ToString() + "/Label1Value";
                string rankstateName = "Stage" + item.g.ToString() + "/Item" + count[item.g + 3].ToString() + "/LabelState1";
                // Shows one rank when s is 1 or is exactly one above the previous entry's s.
                // Otherwise it shows a range starting after the previous entry, so a previous s of
                // 3 and this s of 10 give "4-10". This relies on entries being ordered by rank
                // within a stage.
                if (item.s == 1 || item.s - NewStaticData.Instance.NewLeagueReward[i - 1].s == 1)
                {
                    group21.Find(nodeName).GetComponent<UILabel>().text = item.n.ToString();
                    group21.Find(rankstateName).GetComponent<UILabel>().text = item.s.ToString();
                }
                else
                {
                    group21.Find(nodeName).GetComponent<UILabel>().text = item.n.ToString();
                    group21.Find(rankstateName).GetComponent<UILabel>().text = (NewStaticData.Instance.NewLeagueReward[i - 1].s + 1).ToString() + "-" + item.s.ToString();
                }

                count[item.g + 3]++;
            }
            else if (item.rt == 3 && item.t == 2)
            {
                string nodeName = "Stage" + item.g.ToString() + "/Item" + count[item.g-1].ToString() + "/Label1Value";
                string rankstateName = "Stage" + item.g.ToString() + "/Item" + count[item.g-1].ToString() + "/LabelState1";
                if (item.s == 1 || item.s - NewStaticData.Instance.NewLeagueReward[i - 1].s == 1)
                {
                    group22.Find(nodeName).GetComponent<UILabel>().text = item.n.ToString();
                    group22.Find(rankstateName).GetComponent<UILabel>().text = item.s.ToString();
                }
                else
                {
                    group22.Find(nodeName).GetComponent<UILabel>().text = item.n.ToString();
                    group22.Find(rankstateName).GetComponent<UILabel>().text = (NewStaticData.Instance.NewLeagueReward[i - 1].s + 1).ToString() + "-" + item.s.ToString();
                }

                count[item.g-1]++;
            }
        }
        // Layout pass: each item is 40 units tall, and group21 is placed under group22 starting
        // from an offset of -990.
        float deltaY = 40f;
        float group2Pos = -990f;

        float start = 0f;
        for (int j = 0; j < 8; j++)
        {
            for (int i = 0; i < count[j]; i++)
            {
                // At a stage's first item, that stage's header moves down by 40 times the previous
                // stage's item count, which builds up in start. With 3 items in stage 1, stage 2
                // sits at -120. These moves run only inside the item loop, so a stage with no
                // items keeps its header where it was.
                if (i == 0)
                {
                    if (j > 0 && j < 4)
                    {
                        string name = "Stage" + (j + 1).ToString();
                        group22.Find(name).transform.localPosition = new Vector3(0f, start - deltaY * count[j - 1], 0f);
                        start = start - deltaY * count[j - 1];
                    }
                    else if (j > 0)
                    {
                        // At j equal to 4, the whole group21 block moves below the last group22
                        // stage to -990 + start - 40 - 40 * count[3]. start then resets so
                        // group21's stages are laid out relative to their own group.
                        if (j == 4)
                        {
                            group21.localPosition = new Vector3(0f, group2Pos + start - deltaY - deltaY * count[j - 1], 0f);
                            start = 0f;
                        }
                        else
                        {
                            string name = "Stage" + (j-3).ToString();
                            group21.Find(name).transform.localPosition = new Vector3(0f, start - deltaY * count[j - 1], 0f);
                            start = start - deltaY * count[j - 1];
                        }
                    }
                }

                // Each used slot is shown and placed 20 units right and 40 * i down within its
                // stage.
                if (j < 4)
                {
                    string name = "Stage" + (j + 1).ToString() + "/Item" + i.ToString();
                    group22.Find(name).gameObject.SetActive(true);
                    group22.Find(name).transform.localPosition = new Vector3(20f, -deltaY * i, 0f);
                }
                else
                {
                    string name = "Stage" + (j - 3).ToString() + "/Item" + i.ToString();
                    group21.Find(name).gameObject.SetActive(true);
                    group21.Find(name).transform.localPosition = new Vector3(20f, -deltaY * i, 0f);
                }
            }
        }

        // Hides the unused slots up to Item9, so every stage object needs children Item0 through
        // Item9.
        for (int j = 0; j < 8; j++)
        {
            for (int i = count[j]; i < 10; i++)
            {
                if (j < 4)
                {
                    string name = "Stage" + (j + 1).ToString() + "/Item" + i.ToString();
                    group22.Find(name).gameObject.SetActive(false);
                }
                else
                {
                    string name = "Stage" + (j - 3).ToString() + "/Item" + i.ToString();
                    group21.Find(name).gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion

    #region Event Handler
    #region unity

    /// <summary>
    /// Caches the instance early so other code can reach it through get_single.
    /// </summary>
    void Awake()
    {
        get_single();
    }
    #endregion

    #region custom
    /// <summary>
    /// Registered as the back-button callback in PageStart and removed in OnDisable. In shop mode
    /// it returns to the reward view; otherwise it opens LeaguePage_New.
    /// </summary>
    private void OnBack()
    {
        if (inShop)
        {
            shopView.SetActive(false);
            getRewardView.SetActive(true);
            inShop = false;
        }
        else UIHandler.Instance.ShowPage("LeaguePage_New");
    }

    #endregion
    #endregion

    #region Logical
    /// <summary>
    /// Resets the UI, then requests reward state (158019) with the user id and rankS taken from
    /// status. The reply goes to get_reward_state_info_del and failures go to error_del.
    /// </summary>
    public override void PageStart()
    {
        init();
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("rankS", status.ToString());
        NetworkHandler.Instance.Request(158019u, arg, get_reward_state_info_del, error_del);
        Single<UIHelper>.Instance.BackCallback = new BackBtnCallback(OnBack);
    }

    private void time_update(System.DateTime _dt)
    {
        if (this == null) return;
        if (this.gameObject == null) return;
        if (!this.gameObject.activeInHierarchy) return;
    }

    //invoked when enable this control.
    void OnEnable()
    {
        // Marks the next reward-state response as the first since the page was enabled.
        isFirstEntry = true;
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        UIHandler.Instance.SwitchBG("LEAGUE_BG", isAnim);
    }

    //invoked when disable this control
    void OnDisable()
    {
        // Closes every sub-view and clears the back callback so it does not outlive this page.
        shopView.SetActive(false);
        getRewardView.SetActive(false);
        smallDialog.SetActive(false);
        rewardCheckView.SetActive(false);
        confirmExchangeView.SetActive(false);
        inShop = false;
        Single<UIHelper>.Instance.BackCallback = null;
        TopTitleController.Instance.ShowRightWidgets(true);
    }

    /// <summary>
    /// Converts refreshTime from server seconds to client time and counts down against the current
    /// server time. At zero or below it opens the store. When days are left they fold into the
    /// hours, so 1 day, 2 h, 5 min, 9 s is shown as hours 26, minutes 5, seconds 9.
    /// </summary>
    void Update()
    {
        if (refreshTime != int.MaxValue && inShop)
        {
            System.DateTime show_end_time = MonoTimer.ServerTimeToClientTimeBySecond(refreshTime);
            System.TimeSpan left_time = show_end_time - MonoTimer.CurServerTime;

            if (left_time.Ticks <= 0f) OnStore();
            else
            {
                if (left_time.Days > 0)
                {
                    timelabel.text = string.Format(NLocalizer.get_single().get_info(9000593), Utility.FormatIndex2(left_time.Hours + left_time.Days * 24) + ":" + Utility.FormatIndex2(left_time.Minutes) + ":" + Utility.FormatIndex2(left_time.Seconds));
                }
                else
                {
                    timelabel.text = string.Format(NLocalizer.get_single().get_info(9000593), Utility.FormatIndex2(left_time.Hours) + ":" + Utility.FormatIndex2(left_time.Minutes) + ":" + Utility.FormatIndex2(left_time.Seconds));
                }
            }
        }
    }

    /// <summary>
    /// Claim response. The added bank info is read before AddItems applies the reward, and the
    /// result popup uses it. The page then resets and asks for reward state again so the claim
    /// buttons reflect the claim.
    /// </summary>
    private void get_reward_info_del(uint msgId, object msg)
    {
        LeagueReward reward = msg as LeagueReward;

        List<AttElement> atts = GameInfo.GetAddedBankInfo(reward.data);
        GameInfo.AddItems(reward.data, null, null);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
         {
             ItemGroupInfoController tmpScript = obj.GetComponent<ItemGroupInfoController>();
             tmpScript.Init().SetItems(atts, null, null, null, null);
             tmpScript.Title = NLocalizer.get_single().get_info(9000501);
             tmpScript.Description = NLocalizer.get_single().get_info(53021);
         });

        init();
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("rankS", status.ToString());
        NetworkHandler.Instance.Request(158019u, arg, get_reward_state_info_del, error_del);
    }

    /// <summary>
    /// Merges the received items into shop_list by id and stores the refresh deadline. With null
    /// data the earlier entries stay. The list then opens on category 0.
    /// </summary>
    private void get_exchange_info_del(uint msgId, object msg)
    {
        LeagueExchange exchange = msg as LeagueExchange;
        if (exchange.data != null)
        {
            refreshTime = exchange.data.retime;
            foreach (LeagueExchangeItem item in exchange.data.lei)
            {
                shop_list[item.id] = item;
            }
        }
        refreshShopList(0);
    }

    /// <summary>
    /// Exchange response. It adds the received items, shows them, refreshes the balances and then
    /// lowers the local stock of selectItem only when it is positive. After that it redraws the
    /// matching row and closes the confirm dialog. The stock change is local until the next
    /// exchange list arrives.
    /// </summary>
    private void do_exchange_info_del(uint msgId, object msg)
    {
        LeagueExchangeResult ler = msg as LeagueExchangeResult;
        List<AttElement> atts = GameInfo.GetAddedBankInfo(ler.i1);
        GameInfo.AddItems(ler.i1, ler.i2, ler.cards);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController tmpScript = obj.GetComponent<ItemGroupInfoController>();
            tmpScript.Init().SetItems(atts, ler.i2, ler.cards, null, null);
            tmpScript.Title = NLocalizer.get_single().get_info(9000501);
            tmpScript.Description = NLocalizer.get_single().get_info(9000567);
        });

        refreshCoin();
        if (shop_list[selectItem].amount > 0) shop_list[selectItem].amount--;

        for (int i = 0; i < shop_item_list.Count; i++)
        {
            if (shop_item_list[i].Id == shop_list[selectItem].id) shop_item_list[i].SetInfo(shop_list[selectItem], i);
        }
        smallDialog.SetActive(false);
        confirmExchangeView.SetActive(false);
    }

    /// <summary>
    /// For each reward row with data, a reward of 0 or less shows Claimed, and a positive reward
    /// shows Claim. The earning text is 9000562 for 0 or less, or else format 9000559 + i filled
    /// with the earning. Rows past the end of either list keep their earlier content.
    /// </summary>
    private void get_reward_state_info_del(uint msgId, object msg)
    {
        LeagueRewardState rewardState = msg as LeagueRewardState;
        getRewardView.SetActive(true);

        for (int i = 0; i < rewardItem.Count; i++)
        {
            if (i < rewardState.data.reward.Count)
            {
                if (rewardState.data.reward[i] <= 0)
                {
                    rewardItem[i].transform.Find("offset/Buttons/Claim").gameObject.SetActive(false);
                    rewardItem[i].transform.Find("offset/Buttons/Claimed").gameObject.SetActive(true);
                    if (isFirstEntry) rewardItem[i].transform.Find("offset/Buttons/Claimed/Label").gameObject.GetComponent<UILabel>().text = NLocalizer.get_single().get_info(9030038);
                }
                else
                {
                    rewardItem[i].transform.Find("offset/Buttons/Claim").gameObject.SetActive(true);
                    rewardItem[i].transform.Find("offset/Buttons/Claimed").gameObject.SetActive(false);
                }
                rewardItem[i].transform.Find("offset/Num").GetComponent<UILabel>().text = rewardState.data.reward[i].ToString();
            }

            if (i < rewardState.data.earning.Count)
            {
                if (rewardState.data.earning[i] <= 0) rewardItem[i].transform.Find("offset/Info/Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(9000562);
                else rewardItem[i].transform.Find("offset/Info/Label").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(9000559 + i), rewardState.data.earning[i].ToString());
            }
        }
        isFirstEntry = false;
    }

    /// <summary>
    /// Shows the server's error message in a confirm-only dialog.
    /// </summary>
    private void error_del(uint msgId, object err)
    {
        ErrMessage errMsg = (ErrMessage)err;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null,
            (err as ErrMessage).msg);
    }

    private void error_del_doExchange(uint msgId, object err)
    {
        ErrMessage errMsg = (ErrMessage)err;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null,
            (err as ErrMessage).msg);
        // On error code 201 the store page is opened after the message.
        if (errMsg.code == 201) OnStore();
    }

    /// <summary>
    /// Sends the row index as iid to claim request 158020. Success runs get_reward_info_del.
    /// </summary>
    private void OnClaim(int index)
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("iid", index.ToString());
        NetworkHandler.Instance.Request(158020u, arg, get_reward_info_del, error_del);
    }

    /// <summary>
    /// Opens the common shop page for the LEAGUE_S shop, with LeagueRewardPage as the page to
    /// return to.
    /// </summary>
    private void OnStore()
    {
        CommonShopViewParams param = new CommonShopViewParams(UIType.UI_CONRTOL, "CommonShopDetailControl", CommonShopType.LEAGUE_S);
        UIHandler.Instance.ShowPageWithUiHelper("LeagueRewardPage", "CommonShopViewPage", false, param);
    }

    /// <summary>
    /// Category 0 lists ids of 100 or less, and category 1 lists ids above 100. The buttons and
    /// labels swap so each category shows its own pair. Rows fill in shop_list enumeration order,
    /// extra pooled rows are hidden and the scroll returns to the top.
    /// </summary>
    private void refreshShopList(int index)
    {
        shopType = index;
        if (index == 0)
        {
            CategoryBtn[0].SetActive(true);
            CategoryBtn[1].SetActive(false);
            CategoryBtn[2].SetActive(false);
            CategoryBtn[3].SetActive(true);
            CategoryLabel[0].SetActive(true);
            CategoryLabel[1].SetActive(false);
            CategoryLabel[2].SetActive(true);
            CategoryLabel[3].SetActive(false);
        }
        else
        {
            CategoryBtn[0].SetActive(false);
            CategoryBtn[1].SetActive(true);
            CategoryBtn[2].SetActive(true);
            CategoryBtn[3].SetActive(false);
            CategoryLabel[0].SetActive(false);
            CategoryLabel[1].SetActive(true);
            CategoryLabel[2].SetActive(false);
            CategoryLabel[3].SetActive(true);
        }


        int i2 = 0;
        foreach (int key in shop_list.Keys)
        {
            if(index == 0 && shop_list[key].id > 100)continue;
            if (index == 1 && shop_list[key].id <= 100) continue;

            // Grows the pool under ClipPanel/Grid only when more rows are needed than exist.
            if (shop_item_list.Count <= i2)
            {
                GameObject go = (GameObject)GameObject.Instantiate(get_single().shopItemPref);
                go.transform.parent = shopView.transform.Find("ClipPanel/Grid");
                go.transform.localScale = Vector3.one;
                shop_item_list.Add(go.transform.GetComponent<ShopItemController>());
            }
            shop_item_list[i2].gameObject.SetActive(true);
            shop_item_list[i2].SetInfo(shop_list[key], i2);
            i2++;
        }
        for (int i = i2; i < shop_item_list.Count; i++)
        {
            shop_item_list[i].gameObject.SetActive(false);
        }
        shopBar.scrollValue = 0f;
    }

    /// <summary>
    /// Ignores keys that are not in shop_list. Otherwise it remembers the key and fills the confirm
    /// dialog, using the item's type as the icon sprite name.
    /// </summary>
    private void OnPressBuyBtn(int index)
    {
        if (shop_list.ContainsKey(index))
        {
            selectItem = index;
            confirmCost.text = shop_list[index].cost.ToString();
            confirmDes.text = shop_list[index].des2;
            confirmIcon.spriteName = shop_list[index].type.ToString();
            smallDialog.SetActive(true);
            confirmExchangeView.SetActive(true);
        }
    }

    /// <summary>
    /// Redraws only when the category actually changes.
    /// </summary>
    private void OnPressCategoryBtn(int index)
    {
        if(shopType != index) refreshShopList(index);
    }

    /// <summary>
    /// Needs selectItem to be a key in shop_list, set through OnPressBuyBtn. It sends the item id
    /// as iid to exchange request 158022.
    /// </summary>
    private void ConfirmBuy()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("iid", shop_list[selectItem].id.ToString());
        NetworkHandler.Instance.Request(158022u, arg, do_exchange_info_del, error_del_doExchange);
    }

    private void CloseConfirmView()
    {
        smallDialog.SetActive(false);
        confirmExchangeView.SetActive(false);
    }

    /// <summary>
    /// Opens the reward table overlay that refreshReward filled.
    /// </summary>
    private void RewardInfo()
    {
        smallDialog.SetActive(true);
        rewardCheckView.SetActive(true);
    }

    private void OnCloseCheck()
    {
        smallDialog.SetActive(false);
        rewardCheckView.SetActive(false);
    }
    #endregion
}
