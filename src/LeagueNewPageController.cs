/*
 * Drives the league screen for the current user. On PageStart, init hides every panel and sends
 * request 158005; its handler stores the lineup, gear and featured-player ids in PlayerTrainDatar
 * and GameInfo.Bank, then picks a view from the derived LeagueType. LeagueType 1 opens the help
 * tutorial, 2 or 3 triggers request 158010, whose handler fills the main, rank and history panels,
 * and any other value shows the countdown view. Update ticks whichever countdown applies against
 * endTime, re-runs init when it expires, and turns a swipe on the help panel into a page change.
 * isRank and the UIHelper back callback track an open rank or history sub-panel, so back returns
 * to the main panel before leaving the page.
 */
using UnityEngine;
using GameCore;
using System;
using System.Collections.Generic;

public class LeagueNewPageController : Page {

    private static LeagueNewPageController instance = null;

    /// <summary>
    /// Finds the instance in the scene on first use and caches it. The Unity object truth test also
    /// treats a destroyed instance as missing, so it is looked up again. If none is found, it logs
    /// an error and returns null.
    /// </summary>
    public static LeagueNewPageController get_single() {

        if (!instance) {
            instance = (LeagueNewPageController) FindObjectOfType(typeof(LeagueNewPageController));
            if (!instance) {
                Debug.LogError("There needs to be one active test script on a LeaguePageController in your scene.");
            }
        }
        return instance;
    }

    /// <summary>
    /// Set from outside through set_from_match. It is read and cleared at the end of
    /// get_main_league_info_del, which then opens the history panel straight away.
    /// </summary>
    private bool fromMatch = false;

    public void set_from_match() {
        fromMatch = true;
    }

    /// <summary>
    /// Copied from hasExitF in the main league response. A value of 1 makes OnExit show an
    /// information dialog and skip the exit request.
    /// </summary>
    private int canExit = 0;

    /// <summary>
    /// Swipe direction recorded by Update while dragging the help panel: -1 none, 0 for a leftward
    /// move, 1 for a rightward move. It is passed to MoveHelp when the touch ends and then reset to
    /// -1.
    /// </summary>
    private int turnindex = -1;

    private int statusUp = 0;//升级降级状态

	public GameObject View0;
	public GameObject SmalldialogView;
	public GameObject Playerview;
	public GameObject NewLevelView;
    public List<PortraitUnitUSController> playerIcon;

    public GameObject View1;

    public UILabel timelabel;

    public GameObject View2;

    public GameObject root;
    public GameObject root2;
    public GameObject root3;
    public GameObject HelpView;

    public GameObject leagueRankPref;
    public GameObject leagueHistoryPref;

    public GameObject HistoryView;
    public List<GameObject> HistoryFightItem;

    private float start = -70;

    /// <summary>
    /// int.MaxValue is the sentinel for no countdown. Update skips all timer work while it holds,
    /// and init restores it before each league request.
    /// </summary>
    private int endTime = int.MaxValue;

    public UILabel MainHour;
    public UILabel MainMinute;
    public UILabel MainSecond;

    public UILabel MainName;
    public UILabel MainRank;
    public UILabel MainStatus;
    public UILabel MainBestPoint;

    public UILabel RankRank;
    public UILabel RankStatus;
    public UILabel RankBestPoint;

    public UILabel ProRank;

    public UILabel ChangeRankLabel;

	public UISprite StatusIcon;
	public UISprite StatusIcon2;

    public UILabel Group;
    public UILabel Stage;
    public UILabel Group2;
    public UILabel Stage2;

    public UISprite Trophy;
    public UISprite Trophy2;

    public UILabel NowPoint;
    public UILabel NowMatch;

    public UILabel SearchButtonText;

    private List<LeagueRankItem> league_rank_list = new List<LeagueRankItem>();

    private List<LeagueRecordItem> league_record_list = new List<LeagueRecordItem>();

    public List<GameObject> BestPlayer;

	public GameObject DailyPlayer;

    /// <summary>
    /// Divisor shown in the "played / total" match label of the main panel.
    /// </summary>
    private int totalMatch = 8;

    public UILabel TutoUpRank;
    public UILabel TutoDownRank;

    public UILabel NewChange;
    public UILabel NewLevel;

	public UISprite NewRank;
	public UISprite NewReward;

    public UIScrollBar RankListScro;

    private NetworkFrame.NewLeagueRecord m_history;



    public GameObject RightArrow;
    public GameObject LeftArrow;

    /// <summary>
    /// 0 when the rank list is scrolled to the top, 1 when it is scrolled to the player's row.
    /// RankViewChange toggles it.
    /// </summary>
    private int rankstate = 0;
    private float startRankPos = 55;
    private float deltaRankPos = 35;
    /// <summary>
    /// Scroll-bar fraction (0 to 1) that brings the player's own row into view. It is computed in
    /// get_main_league_info_del and applied by RankViewChange.
    /// </summary>
    private float playerPos = 0;

    /// <summary>
    /// Id of the history entry last opened in MatchRecord. MatchReplay sends it as the "index"
    /// parameter.
    /// </summary>
    private int NowHistoryId = 0;

    /// <summary>
    /// Set by MoveHelpView when a drag starts on the help panel. Update clears it once the touch
    /// ends.
    /// </summary>
    private bool isDrag = false;

    /// <summary>
    /// Resets the page to a blank state and reloads it from the server. Every panel is hidden and
    /// endTime is returned to its sentinel before the request is sent, so Update shows no stale
    /// countdown while the reply is pending. The page calls this on start, when a countdown
    /// expires, after exiting the league, and after most errors.
    /// </summary>
    private void init() {
		View0.SetActive (false);
		Playerview.SetActive (false);
		NewLevelView.SetActive (false);
        SmalldialogView.SetActive(false);
        HistoryView.SetActive(false);
        View2.SetActive(false);
        View1.SetActive(false);
        HelpView.SetActive(false);
        isRank = false;

        endTime = int.MaxValue;

        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

        NetworkFrame.NetworkHandler.Instance.Request(158005, args, delegate(uint msgId, System.Object msg)
        {
            NetworkFrame.LeagueNewInfo data = msg as NetworkFrame.LeagueNewInfo;

            // LeagueType starts as the raw type from the server and is offset below by the group
            // value. Everything else on the page branches on the combined value.
            GameCore.GameInfo.Bank.LeagueType = data.data.type;
    
            // Only these raw types carry a countdown end time in this response. For types 2 and 3,
            // endTime comes later from the 158010 reply.
            if (GameCore.GameInfo.Bank.LeagueType == 0 || GameCore.GameInfo.Bank.LeagueType > 2)
            {
                endTime = data.data.t;
            }

            // The shared lists are cleared before refilling, so repeated init calls do not keep
            // ids from an earlier response.
            PlayerTrainDatar.m_leaplayer_list.Clear();
            PlayerTrainDatar.m_leagear_list.Clear();

            PlayerTrainDatar.m_daily_player_a.Clear();
            PlayerTrainDatar.m_weekly_player_a.Clear();
            PlayerTrainDatar.m_daily_player_s.Clear();
            PlayerTrainDatar.m_weekly_player_s.Clear();

            // Weekly (w) and daily (d) featured-player ids are kept apart for each group, a and s.
            if (data.data.config != null)
            {
                foreach (int _id in data.data.config.a.w)
                {
                    PlayerTrainDatar.m_weekly_player_a.Add(_id);
                }
                foreach (int _id in data.data.config.a.d)
                {
                    PlayerTrainDatar.m_daily_player_a.Add(_id);
                }

                foreach (int _id in data.data.config.s.w)
                {
                    PlayerTrainDatar.m_weekly_player_s.Add(_id);
                }
                foreach (int _id in data.data.config.s.d)
                {
                    PlayerTrainDatar.m_daily_player_s.Add(_id);
                }

            }

            if (data.data.group != null) {
                // The lineup always has five slots. Missing cards are stored as 0 and shown as an
                // empty portrait, so other code can index slots 0 to 4 safely.
                for (int i = 0; i < 5; i++)
                {
                    if (i < data.data.group.ca.Count)
                    {
                        PlayerTrainDatar.m_leaplayer_list.Add(data.data.group.ca[i]);
                        playerIcon[i].SetUnit(GameCore.GameInfo.GetCard(data.data.group.ca[i]),i);
                    }
                    else
                    {
                        PlayerTrainDatar.m_leaplayer_list.Add(0);
                        playerIcon[i].SetUnit(null, i);

                    }
                }

                foreach (NetworkFrame.LeagueGear gear in data.data.group.it)
                {
                    PlayerTrainDatar.m_leagear_list[gear.s] = gear._id;
                }
                GameCore.GameInfo.Bank.e_lea = data.data.group.e;

                // Type 2 offsets by t - 1 and other types by t. For example, type 2 with t = 1
                // stays 2 and with t = 2 becomes 3, while type 0 with t = 1 becomes 1 and opens
                // the help branch below.
                if (data.data.type == 2)
                {
                    GameCore.GameInfo.Bank.LeagueType += data.data.group.t - 1;
                }
                else
                {
                    GameCore.GameInfo.Bank.LeagueType += data.data.group.t;//注意分组数据 A组0，S组1
                }
            } else {
                // With no group data, five empty lineup slots are still added to keep the
                // five-slot layout.
                for (int i = 0; i < 5; i++) {
                    PlayerTrainDatar.m_leaplayer_list.Add(0);
                }
            }

            // In this branch the stored lineup and gear are wiped, and the help panel opens on its
            // first page alongside View0.
            if (GameCore.GameInfo.Bank.LeagueType == 1) {

                for (int i = 0; i < 5; i++) {
                    PlayerTrainDatar.m_leaplayer_list[i] = 0;
                }
                PlayerTrainDatar.m_leagear_list.Clear();

                SmalldialogView.SetActive(true);
                HelpView.SetActive(true);
                // Resets the sliding help content to its first page, because MoveHelp may have
                // left it at -500.
                HelpView.transform.Find("Panel/GameObject").gameObject.transform.localPosition = new Vector3(0, 0, 0);

                View0.SetActive(true);

                // SMask is shown only when s is 0.
                if (data.data.s == 0) {
                    View0.transform.Find("SMask").gameObject.SetActive(true);
                } else {
                    View0.transform.Find("SMask").gameObject.SetActive(false);
                }

                // The tutorial text takes entries 0 and 2 of r from the section with t == 1 and g
                // == 3. MoveHelp and Info_b use the same lookup so the first help page reads the
                // same however it was opened.
                foreach (NetworkFrame.NewLeagueStaticSection section in GameCore.NewStaticData.Instance.NewLeagueSection)
                {
                    if (section.t == 1 && section.g == 3) {
                        TutoUpRank.text = string.Format(NLocalizer.get_single().get_info(9000528), section.r[0].ToString());
                        TutoDownRank.text = string.Format(NLocalizer.get_single().get_info(9000529), section.r[2].ToString());    
                    }
                }

                RightArrow.SetActive(true);
                LeftArrow.SetActive(false);
            }
            else if (GameCore.GameInfo.Bank.LeagueType == 2 || GameCore.GameInfo.Bank.LeagueType == 3)
            {
                //群雄争霸菜单界面，网络请求代码
                NetworkFrame.NetworkArgument _args = new NetworkFrame.NetworkArgument();
                _args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                // The page is filled in get_main_league_info_del once this second reply arrives.
                // Both requests share error_del.
                NetworkFrame.NetworkHandler.Instance.Request(158010, _args, get_main_league_info_del, error_del);
            } else {
                // Any other LeagueType shows View1, whose timelabel Update keeps counting down.
                View1.SetActive(true);
            }
      
        }, error_del);

    }

    void Awake() {

        // Caches this component as the singleton while it is being created.
        get_single();

    }

    /// <summary>
    /// Registered as the back callback only while a rank or history sub-panel is open. It first
    /// returns to the main panel, and leaves for AllMatchPage only when no sub-panel is open.
    /// </summary>
    void OnBack()
    {
        if (!isRank)
        {
            UIManager.UIHandler.Instance.ShowPage("AllMatchPage");
            UIManager.UIHelper.Instance.BackCallback = null;//退出后，清空当前返回方式
        }
        else
        {
            isRank = false;
            root2.SetActive(false);
            root3.SetActive(false);
            root.SetActive(true);
            UIManager.UIHelper.Instance.BackCallback = null;//退出后，清空当前返回方式
        }
    }

    public override void PageStart() {
        init();
    }

    private void time_update(DateTime _dt) {

        if (this == null) {
            return;
        }
        if (gameObject == null) {
            return;
        }
        if (!gameObject.activeInHierarchy) {
            return;
        }
    }

    private bool isRank = false;

    void OnEnable() {
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);

        UIManager.UIHandler.Instance.SwitchBG("LEAGUE_BG",isAnim);
    }

    /// <summary>
    /// Hides every overlay and clears the back callback, so the page reopens in a neutral state and
    /// a later back press does not call OnBack on a hidden page.
    /// </summary>
    void OnDisable() {
        View0.SetActive(false);
        Playerview.SetActive(false);
        NewLevelView.SetActive(false);
        SmalldialogView.SetActive(false);
        HistoryView.SetActive(false);
        View2.SetActive(false);
        View1.SetActive(false);
        HelpView.SetActive(false);
        isRank = false;
        UIManager.UIHelper.Instance.BackCallback = null;
        TopTitleController.Instance.ShowRightWidgets(true);
    }

    void Update()
    {

        // Countdown for the View1 state. Days are folded into the hour field, so 1 day 3 h 4 min 5
        // s shows as 27:04:05.
        if ((GameCore.GameInfo.Bank.LeagueType == 0 || GameCore.GameInfo.Bank.LeagueType > 3) && endTime != int.MaxValue)
        {
            DateTime dt = MonoTimer.ServerTimeToClientTimeBySecond(endTime);
            TimeSpan ts = dt - MonoTimer.CurServerTime;
            // When time runs out, init reloads the league state. Because init resets endTime, this
            // branch stops running until a new end time arrives.
            if (ts.Ticks <= 0)
            {
                //活动到期
                init();
            }
            else
            {
                if (ts.Days > 0)
                {
                    timelabel.text = string.Format(NLocalizer.get_single().get_info(9000574), Utility.FormatIndex2(ts.Hours + ts.Days * 24) + ":"
                                                                                                    + Utility.FormatIndex2(ts.Minutes) + ":"
                                                                                                    + Utility.FormatIndex2(ts.Seconds));
                }
                else
                {
                    timelabel.text = string.Format(NLocalizer.get_single().get_info(9000574), Utility.FormatIndex2(ts.Hours) + ":"
                                                                                                    + Utility.FormatIndex2(ts.Minutes) + ":"
                                                                                                    + Utility.FormatIndex2(ts.Seconds));

                }
            }
        }
        else if (GameCore.GameInfo.Bank.LeagueType != 1)
        {
            if (endTime != int.MaxValue)
            {

                DateTime dt = MonoTimer.ServerTimeToClientTimeBySecond(endTime);
                TimeSpan ts = dt - MonoTimer.CurServerTime;
                if (ts.Ticks <= 0)
                {
                    //活动到期
                    init();
                }
                else
                {
                    string tempstr = "[000000]";
                    // Turns the digits red when less than 30 minutes remain in the hour component.
                    // Days are not part of this check.
                    if (ts.Hours <= 0 && ts.Minutes < 30)
                    {
                        tempstr = "[ff0000]";
                    }
                    MainHour.text = tempstr + (ts.Hours / 10).ToString() + " " + (ts.Hours % 10).ToString();
                    MainMinute.text = tempstr + (ts.Minutes / 10).ToString() + " " + (ts.Minutes % 10).ToString();
                    MainSecond.text = tempstr + (ts.Seconds / 10).ToString() + " " + (ts.Seconds % 10).ToString();
                }
            }
        }

        // While a drag is active, each frame with a moving touch only records the direction past a
        // 10-pixel threshold and returns early. The page changes once, when the touch ends or no
        // touch is left.
        if ( isDrag ){
            if (UIManager.InputWrapper.touchCount > 0) {
                if (UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Moved) {
                    if (UIManager.InputWrapper.GetTouch(0).deltaPosition.x < -10) {
                        turnindex = 0;
                    } else if (UIManager.InputWrapper.GetTouch(0).deltaPosition.x > 10) {
                        turnindex = 1;
                    }

                    Debug.Log("InputWrapper.GetTouch(0).deltaPosition.x :" + UIManager.InputWrapper.GetTouch(0).deltaPosition.x);
                    return;       
                }
            
            }

            if (UIManager.InputWrapper.touchCount > 0 && UIManager.InputWrapper.GetTouch(0).phase == TouchPhase.Ended||UIManager.InputWrapper.touchCount == 0)
            {
                isDrag = false;
                if (turnindex != -1)
                {
                    MoveHelp(turnindex);
                    turnindex = -1;
                }
            }

        }
    }
    
    /// <summary>
    /// Handles reply 158010 and fills the main (root) panel, the rank list (root2) and the featured
    /// players, then sets the countdown. Localized strings are chosen by adding server values to
    /// base keys, such as the group label at 9000472 + LeagueType.
    /// </summary>
    void get_main_league_info_del(uint msgId, System.Object msg)
    {
        NetworkFrame.LeagueMain data = (msg as NetworkFrame.LeagueMain);
        View2.SetActive(true);
        root.SetActive(true);
        root2.SetActive(false);
        root3.SetActive(false);

        MainName.text = GameCore.GameInfo.mPlayerName + "     [ffdf67]Lv. " + GameCore.GameInfo.Bank.lv;

        Group.text = NLocalizer.get_single().get_info(9000472 + GameCore.GameInfo.Bank.LeagueType);
        Stage.text = NLocalizer.get_single().get_info(9000492 + data.data.rank.g);

        Group2.text = NLocalizer.get_single().get_info(9000472 + GameCore.GameInfo.Bank.LeagueType);
        Stage2.text = NLocalizer.get_single().get_info(9000492 + data.data.rank.g);

        // An r of -1 means no placement. A localized placeholder is shown instead of the number.
        if (data.data.rank.r != -1)
        {
            MainRank.text = data.data.rank.r.ToString();
            RankRank.text = data.data.rank.r.ToString();
        }
        else
        {
            MainRank.text = NLocalizer.get_single().get_info(9000500);
            RankRank.text = NLocalizer.get_single().get_info(9000500);
        }


        // Saved so OnReward can pass it to the reward page. OnReward resets it to 0 afterwards.
        statusUp = data.data.rank.s;

        MainStatus.text = NLocalizer.get_single().get_info(data.data.rank.s + 9000496);
        MainBestPoint.text = data.data.rank.p.ToString();

        RankStatus.text = NLocalizer.get_single().get_info(data.data.rank.s + 9000496);
        RankBestPoint.text = data.data.rank.p.ToString();

        // The button label key is 9000488 + fight.s. OnSearch compares the label against 9000489,
        // so a fight.s of 1 later sends the user straight to the match page.
        SearchButtonText.text = NLocalizer.get_single().get_info(data.data.fight.s + 9000488);

        // With fight.s equal to 0 the match counter is hidden, and the label moves down to stay
        // centred without it.
        if (data.data.fight.s == 0) {
            SearchButtonText.transform.localPosition = new Vector3(0, -2, 0);
            NowMatch.enabled = false;
        } else {
            SearchButtonText.transform.localPosition = new Vector3(0, 12, 0);
            NowMatch.enabled = true;
        }

        NowPoint.text = data.data.fight.p.ToString();
        NowMatch.text = data.data.fight.m.ToString() + " / " + totalMatch.ToString();

        if (GameCore.GameInfo.Bank.LeagueType == 2)
        {
           Trophy.spriteName = "LEAGUE_Trophy_A" + data.data.rank.g.ToString();
           Trophy2.spriteName = "LEAGUE_Trophy_A" + data.data.rank.g.ToString();
        } else {
            Trophy.spriteName = "LEAGUE_Trophy_S" + data.data.rank.g.ToString();
           Trophy2.spriteName = "LEAGUE_Trophy_S" + data.data.rank.g.ToString();
        }

        // The end time from this reply drives the main countdown in Update. The digits are also
        // written here so they show before the next frame.
        endTime = data.data.config.et;

        DateTime dt2 = MonoTimer.ServerTimeToClientTimeBySecond(endTime);
        TimeSpan ts2 = dt2 - MonoTimer.CurServerTime;
        string tempstr2 = "[000000]";
        if (ts2.Hours <= 0 && ts2.Minutes < 30)
        {
            tempstr2 = "[ff0000]";
        }
        MainHour.text = tempstr2 + (ts2.Hours / 10).ToString() + " " + (ts2.Hours % 10).ToString();
        MainMinute.text = tempstr2 + (ts2.Minutes / 10).ToString() + " " + (ts2.Minutes % 10).ToString();
        MainSecond.text = tempstr2 + (ts2.Seconds / 10).ToString() + " " + (ts2.Seconds % 10).ToString();

        canExit = data.data.hasExitF;

        // A positive rankF opens the rank-change dialog, with its text key offset by rankF from
        // 9000529.
        if (data.data.rankF > 0)
        {
            SmalldialogView.SetActive(true);
            NewLevelView.SetActive(true);
            NewChange.text = NLocalizer.get_single().get_info(9000529 + data.data.rankF);
            NewLevel.text = string.Format(NLocalizer.get_single().get_info(9000533), NLocalizer.get_single().get_info(9000492 + data.data.rank.g));
        }

        // index is the next free BestPlayer slot. Weekly players fill slots first and daily
        // players follow, until BestPlayer.Count slots are used.
        int index = 0;
        List<int> iconNum = new List<int>();

        for (int i = 0; i < data.data.config.w.Count; i++){
            if (index < BestPlayer.Count) {
                NetworkFrame.CommonCardData player = GameCore.NewStaticData.Instance.PlayerDataList.GetElement(data.data.config.w[i]);
                iconNum.Add(player._id);
                BestPlayer[index].transform.Find("BackQ").GetComponent<UISprite>().spriteName = GameCore.GameInfo.GetBestPlayer(player.q);
                BestPlayer[index].transform.Find("Type").GetComponent<UILabel>().text = "[f7ff7f]W";
                BestPlayer[index].transform.Find("Name").GetComponent<UILabel>().text = Utility.QualityColorFonts(player.n, player.q); 
        

                //位置对应球员
                string playerPos = string.Empty;
                foreach (int pos in player.c)
                {
                    if (pos >= 0)
                    {
                        playerPos += (GameCore.GameInfo.GetLayoutName(pos) + "/");
                    }
                }
                // Drops the trailing "/": positions {0, -1, 2} give "name0/name2/" and then
                // "name0/name2". Negative positions are skipped.
                playerPos = playerPos == string.Empty ? string.Empty : playerPos.Substring(0, playerPos.Length - 1);
                BestPlayer[index].transform.Find("Description/Position").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(9000580), playerPos);


                BestPlayer[index].transform.Find("Description/Des").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(9000581), player.n, GameCore.NewStaticData.Instance.NewLeagueConfig.wbr);


                index++;
            }
        }
        
        for (int i = 0; i < data.data.config.d.Count; i++)
        {
            if (index < BestPlayer.Count)
            {
                BestPlayer[index].SetActive(true);
                NetworkFrame.CommonCardData player = GameCore.NewStaticData.Instance.PlayerDataList.GetElement(data.data.config.d[i]);
                iconNum.Add(player._id);
                BestPlayer[index].transform.Find("BackQ").GetComponent<UISprite>().spriteName = GameCore.GameInfo.GetBestPlayer(player.q);
                BestPlayer[index].transform.Find("Type").GetComponent<UILabel>().text = "[b69200]D";
                BestPlayer[index].transform.Find("Name").GetComponent<UILabel>().text = Utility.QualityColorFonts(player.n, player.q);

                //位置对应球员
                string playerPos = string.Empty;
                foreach (int pos in player.c)
                {
                    if (pos >= 0)
                    {
                        playerPos += (GameCore.GameInfo.GetLayoutName(pos) + "/");
                    }
                }
                playerPos = playerPos == string.Empty ? string.Empty : playerPos.Substring(0, playerPos.Length - 1);
                BestPlayer[index].transform.Find("Description/Position").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(9000580), playerPos);


                BestPlayer[index].transform.Find("Description/Des").GetComponent<UILabel>().text = string.Format(NLocalizer.get_single().get_info(9000581), player.n, GameCore.NewStaticData.Instance.NewLeagueConfig.dbr);
           
                index++;
            }

        }

        // Hides the BestPlayer slots left over when fewer featured players came back than there
        // are slots.
        for (; index < BestPlayer.Count; index++)
        {
            BestPlayer[index].SetActive(false);
        }

        // Portraits load asynchronously, only for the first four featured players. Each callback
        // writes into the BestPlayer slot at the same index as its id in iconNum.
        if (iconNum.Count > 0)
        {
            ResourceLoad.TextureHandler.Instance.LoadPortrait(iconNum[0].ToString(), delegate(Texture2D texture)
            {
                BestPlayer[0].transform.Find("Icon").GetComponent<UITexture>().mainTexture = texture;
            });
        }
        if (iconNum.Count > 1)
        {
            ResourceLoad.TextureHandler.Instance.LoadPortrait(iconNum[1].ToString(), delegate(Texture2D texture)
            {
                BestPlayer[1].transform.Find("Icon").GetComponent<UITexture>().mainTexture = texture;
            });
        }
        if (iconNum.Count > 2)
        {
            ResourceLoad.TextureHandler.Instance.LoadPortrait(iconNum[2].ToString(), delegate(Texture2D texture)
            {
                BestPlayer[2].transform.Find("Icon").GetComponent<UITexture>().mainTexture = texture;
            });
        }
        if (iconNum.Count > 3)
        {
            ResourceLoad.TextureHandler.Instance.LoadPortrait(iconNum[3].ToString(), delegate(Texture2D texture)
            {
                BestPlayer[3].transform.Find("Icon").GetComponent<UITexture>().mainTexture = texture;
            });
        }



        ProRank.text = data.data.rank.upl.ToString();

        if (data.data.hasNewRank > 0)
        {
            NewRank.enabled = true;
        }
        else
        {
            NewRank.enabled = false;
        }

        if (data.data.hasReward > 0)
        {
            NewReward.enabled = true;
        }
        else
        {
            NewReward.enabled = false;
        }

        ChangeRankLabel.text = NLocalizer.get_single().get_info(9000542);
        rankstate = 0;

        // s values 3 and 2 pick the relegation and demotion icons. Any other value uses the
        // promotion icons.
        if (data.data.rank.s == 3)
        {
            StatusIcon.spriteName = "LEAGUE_Statu_Relegation";
            StatusIcon2.spriteName = "LEAGUE_Icon_Relegation";
        }
        else if (data.data.rank.s == 2)
        {
            StatusIcon.spriteName = "LEAGUE_Statu_Demote";
            StatusIcon2.spriteName = "LEAGUE_Icon_Demote";
        }
        else
        {
            StatusIcon.spriteName = "LEAGUE_Statu_Promotion";
            StatusIcon2.spriteName = "LEAGUE_Icon_Promotion";
        }

        // i2 counts display rows, which can be more than server entries because separator rows are
        // inserted. my_index is the display row of the player's own entry.
        int i2 = 0;
        int my_index = 0;

        for (int i = 0; i < data.data.rankList.Count; i++)
        {
            // Row objects are created only when needed and reused across refreshes. Rows past the
            // final count are disabled below.
            if (league_rank_list.Count <= i2)
            {
                league_rank_list.Add(new LeagueRankItem(root2.transform.FindChild("Excel/Panel")));
            }

            // A jump of more than 1 between consecutive positions p adds a blank separator row.
            // For example, p 1, 2, 3, 10 fills rows 0 to 2, leaves row 3 blank and puts p 10 in
            // row 4.
            if (i > 0 && data.data.rankList[i].p - data.data.rankList[i-1].p > 1)
            {
                league_rank_list[i2].update_info(i2, null, 0);
                i2++;

                if (league_rank_list.Count <= i2)
                {
                    league_rank_list.Add(new LeagueRankItem(root2.transform.FindChild("Excel/Panel")));
                }
            }

            // The player's row is found by comparing display names.
            if (GameCore.GameInfo.mPlayerName.Equals(data.data.rankList[i].n)) {
                my_index = i2;
            }

            // Row style 1 covers positions up to upl, style 2 up to kpl, and style 3 the rest.
            if (data.data.rankList[i].p <= data.data.rank.upl)   
            {
                league_rank_list[i2].update_info(i2, data.data.rankList[i], 1);
            }
            else if (data.data.rankList[i].p <= data.data.rank.kpl)
            {
                league_rank_list[i2].update_info(i2, data.data.rankList[i], 2);
            }
            else
            {
                league_rank_list[i2].update_info(i2, data.data.rankList[i], 3);
            }

            i2++;
        }

        // When fewer than 8 rows lie from the player's row to the end, the list is scrolled fully
        // to the bottom. Otherwise the fraction is my_index / (i2 - 8): for 30 rows and my_index
        // 11 that gives 11 / 22 = 0.5.
        if (i2 - my_index < 8)
        {
            playerPos = 1;
        }
        else
        {
            playerPos = (float)my_index / (float)(i2 - 8);
        }

        for (int i = i2; i < league_rank_list.Count; i++)
        {
            league_rank_list[i].set_enable(false);
        }

        // The list always opens at the top. RankViewChange jumps to playerPos on request.
        RankListScro.scrollValue = 0;

        if (fromMatch)
        {
            OnHistory();
            fromMatch = false;
        }
    }

    /// <summary>
    /// Ignores the payload. A successful search reply only opens the match page.
    /// </summary>
    void search_fight_info_del(uint msgId, System.Object msg)
    {
        NetworkFrame.LeagueSearch data = (msg as NetworkFrame.LeagueSearch);
        UIManager.UIHandler.Instance.ShowPage("LeagueMatchPage");
    }

    /// <summary>
    /// Stores the returned replay in GameInfo as a league replay on a normal field, then opens
    /// MatchReadyPage with it.
    /// </summary>
    void play_history_info_del(uint msgId, System.Object msg)
    {
        NetworkFrame.LeagueFightResult data = (msg as NetworkFrame.LeagueFightResult);
        GameCore.GameInfo.mReplayInfo = data.data.replay;
        GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.LEAGUE_REPLAY;
        GameCore.GameInfo.mFieldType = GameCore.FIELD_TYPE.NORMAL;
        GameCore.GameInfo.match_return_one = data.data.p;
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
    }

    /// <summary>
    /// Keeps the whole reply in m_history so MatchRecord can index it later. Record rows are reused
    /// or created as needed, and surplus rows are disabled.
    /// </summary>
    void get_history_info_del(uint msgId, System.Object msg)
    {
        NetworkFrame.NewLeagueRecord data = (msg as NetworkFrame.NewLeagueRecord);
        m_history = data;
        int i = 0;
        for (; i < data.data.Count; i++)
        {
            if (league_record_list.Count <= i)
            {
                league_record_list.Add(new LeagueRecordItem(root3.transform.FindChild("Excel/Panel")));
            }
            league_record_list[i].update_info(data.data[i], i);
        }

        for (int i2 = i; i2 < league_record_list.Count; i2++)
        {
            league_record_list[i2].set_enable(false);
        }
    }

    /// <summary>
    /// Shared error handler for the page's requests. It always shows the server message, and for
    /// any code other than 201 it also calls init to reload the page.
    /// </summary>
    void error_del(uint msgId, System.Object err)
    {
        NetworkFrame.ErrMessage error = (NetworkFrame.ErrMessage)err;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
        if (error.code != 201) {
            init();
        }
    }

    /// <summary>
    /// If the button already shows the 9000489 label, the match page opens without a new search
    /// request.
    /// </summary>
    void OnSearch()
    {
        if (SearchButtonText.text.Equals(NLocalizer.get_single().get_info(9000489))) {
            UIManager.UIHandler.Instance.ShowPage("LeagueMatchPage");
            return;
        }

        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

        NetworkFrame.NetworkHandler.Instance.Request(158011, args, search_fight_info_del, error_del);
    }

    /// <summary>
    /// Asks for confirmation, then opens LineUpPage initialised with PG, 1 and true. select_S below
    /// does the same with 2.
    /// </summary>
    void select_A()
    {
       
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 9000501, 9000505, delegate(string msg)
        {
            if (msg == "confirm")
            {
                UIManager.UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page)
                {
                    page.GetComponent<LineUpPageController>().Init(GameCore.LayoutPosition.LayoutPosition_PG,  1,true);
                });
            }
        }, false);
    }

    void select_S()
    {

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 9000501, 9000506, delegate(string msg)
        {
            if (msg == "confirm")
            {
                UIManager.UIHandler.Instance.ShowPage("LineUpPage", delegate(GameObject page)
                {
                    page.GetComponent<LineUpPageController>().Init(GameCore.LayoutPosition.LayoutPosition_PG, 2, true);
                });
            }
        }, false);
    }


    /// <summary>
    /// The leave request 158007 is sent only after confirmation. On success, the league gear data
    /// e_lea is cleared and init reloads the page.
    /// </summary>
    void OnExit()
    {

        if (canExit == 1)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9000501, 9000536, false);
            return;
        }

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 9000501, 9000502, delegate(string msg)
        {
            if (msg == "confirm")
            {
                NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
                args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                NetworkFrame.NetworkHandler.Instance.Request(158007, args, delegate(uint msgId, System.Object msg2)
                {
                    GameCore.GameInfo.Bank.e_lea.Clear();
                    init();
                }, (uint msgId, System.Object err) =>
                {
                    UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
                });
            }
        }, false);


    }

    /// <summary>
    /// Switches from the main panel to the rank list and hides the new-rank badge. isRank and the
    /// back callback let OnBack return here.
    /// </summary>
    void OnRank()
    {
        isRank = true;
        UIManager.UIHelper.Instance.BackCallback = OnBack;
        NewRank.enabled = false;
        root2.SetActive(true);
        root.SetActive(false);
    }


    /// <summary>
    /// The status is handed over and cleared inside the page-open callback, so it is used only
    /// once.
    /// </summary>
    void OnReward()
    {
        UIManager.UIHandler.Instance.ShowPage("LeagueRewardPage", delegate(GameObject page)
        {
            page.GetComponent<LeagueRewardPageController>().set_info(statusUp);
            statusUp = 0;
        });
    }

    /// <summary>
    /// Shows the history panel at once. Its rows are filled when reply 158017 arrives in
    /// get_history_info_del.
    /// </summary>
    void OnHistory() {
        isRank = true;
        UIManager.UIHelper.Instance.BackCallback = OnBack;
        root3.SetActive(true);
        root.SetActive(false);

        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

        NetworkFrame.NetworkHandler.Instance.Request(158017, args, get_history_info_del, error_del);
    }

    void CloseHelp()
    {
        SmalldialogView.SetActive(false);
        HelpView.SetActive(false);
    }

    void OnCloseResults()
    {
		SmalldialogView.SetActive (false);
		NewLevelView.SetActive (false);
    }

    /// <summary>
    /// Toggles the rank list between the top and the player's own row, and swaps the button label
    /// to match.
    /// </summary>
    void RankViewChange()
    {
        if (rankstate == 1){
            ChangeRankLabel.text = NLocalizer.get_single().get_info(9000542);
            RankListScro.scrollValue = 0;
            rankstate = 0;
        } else {
            ChangeRankLabel.text = NLocalizer.get_single().get_info(9000543);
            RankListScro.scrollValue = playerPos;
            rankstate = 1;
        }
    }

    void ChangePlayer()
    {
        SmalldialogView.SetActive(true);
        Playerview.SetActive(true);
    }

    void OnLineUp(){
		UIManager.UIHandler.Instance.ShowPage("LineUpPage",delegate(GameObject page){
			page.GetComponent<LineUpPageController>().Init(GameCore.LayoutPosition.LayoutPosition_PG,3,false);
		});
	}


    void OnCloseHistory() {
        HistoryView.SetActive(false);
        SmalldialogView.SetActive(false);
    }

    /// <summary>
    /// Needs m_history to be loaded by get_history_info_del and a valid index into it. Up to
    /// HistoryFightItem.Count fights are shown and the other items are hidden. The entry id is kept
    /// for MatchReplay.
    /// </summary>
    void MatchRecord(int index) {
        HistoryView.SetActive(true);
        SmalldialogView.SetActive(true);
        NowHistoryId = m_history.data[index].id;

        int i = 0;
        for (; i < m_history.data[index].record.Count; i++) {
            if (i < HistoryFightItem.Count) {
                HistoryFightItem[i].SetActive(true);
                LeagueHistoryReplayItem item2 = new LeagueHistoryReplayItem(HistoryFightItem[i]);
                item2.update_info(m_history.data[index].record[i]);
            }
        }

        for (; i < HistoryFightItem.Count; i++) {
            HistoryFightItem[i].SetActive(false);
        }
    }

    void MoveHelpView()
    {
        isDrag = true;
    }

    /// <summary>
    /// 0 slides the help content to x = -500 and shows the section with t == 2. Any other value
    /// slides it back to 0 with the t == 1 section. The arrows are switched so only the way back is
    /// shown.
    /// </summary>
    void MoveHelp(int index)
    {
        if (index == 0)
        {
            LeftArrow.SetActive(true);
            RightArrow.SetActive(false);
            foreach (NetworkFrame.NewLeagueStaticSection section in GameCore.NewStaticData.Instance.NewLeagueSection)
            {
                if (section.t == 2 && section.g == 3)
                {
                    TutoUpRank.text = string.Format(NLocalizer.get_single().get_info(9000528), section.r[0].ToString());

                    TutoDownRank.text = string.Format(NLocalizer.get_single().get_info(9000529), section.r[2].ToString());

                }
            }

            TweenPosition.Begin(HelpView.transform.Find("Panel/GameObject").gameObject, 0.2f, new Vector3(-500, 0f, 0f));
        }
        else {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(true);

            foreach (NetworkFrame.NewLeagueStaticSection section in GameCore.NewStaticData.Instance.NewLeagueSection)
            {
                if (section.t == 1 && section.g == 3)
                {
                    TutoUpRank.text = string.Format(NLocalizer.get_single().get_info(9000528), section.r[0].ToString());
                    TutoDownRank.text = string.Format(NLocalizer.get_single().get_info(9000529), section.r[2].ToString());    
                }
            }

            TweenPosition.Begin(HelpView.transform.Find("Panel/GameObject").gameObject, 0.2f, new Vector3(0f, 0f, 0f));
        }
    }

	/// <summary>
	/// The int argument is cast directly to LayoutPosition, so it must match one of that enum's
	/// values.
	/// </summary>
	void OnLineUpView(int index)
	{
		UIManager.UIHandler.Instance.ShowPage("LineUpPage",delegate(GameObject page){
			page.GetComponent<LineUpPageController>().Init((GameCore.LayoutPosition)index,3,false);
		});
	}

	void ClosePlayerView()
	{
        SmalldialogView.SetActive(false);
		Playerview.SetActive(false);
	}

	/// <summary>
	/// Sends the history entry id chosen in MatchRecord together with index as "tid".
	/// play_history_info_del starts the replay.
	/// </summary>
	void MatchReplay(int index)
	{
		NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument ();
		args.AddParam ("uid", GameCore.GameInfo.mUserID.ToString());
		args.AddParam ("index", NowHistoryId.ToString());
		args.AddParam ("tid", index.ToString());
		
		NetworkFrame.NetworkHandler.Instance.Request (158018, args, play_history_info_del, error_del);
	}

    /// <summary>
    /// 0 opens the help panel on its first page and 3 shows an information dialog. Other values do
    /// nothing.
    /// </summary>
    void Info_b(int index)
    {
        if (index == 0)
        {
            SmalldialogView.SetActive(true);
            HelpView.SetActive(true);
            HelpView.transform.Find("Panel/GameObject").gameObject.transform.localPosition = new Vector3(0, 0, 0);

            foreach (NetworkFrame.NewLeagueStaticSection section in GameCore.NewStaticData.Instance.NewLeagueSection)
            {
                if (section.t == 1 && section.g == 3) {
                    TutoUpRank.text = string.Format(NLocalizer.get_single().get_info(9000528), section.r[0].ToString());
                    TutoDownRank.text = string.Format(NLocalizer.get_single().get_info(9000529), section.r[2].ToString());    

                }
            }
            RightArrow.SetActive(true);
            LeftArrow.SetActive(false);
        }
        else if (index == 3)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
                NLocalizer.get_single().get_info(9000597),
                NLocalizer.get_single().get_info(9000595),
                null,false,true,null,true);
        }
    }

    /// <summary>
    /// The featured player's description shows while pressed and ReleasePlayer hides it again.
    /// index must be a valid BestPlayer slot.
    /// </summary>
    void PressPlayer(int index)
    {
        BestPlayer[index].transform.Find("Description").gameObject.SetActive(true);
    }

    void ReleasePlayer(int index)
    {
        BestPlayer[index].transform.Find("Description").gameObject.SetActive(false);
    }

    /// <summary>
    /// Passes LeagueType - 1 to the trend page and saves "LeaguePage_New" as the page to return to.
    /// </summary>
    void OnPressTrendPlayer()
    {
        UIManager.UIHandler.Instance.ShowPage("TrendPlayerPage", delegate(GameObject page)
        {
            page.GetComponent<TrendPlayerPageController>().SetInfo(GameCore.GameInfo.Bank.LeagueType - 1);
        });
        UIManager.UIHelper.Instance.SaveCachePageParams(new UIManager.BaseUiParams(UIManager.UIType.UI_PAGE, "LeaguePage_New"), null);
    }
}
