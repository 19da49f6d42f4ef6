/*
 * Lists the player cards that can be spent as coach training experience, lets the user toggle
 * them, and previews the result on two progress bars. The opening page calls SetInfo with a
 * position and level. OnEnable rebuilds the card list, and a "PlayerUnitSelected" event toggles a
 * card, changes curEx by the card's quality value and restarts the bar animation in Update.
 * OnConfirm (with a confirmation dialog when any card has quality 3 or more) sends the selected
 * card ids and the position in request 10608. A success reply removes the cards, writes the
 * previewed experience into the coach data and shows CoachTrainPage.
 */
using System.Collections.Generic;
using System;
using NetworkFrame;
using UIManager;
using GameCore;
using ResourceLoad;
using UnityEngine;

public class CoachTrainSelectPageController : Page
{
    public Transform Grid;

    int mPosition;

    #region 进度条相关控制
    /// <summary>
    /// Experience before any selection; the blue bar keeps marking it while the green bar previews.
    /// </summary>
    private int originalEx;  //最初的经验
    /// <summary>
    /// Level the preview currently shows; Update moves it as the bar crosses thresholds.
    /// </summary>
    private int curLV;           //当前级别(累计value)
    private int minEx;   //当前级别经验
    private int maxEx;   // 下一级别经验
    private int lastEx;
    private int curEx;
    public List<UISprite> InfoBgs;
    public List<UILabel> InfoLabels;
    public UILabel curLVLabel;
    public UILabel nextLVLabel;
    public UILabel curLVInfo;
    public UISlider Progress_green;
    public UISlider Progress_blue;
    public UILabel Count;
    /// <summary>
    /// Animation progress; set to 1 in Awake so Update stays idle until the first selection.
    /// </summary>
    private float t;
    private int MaxLV;
    #endregion

    void Awake()
    {
        t = 1;
        // Removed again in OnDestroy.
        EventManager.Instance.AddListener<int>("PlayerUnitSelected", PlayerSelected);
    }

    private void get_train_info_del(uint msgId, object msg)
    {
    }

    private void get_train_info_fail_del(uint msgId, object err)
    {
        NetworkFrame.ErrMessage _err = (NetworkFrame.ErrMessage)err;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, _err.msg);
    }

    void OnEnable()
    {
        scroll.scrollValue = 0.0f;
        UIHandler.Instance.SwitchBG("BG02", isAnim);
        if (SelectedTable == null)
        {
            Count.text = "0";
        }
        else
        {
            Count.text = SelectedTable.Count.ToString();
        }
       
        RefreshList();
    }

    void OnDisable()
    {
        // Selection keys are view indices, so they are cleared whenever the page is hidden.
        SelectedTable.Clear();
    }

    /// <summary>
    /// Must run before selections, because MaxLV, minEx and maxEx all come from here. Here MaxLV is
    /// taken from this position's own row.
    /// </summary>
    public void SetInfo(int pos, int lv)
    {
        mPosition = pos;
        MaxLV = NewStaticData.Instance.CoachTexunUpgradeList.data[pos].Count - 1;
        curLV = lv;
        // All three start equal, so the first Update segment begins at the owned experience.
        originalEx = curEx = lastEx = GameInfo.mTeamCoach.my[mPosition];
        curLVInfo.text = NLocalizer.get_single().get_format_info(11315, curLV);
        RefreshInfo();
        Progress_blue.sliderValue = Math.Max(originalEx - minEx, 0) * 1.0f / (maxEx - minEx);
        Progress_green.sliderValue = Math.Max(originalEx - minEx, 0) * 1.0f / (maxEx - minEx);
        switch (pos)
        {
            case 0:
                Position.spriteName = "PG";
                break;
            case 1:
                Position.spriteName = "SG";
                break;
            case 2:
                Position.spriteName = "SF";
                break;
            case 3:
                Position.spriteName = "PF";
                break;
            case 4:
                Position.spriteName = "C";
                break;
        }
        Position.MakePixelPerfect();
    }

    public UIScrollBar scroll;
    private PlayerHeadView _templateView;
    private PlayerViewPool _guiViewPool;
    public UISprite Position;
    /// <summary>
    /// Selected cards keyed by the view index received from the selection event.
    /// </summary>
    private Dictionary<int, NetworkFrame.Card> SelectedTable = new Dictionary<int, NetworkFrame.Card>();

    /// <summary>
    /// Ignores events before the pool exists, for unknown indices and for views that cannot be
    /// selected. A second event on a selected view deselects it.
    /// </summary>
    void PlayerSelected(int index)
    {
        if (_guiViewPool == null)
            return;
        PlayerHeadView view = _guiViewPool.GetPlayerViewByIndex(index);
        if (view == null)
            return;

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>curEx:" + curEx);

        if (!view.CanSelect)
            return;

        if (SelectedTable.ContainsKey(index))
        {
            view.SetMark(false);
            SelectedTable.Remove(index);
            lastEx = curEx;
            // Experience per card is looked up by the card's quality q.
            curEx -= NewStaticData.Instance.TeamCoachTexunCardExp[view.PlayerUnit.GetCard().card.q];
        }
        else
        {
            // Blocks new picks once the preview has reached MaxLV. This includes the frame where
            // curEx has passed the last threshold but Update has not yet stepped curLV. Example
            // with MaxLV 4, curLV 3, maxEx 500 and curEx 520: the dialog shows and the card stays
            // unmarked.
            if ((curLV == MaxLV - 1 && curEx >= maxEx) || (curLV == MaxLV))
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, 11318, false);
                return;
            }
            view.SetMark(true);
            SelectedTable.Add(index, view.PlayerUnit.GetCard());
            lastEx = curEx;
            curEx += NewStaticData.Instance.TeamCoachTexunCardExp[view.PlayerUnit.GetCard().card.q];
        }

        Count.text = SelectedTable.Count.ToString();
        // Restarts the animation from lastEx, the value before this change.
        t = 0;
    }

    void Update()
    {
        // Same segment logic as the coach skill view, but there is no completion step. The check
        // uses <=, so the branch runs once more with t above 1, which Mathf.Lerp clamps.
        if (t <= 1)
        {
            t += Time.deltaTime * 2.0f;
            if (curEx >= maxEx && curLV < MaxLV)
            {
                Progress_green.sliderValue = Mathf.Lerp(1.0f * (lastEx - minEx) / (maxEx - minEx), 1, t);
                if (Progress_green.sliderValue >= 1)
                {
                    if (curLV < MaxLV)
                        curLV++;
                    RefreshInfo();
                    Progress_blue.sliderValue = Math.Max(originalEx - minEx, 0) * 1.0f / (maxEx - minEx);
                    lastEx = minEx;
                    t = 0;
                }
            }
            else if (curEx < minEx)
            {
                Progress_green.sliderValue = Mathf.Lerp(1.0f * (lastEx - minEx) / (maxEx - minEx), 0, t);
                if (Progress_green.sliderValue <= 0)
                {
                    if (curLV > 0)
                        curLV--;
                    RefreshInfo();
                    Progress_blue.sliderValue = Math.Max(originalEx - minEx, 0) * 1.0f / (maxEx - minEx);
                    lastEx = maxEx;
                    t = 0;
                }
            }
            else
            {
                Progress_green.sliderValue = Mathf.Lerp(1.0f * (lastEx - minEx) / (maxEx - minEx), 1.0f * (curEx - minEx) / (maxEx - minEx), t);
            }
        }
    }

    /// <summary>
    /// Counts thresholds reached, minus one, clamped to [0, MaxLV]; for thresholds 0, 100, 250 and
    /// myex 120 it returns 1.
    /// </summary>
    private int GetLevel(int myex, List<NetworkFrame.CoachInfo> coaches)
    {
        int reVal = -1;
        foreach (var a in coaches)
        {
            if (myex >= a.ex)
                reVal++;
            else
                break;
        }
        return System.Math.Min(System.Math.Max(reVal, 0), MaxLV);
    }

    /// <summary>
    /// Sets minEx and maxEx for curLV and fills the next-level labels from the d field of row curLV
    /// + 1, limited by the number of label slots.
    /// </summary>
    private void RefreshInfo()
    {
        curLVLabel.text = "LV." + curLV;
        int index = 0;
        if (curLV < MaxLV)
        {
            minEx = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][curLV].ex;
            maxEx = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][curLV + 1].ex;
            nextLVLabel.text = "LV." + (curLV + 1);
            if (!string.IsNullOrEmpty(NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][curLV + 1].d))
            {
                var strs = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][curLV + 1].d.Split(',');
                foreach (var s in strs)
                {
                    if (index >= InfoLabels.Count)
                        break;
                    InfoLabels[index].text = s;
                    InfoBgs[index].enabled = true;
                    ++index;
                }
            }
        }
        else
        {
            minEx = NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][MaxLV].ex;
            // At MaxLV the span becomes [ex, 2·ex] so the bar has a range to move within.
            maxEx = 2 * NewStaticData.Instance.CoachTexunUpgradeList.data[mPosition][MaxLV].ex;
            for (int i = 0; i < InfoLabels.Count; ++i)
            {
                InfoLabels[i].text = string.Empty;
                InfoBgs[i].enabled = false;
            }
            nextLVLabel.text = string.Empty;
        }

        for (int j = index; j < InfoLabels.Count; j++)
        {
            InfoLabels[j].text = string.Empty;
            InfoBgs[j].enabled = false;
        }
    }

    private List<PlayerModel> _playerList = new List<PlayerModel>();
    /// <summary>
    /// Rebuilds the list on every read. It sorts GameInfo.Cards in place, walks it from the end and
    /// skips cards that are excluded. pos numbers only the cards that are kept.
    /// </summary>
    private List<PlayerModel> PlayerList
    {
        get
        {
            _playerList.Clear();
            int pos = 0;
            GameInfo.Cards.Sort(GameInfo._compass);
            for (int i = GameInfo.Cards.Count - 1; i >= 0; i--)
            {
                // Cards whose c is below 5 are never offered.
                if (GameInfo.Cards[i].c < 5)
                    continue;

                if (PlayerTrainDatar.m_train_list.Contains(GameInfo.Cards[i]._id))
                    continue;

                // The league list only excludes cards when LeagueType is above 1.
                if (GameInfo.Bank.LeagueType > 1 && PlayerTrainDatar.m_leaplayer_list.Contains(GameInfo.Cards[i]._id))
                    continue;

                if (PlayerTrainDatar.m_starup == GameInfo.Cards[i]._id)
                    continue;

                if (PlayerTrainDatar.m_awake == GameInfo.Cards[i]._id)
                    continue;


                PlayerModel model = new PlayerModel();
                model.SetInfo(GameInfo.Cards[i], pos);
                model.DragEnable(true);
                model.SetMark(false);
                _playerList.Add(model);
                pos++;
            }

            return _playerList;
        }
    }

    /// <summary>
    /// The first call loads the unit prefab and, in the load callback, creates the template view
    /// and the view pool. The pool then runs under ProcessManager until OnDestroy removes it.
    /// </summary>
    private void SetPlayerList(List<PlayerModel> playerList)
    {
        if (_templateView == null)
        {
            ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/PlayerUnit",
                delegate(UnityEngine.Object prefab)
                {
                    var go = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, Grid);
                    _templateView = go.AddComponent<PlayerHeadView>();
                    _templateView.transform.localPosition = Vector3.zero;
                    _templateView.Init();

                    _guiViewPool = new PlayerViewPool();
                    _guiViewPool.DraggablePanel = Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
                    _guiViewPool.Grid = Grid.gameObject.GetComponent<UIGrid>();
                    _guiViewPool.FirstItemPos = Vector3.zero;
                    _guiViewPool.ExceedLineNum = 2;
                    _guiViewPool.Init(_templateView);
                    Single<ProcessManager>.Instance.Add(_guiViewPool);
                }
            );
        }

        _guiViewPool.PanelInit();
        _guiViewPool.DataList = playerList;
    }

    private void RefreshList()
    {
        // Old selections refer to views of the previous list, so they are cleared before the list
        // is rebuilt.
        SelectedTable.Clear();
        SetPlayerList(PlayerList);
    }

    void OnConfirm()
    {
        // An empty selection shows a dialog and sends nothing.
        if (SelectedTable.Count == 0)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000318, 11133, false);
            return;
        }
        foreach (var a in SelectedTable)
        {
            // The first card with quality 3 or more triggers a single confirmation dialog; the
            // sale goes ahead only when the dialog returns "confirm".
            if (a.Value.card.q >= 3)
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000318, 11320,
                    delegate(string msg)
                    {
                        if (msg.Equals("confirm"))
                        {
                            SalePlayers();
                        }
                    }, false);
                return;
            }
        }
        SalePlayers();
    }

    private void SalePlayers()
    {
        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        // Card ids are joined with "-"; ids 12 and 37 give "12-37".
        string ucids = string.Empty;
        int i = 0;
        foreach (var a in SelectedTable)
        {
            if (i != 0)
                ucids += "-";
            ucids += a.Value._id;
            i++;
        }
        arg.AddParam("ucids", ucids);
        arg.AddParam("career", mPosition.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(10608u, arg, GetCoachPlayCallback, GetCoachPlayErrorCallback);
    }

    void OnBack()
    {
        UIHandler.Instance.ShowLastPage();
    }

    void GetCoachPlayCallback(uint msgId, object msg)
    {
        var info = msg as NetworkFrame.CoachPlay;
        foreach (var a in SelectedTable)
        {
            GameInfo.RemoveCard(a.Value);
        }
        // Local data is updated without another fetch: the spent cards are removed and the e value
        // from the reply is stored.
        GameInfo.Bank.e = info.data.e;
        // Stores the client-side preview total, not a value from the reply.
        GameInfo.mTeamCoach.my[mPosition] = curEx;
        // Cleared so the back action set in StartTrain no longer applies once this page is left.
        Single<UIHelper>.Instance.BackCallback = null;
        UIHandler.Instance.ShowPage("CoachTrainPage");
    }

    void GetCoachPlayErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(11316));
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<int>("PlayerUnitSelected", PlayerSelected);
        Single<ProcessManager>.Instance.Remove(_guiViewPool);
    }
}
