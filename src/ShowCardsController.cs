/*
 * Runs the card-draw reveal page: cards returned by a pick request are laid out as animated views
 * and shown to the player. In the draft flow, SetInfoNew classifies the result as one, five or ten
 * drafts and then loops: SetInfoOneDraft takes the next slice of five cards, and StartDraftAnim
 * and the PlayCardAnimStep chain fly them in. OnClickCard, PostClickCards and HandleClickCard then
 * record the chosen card's index. When the last pick is made, SendDraftConfirmMsg posts all chosen
 * indexes, and the repick buttons appear after a delay. An older reveal path (SetInfo, ShowEffect,
 * ShowCards) shows the cards one by one and then lets Update, TurnLeft and TurnRight swipe a
 * five-slot carousel synced to a slider. OnPick starts a new draw, optionally through a platform
 * purchase, and hands the result back to SetInfoNew.
 */
using UIManager;
using System.Collections.Generic;
using GameCore;
using System;
using NetworkFrame;
using UnityEngine;

public class ShowCardsController : Page
{
    private const int centerPos = 2;
    private const int cardSelectionNum = 5;
    /// <summary>
    /// Carousel position indicator, animated in Update between lastIndex/MaxIndex and
    /// curIndex/MaxIndex after each turn.
    /// </summary>
    public UISlider slider;
    /// <summary>
    /// touchRight and touchLeft hold the last swipe direction seen while dragging; only one is true
    /// at a time, and it is consumed when the touch ends.
    /// </summary>
    private bool touchRight;
    private bool touchLeft;
    private bool isDrag;
    /// <summary>
    /// curIndex is the view centered in the carousel (slot 2 of TransformList); lastIndex is its
    /// value before the last turn and feeds the slider lerp.
    /// </summary>
    private int curIndex;
    private int lastIndex;
    /// <summary>
    /// moveSchedule and t drive the slider animation: a turn sets t to 0 and Update advances it by
    /// frame time until it reaches 1.
    /// </summary>
    private bool moveSchedule;
    private float t;
    /// <summary>
    /// Highest valid index into Views for the current set, i.e. card count minus one; 4 for a slice
    /// of five cards.
    /// </summary>
    private int MaxIndex;
    /// <summary>
    /// Zero-based number of the current five-card slice in the draft flow; SetInfoNew starts it at
    /// -1 so the first SetInfoOneDraft raises it to 0.
    /// </summary>
    private int mDraftCount;
    private DraftType mDraftType;
    /// <summary>
    /// Guards against a second click landing while the selection animation for the first is still
    /// running; cleared at the start of each slice.
    /// </summary>
    private bool mHasClick;
    public Transform mParent;

    /// <summary>
    /// Chosen in SetInfoNew from the number of cards returned: up to 5 is one draft, up to 25 is
    /// five drafts, more is ten drafts.
    /// </summary>
    public enum DraftType
    {
        /// <summary>
        /// 一次pick
        /// </summary>
        ONE_DRAFT,
        /// <summary>
        /// 25张卡里pick五次
        /// </summary>
        FIVE_DRAFTS,
        /// <summary>
        /// 50张卡里pick十次
        /// </summary>
        TEN_DRAFTS
    }

    /// <summary>
    /// Five slot transforms giving the carousel's local positions and scales; index 2 is the center
    /// slot.
    /// </summary>
    public List<Transform> TransformList = new List<Transform>();
    /// <summary>
    /// Card views created from the PanelCardShower prefab, reused across slices and only appended
    /// when more are needed than already exist.
    /// </summary>
    private List<GameObject> Views = new List<GameObject>();
    private bool TouchAble = false;
    public GameObject Slider;
    public GameObject FbShareBtn;
    public GameObject Btn;
    public GameObject RePickBtn;
    public UILabel btnLabel;
    public UILabel FriendPoint;
    public UILabel Diamond;
    public GameObject NormalRepickBtn;
    public CostMoneyBtnController costBtnControl;

    public TweenAlpha tween;
    public TweenAlpha tweenNew;
    public GameObject arrowLeftAnimObj;
    public GameObject arrowRightAnimObj;
    public TextureAnimation bombAnim;
    public TextureAnimation clickAnim;
    public TextureAnimation flashAnim;
    public GameObject selectOneObj;
    /// <summary>
    /// Five parent transforms for the draft cards; each carries a BoxCollider that is turned off
    /// during animations and back on in PlayCardAnimStep3.
    /// </summary>
    public Transform[] cardTrans;

    /// <summary>
    /// Index of the card that gets the special effect; compared against a view's position (old
    /// path) or against mDraftCount * 5 + i (draft path).
    /// </summary>
    private int RPIndex = -1;
    private int PickCount;

    /// <summary>
    /// Each six-value parameter set is x offset, y, z, scale, an unread value, and tween duration;
    /// InitCardVfxParams turns the x offset into mirrored positions.
    /// </summary>
    private float[] initUpperParams = { 10, 50, -100, 0.1f, 0.1f, 0.6f };
    private float[] initBelowParams = { 50, -66, 0, 0.1f, 0.1f, 0.6f };

    private float[] moveUpperParams = { 150, 125, -100, 0.65f, 1f, 0.3f };
    private float[] moveBelowParams = { 250, -200, 0, 0.65f, 1f, 0.3f };

    private float[] finalUpperParams = { 180, 100, 0, 0.5f, 1f, 0.6f };
    private float[] finalBelowParams = { 90, -150, -100, 0.5f, 1f, 0.6f };

    /// <summary>
    /// Single-card display: [0..2] show position, [3] base scale, [5] duration, [6] click scale
    /// (1.2) and [7] the height the clicked card is raised by (20).
    /// </summary>
    private float[] oneCardShowParams = { 0, 0, -100, 1f, 1f, 0.6f, 1.2f, 20 };
    /// <summary>
    /// Grid layout for the final summary: start x, start y, z, column step, row step, scale.
    /// </summary>
    private float[] tenCardShowParams = { -350, 120, 0, 175, -240, 0.5f };

    private Vector3[] cardInitPos;
    private Vector3[] cardMovePos;
    private Vector3[] cardFinalPos;
    private Vector3 cardShowPos;
    private int mEnPay;
    private int mCurID;
    /// <summary>
    /// Positions into mTotalCards of every card picked so far; for a five-draft, picking the fourth
    /// card (index 3) in slice 2 stores 2 * 5 + 3 = 13.
    /// </summary>
    private List<int> mSelectionIndexes = new List<int>();
    private List<Card> mTotalCards = new List<Card>();
    private List<Card> mCards = new List<Card>();
    /// <summary>
    /// Set from the draft-confirm response; OnShare does nothing until it holds a value.
    /// </summary>
    private string facebookShareTid;
    private PayItemInit data_init;
    private string transaction_id;

    private void Awake()
    {
    }

    /// <summary>
    /// Sets the page background and hides the top title each time the page is enabled.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("PLBG", isAnim);
        UIHandler.Instance.HideControl("TopTitleControl");
    }

    /// <summary>
    /// Resets carousel and button state and reloads the currency labels from the bank; it does not
    /// touch mDraftType, so the button label code in SetInfo reads the previous draft type.
    /// </summary>
    private void Init()
    {
        TouchAble = false;
        curIndex = 0;
        MaxIndex = 0;
        RPIndex = -1;
        t = 1.0f;
        Slider.SetActive(false);
        FbShareBtn.SetActive(false);
        Btn.SetActive(false);
        RePickBtn.SetActive(false);
        NormalRepickBtn.SetActive(false);
        FriendPoint.text = GameInfo.Bank.fp.ToString();
        Diamond.text = GameInfo.Bank.jb.ToString();
        PickCount = 0;

        InitCardVfxParams();
    }

    /// <summary>
    /// Builds five start, mid and end positions from the parameter sets, with cards 0 and 1 paired
    /// and cards 2 to 4 in a row. Worked example: init gives card 0 (-10, 50, -100) and card 4 (50,
    /// -66, 0). The end positions put cards 0 and 1 at y -150 and cards 2 to 4 at y 100.
    /// </summary>
    private void InitCardVfxParams()
    {
        cardInitPos = new Vector3[5];
        cardMovePos = new Vector3[5];
        cardFinalPos = new Vector3[5];

        for (int i = 0; i < 5; i++)
        {
            cardInitPos[i] = new Vector3();
            cardMovePos[i] = new Vector3();
            cardFinalPos[i] = new Vector3();
        }

        cardInitPos[0].x = -initUpperParams[0];
        cardInitPos[0].y = initUpperParams[1];
        cardInitPos[0].z = initUpperParams[2];
        cardInitPos[1].x = initUpperParams[0];
        cardInitPos[1].y = initUpperParams[1];
        cardInitPos[1].z = initUpperParams[2];
        cardInitPos[2].x = -initBelowParams[0];
        cardInitPos[2].y = initBelowParams[1];
        cardInitPos[2].z = initBelowParams[2];
        cardInitPos[3].x = 0;
        cardInitPos[3].y = initBelowParams[1];
        cardInitPos[3].z = initBelowParams[2];
        cardInitPos[4].x = initBelowParams[0];
        cardInitPos[4].y = initBelowParams[1];
        cardInitPos[4].z = initBelowParams[2];

        cardMovePos[0].x = -moveUpperParams[0];
        cardMovePos[0].y = moveUpperParams[1];
        cardMovePos[0].z = moveUpperParams[2];
        cardMovePos[1].x = moveUpperParams[0];
        cardMovePos[1].y = moveUpperParams[1];
        cardMovePos[1].z = moveUpperParams[2];
        cardMovePos[2].x = -moveBelowParams[0];
        cardMovePos[2].y = moveBelowParams[1];
        cardMovePos[2].z = moveBelowParams[2];
        cardMovePos[3].x = 0;
        cardMovePos[3].y = moveBelowParams[1];
        cardMovePos[3].z = moveBelowParams[2];
        cardMovePos[4].x = moveBelowParams[0];
        cardMovePos[4].y = moveBelowParams[1];
        cardMovePos[4].z = moveBelowParams[2];

        cardFinalPos[0].x = -finalBelowParams[0];
        cardFinalPos[0].y = finalBelowParams[1];
        cardFinalPos[0].z = finalBelowParams[2];
        cardFinalPos[1].x = finalBelowParams[0];
        cardFinalPos[1].y = finalBelowParams[1];
        cardFinalPos[1].z = finalBelowParams[2];
        cardFinalPos[2].x = -finalUpperParams[0];
        cardFinalPos[2].y = finalUpperParams[1];
        cardFinalPos[2].z = finalUpperParams[2];
        cardFinalPos[3].x = 0;
        cardFinalPos[3].y = finalUpperParams[1];
        cardFinalPos[3].z = finalUpperParams[2];
        cardFinalPos[4].x = finalUpperParams[0];
        cardFinalPos[4].y = finalUpperParams[1];
        cardFinalPos[4].z = finalUpperParams[2];
        cardShowPos.x = oneCardShowParams[0];
        cardShowPos.y = oneCardShowParams[1];
        cardShowPos.z = oneCardShowParams[2];
    }

    /// <summary>
    /// Multiplier applied to several tween durations: multi-draft picks run at half speed-time
    /// (0.5) so repeated slices move faster, one-draft uses 1.
    /// </summary>
    public float FixedTimeParam
    {
        get
        {
            if(mDraftType == DraftType.FIVE_DRAFTS
                || mDraftType == DraftType.TEN_DRAFTS)
            {
                return 0.5f;
            }
            return 1f;
        }
    }
    /// <summary>
    /// Advances the slider animation, then, only after ShowCards has enabled touch, turns a
    /// finished horizontal drag into one carousel turn.
    /// </summary>
    void Update()
    {
        if (moveSchedule)
        {
            if (t < 1f)
            {
                t += Time.deltaTime;
                // Lerp factor 2t makes the slider reach its target at t = 0.5 s while moveSchedule
                // stays on until t = 1; with MaxIndex 4 and a turn from 1 to 2, the value moves
                // from 0.25 to 0.5.
                slider.sliderValue = Mathf.Lerp((float)lastIndex / MaxIndex, (float)curIndex / MaxIndex, 2 * t);
            }
            else
                moveSchedule = false;
        }

        if (!TouchAble)
            return;

        //check for touch
        if (InputWrapper.GetMouseButtonDown(0))
        {
            isDrag = true;
        }


        if (isDrag)
        {
            if (InputWrapper.touchCount > 0 && InputWrapper.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Swipes under 10 pixels per frame in either direction are ignored so small jitter
                // does not change the chosen direction.
                if (InputWrapper.GetTouch(0).deltaPosition.x < -10)
                {
                    touchLeft = true;
                    touchRight = false;
                }
                else if (InputWrapper.GetTouch(0).deltaPosition.x > 10)
                {
                    touchRight = true;
                    touchLeft = false;
                }
            }
            else if ((InputWrapper.touchCount > 0 && InputWrapper.GetTouch(0).phase == TouchPhase.Canceled)
                || InputWrapper.touchCount == 0)
            {
                isDrag = false;
                if (touchLeft)
                {
                    // Swiping left calls TurnLeft, which moves to the next card (curIndex + 1).
                    TurnLeft();
                    touchLeft = false;
                }
                else if (touchRight)
                {
                    TurnRight();
                    touchRight = false;
                }
            }
        }
    }

    /// <summary>
    /// Old reveal entry point: binds the given cards to views under mParent and starts the
    /// one-by-one ShowEffect sequence half a second after the prefab loads.
    /// </summary>
    public void SetInfo(List<Card> cards, int rpIndex, int id)
    {
        Init();

        mCards = cards;
        RPIndex = rpIndex;
        mCurID = id;
        // A card1 flag of 1 on the draw's static data selects one label; otherwise the label
        // depends on the draft type.
        if (NewStaticData.Instance.niudanDic[mCurID].card1[0].a == 1)
        {
            btnLabel.text = NLocalizer.get_single().get_info(53076);
        }
        else
        {
            if(mDraftType == DraftType.FIVE_DRAFTS)
            {
                btnLabel.text = NLocalizer.get_single().get_info(9010057);
            }
            else
            {
                btnLabel.text = NLocalizer.get_single().get_info(53077);
            }
        }
        // PickCount decides in ShowEffect whether each card flies in from the left or the right,
        // so raising it here flips the starting side between successive sets.
        PickCount++;
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/PanelCardShower", delegate (UnityEngine.Object prefab)
        {
            int index = 0;
            if (prefab != null)
            {
                foreach (Card item in mCards)
                {
                    // Views are only created when the pool is short, so a second, smaller set
                    // reuses the first views and leaves extra ones hidden.
                    if (index >= Views.Count)
                    {
                        GameObject card_item = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, mParent);
                        card_item.transform.localPosition = new Vector3(0, 0, 0);
                        Views.Add(card_item);
                    }

                    Views[index].GetComponent<CardShower>().set_info(item);
                    index++;
                }
                // With no cards index stays 0, giving MaxIndex -1 and making ShowEffect go
                // straight to ShowCards.
                MaxIndex = index - 1;

                for (int i = 0; i < Views.Count; i++)
                {
                    Views[i].SetActive(false);
                }

                TimerMgr.Instance.Wait(0.5f, delegate ()
                {
                    ShowEffect(0);
                });
            }
        });
    }

    /// <summary>
    /// Click handler for one of the five draft cards. It locks out further clicks and colliders,
    /// enlarges the chosen card and lifts it by 20. It then plays the click animation, whose
    /// completion delegate continues in PostClickCards, and fades the other four.
    /// </summary>
    public void OnClickCard(int index)
    {
        if (mHasClick)
        {
            return;
        }

        mHasClick = true;
        // 设置cards碰撞体setEnabled(False)
        for (int i = 0; i < 5; i++)
        {
            cardTrans[i].gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        // 取消selected card breathing
        Views[index].GetComponent<BreathScale>().ResetObj();

        // 设置selected card resize and move
        cardTrans[index].localScale = new Vector3(oneCardShowParams[6], oneCardShowParams[6], oneCardShowParams[6]);
        // Raises the clicked card by oneCardShowParams[7] in its parent's space before the click
        // animation is placed on it.
        cardTrans[index].localPosition = new Vector3(cardTrans[index].localPosition.x,
            cardTrans[index].localPosition.y + oneCardShowParams[7], cardTrans[index].localPosition.z);

        // 播放 rise up vfx
        clickAnim.transform.localPosition = new Vector3(cardTrans[index].localPosition.x, 
            cardTrans[index].localPosition.y, cardTrans[index].localPosition.z - 10);
        clickAnim.Reset();
        clickAnim.SetDel(delegate (string x)
        {
            PostClickCards(index);
        });
        clickAnim.Active = true;

        // 其他未被选中cards fade out
        HideOtherCards(index);
    }

    /// <summary>
    /// After 0.2 s, tweens the clicked card's parent to the show position and shrinks the view by
    /// 0.5 / 1.2, so the view ends at about 0.42 inside the parent's 1.2 scale. When the move
    /// finishes, it plays the flash and calls HandleClickCard 0.3 s later.
    /// </summary>
    private void PostClickCards(int index)
    {
        TimerMgr.Instance.Wait(0.2f, delegate ()
        {
            // 设置selected card至固定位置 
            TweenPosition.Begin(Views[index].transform.parent.gameObject, oneCardShowParams[5] * FixedTimeParam,
                cardShowPos).onFinished = delegate (UITweener x)
                {
                    // 播放flashing card vfx
                    flashAnim.transform.localPosition = new Vector3(cardTrans[index].localPosition.x, cardTrans[index].localPosition.y,
                        cardTrans[index].localPosition.z - 10);
                    flashAnim.Reset();
                    // Flash scale is 0.5 / 0.5 = 2 on both axes, sized against the final card
                    // scale.
                    flashAnim.fixScale = new Vector3(oneCardShowParams[3] / finalUpperParams[3],
                        oneCardShowParams[3] / finalUpperParams[3], 1);
                    flashAnim.Active = true;

                    // 设置0.3秒后执行下一步
                    TimerMgr.Instance.Wait(0.3f, delegate ()
                    {
                        HandleClickCard(index);
                    });
                };

            Vector3 card_size;
            card_size = new Vector3();
            card_size.x = card_size.y = card_size.z = oneCardShowParams[3] / oneCardShowParams[6];
            TweenScale.Begin(Views[index], oneCardShowParams[5] * FixedTimeParam, card_size);
        });
    }

    /// <summary>
    /// Fades every draft card except the chosen one; assumes five views exist, which
    /// SetInfoOneDraft guarantees by creating one per card of the slice.
    /// </summary>
    private void HideOtherCards(int selectCardId)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i != selectCardId)
            {
                Views[i].GetComponent<CardShower>().SetHide(true);
            }
        }
    }

    /// <summary>
    /// Records the pick as a global index into mTotalCards and decides whether the draft is over.
    /// Ten drafts end when the 10th pick is made (mDraftCount 9), five drafts at the 5th
    /// (mDraftCount 4), and one draft right away. Otherwise the chosen card is faded and the next
    /// slice loads 0.6 s later.
    /// </summary>
    private void HandleClickCard(int index)
    {
        bool draftFinished = false;
        if (mDraftType == DraftType.TEN_DRAFTS)
        {
            if (mDraftCount >= 9)
            {
                draftFinished = true;
            }
            // Converts the slice-local index into mTotalCards' index; slice 9, card 2 gives 47.
            mSelectionIndexes.Add(mDraftCount * 5 + index);
        }
        else
        {
            if(mDraftType == DraftType.FIVE_DRAFTS)
            {
                if (mDraftCount >= 4)
                {
                    draftFinished = true;
                }
                // Same conversion for five drafts; the one-draft branch stores the raw index
                // because there is only slice 0.
                mSelectionIndexes.Add(mDraftCount * 5 + index);
            }
            else
            {//if draft type is one-

                mSelectionIndexes.Add(index);
                draftFinished = true;
            }
        }

        // The confirm message is sent before the summary is built, so the response can arrive
        // while the summary animation is still running.
        if (draftFinished)
        {
            //send draft confirm msg
            SendDraftConfirmMsg();

            //show all the card rates & clear cards component
            if (mDraftType == DraftType.TEN_DRAFTS
                || mDraftType == DraftType.FIVE_DRAFTS)
            {
                flashAnim.Active = false;

                TimerMgr.Instance.Wait(0.6f, delegate ()
                {
                    // The 0.6 s wait lets the last flash play out before the picked cards are laid
                    // out in a grid.
                    PrepareSeveralDraftsPanelCardShower();
                });
            }
            else
            {
                // show cards
                ShowCardsNew();
            }
        }
        else
        {
            //播放alpha 0 动画
            TimerMgr.Instance.Wait(0.3f, delegate ()
            {
                Views[index].GetComponent<CardShower>().SetHide(true);
                flashAnim.Active = false;
            });

            //个性下一个pick
            TimerMgr.Instance.Wait(0.6f, delegate ()
            {
                SetInfoOneDraft();
            });
        }
    }

    /// <summary>
    /// Draft entry point, called from PickCallback with the full card list. It resets state and
    /// picks the draft type from the count, e.g. 25 cards gives FIVE_DRAFTS and 26 to 50 gives
    /// TEN_DRAFTS. It then loads the first slice; it needs at least five cards per slice, since
    /// SetInfoOneDraft always reads five.
    /// </summary>
    public void SetInfoNew(List<Card> cards, int rpIndex, int id)
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CHOOSE_PICKER);
        Init();
        facebookShareTid = null;
        // -1 so that SetInfoOneDraft's increment makes the first slice 0.
        mDraftCount = -1;
        mSelectionIndexes.Clear();
        mTotalCards.Clear();
        mTotalCards = cards;
        if(mTotalCards.Count <= 5)
        {
            mDraftType = DraftType.ONE_DRAFT;
        }
        else if(mTotalCards.Count <= 25)
        {
            mDraftType = DraftType.FIVE_DRAFTS;
        }
        else
        {
            mDraftType = DraftType.TEN_DRAFTS;
        }
        RPIndex = rpIndex;
        mCurID = id;
        if (NewStaticData.Instance.niudanDic[mCurID].card1[0].a == 1)
        {
            btnLabel.text = NLocalizer.get_single().get_info(53076);
        }
        else
        {
            if(mDraftType == DraftType.FIVE_DRAFTS)
            {
                btnLabel.text = NLocalizer.get_single().get_info(9010057);
            }
            else
            {
                btnLabel.text = NLocalizer.get_single().get_info(53077);
            }
        }

        SetInfoOneDraft();
    }

    /// <summary>
    /// Builds the final summary of all picks: rebinds the first 5 or 10 views to the chosen cards
    /// from mSelectionIndexes, hides any extra views, lays them out, restarts their breathing and
    /// then shows the buttons.
    /// </summary>
    private void PrepareSeveralDraftsPanelCardShower()
    {
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/PanelCardShower", delegate (UnityEngine.Object prefab)
        {
            if (prefab != null)
            {
                int drawnCount = 0;
                if(mDraftType == DraftType.FIVE_DRAFTS)
                {
                    drawnCount = 5;
                }
                else if(mDraftType == DraftType.TEN_DRAFTS)
                {
                    drawnCount = 10;
                }

                for (int i = 0; i < drawnCount; i++)
                {
                    // New views are parented to cardTrans[i], which only has five entries, so a
                    // sixth view can only come from the existing pool.
                    if (i >= Views.Count)
                    {
                        GameObject card = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, cardTrans[i]);
                        card.transform.localPosition = new Vector3(0, 0, 0);
                        card.AddComponent<BreathScale>();
                        Views.Add(card);
                    }

                    // Reads mSelectionIndexes[i] for every i below drawnCount, so it relies on
                    // exactly 5 or 10 picks having been stored by HandleClickCard.
                    Views[i].GetComponent<CardShower>().set_info(mTotalCards[mSelectionIndexes[i]]);
                }

                for (int i = drawnCount; i < Views.Count; i++)
                {
                    Views[i].SetActive(false);
                    Views[i].GetComponent<CardShower>().SetHide(true);
                }

                Vector3 cardPos = Vector3.zero;
                Vector3 cardSize = Vector3.one;
                BreathScale breath = null;
                if(mDraftType == DraftType.FIVE_DRAFTS)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Five picks form one row centered on y = 120 + (-240 * 0.5) = 0, at x
                        // -350, -175, 0, 175 and 350.
                        cardPos.x = tenCardShowParams[0] + i * tenCardShowParams[3];
                        cardPos.y = tenCardShowParams[1] + tenCardShowParams[4] * 0.5f;
                        cardPos.z = tenCardShowParams[2];
                        cardSize.x = tenCardShowParams[5];
                        cardSize.y = tenCardShowParams[5];
                        cardSize.z = tenCardShowParams[5];
                        Views[i].SetActive(true);
                        Views[i].transform.parent.localPosition = cardPos;
                        Views[i].transform.parent.localScale = Vector3.one;
                        Views[i].transform.localScale = cardSize;
                        breath = Views[i].GetComponent<BreathScale>();
                        breath.ParamsInit();
                        breath.ResetObj();
                        breath.enableBreath = true;
                        Views[i].GetComponent<CardShower>().cardShine.Active = false;
                        Views[i].GetComponent<CardShower>().SetHide(false);
                    }
                }
                else if(mDraftType == DraftType.TEN_DRAFTS)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // Ten picks form two rows of five: i / 5 selects the row, giving y 120 for
                        // cards 0 to 4 and y -120 for cards 5 to 9.
                        cardPos.x = tenCardShowParams[0] + (i % 5) * tenCardShowParams[3];
                        cardPos.y = tenCardShowParams[1] + (i / 5) * tenCardShowParams[4];
                        cardPos.z = tenCardShowParams[2];
                        cardSize.x = tenCardShowParams[5];
                        cardSize.y = tenCardShowParams[5];
                        cardSize.z = tenCardShowParams[5];
                        Views[i].SetActive(true);
                        Views[i].transform.parent.localPosition = cardPos;
                        Views[i].transform.parent.localScale = Vector3.one;
                        Views[i].transform.localScale = cardSize;
                        breath = Views[i].GetComponent<BreathScale>();
                        breath.ParamsInit();
                        breath.ResetObj();
                        breath.enableBreath = true;
                        Views[i].GetComponent<CardShower>().cardShine.Active = false;
                        Views[i].GetComponent<CardShower>().SetHide(false);
                    }
                }

                ShowCardsNew();
            }
        });
    }

    /// <summary>
    /// Loads the next five-card slice: resets the click lock and card scales, copies
    /// mTotalCards[mDraftCount * 5 .. + 4] into mCards and binds them to views. It hides the views
    /// and starts the fly-in 0.5 s later.
    /// </summary>
    private void SetInfoOneDraft()
    {
        mHasClick = false;
        mDraftCount++;
        // PickCount is also raised here but only the old ShowEffect path reads it.
        PickCount++;

        mCards.Clear();
        for (int i = 0; i < 5; i++)
        {
            cardTrans[i].localScale = Vector3.one;
        }
        for (int i = 0; i < 5; i++)
        {
            // Slice 1 copies mTotalCards[5] to mTotalCards[9]; the list must hold at least
            // (mDraftCount + 1) * 5 cards.
            mCards.Add(mTotalCards[mDraftCount * 5 + i]);
        }

        flashAnim.Active = false;
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/PanelCardShower", delegate (UnityEngine.Object prefab)
        {
            int index = 0;
            if (prefab != null)
            {
                FlashYellow();

                foreach (Card item in mCards)
                {
                    if (index >= Views.Count)
                    {
                        GameObject card = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, cardTrans[index]);
                        card.transform.localPosition = new Vector3(0, 0, 0);
                        card.AddComponent<BreathScale>();
                        Views.Add(card);
                    }
                    Views[index].GetComponent<CardShower>().set_info(item);
                    index++;
                }

                MaxIndex = index - 1;

                // Views are made inactive but un-faded, which undoes the SetHide(true) applied to
                // the cards that were not chosen in the previous slice.
                for (int i = 0; i < Views.Count; i++)
                {
                    Views[i].SetActive(false);
                    Views[i].GetComponent<CardShower>().SetHide(false);
                }

                TimerMgr.Instance.Wait(0.5f, delegate ()
                {
                    StartDraftAnim();
                });
            }
        });
    }

    /// <summary>
    /// Multi-draft slices fly in at once. A one-draft first plays both arrow animations and the
    /// bomb animation, and starts the cards only from the bomb's completion delegate.
    /// </summary>
    private void StartDraftAnim()
    {
        if (mDraftType == DraftType.FIVE_DRAFTS
            || mDraftType == DraftType.TEN_DRAFTS)
        {
            for (int i = 0; i < Views.Count; i++)
            {
                ShowEffectNew(i);
            }
        }
        else
        {
            arrowLeftAnimObj.SetActive(true);
            TextureAnimation leftTexAnim = arrowLeftAnimObj.GetComponent<TextureAnimation>();
            leftTexAnim.Reset();
            TweenPosition leftPos = arrowLeftAnimObj.GetComponent<TweenPosition>();
            leftPos.Reset();
            leftTexAnim.Active = true;
            leftPos.Play();

            arrowRightAnimObj.SetActive(true);
            // Reuses the left arrow locals for the right arrow; each object's own TextureAnimation
            // and TweenPosition are reset and played.
            leftTexAnim = arrowRightAnimObj.GetComponent<TextureAnimation>();
            leftTexAnim.Reset();
            leftPos = arrowRightAnimObj.GetComponent<TweenPosition>();
            leftPos.Reset();
            leftTexAnim.Active = true;
            leftPos.Play();

            bombAnim.Reset();
            bombAnim.Active = true;
            bombAnim.SetDel(delegate (string x)
            {
                for (int i = 0; i < Views.Count; i++)
                {
                    ShowEffectNew(i);
                }
            });
        }
    }

    /// <summary>
    /// Activates one draft card and starts its fly-in. Its collider stays off until
    /// PlayCardAnimStep3, and the special effect is turned on only when the card's global index
    /// matches RPIndex.
    /// </summary>
    private void ShowEffectNew(int i)
    {
        if (i < mCards.Count)
        {
            Views[i].SetActive(true);

            BreathScale breathScale = Views[i].GetComponent<BreathScale>();
            if(breathScale != null)
            {
                breathScale.ResetObj();
            }

            cardTrans[i].gameObject.GetComponent<BoxCollider>().enabled = false;

            //restore shine effect to be inactive
            Views[i].GetComponent<CardShower>().cardShine.Active = false;

            // active other effect rendering
            Views[i].GetComponent<CardShower>().ActiveEffect(mDraftCount * 5 + i == RPIndex);
            PlayDraftVfx(i);
        }
    }

    private void FlashYellow()
    {
        tweenNew.Reset();
        tweenNew.Play();
    }

    /// <summary>
    /// Runs 1.2 s after ShowCardsNew. It stops any running recording and shows the share and
    /// confirm buttons. It then shows exactly one repick option: the platform-purchase button
    /// (en_nt == 1), the friend-point button if affordable, or the coin button if affordable.
    /// </summary>
    private void ShowCardsDelay()
    {
        if (Kamcord.IsRecording())
        {
            Kamcord.StopRecording();
        }
        FbShareBtn.SetActive(true);
        Btn.SetActive(true);

        if (NewStaticData.Instance.niudanDic[mCurID].en_nt == 1)
        {
            costBtnControl.SetCash(NewStaticData.Instance.niudanDic[mCurID].en_c);
            RePickBtn.SetActive(true);
        }
        else if (NewStaticData.Instance.niudanDic[mCurID].fp > 0 && NewStaticData.Instance.niudanDic[mCurID].FP <= GameInfo.Bank.fp)
        {
            NormalRepickBtn.SetActive(true);
        }
        else if (NewStaticData.Instance.niudanDic[mCurID].JB <= GameInfo.Bank.jb)
        {
            costBtnControl.icon.spriteName = GameInfo.GetAttElement(BankAttType.Money_Coin).ToString();
            costBtnControl.SetMoney(NewStaticData.Instance.niudanDic[mCurID].JB);
            RePickBtn.SetActive(true);
        }
    }

    private void ShowCardsNew()
    {
        Invoke("ShowCardsDelay", 1.2f);
    }

    /// <summary>
    /// Puts a draft card at its start position and scale 0.1, then takes the long two-step path for
    /// the first slice and the short path for later slices.
    /// </summary>
    private void PlayDraftVfx(int i)
    {
        // 设置init坐标
        Views[i].transform.parent.localPosition = cardInitPos[i];

        // 设置init尺寸
        Vector3 cardSize;
        cardSize = new Vector3();
        cardSize.x = cardSize.y = cardSize.z = initUpperParams[3];
        Views[i].transform.localScale = cardSize;

        // cards第一次出现做步骤1
        if (IsFirstDraft())
        {
            PlayCardAnimStep1(i);
        }
        else
        {
            // cards不是第一次出现，直接飞至终点
            PlayCardAnimStepFast(i);
        }
    }

    /// <summary>
    /// Short path for later slices: jumps straight to the end position and only tweens scale up to
    /// 0.5 over 0.6 * FixedTimeParam (0.3 s for multi-draft) before step 3.
    /// </summary>
    private void PlayCardAnimStepFast(int i)
    {
        Vector3 cardSize;
        cardSize = new Vector3();
        cardSize.x = cardSize.y = cardSize.z = initUpperParams[3];
        Views[i].transform.localScale = cardSize;
        Views[i].transform.parent.localPosition = cardFinalPos[i];

        // 播放单卡闪烁
        Views[i].GetComponent<CardShower>().FlashCard();

        Vector3 upper_size;
        upper_size = new Vector3();
        upper_size.x = upper_size.y = upper_size.z = finalUpperParams[3];
        TweenScale.Begin(Views[i], finalUpperParams[5] * FixedTimeParam, upper_size)
            .onFinished = delegate (UITweener x)
            {
                PlayCardAnimStep3(i);
            };
    }

    /// <summary>
    /// Step 1 of the long path: moves the parent to the mid position and scales the view to 0.65,
    /// both over 0.3 s; only the position tween chains to step 2.
    /// </summary>
    private void PlayCardAnimStep1(int i)
    {
        // 播放单卡闪烁
        Views[i].GetComponent<CardShower>().FlashCard();

        // 设置step1坐标
        TweenPosition.Begin(Views[i].transform.parent.gameObject, moveUpperParams[5], cardMovePos[i])
            .onFinished = delegate (UITweener x)
            {
                PlayCardAnimStep2(i);
            };

        // 设置step1尺寸
        Vector3 move_size;
        move_size = new Vector3();
        move_size.x = move_size.y = move_size.z = moveUpperParams[3];
        TweenScale.Begin(Views[i], moveUpperParams[5], move_size);
    }

    /// <summary>
    /// Step 2: moves to the end position and scales to 0.5 over 0.6 s, then continues with step 3.
    /// </summary>
    private void PlayCardAnimStep2(int i)
    {
        // 设置step2坐标
        TweenPosition.Begin(Views[i].transform.parent.gameObject, finalUpperParams[5], cardFinalPos[i])
            .onFinished = delegate (UITweener x)
            {
                PlayCardAnimStep3(i);
            };

        // 设置step2尺寸
        Vector3 final_size;
        final_size = new Vector3();
        final_size.x = final_size.y = final_size.z = finalUpperParams[3];
        TweenScale.Begin(Views[i], finalUpperParams[5], final_size);
    }

    /// <summary>
    /// Last step: after a 1.5 s wait on the first slice (0 s otherwise), enables breathing and the
    /// click collider. Cards of quality 4 or higher that pass is_card_player also shine. Card 0
    /// alone triggers the select-one prompt, so it plays once per slice.
    /// </summary>
    private void PlayCardAnimStep3(int i)
    {
        bool extraWait = false;
        float shineWaitTime = 0f;

        //确定是否需要等待提示pick
        if (IsFirstDraft())
        {
            // 是多次pick的第一次出现并且pick one of card
            extraWait = true;
        }

        if (extraWait)
        {
            shineWaitTime = 1.5f;
            if (i == 0)
            {
                PlaySelectOneAnim();
            }
        }

        TimerMgr.Instance.Wait(shineWaitTime, delegate ()
        {
            Views[i].GetComponent<BreathScale>().enableBreath = true;
            cardTrans[i].gameObject.GetComponent<BoxCollider>().enabled = true;

            // 设置final card闪烁
            if (mCards[i].card.q >= 4 && GameInfo.is_card_player(mCards[i]))
            {
                Views[i].GetComponent<CardShower>().cardShine.Active = true;
            }
        });
    }

    /// <summary>
    /// True for every slice of a one-draft and for slice 0 of a multi-draft; it picks the long
    /// fly-in and the 1.5 s prompt wait.
    /// </summary>
    private bool IsFirstDraft()
    {
        return (mDraftType == DraftType.ONE_DRAFT
            || (mDraftType == DraftType.TEN_DRAFTS && mDraftCount == 0)
            || (mDraftType == DraftType.FIVE_DRAFTS && mDraftCount == 0));
    }

    private void PlaySelectOneAnim()
    {
        // 播放提示选择之中一张卡的动画
        selectOneObj.SetActive(true);
        TweenScale tweenScale = selectOneObj.GetComponent<TweenScale>();
        tweenScale.Reset();
        tweenScale.Play(true);
        TweenAlpha tweenAlpha = selectOneObj.GetComponent<TweenAlpha>();
        tweenAlpha.Reset();
        tweenAlpha.Play();
    }

    /// <summary>
    /// True when the draw's friend-point price is set and affordable, or its coin price is set and
    /// affordable.
    /// </summary>
    private bool CheckPayEnough()
    {
        if (NewStaticData.Instance.niudanDic[mCurID].fp > 0 && NewStaticData.Instance.niudanDic[mCurID].FP <= GameInfo.Bank.fp)
        {
            return true;
        }
        if (NewStaticData.Instance.niudanDic[mCurID].jb > 0 && NewStaticData.Instance.niudanDic[mCurID].JB <= GameInfo.Bank.jb)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ends the old reveal: shows the buttons and enables the slider when more than one card
    /// exists. It places each view by its distance from curIndex and enables touch. Only views
    /// within curIndex ± 2 stay active, in slot i - curIndex + 2; with curIndex 0, views 0, 1 and 2
    /// fill slots 2, 3 and 4.
    /// </summary>
    private void ShowCards()
    {
        Btn.SetActive(true);

        if (NewStaticData.Instance.niudanDic[mCurID].fp > 0 && NewStaticData.Instance.niudanDic[mCurID].FP <= GameInfo.Bank.fp)
        {
            NormalRepickBtn.SetActive(true);
        }
        else if (NewStaticData.Instance.niudanDic[mCurID].JB <= GameInfo.Bank.jb)
        {
            costBtnControl.icon.spriteName = GameInfo.GetAttElement(BankAttType.Money_Coin).ToString();
            costBtnControl.SetMoney(NewStaticData.Instance.niudanDic[mCurID].JB);
            RePickBtn.SetActive(true);
        }

        if (MaxIndex > 0)
        {
            Slider.SetActive(true);
        }

        for (int i = 0; i <= MaxIndex; i++)
        {
            if (i < curIndex - 2)
            {
                Views[i].transform.localPosition = TransformList[0].localPosition;
                Views[i].transform.localScale = TransformList[0].localScale;
                Views[i].SetActive(false);
            }
            else if (i > curIndex + 2)
            {
                Views[i].transform.localPosition = TransformList[4].localPosition;
                Views[i].transform.localScale = TransformList[4].localScale;
                Views[i].SetActive(false);
            }
            else
            {
                Views[i].transform.localPosition = TransformList[i - curIndex + 2].localPosition;
                Views[i].transform.localScale = TransformList[i - curIndex + 2].localScale;
                Views[i].SetActive(true);
            }
        }

        TouchAble = true;
    }

    private void OnBack()
    {
        UIHelper.Instance.PressBackBtn();
    }

    /// <summary>
    /// Shares the highest-scoring pick (largest sc) using the transaction id from the confirm
    /// response; ties keep the earlier card.
    /// </summary>
    private void OnShare()
    {
        if (!string.IsNullOrEmpty(facebookShareTid))
        {
            int highestQuality = -1;
            string highestCardName = string.Empty;
            for(int i = 0; i < mSelectionIndexes.Count; i++)
            {
                if(mTotalCards[mSelectionIndexes[i]].card.sc > highestQuality)
                {
                    highestQuality = mTotalCards[mSelectionIndexes[i]].card.sc;
                    highestCardName = mTotalCards[mSelectionIndexes[i]].card.n;
                    // A card whose i is 30017 is labeled with a localized text plus its en_a count
                    // instead of its own name.
                    if(mTotalCards[mSelectionIndexes[i]].i == 30017)
                    {
                        highestCardName = NLocalizer.get_single().get_info(9000050) + " x " + mTotalCards[mSelectionIndexes[i]].en_a.ToString();
                    }
                }
            }
            FacebookMgr.Instance.BuildDraftTexture(facebookShareTid, highestCardName);
            FacebookMgr.Instance.Share();
        }
    }

    /// <summary>
    /// Old reveal of card i. It shows that view and hides the previous one, plays a sound and, for
    /// quality 4 or higher, a brief alpha flash. It flies the card in from (±500, -200) at scale
    /// 0.2 to the center at scale 1. Then it moves to the next card 0.5 s later; past the last card
    /// it calls ShowCards.
    /// </summary>
    private void ShowEffect(int i)
    {
        if (i < mCards.Count)
        {
            Views[i].SetActive(true);

            if (i > 0)
            {
                Views[i - 1].SetActive(false);
            }

            if (mCards[i].card.q >= 4)
            {
                if (SoundMgr.get_single() != null)
                {
                    SoundMgr.get_single().play_se(SeType.UI_GET_CARD2);
                }
                tween.Play();
                TimerMgr.Instance.Wait(0.5f, delegate ()
                {
                    tween.Play(false);
                });
            }
            else if (SoundMgr.get_single() != null)
            {
                SoundMgr.get_single().play_se(SeType.UI_GET_CARD1);
            }

            Views[i].GetComponent<CardShower>().ActiveEffect(i == RPIndex);

            float time = 0.5f;
            bool tag = false;

            // Alternates the entry side; with PickCount 1, card 0 gives an odd sum and enters from
            // the right, card 1 from the left.
            if ((i + PickCount) % 2 == 0)
            {
                Views[i].transform.localPosition = new Vector3(-500f, -200f, 0f);
            }
            else
            {
                Views[i].transform.localPosition = new Vector3(500f, -200f, 0f);
            }
            Views[i].transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

            // Both tweens share the captured i and tag: the first to finish only sets tag, the
            // second advances i and schedules the next card, so each card schedules exactly one
            // successor.
            TweenScale.Begin(Views[i], time, Vector3.one).onFinished = delegate (UITweener x)
            {
                if (tag)
                {
                    i++;
                    TimerMgr.Instance.Wait(0.5f, delegate ()
                    {
                        ShowEffect(i);
                    });
                    tag = false;
                }
                else
                {
                    tag = true;
                }
            };

            TweenPosition.Begin(Views[i], time, Vector3.zero).onFinished = delegate (UITweener x)
            {
                if (tag)
                {
                    i++;
                    TimerMgr.Instance.Wait(0.5f, delegate ()
                    {
                        ShowEffect(i);
                    });
                    tag = false;
                }
                else
                {
                    tag = true;
                }
            };
        }
        else
        {
            ShowCards();
        }
    }

    /// <summary>
    /// Moves the carousel to the next card. At the last card it only plays a bounce: visible views
    /// move one slot left and return after 0.3 s. The view two slots back shrinks to 0.01 and
    /// regrows. Otherwise every view within curIndex - 2 .. curIndex + 3 shifts one slot left, with
    /// the leftmost hidden and the incoming one shown.
    /// </summary>
    public void TurnLeft()
    {
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_FADE);
        }

        if (curIndex == MaxIndex)
        {
            // Clamps the range of visible neighbours to the list; with MaxIndex 4 and curIndex 4
            // it covers views 2 to 4.
            int number = Math.Max(curIndex - 2, 0);
            int number2 = Math.Min(curIndex + 2, MaxIndex);
            for (int i = number; i <= number2; i++)
            {
                if (i == curIndex - 2)
                {
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 1, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
                }
                else
                {
                    // Slot i - curIndex + 1 is one to the left of the view's current slot; the
                    // delayed tweens return it to i - curIndex + 2.
                    iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - curIndex + 2 - 1].localPosition, "time", 1, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2 - 1].localScale, "time", 1, "islocal", true));
                    iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - curIndex + 2].localPosition, "delay", 0.3, "time", 0.5, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
                }
            }
        }
        else
        {
            int number = Math.Max(curIndex - 2, 0);
            // The range reaches curIndex + 3 so the view entering from the right is included, but
            // never past MaxIndex.
            int number2 = Math.Min(curIndex + 2 + 1, MaxIndex);
            for (int i = number; i <= number2; i++)
            {
                if (i == curIndex - 2)
                {
                    Views[i].SetActive(false);
                }
                else if (i == curIndex + 2 + 1)
                {
                    Views[i].SetActive(true);
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2 - 1], "time", 1, "islocal", true));
                }
                else
                {
                    iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - curIndex + 2 - 1].localPosition, "time", 1, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2 - 1].localScale, "time", 1, "islocal", true));
                }
            }
            lastIndex = curIndex;
            curIndex++;
            moveSchedule = true;
            t = 0f;
        }
    }

    private void ActiveView(int index)
    {
        Views[index].SetActive(true);
    }

    /// <summary>
    /// Mirror of TurnLeft that moves to the previous card. At index 0 it only bounces the visible
    /// views one slot to the right and back. Otherwise views shift one slot right, with curIndex -
    /// 3 entering and curIndex + 2 hidden.
    /// </summary>
    public void TurnRight()
    {
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_FADE);
        }

        if (curIndex == 0)
        {
            // At curIndex 0 the range starts at 0 (max of -1 and 0) and ends at min(2, MaxIndex).
            int number = Math.Max(curIndex - 2 + 1, 0);
            int number2 = Math.Min(curIndex + 2, MaxIndex);

            for (int i = number; i <= number2; i++)
            {
                if (i == curIndex + 2)
                {
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 1, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
                }
                else
                {
                    iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - curIndex + 2 + 1].localPosition, "time", 1, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2 + 1].localScale, "time", 1, "islocal", true));
                    iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - curIndex + 2].localPosition, "delay", 0.3, "time", 0.5, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2].localScale, "delay", 0.3, "time", 0.5, "islocal", true));
                }
            }
        }
        else
        {
            // The range starts at curIndex - 3 to include the view entering from the left, clamped
            // at 0.
            int number = Math.Max(curIndex - 2 - 1, 0);
            int number2 = Math.Min(curIndex + 2, MaxIndex);
            for (int i = number; i <= number2; i++)
            {
                if (i == curIndex - 2 - 1)
                {
                    Views[i].SetActive(true);
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2 + 1].localScale, "time", 1, "islocal", true));
                }
                else if (i == curIndex + 2)
                {
                    Views[i].SetActive(false);
                }
                else
                {
                    iTween.MoveTo(Views[i], iTween.Hash("position", TransformList[i - curIndex + 2 + 1].localPosition, "time", 1, "islocal", true));
                    iTween.ScaleTo(Views[i], iTween.Hash("scale", TransformList[i - curIndex + 2 + 1].localScale, "time", 1, "islocal", true));
                }
            }
            lastIndex = curIndex;
            curIndex--;
            moveSchedule = true;
            t = 0f;
        }
    }

    /// <summary>
    /// Sends every picked index as a comma list, e.g. [3, 7, 12] becomes "3,7,12". Only
    /// HandleClickCard calls it, after adding at least one entry, so index 0 always exists.
    /// </summary>
    private void SendDraftConfirmMsg()
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.PICK_A_CARD);
        string draftPicks = string.Empty;
        draftPicks += mSelectionIndexes[0].ToString();
        for(int i = 1; i < mSelectionIndexes.Count; i++)
        {
            draftPicks += "," + mSelectionIndexes[i].ToString();
        }
        NetworkFrame.NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        args.AddParam("ci", draftPicks);
        NetworkHandler.Instance.Request(10112, args, DraftConfirmCallback, DraftConfirmErrorCallback);
    }

    /// <summary>
    /// Applies a draft bonus only when valid is 1: computes the bank changes before adding the
    /// items, then opens the item group control with them.
    /// </summary>
    private void UpdateGiftClaim(DraftGift gift)
    {
        if(gift.valid == 1)
        {
            // Read before AddItems so the list reflects the gift contents rather than the bank
            // after they were applied.
            List<AttElement> atts = GameInfo.GetAddedBankInfo(gift.i1);
            GameInfo.AddItems(gift.i1, gift.i2, gift.cards);
            UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(UnityEngine.GameObject obj)
            {
                ItemGroupInfoController con = obj.GetComponent<ItemGroupInfoController>();
                con.Init().SetItems(atts, gift.i2, gift.cards, gift.msg, NLocalizer.get_single().get_info(9010089));
            });
        }
    }
        
    /// <summary>
    /// On confirm success, stores the share id and replaces the bank when the response includes it.
    /// It adds each picked card that passes is_card_player to the collection, then applies any
    /// gift.
    /// </summary>
    private void DraftConfirmCallback(uint msgId, object msg)
    {
        DraftCardConfirmResult data = msg as DraftCardConfirmResult;
        facebookShareTid = data.tid;
        if(data.user != null)
        {
            GameInfo.SetBank(data.user);
        }
        foreach (int index in mSelectionIndexes)
        {
            if (GameInfo.is_card_player(mTotalCards[index]))
            {
                GameInfo.AddCard(mTotalCards[index]);
            }
        }
        UpdateGiftClaim(data.gift);
    }

    private void DraftConfirmErrorCallback(uint msgId, object err)
    {
        ErrMessage data = err as ErrMessage;
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
            string.Empty, data.msg);
    }

    /// <summary>
    /// Repick button. It refuses when the collection already has 300 cards. Platform-purchase draws
    /// start the purchase flow (13905, then the store, 13906, then 10111). Other draws check the
    /// price locally and send the pick request (10111) directly.
    /// </summary>
    public void OnPick()
    {
        slider.sliderValue = 0;


        if (GameInfo.Cards.Count >= 300)
        {
            UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, 53034);
            return;
        }

        if (NewStaticData.Instance.niudanDic[mCurID].en_nt == 1)
        {
            string uid = GameInfo.mUserID.ToString();
            string timestamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            // Signature input is uid, item id, server timestamp in seconds, a literal "1" and a
            // fixed suffix, joined by "|".
            string str = uid + "|" + NewStaticData.Instance.niudanDic[mCurID]._id.ToString() + "|" + timestamp + "|" + "1" + "|YOUR_SIGN_SECRET";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] hashed = sha1.ComputeHash(bytes);
            // BitConverter gives dash-separated uppercase hex pairs; removing the dashes leaves a
            // 40-character SHA-1 hex string.
            string sign = BitConverter.ToString(hashed).Replace("-", string.Empty);
            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", uid);
            args.AddParam("iid", NewStaticData.Instance.niudanDic[mCurID]._id.ToString());
            args.AddParam("timeStamp", timestamp);
            args.AddParam("sign", sign);
            NetworkHandler.Instance.Request(13905, args, PayDraftInitCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            if (!CheckPayEnough())
            {
                UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, string.Empty, 19003);
                return;
            }
			NetworkArgument args = new NetworkArgument();
			args.AddParam("uid", GameInfo.mUserID.ToString());
            args.AddParam("iid", NewStaticData.Instance.niudanDic[mCurID]._id.ToString());
            args.AddParam("count", NewStaticData.Instance.niudanDic[mCurID].count.ToString());
            args.AddParam("price", NewStaticData.Instance.niudanDic[mCurID].JB.ToString());
            NetworkHandler.Instance.Request(10111, args, PickCallback, PickErrorCallback);
        }
    }

    /// <summary>
    /// Restores the confirm button and shows the server's error text.
    /// </summary>
    private void PickErrorCallback(uint msgId, object err)
    {
        Btn.SetActive(true);

        ErrMessage data = err as ErrMessage;
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
            string.Empty, data.msg);
    }

    /// <summary>
    /// Updates the bank, then shows the page again and restarts the draft flow with the new cards
    /// and special index.
    /// </summary>
    private void PickCallback(uint msgId, object msg)
    {
        PickResult result = msg as PickResult;
        GameInfo.SetBank(result.user);
        UIHandler.Instance.ShowPage("ShowCardsPage", delegate (GameObject page)
        {
            page.GetComponent<ShowCardsController>().SetInfoNew(result.cards, result.rpi, mCurID);
        });
        UIHandler.Instance.HideControl("MenuBarControl");
    }

    #region PayDraftInit
    /// <summary>
    /// Locks the screen and starts the platform purchase with the transaction and product ids from
    /// the init response. The lock is released in OnRechargeComplete on both success and error.
    /// </summary>
    private void PayDraftInitCallBack(uint msgId, object msg)
    {
        WaitFlower.get_single().begin_lock();
        data_init = msg as PayItemInit;
        UnityEngine.Debug.LogWarning("PlaySHOPItemInitCallBack begin, transactionId: " + data_init.result.transactionId
        + ", iab: " + data_init.result.iabProduct);
        KNPlatformHandler.rechargeIab(data_init.result.transactionId, data_init.result.iabProduct,
            new onDirectRechargeComplete(OnRechargeComplete));
        UnityEngine.Debug.LogWarning("PlaySHOPItemInitCallBack finish");
    }

    /// <summary>
    /// On purchase success, stores the order serial for PayDraftCallBack and sends the signed
    /// completion request (13906). The signature is built like OnPick's, with the order serial and
    /// the deviceId value added. On error it only logs the description.
    /// </summary>
    private void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
        if (error == null)
        {
            UnityEngine.Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  "
                + data_init.result.transactionId);
            string device_os = string.Empty;
            device_os = "16";
            transaction_id = orderSerial;
            string uid = GameInfo.mUserID.ToString();
            string timestamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string str = uid + "|" + orderSerial + "|" + device_os + "|" + timestamp + "|" + "1" + "|YOUR_SIGN_SECRET";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] hashed = sha1.ComputeHash(bytes);
            string sign = BitConverter.ToString(hashed).Replace("-", string.Empty);
            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            args.AddParam("transactionId", orderSerial);
            args.AddParam("deviceId", device_os);
            args.AddParam("timeStamp", timestamp);
            args.AddParam("sign", sign);
            NetworkHandler.Instance.Request(13906, args, PayDraftCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            UnityEngine.Debug.Log("unity RechargeComplete callback error!!!  " + error.Description);
        }
        WaitFlower.get_single().end_lock();
    }

    /// <summary>
    /// Runs after the server accepts the purchase; it sends the same pick request as the
    /// non-purchase path, adding the transaction id that OnRechargeComplete stored.
    /// </summary>
    private void PayDraftCallBack(uint msgId, object msg)
    {
        NiuDan niudan = NewStaticData.Instance.niudanDic[mCurID];
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        args.AddParam("transactionId", transaction_id);
        args.AddParam("iid", niudan._id.ToString());
        args.AddParam("count", niudan.count.ToString());
        args.AddParam("price", niudan.JB.ToString());
        NetworkHandler.Instance.Request(10111, args, PickCallback, PickErrorCallback);
    }
    #endregion
}
