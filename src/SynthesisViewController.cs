/*
 * Drives a five-card fusion screen. SetInfo shows five chosen cards in portrait slots on a
 * rotating bar, adds up their sc scores, picks a fusion tier, and animates that tier's rate in
 * Update. Synthesis checks the yb balance and may ask for confirmation; StartSynthesis then sends
 * request 10610 with the user id and the five card ids. On success the cards are removed, rewards
 * are added, and a five-second timed sequence of tweens and sprite animations plays before the
 * result shows. ResetVfx and Reset return the view to its empty state, and the t and Scrolltime
 * fields act as timers that stay idle while negative.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using meltania;
using System;

public class SynthesisViewController : Page
{
    /// <summary>
    /// Filled with five slots by the prefab callback in Awake, one per selected card; Reset and
    /// SetInfo reach them by position 0 to 4.
    /// </summary>
    private List<NewPortraitUnitController> portraitUnits = new List<NewPortraitUnitController>();
    /// <summary>
    /// Supplies the local positions of the five portrait slots, so it needs at least five entries.
    /// </summary>
    public List<Transform> points;

    public TweenRotation rotationBar;
    public TweenRotation RotationLight;
    public TweenAlpha AlphaLight;

    /// <summary>
    /// Holds one TweenRotation per portrait slot; they start together in the success sequence and
    /// are stopped by ResetVfx.
    /// </summary>
    private List<TweenRotation> rotationGroup = new List<TweenRotation>();

    /// <summary>
    /// Sum of sc over the five selected cards, compared against tier _id values to pick
    /// curFusionData.
    /// </summary>
    private int mScore;
    public UILabel CostValue;
    public UISprite CostIcon;

    public TweenPosition fail;


    public UILabel diamond;
    public UILabel coin;

    public UILabel Title;
    public UILabel Des;
    public GameObject Btn;

    public GameObject GridPanel;
    public UILabel probablity;
    public GameObject ScoreBar;
    public UIGrid grid;
    public TweenAlpha blackTween;

    public UISprite progressBar;

    public SpriteAnim FlowLineAnim;
    public SpriteAnim RotateLineAnim;

    public CardFusionData curFusionData;
    public UIScrollBar srollBar;

    public void EffectLock(bool _lock)
    {
    }

    void Start()
    {

    }

    void Awake()
    {
        FlowLineAnim.SetInfo("FullTiper", "FlowLight", 1, 9, false);
        RotateLineAnim.SetInfo("FullTiper", "RotateLight", 1, 5, false);
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/NewPortraitUnit",
                                   delegate(UnityEngine.Object prefab)
                                   {
                                       // Running 0 through 4 inclusive makes five slots; each is
                                       // parented to rotationBar so it turns with the bar.
                                       for (int i = 0; i <= 4; i++)
                                       {
                                           GameObject obj = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, this.rotationBar.transform);
                                           obj.transform.localPosition = this.points[i].localPosition;
                                           portraitUnits.Add(obj.GetComponent<NewPortraitUnitController>());
                                           rotationGroup.Add(obj.GetComponentInChildren<TweenRotation>());
                                       }
                                   });


        this.Reset();
    }

    void OnDisable()
    {
        // Stops any running effects and clears the selection, so the page reopens empty.
        this.ResetVfx();
        this.Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < 5; i++)
        {
            this.portraitUnits[i].SetInfo(null, this.gameObject);
        }
        // Restores the empty-state title and description and hides the tier grid, action button
        // and score bar.
        this.Title.text = NLocalizer.get_single().get_info(355);
        this.Des.enabled = true;
        this.GridPanel.SetActive(false);
        if (this.Btn.activeSelf)
            this.Btn.SetActive(false);
        this.ScoreBar.SetActive(false);
    }

    public void ResetView()
    {
        this.Reset();
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("juexing_picture_background", isAnim: true);
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_HE_CHENG);
        // Puts the reward grid back at the start of its scroll range each time the page is shown.
        srollBar.scrollValue = 0.0f;
    }

    public override void PageStart()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        this.diamond.text = GameInfo.Bank.jb.ToString();
        this.coin.text = GameInfo.Bank.yb.ToString();
    }

    public void switch_yangc(int _index)
    {
        // Index 5 is ignored; 0 to 4 each open another page, and any other value does nothing.
        if (_index == 5) return;

        switch (_index)
        {
            case 0:
                UIManager.UIHandler.Instance.ShowPage("PlayerTrainPage");
                break;
            case 1:
                UIManager.UIHandler.Instance.ShowPage("StarUpPage");
                break;
            case 2:
                UIManager.UIHandler.Instance.ShowPage("WashPage");
                break;
            case 3:
                UIManager.UIHandler.Instance.ShowPage("AwakePage");
                break;
            case 4:
                UIManager.UIHandler.Instance.ShowPage("InheritPage");
                break;

        }
    }

    public void SelectCard()
    {
        UIManager.UIHandler.Instance.ShowPage("PlayerListPage",
                                              delegate(GameObject page)
                                              {
                                                  PlayerListPageController controller = page.GetComponent<PlayerListPageController>();
                                                  controller.SetInfo(UIManager.PageStyle.PS_SELECT, 0, 0, 0, false);
                                              });
    }

    private List<Card> mCards = new List<Card>();
    /// <summary>
    /// Rejects any dictionary that does not hold exactly five cards, leaving the previous selection
    /// in place. Slots and later request ids follow the dictionary's Values order.
    /// </summary>
    public void SetInfo(Dictionary<int, Card> cards)
    {
        if (cards.Count != 5) return;
        int i = 0;
        mScore = 0;
        mCards.Clear();
        foreach (Card card in cards.Values)
        {
            mCards.Add(card);
            portraitUnits[i++].SetInfo(card, this.gameObject);
            mScore += card.card.sc;
        }

        // Starts from the first tier, skips entries whose _id is 0 or less, keeps the last entry
        // whose _id is at most the score, and stops at the first larger one. With tiers 0, 100,
        // 200 and 300 and a score of 250, tier 200 is chosen.
        curFusionData = NewStaticData.Instance.CardFusionList.data[0];
        foreach (CardFusionData data in NewStaticData.Instance.CardFusionList.data)
        {
            if (data._id <= 0)
                continue;
            if (mScore >= data._id)
            {
                curFusionData = data;
                continue;
            }
            break;
        }
        this.ScoreBar.SetActive(true);
        this.Btn.SetActive(true);
        this.Title.text = NLocalizer.get_single().get_format_info(53267, mScore);
        this.Des.enabled = false;
        this.GridPanel.SetActive(true);
        this.CostValue.text = curFusionData.yb.ToString();

        // Loads the mini item prefab so OnPrefabLoaded can list the chosen tier's cards in the
        // grid.
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/PlayerMiniItem", OnPrefabLoaded);

        // Setting t to zero starts the percentage animation in Update.
        t = 0.0f;
    }

    float t = -1.0f;
    float Scrolltime = -1.0f;

    void Update()
    {
        if (t >= 0)
        {
            t += Time.deltaTime;
            // Lerp clamps t to 0..1, so the shown percentage rises from 0 to r over one second;
            // for r = 60 and t = 0.5 it shows 30% with a fill of 0.30. Once t reaches 1, pro
            // equals r and the timer goes idle.
            int pro = (int)Mathf.Lerp(0.0f, (float)curFusionData.r, t);
            probablity.text = pro.ToString() + "%";
            progressBar.fillAmount = (float)pro * 0.01f;
            if (pro == curFusionData.r)
            {
                t = -1.0f;
            }
        }
        if (Scrolltime >= 0)
        {
            Scrolltime += Time.deltaTime;
            // The absolute value of sin(2πs) has a period of half a second, so the scrollbar
            // sweeps 0 to 1 and back twice a second until ResetVfx sets Scrolltime to -1.
            float value = Mathf.Lerp(0.0f, 1.0f, (float)Math.Abs(Math.Sin(2 * Math.PI * Scrolltime)));
            srollBar.scrollValue = value;
        }
    }

    /// <summary>
    /// Network success callback. At once it locks input and applies the rewards; at 1 s the flow
    /// line starts; at 2 s the grid reloads and rotation and scrolling begin; at 3 s the light
    /// fades in; at 5 s effects reset, the result shows, and input unlocks.
    /// </summary>
    void SynthesisSuccess(uint msgId, object msg)
    {
        EffectLock(true);
        this.Btn.SetActive(false);
        WaitFlower.get_single().begin_lock();

        RewardData data = msg as RewardData;
        foreach (var card in mCards)
        {
            GameInfo.RemoveCard(card);
        }

        // Currency labels are refreshed before AddItems applies the reward amounts.
        this.UpdateView();
        GameInfo.AddItems(data.i1, data.i2, data.cards);

        this.blackTween.Play(true);

        this.RotateLineAnim.Active = true;

        Single<TimerMgr>.Instance.Wait(1.0f, () =>
        {
            this.FlowLineAnim.Active = true;
        });

        Single<TimerMgr>.Instance.Wait(2.0f, () =>
        {
            this.blackTween.Play(false);
            // The tier grid is reloaded only when the tier lists cards.
            if (this.curFusionData.cards != null)
                ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/PlayerMiniItem", OnPrefabLoaded);
            Scrolltime = 0;
            this.rotationBar.Play(true);
            this.rotateFx.Play();
            foreach (TweenRotation tween in rotationGroup)
            {
                tween.Play(true);
            }
        });


        Single<TimerMgr>.Instance.Wait(3.0f, () =>
        {
            this.AlphaLight.Play(true);
        });

        Single<TimerMgr>.Instance.Wait(5.0f, () =>
        {
            
            ResetVfx();
            // A single reward card goes to SynResult with the selection left in place; several
            // rewards open the item group control titled Fail and clear the selection.
            if (data.cards.Count == 1)
            {
                this.SynResult.SetInfo(data.cards[0].card);
            }
            else
            {
                UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
                {
                    ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
                    controller.Init().SetItems(GameInfo.GetAddedBankInfo(data.i1), data.i2, data.cards, null, null);
                    controller.titleState = ItemGroupInfoController.TitleState.Fail;
                });
                this.Reset();
            }
            WaitFlower.get_single().end_lock();
            EffectLock(false);
        });
    }

    void ResetVfx()
    {
        this.rotationBar.enabled = false;
        this.rotationBar.ResetOriginal();
        this.blackTween.ResetOriginal();

        this.AlphaLight.enabled = false;
        this.AlphaLight.ResetOriginal();
        foreach (TweenRotation tween in rotationGroup)
        {
            tween.enabled = false;
            tween.ResetOriginal();
        }
        Scrolltime = -1;
    }

    void SynthesisError(uint msgId, object err)
    {
        // Shows the server's error message in a confirm-only dialog.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    public void Synthesis()
    {
        // If the fusion costs more yb than the bank holds, a buy-coin dialog opens and no request
        // is sent.
        if (curFusionData.yb > GameInfo.Bank.yb)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyCoinCancel, string.Empty, 614, false);
            return;
        }
        bool ShouldShowDialog = false;
        // A card with q of 4 or more makes the fusion wait for a confirm dialog; StartSynthesis
        // runs only when the reply is "confirm".
        foreach (var card in mCards)
        {
            if (card.card.q >= 4)
            {
                ShouldShowDialog = true;
                break;
            }
        }
        if (ShouldShowDialog)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9000026), 53279, delegate(string msg)
            {
                if (msg.Equals("confirm"))
                {
                    this.StartSynthesis();
                }
            });
        }
        else
        {
            StartSynthesis();
        }

    }

    private void StartSynthesis()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        // No request goes out unless five cards are selected; ucid1 to ucid5 follow mCards order.
        if (mCards.Count < 5)
            return;
        arg.AddParam("ucid1", mCards[0]._id.ToString());
        arg.AddParam("ucid2", mCards[1]._id.ToString());
        arg.AddParam("ucid3", mCards[2]._id.ToString());
        arg.AddParam("ucid4", mCards[3]._id.ToString());
        arg.AddParam("ucid5", mCards[4]._id.ToString());
        NetworkHandler.Instance.Request(10610u, arg, SynthesisSuccess, SynthesisError);
    }

    public SynResultController SynResult;

    public GameObject LeftNode;

    public UIAnimation rotateFx;

    public GameObject[] TopList;

    /// <summary>
    /// Reuses pooled grid items and creates new ones only when there are more card ids than items;
    /// extra items are hidden. With three pooled items, five ids create two more, while two ids
    /// show two and hide one.
    /// </summary>
    void OnPrefabLoaded(UnityEngine.Object prefab)
    {
        int i = 0;
        Debug.Log("curFusionData.cards.count" + curFusionData.cards.Count);
        foreach (int id in curFusionData.cards)
        {
            CommonCardData data = NewStaticData.Instance.PlayerDataList.GetElement(id);
            if (i >= mItems.Count)
            {
                GameObject item = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, grid.transform);
                mItems.Add(item);
            }
            else
            {
                mItems[i].SetActive(true);
            }
            mItems[i].GetComponent<PlayerUnitController>().SetInfo(data, i);
            i++;
        }
        for (int j = i; j < mItems.Count; ++j)
        {
            mItems[j].SetActive(false);
        }
        grid.Reposition();
        srollBar.scrollValue = 0.0f;
    }

    static private UIManager.PageCallback m_NewPageCallback;
    /// <summary>
    /// Pool of grid entries that persists across loads, so items are reused instead of instantiated
    /// again.
    /// </summary>
    private List<GameObject> mItems = new List<GameObject>();
}
