/*
 * Drives a player-record page that shows the records for one court position as an eight-card
 * carousel. A position button sends a request for that position's list, and the reply is sorted
 * and laid out around a centred card. Swipes rotate the carousel one entry per drag, and the
 * centred entry is what the detail and point-claim requests use. Two static point counters can be
 * spent on two exchange entries. A static list of player ids drives a portrait that can jump the
 * page to one of those players.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UIManager;

using NetworkFrame;
using GameCore;

using ResourceLoad;

/// <summary>
/// The carousel math works modulo 8, so cardShower is expected to hold eight entries whose scene
/// positions form the slot layout read in Awake.
/// </summary>
public class PlayerRecordPageController : Page
{
    /// <summary>
    /// Id of the entry under the centred card; ClickNowCard and OnGetPoint send it.
    /// </summary>
    private int selectPlayerId;
    /// <summary>
    /// Index into info_data of the centred entry; SortedList sets it after each load and the rotate
    /// methods step it by one.
    /// </summary>
    private int selectIndex;

    /// <summary>
    /// Starts at -1, which matches no position, so the first position click always passes the check
    /// in the click handlers and loads data.
    /// </summary>
    private int selectPos = -1;

    /// <summary>
    /// Player chosen by the portrait logic; OnNewPoint jumps to it, and 0 means none has been
    /// chosen.
    /// </summary>
    private int recordPlayerId;
    /// <summary>
    /// Points passed to OnGetPoint, kept until get_point_success adds them to one of the counters.
    /// </summary>
    private int breakPoint;

    #region orange and red
    public UILabel OrangePoint;
    public UILabel RedPoint;
    /// <summary>
    /// Static, so the counts persist after the page is closed and are shared by every instance of
    /// this page.
    /// </summary>
    public static int Orange_Point = 0;
    public static int Red_Point = 0;
    public UISlicedSprite OrangeButton;
    public UISlicedSprite RedButton;
    #endregion orange and red

    #region button
    public GameObject SFButton;
    public GameObject SGButton;
    public GameObject PFButton;
    public GameObject PGButton;
    public GameObject CButton;
    #endregion button

    /// <summary>
    /// False means the next reload should centre selectPlayerId. True means it should centre the
    /// first sorted entry, or that the requested entry has already been placed. It also forces a
    /// reload in the click handlers when it is false.
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// Entries for the current position, filled by player_get_allinfo_success and reordered by
    /// SortedList.
    /// </summary>
    private List<RecordSimpleInfo> info_data = new List<RecordSimpleInfo>();

    public TextureAnimation BreakTexAni;

    #region portrait
    /// <summary>
    /// Static ids of players that have a pending break; the portrait shows one of them, and
    /// get_point_success removes the claimed one.
    /// </summary>
    public static List<int> Break_Player_Id = new List<int>();
    public GameObject Portrait;
    public UISprite NewPoint;
    public UITexture TexturePortrait;
    #endregion

    public List<CardShower> cardShower;

    /// <summary>
    /// Index in cardShower of the centred card; 4 matches slot allPos[4], the centre, while the
    /// showers still sit where Awake found them.
    /// </summary>
    private int cardIndex = 4;

    /// <summary>
    /// Slot k holds the local position of the shower at index k as first laid out. Slot 4 is the
    /// centre, slots 1 to 3 and 5 to 7 flank it, and slot 0 is the hidden eighth slot.
    /// </summary>
    private List<Vector3> allPos = new List<Vector3>();
    private List<Vector3> allSca = new List<Vector3>();

    /// <summary>
    /// Copies every shower's starting position and scale as the fixed slot layout the rotations
    /// tween towards; this has to run before any rotation.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < cardShower.Count; i++)
        {
            Vector3 pos = new Vector3(cardShower[i].gameObject.transform.localPosition.x, cardShower[i].gameObject.transform.localPosition.y, cardShower[i].gameObject.transform.localPosition.z);
            Vector3 sca = new Vector3(cardShower[i].gameObject.transform.localScale.x, cardShower[i].gameObject.transform.localScale.y, cardShower[i].gameObject.transform.localScale.z);

            allPos.Add(pos);
            allSca.Add(sca);
        }
    }

    /// <summary>
    /// Opens the page centred on player id, or on the first entry of the PG list when id is 0. A
    /// nonzero id clears isFirst, so the position handler reloads even if that position is already
    /// selected, and SortedList then looks the id up.
    /// </summary>
    public void Init(int id)
    {
        if (id != 0)
        {

            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(id);

            isFirst = false;
            selectPlayerId = id;

            // Dispatches on the player's first c entry, and any value that matches no known
            // position falls back to PG.
            int pos = player.c[0];
            switch (pos)
            { 
                case (int)GameCore.LayoutPosition.PG:
                    OnPGClick();
                    break;
                case (int)GameCore.LayoutPosition.SG:
                    OnSGClick();
                    break;
                case (int)GameCore.LayoutPosition.SF:
                    OnSFClick();
                    break;
                case (int)GameCore.LayoutPosition.PF:
                    OnPFClick();
                    break;
                case (int)GameCore.LayoutPosition.C:
                    OnCClick();
                    break;
                default:
                    OnPGClick();
                    break;
            }
        }
        else
        {
            // With isFirst true, OnPGClick reloads only when PG is not already the selected
            // position.
            isFirst = true;
            OnPGClick();
        }
        #region orange and red
        OrangePoint.text = Orange_Point.ToString();
        RedPoint.text = Red_Point.ToString();

        // Shows the cost of exchange entries 1 and 2 beside the orange and red buttons.
        UILabel pointLabel = this.transform.Find("OrangePoint/changeButton/pointLabel").GetComponent<UILabel>();
        pointLabel.text = NewStaticData.Instance.PlayerRecordExchangeList.GetElement(1).consume_item_num.ToString();//消耗素材个数

        UILabel pointLabel2 = this.transform.Find("RedPoint/changeButton/pointLabel").GetComponent<UILabel>();
        pointLabel2.text = NewStaticData.Instance.PlayerRecordExchangeList.GetElement(2).consume_item_num.ToString();//消耗素材个数

        #endregion orange and red

        #region portrait
        // Picks one pending-break player for the portrait. Among all ids the highest c[0] wins,
        // then the higher sc, and on a full tie the earlier id wins. For example, A(c0 1, sc 3),
        // B(c0 2, sc 1) and C(c0 2, sc 4) give B over A and then C over B.
        if (Break_Player_Id.Count != 0)
        {
            this.Portrait.transform.FindChild("Blank").gameObject.SetActive(false);
            this.Portrait.transform.FindChild("Offset").gameObject.SetActive(true);
            int player_id = Break_Player_Id[0];
            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(player_id);
            int star_id = player.q;
            int pos = player.c[0];
            int max_star = player.sc;
            foreach (int tmp in Break_Player_Id)
            {
                CommonCardData tmp_player = NewStaticData.Instance.PlayerDataList.GetElement(tmp);
                if (tmp_player.c[0] > pos)
                {
                    pos = tmp_player.c[0];
                    max_star = tmp_player.sc;
                    player_id = tmp;
                    star_id = tmp_player.q;
                }
                else if (tmp_player.c[0] == pos)
                {
                    if (tmp_player.sc > max_star)
                    {
                        pos = tmp_player.c[0];
                        max_star = tmp_player.sc;
                        player_id = tmp;
                        star_id = tmp_player.q;
                    }
                }
            }
            // An ORANGE q shows the Offset frame and any other q shows Offset1.
            if (star_id == (int)StarType.ORANGE)
            {
                this.Portrait.transform.FindChild("Offset/Offset").gameObject.SetActive(true);
                this.Portrait.transform.FindChild("Offset/Offset1").gameObject.SetActive(false);
            }
            else
            {
                this.Portrait.transform.FindChild("Offset/Offset").gameObject.SetActive(false);
                this.Portrait.transform.FindChild("Offset/Offset1").gameObject.SetActive(true);
            }
            // The portrait loads asynchronously, so the texture may appear after Init has
            // returned.
            TextureHandler.Instance.LoadPortrait(player_id.ToString(),
                delegate(Texture2D texture)
                {
                    TexturePortrait.mainTexture = texture;
                });
            recordPlayerId = player_id;
        }
        else
        {
            this.Portrait.transform.FindChild("Offset").gameObject.SetActive(false);
        }
            #endregion
        }

    /// <summary>
    /// A drag is armed by RotateBar and resolved in Update. The two turn flags record the direction
    /// seen while the finger moved.
    /// </summary>
    private bool isDrag = false;
    private bool turnLeft = false;
    private bool turnRight = false;

    /// <summary>
    /// Turns one drag into at most one rotation: movement frames set a direction flag, and the
    /// rotation runs once the touch ends or no touch remains.
    /// </summary>
    void Update()
    {
        if (isDrag)
        {
            if (InputWrapper.touchCount > 0)
            {
                if (InputWrapper.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // Only a horizontal delta larger than 10 in one frame counts; a smaller
                    // movement sets neither flag. A delta of -15 sets turnLeft, and one of 4 sets
                    // nothing.
                    if (InputWrapper.GetTouch(0).deltaPosition.x < -10)
                    {
                        turnLeft = true;
                    }
                    else if (InputWrapper.GetTouch(0).deltaPosition.x > 10)
                    {
                        turnRight = true;
                    }
                    Debug.Log("InputWrapper.GetTouch(0).deltaPosition.x :" + InputWrapper.GetTouch(0).deltaPosition.x);
                    // Movement frames return early, so a drag is never resolved while the finger
                    // is still moving.
                    return;
                }
            }
            // Since && binds tighter than ||, this reads as (a touch that has ended) or (no touch
            // at all). If both flags were set during one drag, turnLeft wins.
            if (InputWrapper.touchCount > 0 && InputWrapper.GetTouch(0).phase == TouchPhase.Ended
                || InputWrapper.touchCount == 0)
            {
                isDrag = false;
                if (turnLeft)
                {
                    RotateLeft();
                }
                else if (turnRight)
                {
                    RotateRight();
                }
                turnLeft = false;
                turnRight = false;
            }
        }
    }
    /// <summary>
    /// Advances the centre to the next entry. The hidden shower at cardIndex+4 is loaded with the
    /// entry four ahead, every shower tweens one slot along, and the old far shower at cardIndex+5
    /// moves into hidden slot 0 and is cleared.
    /// </summary>
    private void RotateLeft()
    {
        // Already on the last entry, or the list is empty (0 >= -1), so there is nothing to
        // advance to.
        if (selectIndex >= info_data.Count - 1)
        {
            return;
        }
        // (cardIndex+12)%8 equals (cardIndex+4)%8, the hidden shower, which becomes the third card
        // past the new centre. With fewer than four entries ahead, it is blanked instead.
        if (selectIndex + 4 < info_data.Count)
        {

            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(info_data[selectIndex + 4].player_id);
            cardShower[(cardIndex + 12) % 8].set_info(player, (LayoutPosition)selectPos, 3);
            if (info_data[selectIndex + 4].is_break > 0)
            {
                cardShower[(cardIndex + 12) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(true);
            }
            else
            {
                cardShower[(cardIndex + 12) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
            }
        }
        else
        {
            cardShower[(cardIndex + 12) % 8].set_info(null);
            cardShower[(cardIndex + 12) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
        }

        // Shower cardIndex+4-i goes to slot 7-i. For example, with cardIndex 4 the new centre
        // shower 5 (i=3) goes to allPos[4], and shower 4 goes to allPos[3].
        for (int i = 0; i < 8; i++)
        {
            iTween.MoveTo(cardShower[(cardIndex + 12 - i) % 8].gameObject, iTween.Hash("x", allPos[(7 - i) % 8].x, "y", allPos[(7 - i) % 8].y, "z", allPos[(7 - i) % 8].z, "time", 1, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(cardShower[(cardIndex + 12 - i) % 8].gameObject, allSca[(7 - i) % 8], 1);

        }
        // This shower has just been sent to hidden slot 0, so its card is cleared.
        cardShower[(cardIndex + 5) % 8].set_info(null);
        selectIndex += 1;
        // Keeps the rule that cardShower[cardIndex] is the shower in the centre slot.
        cardIndex = (cardIndex + 1) % 8;
        selectPlayerId = info_data[selectIndex].player_id;
        if (info_data[selectIndex].is_break > 0)
        {
            BreakTexAni.Reset();
            BreakTexAni.Reopen();
        }
        else
        {
            BreakTexAni.Reset();
            BreakTexAni.isActive = false;
        }
    }

    /// <summary>
    /// Mirrors RotateLeft towards the previous entry. It loads the entry four back into the hidden
    /// shower, tweens shower cardIndex+4+i to slot i+1, and clears the old far shower at
    /// cardIndex+3, which lands in hidden slot 0.
    /// </summary>
    private void RotateRight()
    {
        // Nothing lies before the first entry; the Count test also covers an empty list.
        if (selectIndex <= 0 || info_data.Count == 0)
        {
            return;
        }
        if (selectIndex - 4 >= 0)
        {
            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(info_data[selectIndex - 4].player_id);
            cardShower[(cardIndex + 4) % 8].set_info(player, (LayoutPosition)selectPos, 3);
            if (info_data[selectIndex - 4].is_break > 0)
            {
                cardShower[(cardIndex + 4) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(true);
            }
            else
            {
                cardShower[(cardIndex + 4) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
            }
        }
        else
        {
            cardShower[(cardIndex + 4) % 8].set_info(null);
            cardShower[(cardIndex + 4) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
        }

        for (int i = 0; i < 8; i++)
        {
            iTween.MoveTo(cardShower[(cardIndex + 4 + i) % 8].gameObject, iTween.Hash("x", allPos[(i + 1) % 8].x, "y", allPos[(i + 1) % 8].y, "z", allPos[(i + 1) % 8].z, "time", 1, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(cardShower[(cardIndex + 4 + i) % 8].gameObject, allSca[(i + 1) % 8], 1);
        }
        cardShower[(cardIndex + 11) % 8].set_info(null);
        selectIndex -= 1;
        // Adding 7 modulo 8 is a step back by one that never goes negative, so 0 becomes 7.
        cardIndex = (cardIndex + 7) % 8;
        selectPlayerId = info_data[selectIndex].player_id;
        if (info_data[selectIndex].is_break > 0)
        {
            BreakTexAni.Reset();
            BreakTexAni.Reopen();
        }
        else
        {
            BreakTexAni.Reset();
            BreakTexAni.isActive = false;
        }
    }
    /// <summary>
    /// Requests the full record list for selectPos. The break animation is stopped first, so it
    /// does not keep playing over the previous list while the reply is pending.
    /// </summary>
    private void SetView()
    {
        BreakTexAni.Reset();
        BreakTexAni.isActive = false;
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("pos", selectPos.ToString());
        uint msgId = 199003;
        NetworkHandler.Instance.Request(msgId, param, player_get_allinfo_success, player_get_allinfo_failure);
    }

    /// <summary>
    /// Rebuilds info_data from the reply, sorts it, and fills the seven visible showers around the
    /// centre. Here i=3 maps to cardShower[cardIndex] with entry selectIndex, and i=0 and i=6 map
    /// to the showers three either side.
    /// </summary>
    private void player_get_allinfo_success(uint msgId, object msg)
    {
        PlayerRecordAllInfo data = (PlayerRecordAllInfo)msg;
        info_data.Clear();
        foreach (var info in data.data)
        {
            RecordSimpleInfo tmp = new RecordSimpleInfo();
            tmp.is_break = info.is_break;
            tmp.player_id = info.player_id;
            // Every entry starts with max_card_star 0, and that value is also what ClickNowCard
            // later passes on.
            tmp.max_card_star = 0;
            info_data.Add(tmp);
        }
        // SortedList also sets selectIndex and selectPlayerId, so the layout below depends on it
        // running first.
        SortedList();

        // The hidden shower is blanked, since the next rotation loads it.
        cardShower[(cardIndex + 4) % 8].set_info(null);
        cardShower[(cardIndex + 4) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
        for (int i = 0; i < 7; i++)
        {
            // Slots that fall before the first entry or after the last entry are blanked. An empty
            // list blanks all seven.
            if ((selectIndex - 3 + i < 0) || (selectIndex - 3 + i >= info_data.Count))
            {
                cardShower[(cardIndex + 5 + i) % 8].set_info(null);
                cardShower[(cardIndex + 5 + i) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
                continue;
            }
            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(info_data[selectIndex - 3 + i].player_id);
            cardShower[(cardIndex + 5 + i) % 8].set_info(player, (LayoutPosition)selectPos, 3);
            //情报页的卡牌ani有特效
            if (info_data[selectIndex - 3 + i].is_break > 0)
            {
                cardShower[(cardIndex + 5 + i) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(true);
            }
            else
            {
                cardShower[(cardIndex + 5 + i) % 8].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
            }
        }

        // Count is checked first because SortedList leaves selectIndex unchanged on an empty list.
        if (info_data.Count > 0 && info_data[selectIndex].is_break > 0)
        {
            BreakTexAni.Reset();
            BreakTexAni.Reopen();
        }
    }

    private void player_get_allinfo_failure(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    /// <summary>
    /// Sorts info_data in place, comparing each position with every later entry. Higher q comes
    /// first, and ties on q are swapped only when the later entry has the larger max_card_star. It
    /// fixes the centred index during the same pass, because position j is final once its inner
    /// loop ends.
    /// </summary>
    private void SortedList()
    {
        for (int j = 0; j < info_data.Count; j++)
        {
            for (int i = j + 1; i < info_data.Count; i++)
            {
                bool isChanged = false;
                CommonCardData data1 = NewStaticData.Instance.PlayerDataList.GetElement(info_data[j].player_id);
                CommonCardData data2 = NewStaticData.Instance.PlayerDataList.GetElement(info_data[i].player_id);
                
                if (data1.q < data2.q)
                {
                    isChanged = true;
                }
                else if (data1.q == data2.q)
                {
                    // The reply handler sets max_card_star to 0 on every entry, so entries with
                    // equal q are not swapped by this test.
                    if (info_data[j].max_card_star < info_data[i].max_card_star)
                    {
                        isChanged = true;
                    }
                }
                if(isChanged)
                {
                    RecordSimpleInfo tmp = info_data[j];
                    info_data[j] = info_data[i];
                    info_data[i] = tmp;
                }
            }
            #region index

            // A normal load always centres the first sorted entry.
            if (isFirst && j == 0)
            {
                selectPlayerId = info_data[j].player_id;
                selectIndex = 0;
            }
            else if (!isFirst)
            {
                // A requested id is centred where it is found. If it is missing, the last entry is
                // used. Setting isFirst stops any later match for the same load.
                if (info_data[j].player_id == selectPlayerId)
                {
                    selectIndex = j;
                    isFirst = true;
                }
                else if (j == info_data.Count - 1)
                {

                    selectPlayerId = info_data[j].player_id;
                    selectIndex = info_data.Count - 1;
                    isFirst = true;
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// isAnim is passed to SwitchBG as it stands, and the background is switched each time the page
    /// is enabled.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG_PlayerRecord", isAnim);
    }

    /// <summary>
    /// Asks the server for the centred player's record; the reply opens a detail panel.
    /// </summary>
    public void ClickNowCard()
    {
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("player_id", selectPlayerId.ToString());

        uint msgId = 199000;
        NetworkHandler.Instance.Request(msgId, param, get_oneinfo_success, get_oneinfo_failure);
    }

    private void get_oneinfo_success(uint msgId, object msg)
    {
        PlayerRecordOneInfo data = (PlayerRecordOneInfo)msg;

        RecordInfo record_data = data.data;
        // A null player_id in the reply opens nothing.
        if (record_data.player_id != null)
        {
            UIHandler.Instance.ShowControl("PlayerRecordInfoController", delegate(GameObject control)
            {
                // info_data and selectIndex are read when the panel is created, so they refer to
                // whatever is centred at that moment.
                control.GetComponent<PlayerRecordInfoController>().SetInfo(record_data, info_data[selectIndex].max_card_star);
            });
        }
    }

    private void get_oneinfo_failure(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    /// <summary>
    /// Only arms the drag; Update reads the touch and rotates.
    /// </summary>
    public void RotateBar()
    {
        isDrag = true;
    }

    #region orange and red
    /// <summary>
    /// Spends orange points on exchange entry 1 when the counter covers its cost. Otherwise it
    /// shows a confirm-only dialog, and nothing is deducted until the server succeeds.
    /// </summary>
    public void OnOrangePoint()
    {
        if (Orange_Point >= NewStaticData.Instance.PlayerRecordExchangeList.GetElement(1).consume_item_num)
        {
            NetworkArgument param = new NetworkArgument();
            param.AddParam("uid", GameInfo.mUserID.ToString());
            param.AddParam("exchange_id", "1");

            uint msgId = 199002;
            NetworkHandler.Instance.Request(msgId, param, exchange_point_orange_success, exchange_point_failure);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000313, 9000338, false);        
        }
    }

    /// <summary>
    /// Press and release swap the exchange button sprite between its pressed and normal names.
    /// </summary>
    public void OnOrangePress()
    {
        this.transform.Find("OrangePoint/changeButton/ButtonSprite").gameObject.GetComponent<UISlicedSprite>().spriteName = "exchange_press";
    }

    public void OnOrangeRelease()
    {
        this.transform.Find("OrangePoint/changeButton/ButtonSprite").gameObject.GetComponent<UISlicedSprite>().spriteName = "exchange";
    }

    /// <summary>
    /// Same flow as OnOrangePoint, with the red counter and exchange entry 2.
    /// </summary>
    public void OnRedPoint()
    {
        if (Red_Point >= NewStaticData.Instance.PlayerRecordExchangeList.GetElement(2).consume_item_num)
        {
            NetworkArgument param = new NetworkArgument();
            param.AddParam("uid", GameInfo.mUserID.ToString());
            param.AddParam("exchange_id", "2");

            uint msgId = 199002;
            NetworkHandler.Instance.Request(msgId, param, exchange_point_red_success, exchange_point_failure);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000313, 9000338, false);
        }
    }

    public void OnRedPress()
    {
        this.transform.Find("RedPoint/changeButton/ButtonSprite").gameObject.GetComponent<UISlicedSprite>().spriteName = "exchange_press";
    }

    public void OnRedRelease()
    {
        this.transform.Find("RedPoint/changeButton/ButtonSprite").gameObject.GetComponent<UISlicedSprite>().spriteName = "exchange";
    }

    /// <summary>
    /// The cost is read again from the exchange table at reply time and subtracted locally; the
    /// reply itself is not checked for a point total.
    /// </summary>
    private void exchange_point_orange_success(uint msgId, object msg)
    {
        Orange_Point -= NewStaticData.Instance.PlayerRecordExchangeList.GetElement(1).consume_item_num;
        OrangePoint.text = Orange_Point.ToString();
        exchange_point_success(msg);
    }

    private void exchange_point_red_success(uint msgId, object msg)
    {
        Red_Point -= NewStaticData.Instance.PlayerRecordExchangeList.GetElement(2).consume_item_num;
        RedPoint.text = Red_Point.ToString();
        exchange_point_success(msg);
    }

    /// <summary>
    /// Applies the exchange reward to GameInfo and shows it in an item panel with a localized title
    /// and button text.
    /// </summary>
    private void exchange_point_success(object msg)
    {
        ExchangePointResult data = (ExchangePointResult)msg;
        // The list is taken before AddItems runs, so it is built from the state before the reward
        // is added.
        List<AttElement> list = GameInfo.GetAddedBankInfo(data.i1);
        GameInfo.AddItems(data.i1, data.i2, data.cards);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl",
            delegate(GameObject obj)
            {
                ItemGroupInfoController item = obj.GetComponent<ItemGroupInfoController>();

                item.Init().SetItems(list, data.i2, data.cards, null, null);

                item.Title = NLocalizer.get_single().get_info(9000313);
                //确定
                item.rightButton.Text = NLocalizer.get_single().get_element(95).get_info();

            });
    }

        private void exchange_point_failure(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }
    #endregion orange and red

    #region get select type
    /// <summary>
    /// Exactly one position button is kept active; each click handler clears all five and
    /// re-enables its own.
    /// </summary>
    private void SetAllPosFalse()
    {
        SFButton.SetActive(false);
        SGButton.SetActive(false);
        PFButton.SetActive(false);
        PGButton.SetActive(false);
        CButton.SetActive(false);
    }

    /// <summary>
    /// Reloads position C unless it is already selected with isFirst true. A pending jump (isFirst
    /// false) forces the reload. The other four handlers follow the same rule.
    /// </summary>
    public void OnCClick()
    {
        if (selectPos != (int)GameCore.LayoutPosition.C || !isFirst)
        {
            SetAllPosFalse();
            CButton.SetActive(true);
            selectPos = (int)GameCore.LayoutPosition.C;
            SetView();
        }
    }

    public void OnPGClick()
    {
        if (selectPos != (int)GameCore.LayoutPosition.PG || !isFirst)
        {
            SetAllPosFalse();
            PGButton.SetActive(true);
            selectPos = (int)GameCore.LayoutPosition.PG;
            SetView();
        }
    }

    public void OnSGClick()
    {
        if (selectPos != (int)GameCore.LayoutPosition.SG || !isFirst)
        {
            SetAllPosFalse();
            SGButton.SetActive(true);
            selectPos = (int)GameCore.LayoutPosition.SG;
            SetView();
        }
    }

    public void OnSFClick()
    {
        if (selectPos != (int)GameCore.LayoutPosition.SF || !isFirst)
        {
            SetAllPosFalse();
            SFButton.SetActive(true);
            selectPos = (int)GameCore.LayoutPosition.SF;
            SetView();
        }
    }

    public void OnPFClick()
    {
        if (selectPos != (int)GameCore.LayoutPosition.PF || !isFirst)
        {
            SetAllPosFalse();
            PFButton.SetActive(true);
            selectPos = (int)GameCore.LayoutPosition.PF;
            SetView();
        }
    }
    #endregion

    #region portrait
    /// <summary>
    /// Jumps the page to the portrait's player the same way Init does for an id. With no portrait
    /// player it shows the PG list from its first entry.
    /// </summary>
    public void OnNewPoint()
    {
        if (recordPlayerId != 0)
        {
            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(recordPlayerId);

            isFirst = false;
            selectPlayerId = recordPlayerId;

            int pos = player.c[0];
            switch (pos)
            {
                case (int)GameCore.LayoutPosition.PG:
                    OnPGClick();
                    break;
                case (int)GameCore.LayoutPosition.SG:
                    OnSGClick();
                    break;
                case (int)GameCore.LayoutPosition.SF:
                    OnSFClick();
                    break;
                case (int)GameCore.LayoutPosition.PF:
                    OnPFClick();
                    break;
                case (int)GameCore.LayoutPosition.C:
                    OnCClick();
                    break;
                default:
                    OnPGClick();
                    break;
            }
        }
        else
        {
            isFirst = true;
            OnPGClick();
        }
    }

    /// <summary>
    /// Claims break points for the centred player. The amount comes from the caller, not from the
    /// server reply.
    /// </summary>
    public void OnGetPoint(int break_point)
    {
        BreakTexAni.Reset();
        BreakTexAni.isActive = false;
        breakPoint = break_point;
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("player_id", selectPlayerId.ToString());

        uint msgId = 199001;
        NetworkHandler.Instance.Request(msgId, param, get_point_success, get_point_failure);
    }

    /// <summary>
    /// Adds the stored points to the orange counter when the player's q is ORANGE and to red
    /// otherwise. It then drops the player from the pending list, re-picks the portrait and clears
    /// the break mark on the centred entry.
    /// </summary>
    private void get_point_success(uint msgId, object msg)
    {
        // selectPlayerId is read when the reply arrives, so a rotation made while the request was
        // pending changes which player is credited.
        if (NewStaticData.Instance.PlayerDataList.GetElement(selectPlayerId).q == (int)StarType.ORANGE)
        {
            Orange_Point += breakPoint;
        }
        else
        {
            Red_Point += breakPoint;
        }
        OrangePoint.text = Orange_Point.ToString();
        RedPoint.text = Red_Point.ToString();

        if (Break_Player_Id.Contains(selectPlayerId))
	    {
		    Break_Player_Id.Remove(selectPlayerId);
	    }
       
            #region
        // Same portrait choice as in Init: highest c[0], then higher sc, with the earlier id
        // winning a full tie.
        if (Break_Player_Id.Count > 0)
        {
            this.Portrait.transform.FindChild("Offset").gameObject.SetActive(true);
            int player_id = Break_Player_Id[0];
            CommonCardData player = NewStaticData.Instance.PlayerDataList.GetElement(player_id);
            int star_id = player.q;
            int pos = player.c[0];
            int max_star = player.sc;
            foreach (int tmp in Break_Player_Id)
            {
                CommonCardData tmp_player = NewStaticData.Instance.PlayerDataList.GetElement(tmp);
                if (tmp_player.c[0] > pos)
                {
                    pos = tmp_player.c[0];
                    max_star = tmp_player.sc;
                    player_id = tmp;
                    star_id = tmp_player.q;
                }
                else if (tmp_player.c[0] == pos)
                {
                    if (tmp_player.sc > max_star)
                    {
                        pos = tmp_player.c[0];
                        max_star = tmp_player.sc;
                        player_id = tmp;
                        star_id = tmp_player.q;
                    }
                }
            }
            if (star_id == (int)StarType.ORANGE)
            {
                this.Portrait.transform.FindChild("Offset/Offset").gameObject.SetActive(true);
                this.Portrait.transform.FindChild("Offset/Offset1").gameObject.SetActive(false);
            }
            else
            {
                this.Portrait.transform.FindChild("Offset/Offset").gameObject.SetActive(false);
                this.Portrait.transform.FindChild("Offset/Offset1").gameObject.SetActive(true);
            }
            TextureHandler.Instance.LoadPortrait(player_id.ToString(),
                delegate(Texture2D texture)
                {
                    TexturePortrait.mainTexture = texture;
                });
            recordPlayerId = player_id;
        }
        else
        {
            // With no pending breaks, the portrait's Offset group is hidden and recordPlayerId
            // keeps its last value.
            this.Portrait.transform.FindChild("Offset").gameObject.SetActive(false);
        }
        #endregion
        

        // Clears the break mark locally so later rotations show no effect for this entry; the
        // card's effect is hidden on cardShower[cardIndex], the centre shower.
        info_data[selectIndex].is_break = 0;
        cardShower[cardIndex].gameObject.transform.Find("BreakVfxTrans").gameObject.SetActive(false);
    }


    /// <summary>
    /// Shows the server's error text in a confirm-only dialog and leaves the counters and the list
    /// unchanged.
    /// </summary>
    private void get_point_failure(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    #endregion portrait
}
