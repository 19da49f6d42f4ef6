/*
 * Drives the gold cup page. PageStart requests the player's cup state (message 14600), and
 * GetMatchTypeCallBack stores the reply and picks state 0 (selection view) or state 1 (match
 * view). Show then switches views and fills the three reward labels from static cup data.
 * SelectMatch and Refresh fetch a bracket into data1 and return through Show with state 1. Normal
 * and Direct both send 14601 and land in DoFightingCallBack, which works out curLevel, stores
 * reward pieces in GameInfo and, after a one-second lock, either opens a replay or shows the
 * result view. The callbacks share cupType, data1, state and curLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using meltania;
 
public class GoldCupPageController : Page
{   
    public GameObject offset;
    
    public GameObject selectView;
    
    public GoldCupMatchViewController matchView;

    public GoldCupResultViewController resultView;

    public int titleID;
    public int allOutMsg;
    public int noticeText;
    public UILabel reward;
    public UILabel reward1;
    public UILabel reward2;

    private int state = 0;

    private MatchTypeRewardList data = null;
    private MatchDataList data1 = null;

    private int curLevel;
    private int cupType;
    private System.Random random;

    private GameObject FriendDetailBoxObj = null;

    public FriendDetailBox _detailBox = null;

    private static GoldCupPageController instance = null;

    /// <summary>
    /// Finds the scene's instance on first use and caches it. Unity's bool conversion treats a
    /// destroyed instance as false, so a stale cache is looked up again. If no instance is found,
    /// an error is logged and null is returned.
    /// </summary>
    public static GoldCupPageController get_single()
    {
        if (!instance)
        {
            instance = (GoldCupPageController)FindObjectOfType(typeof(GoldCupPageController));
            if (!instance)
                Debug.LogError("There needs to be one active test script on a GoldCupPageController in your scene.");
        }
        return instance;
    } 
    private void Awake()
    {
        // Refuses to run unless every view reference is assigned and both child views report
        // Completed. The object is queued for destruction and the exception stops the rest of
        // Awake.
        if (matchView==null || matchView.Completed == false || selectView == null || resultView == null || resultView.Completed == false)
        {
            GameObject.Destroy(this.gameObject);
            throw new System.Exception("the GoldCupPageController not completed");
        }
        else
        {
            // offset holds the page's content and stays hidden until Show activates it.
            this.offset.gameObject.SetActive(false);

            // random is used only in DoFightingCallBack, to draw the extra choice cards.
            random = new System.Random();
        }
    }
    void OnEnable()
    {
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
    }
    public override void PageStart()
    {
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());

        // The reply goes to GetMatchTypeCallBack, which decides which view Show opens.
        NetworkHandler.Instance.Request(14600u, param, new NetworkCallback(GetMatchTypeCallBack), new NetworkErrorCallback(ActiveTaskMgr.ErrorMessageCallBack));
    }
    void OnDisable()
    {
        this.offset.gameObject.SetActive(false);
        // Also releases the WaitFlower lock that DoFightingCallBack takes for its one-second wait.
        WaitFlower.get_single().end_lock();
    }
    public void Show()
    { 
        if (this.offset.activeSelf == false)
        {
            this.offset.SetActive(true);
        }
        // Each of buffer[0], [1] and [2] feeds one label: reward, reward1 and reward2. Only item
        // sets and chances with r equal to 100 and item id 30006 count. The label gets the set
        // amount times the chance amount; for example, a set amount of 2 and a chance amount of 50
        // show 100. If several entries match, the last one written stays.
        foreach (ItemSet itemSet in GameCore.NewStaticData.Instance.GoldCupList.buffer[0].i)
        {
            if (itemSet.r == 100)
            {
                foreach (ItemChance ic in itemSet.i)
                {
                    if (ic.r == 100 && ic.i == 30006)
                    {
                        NLocalizeElement ie = NLocalizer.get_single().get_element(reward.ID);
                        ie.SetText(reward, itemSet.a * ic.a);
                    }
                }
            }
        }
        foreach (ItemSet itemSet in GameCore.NewStaticData.Instance.GoldCupList.buffer[1].i)
        {
            if (itemSet.r == 100)
            {
                foreach (ItemChance ic in itemSet.i)
                {
                    if (ic.r == 100 && ic.i == 30006)
                    {
                        NLocalizeElement ie = NLocalizer.get_single().get_element(reward1.ID);
                        ie.SetText(reward1, itemSet.a * ic.a);
                    }
                }
            }
        }
        foreach (ItemSet itemSet in GameCore.NewStaticData.Instance.GoldCupList.buffer[2].i)
        {
            if (itemSet.r == 100)
            {
                foreach (ItemChance ic in itemSet.i)
                {
                    if (ic.r == 100 && ic.i == 30006)
                    {
                        NLocalizeElement ie = NLocalizer.get_single().get_element(reward2.ID);
                        ie.SetText(reward2, itemSet.a * ic.a);
                    }
                }
            }
        }
        // State 0 needs the type list from GetMatchTypeCallBack and state 1 needs data1. Without
        // them, Show returns after updating only the rewards and offset.
        if (state == 0)             //选择匪警界面
        {
            if (this.data == null)
            {
                return;
            }
            this.resultView.gameObject.SetActive(false);
            this.matchView.gameObject.SetActive(false);

            UIManager.UIHandler.Instance.SwitchBG("Bg13",false);
            this.selectView.SetActive(true);
             
        }
        else if (state == 1)        //对阵界面
        {
            if (this.data1 == null)
            {
                return;
            }
            this.resultView.gameObject.SetActive(false);
            this.selectView.SetActive(false);

            UIManager.UIHandler.Instance.SwitchBG("gold_duizhen_pic_background", false);
            this.matchView.Show(this.data1, cupType);
        }
    } 
    void close_friend_detail_box()
    {
        // Only hides the box; FriendDetailBoxObj and _detailBox are kept.
        this.FriendDetailBoxObj.SetActive(false);
    }
    public void show_detail_box()
    {
        // Creates the detail box at most once. The prefab is instantiated only when no object
        // exists yet, and an existing object is wrapped again only when _detailBox is null.
        if (_detailBox == null)
        {
            GameObject re = this.FriendDetailBoxObj;
            if (re == null)
            {
                GameObject loadres = Resources.Load("Prefabs/Others/FriendDetailBox") as GameObject;

                if (loadres != null)
                {
                    GameObject go = Instantiate(loadres) as GameObject;

                    //给按钮添加回调
                    UIButtonMessage[] bm = go.GetComponentsInChildren<UIButtonMessage>();
                    // Every UIButtonMessage in the box is pointed at this page, so this component
                    // receives the box's button messages.
                    for (int i = 0; i < bm.Length; ++i)
                    {
                        bm[i].target = this.gameObject;
                    }

                    go.transform.parent = this.transform;
                    // Parents the box under the page at z -150 with unit scale, so it takes on the
                    // page's own scaling.
                    go.transform.localPosition = new Vector3(0, 0, -150);
                    go.transform.localScale = Vector3.one;

                    _detailBox = new FriendDetailBox(go);
                    this.FriendDetailBoxObj = go;
                }
            }
            else
            {
                _detailBox = new FriendDetailBox(FriendDetailBoxObj);
            }
        }
    }
    void analyse_b()
    {
        // Ignores the message until show_detail_box has created the box.
        if (_detailBox == null)
            return;

        _detailBox.analyse_b();
    }
	/// <summary>
    /// 进入挑战页面
	/// </summary> 
    public void SelectMatch(int key)
    {
        // cupType is kept for Refresh, for the analytics in GetSmallMatchCallBack and for the card
        // pool in DoFightingCallBack.
        this.cupType = key;
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("level", cupType.ToString());

        NetworkHandler.Instance.Request(14603u, param, new NetworkCallback(GetSmallMatchCallBack), new NetworkErrorCallback(ActiveTaskMgr.ErrorMessageCallBack));
    }
	/// <summary>
    /// 直接挑战
	/// </summary>
    public void Normal()
    {
        if (TopTitleController.Instance != null)
        {
            TopTitleController.Instance.LockTopTitle(true);
        }

        // TalkingData 点击直接挑战金杯赛
        Dictionary<string, object> ret = new Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("GoldCupFight", ret);

        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        // Normal and Direct send the same request 14601 and differ only in quanliyibo: 0 here and
        // 1 in Direct. Both lock the top title, and ErrorMessageCallBack unlocks it on failure.
        param.AddParam("quanliyibo", "0");
 
        NetworkHandler.Instance.Request(14601u, param, new NetworkCallback(DoFightingCallBack), new NetworkErrorCallback(ErrorMessageCallBack));
    }
	/// <summary>
    /// 直接通过
	/// </summary>
    public void Direct()
    {
        if (TopTitleController.Instance != null)
        {
            TopTitleController.Instance.LockTopTitle(true);
        }
        // TalkingData 点击直接通关金杯赛
        Dictionary<string, object> ret = new Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("GoldCupPass", ret);

        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("quanliyibo", "1");
        
        NetworkHandler.Instance.Request(14601u, param, new NetworkCallback(DoFightingCallBack), new NetworkErrorCallback(ErrorMessageCallBack));
    }
    /// <summary>
    /// 刷新对手
    /// </summary>
    public void Refresh()
    {
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("level", cupType.ToString());
        
        NetworkHandler.Instance.Request(14602u, param, new NetworkCallback(RefreshSmallMatchCallBack), new NetworkErrorCallback(ActiveTaskMgr.ErrorMessageCallBack));
    }
	/// <summary>
    /// 继续比赛
	/// </summary>
    public void GoBack()
    {
        this.Show();
    }
	/// <summary>
    /// 直接晋级
	/// </summary>
    public void SelectCard()
    {
        // When the card page finishes, its handler reopens this page and clears the mReplayInfo
        // that DoFightingCallBack set.
        UIManager.UIHandler.Instance.ShowPage("SelectCardPage", page =>
        {
            SelectCardPageController controller = page.GetComponent<SelectCardPageController>();
            controller.Show(new System.EventHandler((sender, e) =>
            {
                UIManager.UIHandler.Instance.ShowPage("GoldCupPage");
                GameInfo.mReplayInfo = null;
            }));
        });
    }
    /// <summary>
    /// 帮助
    /// </summary>
    void onHelp()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(647), NLocalizer.get_single().get_info(9000408));
    }
    public void GetMatchTypeCallBack(uint msgID, object msg)
    {
        this.data = msg as MatchTypeRewardList;

        // The match view is used only when the stored bracket has a score list and both final
        // scores, s[12] and s[13], are still zero. In every other case, including a played final,
        // the selection view is shown.
        if (data.my == null || data.my.m == null || data.my.m.s == null || data.my.m.s[13]!=0 || data.my.m.s[12]!=0)      //没有当前对战表数据  或者用户已经夺冠
        {
            this.state = 0;
        }
        else
        {
            // Wraps the stored bracket in a new MatchDataList and takes its level as cupType, so
            // later Refresh and fight requests use that level.
            this.data1 = new MatchDataList();
            this.data1.data = data.my;
            this.cupType = data1.data.m.lv;
            this.state = 1;
        }

        this.Show();

		//请求金杯赛动态赛程数据回来，发送“进入框-金杯赛”事件通知动态赛程刷新
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_CUP_PAGE);
    }

    public void GetSmallMatchCallBack(uint msgID, object msg)
    {
        // Replaces the bracket with the one requested by SelectMatch, which set cupType before
        // sending the request.
        this.data1 = msg as MatchDataList;

        // TalkingData 今日阵容确定，某等级金杯赛发车=====================================================
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("type", cupType);
        Single<TalkingDataMgr>.Instance.EventOnEvent("GoldCupStart", dict);
        // =============================================================

        this.state = 1;
        this.Show();
    }
    public void RefreshSmallMatchCallBack(uint msgID, object msg)
    {
        this.data1 = msg as MatchDataList;
        // The refresh reply also carries bank info in ii, which is applied to GameInfo before the
        // view is redrawn.
        GameInfo.SetBankInfo(this.data1.ii);
        this.state = 1;
        this.Show();
    }

    public void DoFightingCallBack(uint msgID, object msg)//白金和直通车都直接调此函数
    {
        SummaryData data = msg as SummaryData;
        // mReplayInfo gets a placeholder here, and the timer replaces it only when the reply has a
        // replay. The branches below set curLevel from the highest round with a nonzero score
        // pair: final (12, 13) gives 2, the pair (10, 11) gives 1 and the pair (6, 7) gives 0. If
        // none of these pairs is nonzero, curLevel keeps its previous value.
        GameInfo.mReplayInfo = new MsgReplay(true);

        //添加武魂碎片后最终获得物品列表，用于结果页面得到物品
        if (data.data[13] != 0 || data.data[12] != 0)       //金杯夺冠
        {
            curLevel = 2;
        }
        else if (data.data[11] != 0 || data.data[10] != 0)  //银杯夺冠
        {
            curLevel = 1;
        }
        else if (data.data[7] != 0 || data.data[6] != 0)    //草杯夺冠
        {
            curLevel = 0;
        }
        // Bank additions are computed from i1 before AddItems runs, then flattened into magic_str
        // as id, amount pairs. For example, pieces (501, 3) and (502, 1) give [501, 3, 502, 1],
        // which the result view reads two at a time.
        List<AttElement> m_attelement = GameInfo.GetAddedBankInfo(data.i1);

        GameInfo.AddItems(data.i1, data.i2, data.cards);

        if (GameInfo.mRewardInfo.magic_str== null)
        {
            GameInfo.mRewardInfo.magic_str = new List<int>();
        }

        // magic_str is created if missing and cleared, so it holds only this fight's pieces.
        GameInfo.mRewardInfo.magic_str.Clear();

        if (m_attelement!=null)  /// 每携带一张武魂卡就会创建一个obj  /// 所以下面foreach循环每添加1次，界面上就会显示1张武魂卡的碎片
        {            
            foreach (AttElement itempiece in m_attelement)
            {
                GameInfo.mRewardInfo.magic_str.Add(itempiece.i);
                GameInfo.mRewardInfo.magic_str.Add(itempiece.a);
            } 
        }

        GameInfo.selectCards.Clear();
        // When curLevel is 2, win is 1 and cards is not empty, selectCards is filled to five
        // entries. The won card goes first, followed by four draws from every card listed in this
        // cupType's pool. Each draw skips the won card, but other cards may repeat.
        if (curLevel == 2 && data.win == 1 && data.cards.Count > 0)      //直接夺冠的提示
        {
            GameInfo.showNotice = false;
            GameInfo.showSecondCard = false;
            GameInfo.selectCards.Add(NewStaticData.Instance.PlayerDataList.GetElement(data.cards[0].card._id));     //直通车获得一张A卡
            List<CommonCardData> list = new List<CommonCardData>();
            foreach (ItemSet itemSet in NewStaticData.Instance.GoldCupList.buffer[this.cupType].i)
            {
                foreach (ItemChance ic in itemSet.i)
                {
                    if (NewStaticData.Instance.IsCardByID(ic.i))
                    {
                        list.Add(NewStaticData.Instance.PlayerDataList.GetElement(ic.i));
                    }
                }
            }
            while (GameInfo.selectCards.Count < 5)
            {
                CommonCardData i = list[random.Next(0, list.Count)];
                if (i._id == data.cards[0].card._id)
                {
                    continue;
                }
                else
                {
                    GameInfo.selectCards.Add(i);
                }
            }
        }
        // The WaitFlower lock covers a one-second timer. The timer then either opens
        // MatchReadyPage with the replay (ALL_STAR field for curLevel 2, NORMAL otherwise) or
        // shows the result view, and finally releases the lock.
        WaitFlower.get_single().begin_lock();
        Single<TimerMgr>.Instance.Wait(1f, delegate()
        {
            if (data.replay != null)
            {
                GameInfo.mReplayLevel = this.curLevel;
                GameInfo.mReplayInfo = data.replay;
                GameInfo.mReplayType = REPLAY_TYPE.GOLDCUP;
                if (this.curLevel == 2)
                {
                    GameInfo.mFieldType = FIELD_TYPE.ALL_STAR;
                }
                else
                {
                    GameInfo.mFieldType = FIELD_TYPE.NORMAL;
                }
                UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
            }
            else
            {
                this.selectView.gameObject.SetActive(false);
                this.matchView.gameObject.SetActive(false);

                // resultView gets a clone taken before data1's score list is replaced with the
                // fight's scores.
                this.resultView.Show(this.data1.Clone() as MatchDataList, this.curLevel);
                this.data1.data.m.s = data.data;
            }
            WaitFlower.get_single().end_lock();

            // TalkingData 获取冠军：返回物品=======================================
            // TalkingData 获取联赛冠军的奖励（返回物品UI显示的时候）
            if (data.i2.Count > 0)
            {
                // Sends one analytics event per returned item, with the name looked up in
                // MagicPropDic by the item's id.
                for (int i = 0; i < data.i2.Count; ++i)
                {
                    // TalkingData 位置：
                    Dictionary<string, object> item = new Dictionary<string, object>();
                    item.Add(TDRecordMsg.ITEM_ID, data.i2[i]._id);
                    item.Add(TDRecordMsg.ITEM_NAME, NewStaticData.Instance.MagicPropDic[data.i2[i]._id].name);
                    Single<TalkingDataMgr>.Instance.EventOnEvent(TDRecordMsg.MSG_GETITEM_RETURNTYPE_FROM_PVP, item);
                }
            }
            // ========================================================

        });
    }
    public void ErrorMessageCallBack(uint msgId, object msg)
    {
        ErrMessage message = msg as ErrMessage;
        // Shows the server's message and unlocks the top title that Normal and Direct locked.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, message.msg);

        if (TopTitleController.Instance != null)
        {
            TopTitleController.Instance.LockTopTitle(false);
        }
    }
 
}
