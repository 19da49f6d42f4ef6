/*
 * Runs the card fusion page, where the player picks cards, sees the fusion tier their combined
 * score reaches, and sends them to be fused. The chosen cards arrive through CardSelectFinishCb,
 * which fills the slot controllers, sums the card scores and switches the view. A separate init
 * request supplies the event info needed to build the preview list. On a successful fuse, the used
 * cards are removed and the rewards added, then either an animation or the reward panel plays.
 * Closing the reward panel clears the selection again.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;

public class FusionPageController : Page
{
    /// <summary>
    /// Only one view is active at a time: the unit slots show in the first two states, the tips
    /// only with nothing selected, the preview only when ready, and FusingGo only during the fusion
    /// animation.
    /// </summary>
    public enum ViewType
    {
        NO_CARDS_SELECTED,
        READY_TO_FUSION,
        FUSING,
    }

    /// <summary>
    /// SetInfo reads mCards[i] for every slot, so a selection must hold at least as many cards as
    /// there are slots. OnPressFuseBtn sends the first five cards.
    /// </summary>
    public List<FusionUnitController> UnitControllerList;
    public GameObject FusionUnitsGo;
    public GameObject TipsGo;
    public GameObject PreviewGo;
    public UILabel TotalScore;
    public UIPanel ClipPanel;
    public UIGrid Grid;
    public GameObject ScrollBarGo;
    public UILabel CoinLabel;
    public UILabel NextRatingLvLabel;
    public GameObject FusingGo;
    public TweenAlpha BlackBgAnim;
    public TweenAlpha BgAnim;
    public TweenPosition FusionAnim;
    public TweenPosition CompleteAnim;
    public CardShower CardController;
    public GameObject MaskGo;

    ViewType mViewType;
    /// <summary>
    /// Preview items are pooled here: a refresh reuses existing objects and hides the surplus
    /// instead of destroying them.
    /// </summary>
    List<GameObject> mPlayerList = new List<GameObject>();
    List<Card> mCards;
    FusionEventInfo mEventInfo;
    Card mFusionCard;
    Vector4 mClipRange = Vector4.zero;
    Vector3 mPanelLocalPosition = Vector3.zero;
    /// <summary>
    /// The rewards from the last successful fuse are stored here so that ShowRewardControl can read
    /// them after the animation delay.
    /// </summary>
    List<AttElement> atts;
    List<Equip> equips;
    List<Card> cards;
    /// <summary>
    /// Set by the first preview refresh, which records the clip panel's scroll state. Every later
    /// refresh puts that state back, so each new list starts from the same scroll position.
    /// </summary>
    bool mInitClipPanel;

    void Awake()
    {
        // Feature 46's level acts as the required level. The mask label is formatted with that
        // level, and the mask covers the page while the bank level is below it.
        int lv = NewStaticData.Instance.FeatureList.GetElement(46).lv;
        ((UILabel)MaskGo.transform.FindChild("Masker/Label").GetComponent<UILabel>()).text = string.Format(NLocalizer.get_single().get_info(30006), lv);
        MaskGo.SetActive(GameInfo.Bank.lv < lv);
    }

    void Start()
    {
        // UpdateFusionPlayerList reads the event info fetched here; a selection handed over
        // before the reply is shown once it is in.
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request((uint)MESSAGE_ID.CARD_FUSION_INIT, param, FusionInitCallback, MsgErrorCallback);
    }

    void OnEnable()
    {
        // The view is chosen from whether a selection is held: with no cards it shows the tips,
        // with cards it shows the preview.
        SwitchView();
    }

    void OnDisable()
    {
        // Leaving the page drops the selection and empties every slot, so the page reopens with
        // nothing chosen.
        CardSelectFinishCb(null);
    }

	void UnitTest()
	{
		// Feeds the first five layout cards through the same path a finished selection takes.
		List<Card> cards = new List<Card>();
		cards.Add(GameInfo.GetLayoutCard(0));
		cards.Add(GameInfo.GetLayoutCard(1));
		cards.Add(GameInfo.GetLayoutCard(2));
		cards.Add(GameInfo.GetLayoutCard(3));
		cards.Add(GameInfo.GetLayoutCard(4));
		CardSelectFinishCb(cards);
	}

    void OnPressSelectUnit(int key)
    {
        // The list ends up either holding every slot's card id or empty, since an id of 0 marks an
        // empty slot and clears whatever was already added.
        PlayerTrainDatar.m_fushion_list.Clear();
        for (int i = 0; i < UnitControllerList.Count; ++i)
        {
            if (UnitControllerList[i].get_raw_card_id() == 0)
            {
                PlayerTrainDatar.m_fushion_list.Clear();
                break;
            }
            PlayerTrainDatar.m_fushion_list.Add(UnitControllerList[i].get_raw_card_id());
        }
        UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page) {
            page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, 0, 0, 0, false);
        });
    }

    void SwitchView()
    {
        ViewType type = mCards == null ? ViewType.NO_CARDS_SELECTED : ViewType.READY_TO_FUSION;
        SwitchView(type);
    }

    void SwitchView(ViewType type)
    {
        mViewType = type;
        FusionUnitsGo.SetActive(mViewType == ViewType.NO_CARDS_SELECTED || mViewType == ViewType.READY_TO_FUSION);
        TipsGo.SetActive(mViewType == ViewType.NO_CARDS_SELECTED);
        PreviewGo.SetActive(mViewType == ViewType.READY_TO_FUSION);
        FusingGo.SetActive(mViewType == ViewType.FUSING);
    }

    public void SetInfo(List<Card> cards)
    {
        mCards = cards;
        if (mCards == null)
        {
            for (int i = 0; i < UnitControllerList.Count; ++i)
            {
                UnitControllerList[i].SetInfo(null);
            }
            return;
        }
        int totalScore = 0;
        for (int i = 0; i < UnitControllerList.Count; ++i)
        {
            // The score total sums the card.sc of each slotted card, and it is what picks the
            // fusion tier below.
            UnitControllerList[i].SetInfo(mCards[i]);
            totalScore += mCards[i].card.sc;
        }
        TotalScore.text = totalScore.ToString();
        // Without the init reply the total is still shown, but the tier, coin and player list are
        // left untouched until FusionInitCallback calls SetInfo again.
        if (mEventInfo != null)
        {
            UpdateFusionPlayerList(totalScore);
        }
    }

    void UpdateFusionPlayerList(int totalScore)
    {
        // Picks the current tier as the largest _id not above the total, and the next tier as the
        // smallest _id above it. Example: with tiers 100, 200 and 300 and a total of 250, current
        // becomes 200 and next becomes 300.
        CardFusionData curFusionData = NewStaticData.Instance.CardFusionList.data[0];
        CardFusionData nextFusionData = NewStaticData.Instance.CardFusionList.data[0];
        foreach (CardFusionData data in NewStaticData.Instance.CardFusionList.data)
        {
            if (data._id <= totalScore && data._id > curFusionData._id)
                curFusionData = data;

            if (data._id > totalScore && (data._id < nextFusionData._id || nextFusionData._id < totalScore))
                nextFusionData = data;
        }
        CoinLabel.text = curFusionData.yb.ToString();
        // When no tier lies above the total, next stays at data[0]. With a total of 350 and the
        // tiers above, 100 < 350 holds, so the next-tier label is cleared.
        if (nextFusionData._id < totalScore)
        {
            NextRatingLvLabel.text = string.Empty;
        }
        else
        {
            NextRatingLvLabel.text = string.Format(NLocalizer.get_single().get_info(9010070), nextFusionData._id);
        }

        List<int> idList = curFusionData.cards;
        // Runs only once the prefab has loaded, and then reads idList and mEventInfo.
        ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/FusionViewItem", delegate(UnityEngine.Object prefab) {
            int playerIndex = 0;
            for (int i = 0; i < idList.Count; ++i)
            {
                if (playerIndex >= mPlayerList.Count)
                {
                    GameObject player = ResourceHandler.Instance.Instantiate(prefab, Grid.gameObject.transform) as GameObject;
                    player.transform.localPosition = new Vector3(0, 0, 0);
                    mPlayerList.Add(player);
                }

                // Each card id of the current tier is checked against the event info, and the
                // resulting name is shown beside that item.
                string eventItemName = mEventInfo.IsPlayerOnEvent((int)curFusionData._id, idList[i]);
                mPlayerList[playerIndex].GetComponent<FusionItemController>().SetInfo(idList[i], eventItemName);
                mPlayerList[playerIndex].SetActive(true);
                playerIndex++;
            }
            for (int i = playerIndex; i < mPlayerList.Count; ++i)
            {
                mPlayerList[i].SetActive(false);
            }
            Grid.repositionNow = true;

            if (!mInitClipPanel)
            {
                mClipRange = new Vector4(ClipPanel.clipRange.x, ClipPanel.clipRange.y, ClipPanel.clipRange.z, ClipPanel.clipRange.w);
                mPanelLocalPosition = new Vector3(ClipPanel.transform.localPosition.x, ClipPanel.transform.localPosition.y, ClipPanel.transform.localPosition.z);
                mInitClipPanel = true;
            }
            else
            {
                ClipPanel.clipRange = new Vector4(mClipRange.x, mClipRange.y, mClipRange.z, mClipRange.w);
                ClipPanel.transform.localPosition = new Vector3(mPanelLocalPosition.x, mPanelLocalPosition.y, mPanelLocalPosition.z);
            }
        });
    }

    public void CardSelectFinishCb(List<Card> cards)
    {
        SetInfo(cards);
        SwitchView();
    }

    void OnHelp()
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9010072), NLocalizer.get_single().get_info(53269), null);
    }

    void FusionInitCallback(uint msgId, object msg)
    {
        mEventInfo = msg as FusionEventInfo;
        if (mCards != null)
        {
            SetInfo(mCards);
        }
    }

    void MsgErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    void OnPressFuseBtn()
    {
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        // With fewer than five cards, nothing is sent.
        if (mCards.Count < 5)
        {
            return;
        }
        param.AddParam("ucid1", mCards[0]._id.ToString());
        param.AddParam("ucid2", mCards[1]._id.ToString());
        param.AddParam("ucid3", mCards[2]._id.ToString());
        param.AddParam("ucid4", mCards[3]._id.ToString());
        param.AddParam("ucid5", mCards[4]._id.ToString());
        NetworkHandler.Instance.Request((uint)MESSAGE_ID.FUSION_CARD, param, FuseSuccess, MsgErrorCallback);
    }

    void FuseSuccess(uint msgId, object msg)
    {
        RewardData data =  msg as RewardData;
        // The fused cards leave the local collection before the rewards are added.
        foreach (Card c in mCards)
            GameInfo.RemoveCard(c);

        atts = GameInfo.GetAddedBankInfo(data.i1);
        equips = data.i2;
        cards = data.cards;
        GameInfo.AddItems(data.i1, equips, cards);

        // The animation plays only when the reward includes a card, and it shows the first one.
        // Otherwise the reward panel opens straight away.
        if (data.cards.Count > 0)
        {
            mFusionCard = data.cards[0];
            StartFusionVfx();
        }
        else
        {
            ShowRewardControl();
        }
    }

    void StartFusionVfx()
    {
        UIHandler.Instance.HideControl("TopTitleControl");
        SwitchView(ViewType.FUSING);
        // Every tween is reset before any is played, so a second fuse starts each animation from
        // its beginning.
        BlackBgAnim.Reset();
        BgAnim.Reset();
        FusionAnim.Reset();
        CompleteAnim.Reset();
        CardController.set_info(mFusionCard);
        CardController.ResetFadeIn(2f);
        BlackBgAnim.Play(true);
        BgAnim.Play(true);
        FusionAnim.Play(true);
        CompleteAnim.Play(true);
        // The card fades in at 2 seconds and the reward panel opens at 4.5 seconds, both counted
        // from the start of the animation.
        Single<TimerMgr>.Instance.Wait(2f, delegate { CardController.FadeIn(); });
        Single<TimerMgr>.Instance.Wait(4.5f, delegate {
            ShowRewardControl();
        });
    }

    void ShowRewardControl()
    {
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate (GameObject obj) {
            ItemGroupInfoController ctrl = obj.GetComponent<ItemGroupInfoController>();
            ctrl.Init().SetItems(atts, equips, cards);
            // Closing the rewards clears the selection, returns to the tips view and shows the top
            // title again, which StartFusionVfx had hidden.
            ctrl.SetExitCallback(delegate () { CardSelectFinishCb(null); UIHandler.Instance.ShowControl("TopTitleControl", true); });
        });
    }
}
