/*
 * Runs a pick-a-card reward screen. Show deals five items from GameInfo.chapterSelectItems,
 * AnimePlay runs a timed shuffle, and WaitForClick opens a ten-second window in which SelectCard
 * takes the first pick through request 195002. A second pick goes through 195001. It needs no
 * dialog when Bank.vip reaches free_reward_vip_lv, and otherwise goes through a dialog tied to
 * free_reward_cost. ShowCard animates each reveal and hands off to AfterClick, which either starts
 * the five-second second-pick countdown or fills in the remaining cards. The shared randomIndex
 * permutation maps card positions to item indices, and clickTime counts finished picks so each
 * handler knows its stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameCore;
using NetworkFrame;
using UIManager;

public class ChapterSelectCardPageController : Page {

    /// <summary>
    /// Seconds allowed for the first pick; WaitForClick counts them down once per second with the
    /// tMgr4 timer.
    /// </summary>
    private const int COUNTDOWNTIME1 = 10;
    /// <summary>
    /// Seconds allowed to take the second pick or give up, counted by the tMgr5 timer that
    /// AfterClick starts.
    /// </summary>
    private const int COUNTDOWNTIME2 = 5;
    public UILabel notice1;
    public UILabel notice2;
    public UIButton exit;
    /// <summary>
    /// Card views by position. AnimePlay addresses cards[1] to cards[4] and randomIndex has five
    /// entries, so the page needs exactly five cards.
    /// </summary>
    public List<ChapterSelectCardShower> cards;
    /// <summary>
    /// Click colliders matched to cards by index; they are enabled or disabled to open or close
    /// picks on the card at the same index.
    /// </summary>
    public List<Collider> buttons;
    public GameObject mask;
    public UIButton giveupbtn;

    EventHandler callBack;
    System.Random random;
    System.Random rd = new System.Random();
    /// <summary>
    /// Maps card position i to item index randomIndex[i] in GameInfo.chapterSelectItems. After a
    /// pick it is rearranged so that position 0 holds item 0 and, after a second pick, position 1
    /// holds item 1, leaving the unrevealed items in the later positions.
    /// </summary>
    int[] randomIndex = new int[] { 0, 1, 2, 3, 4 };

    bool waitForClick;
    /// <summary>
    /// time counts seconds of the first countdown and time1 those of the second; clickTime counts
    /// finished picks and reaches 2 after a second pick or a give-up.
    /// </summary>
    int time;
    int time1;
    int clickTime;
    /// <summary>
    /// Set in Show from the VIP level. When true, the second pick skips the dialog, and an expired
    /// second countdown still claims item 1 for the player.
    /// </summary>
    bool hasTwoClickChance;

    /// <summary>
    /// Checks the inspector references and each card's Completed before use. The compound &amp;=
    /// evaluates every card's Completed even after an earlier failure, so every card builds its
    /// star row here.
    /// </summary>
    void Awake() {
        bool completed = notice1 && exit && cards.Count > 0 && buttons.Count == cards.Count && mask;
        foreach (var i in cards) {
            completed &= i.Completed;
        }
        if (completed) {
            mask.SetActive(false);
            random = new System.Random();
        } else {
            throw new Exception("the script " + typeof(SelectCardPageController).Name + " not completed");
        }
    }
    /// <summary>
    /// Resets the per-visit counters so a reopened page starts again at the first pick; the
    /// controls hidden here are shown again in OnDisable.
    /// </summary>
    void OnEnable() {
        UIHandler.Instance.SwitchBG("Bg14", isAnim);
        UIHandler.Instance.HideControl("MenuBarControl");
        UIHandler.Instance.HideControl("TopTitleControl");

        time = time1 = clickTime=0;
        waitForClick = false;
        foreach (var i in cards) {
            i.isClicked=false;
        }
    }

    void OnDisable() {
        UIHandler.Instance.ShowControl("MenuBarControl",true);
        UIHandler.Instance.ShowControl("TopTitleControl",true);
    }

    /// <summary>
    /// Shows the dealt items face up for three seconds with clicks, exit and notice hidden, then
    /// hands over to AfterClick's predecessor chain through AnimePlay. chapterSelectItems must hold
    /// at least five entries for the indices used here.
    /// </summary>
    public void Show(EventHandler callBack = null) {
        this.callBack = callBack;
        hasTwoClickChance = GameCore.GameInfo.Bank.vip >= NewStaticData.Instance.SystemConfig.data.free_reward_vip_lv;

        // This shuffle only decides where items appear during the face-up preview; WaitForClick
        // shuffles again once the cards are face down.
        GetRandomArray<int>(randomIndex);
        for (int i = 0; i < cards.Count; i++) {
            cards[i].Init(GameInfo.chapterSelectItems[randomIndex[i]], GameInfo.mPlayerLogoID, false);
            cards[i].tipRoot.SetActive(false);
        }
        Debug.Log("itemBack Sprite Color: " + cards[0].itemBack.color);

        foreach (var i in buttons) {
            i.enabled = false;
        }

        exit.gameObject.SetActive(false);
        notice1.enabled = false;
        waitForClick = false;
        clickTime = 0;

        // tMgr1 leads to AnimePlay, which removes it by name before animating.
        Single<GameCore.TimerMgr>.Instance.Wait(3, new TimerCallback(AnimePlay), false, "tMgr1");
    }

    /// <summary>
    /// Builds the shuffle from chained 0.5-second timers, each removing its own named timer before
    /// the next step. The steps gather every card at x=0, spread cards 1 to 4 to ±200 on x and ±100
    /// on y around card 0, gather again, then lay out the row. coordY and coordZ are read once from
    /// card 0's parent so every step returns to the same height and depth.
    /// </summary>
    public void AnimePlay() {
        float coordY = cards[0].gameObject.transform.parent.localPosition.y;
        float coordZ = cards[0].gameObject.transform.parent.localPosition.z;

        Single<GameCore.TimerMgr>.Instance.Remove("tMgr1");

        for (int i = 0; i < cards.Count; i++) {
            // ResetInfo turns each card face down before it moves, ending the preview.
            cards[i].ResetInfo();
            TweenPosition.Begin(cards[i].gameObject.transform.parent.gameObject, 0.5f, new Vector3(0, coordY, coordZ));
        }
        Single<GameCore.TimerMgr>.Instance.Wait(0.5f, new TimerCallback(() => {

            Single<GameCore.TimerMgr>.Instance.Remove("tMgr6");

            TweenPosition.Begin(cards[1].gameObject.transform.parent.gameObject, 0.5f, new Vector3(200, coordY, coordZ));
            TweenPosition.Begin(cards[2].gameObject.transform.parent.gameObject, 0.5f, new Vector3(-200, coordY, coordZ));
            TweenPosition.Begin(cards[3].gameObject.transform.parent.gameObject, 0.5f, new Vector3(0, 100, coordZ));
            TweenPosition.Begin(cards[4].gameObject.transform.parent.gameObject, 0.5f, new Vector3(0, -100, coordZ));

            Single<GameCore.TimerMgr>.Instance.Wait(0.5f, new TimerCallback(() => {

                Single<GameCore.TimerMgr>.Instance.Remove("tMgr7");

                for (int i = 0; i < cards.Count; i++) {
                    TweenPosition.Begin(cards[i].gameObject.transform.parent.gameObject, 0.5f, new Vector3(0, coordY, coordZ));
                }
                Single<GameCore.TimerMgr>.Instance.Wait(0.5f, new TimerCallback(() => {

                    Single<GameCore.TimerMgr>.Instance.Remove("tMgr2");

                    for (int i = 0; i < cards.Count; i++) {
                        // Row positions from x = -350 + 175*i are -350, -175, 0, 175 and 350, with
                        // z set to 0.
                        TweenPosition.Begin(cards[i].gameObject.transform.parent.gameObject, 0.5f, new Vector3(-350 + 175 * i, coordY, 0));
                    }
                    Single<GameCore.TimerMgr>.Instance.Wait(0.5f, new TimerCallback(() => {

                        Single<GameCore.TimerMgr>.Instance.Remove("tMgr3");

                        WaitForClick();
                    }), false, "tMgr3");
                }), false, "tMgr2");
            }), false, "tMgr7");
        }), false, "tMgr6");
    }

    /// <summary>
    /// Reshuffles the mapping, enables picks and starts the repeating one-second tMgr4 countdown.
    /// Ticks one to ten show 9 down to 0, and the eleventh tick finds time equal to COUNTDOWNTIME1
    /// and treats the pick as missed. It then claims with 195002 anyway and reveals every card,
    /// marking the one mapped to item 0 as obtained.
    /// </summary>
    void WaitForClick() {
        GetRandomArray<int>(randomIndex);
        foreach (var i in buttons) {
            i.enabled = true;
        }
        notice1.text = NLocalizer.get_single().get_format_info(9030117, Utility.RedColor(COUNTDOWNTIME1.ToString()));
        waitForClick = true;

        time = 0;
        notice1.enabled = true;
        Single<GameCore.TimerMgr>.Instance.Wait(1, new TimerCallback(() => {
            if (time < COUNTDOWNTIME1) {
                ++time;
                notice1.text = NLocalizer.get_single().get_format_info(9030117, Utility.RedColor((COUNTDOWNTIME1 - time).ToString()));
            }
            else {
                Single<GameCore.TimerMgr>.Instance.Remove("tMgr4");
                notice1.text = string.Empty;

                foreach (var i in buttons) {
                    i.enabled = false;
                }

                NetworkArgument args1 = new NetworkArgument();
                args1.AddParam("uid", GameInfo.mUserID.ToString());
                NetworkHandler.Instance.Request(195002u, args1, delegate(uint msgID1, object msg1) {
                    LegendSelectItemInfo info1 = msg1 as LegendSelectItemInfo;
                    GameInfo.AddItems(info1.i1, info1.i2, info1.cards);
                    // Without the VIP chance only item 0 is marked obtained; with it, a nested
                    // 195001 request also claims item 1 and both are marked.
                    if (!hasTwoClickChance) {
                        for (int i = 0; i < cards.Count; i++) {
                            cards[i].Init(GameInfo.chapterSelectItems[randomIndex[i]], GameInfo.mPlayerLogoID, randomIndex[i] == 0);
                        }
                    }
                    else {
                        NetworkArgument args = new NetworkArgument();
                        args.AddParam("uid", GameInfo.mUserID.ToString());
                        NetworkHandler.Instance.Request(195001u, args, delegate(uint msgID, object msg) {
                            LegendSelectItemInfo info = msg as LegendSelectItemInfo;
                            GameInfo.AddItems(info.i1, info.i2, info.cards);

                            for (int i = 0; i < cards.Count; i++) {
                                cards[i].Init(GameInfo.chapterSelectItems[randomIndex[i]], GameInfo.mPlayerLogoID, randomIndex[i] == 0 || randomIndex[i] == 1);
                            }
                        });
                    }

                    // These run once the 195002 reply is handled, without waiting for the nested
                    // 195001 reply in the VIP case.
                    exit.gameObject.SetActive(true);
                    waitForClick = false;
                });


            }
        }), true, "tMgr4");
    }

    /// <summary>
    /// Click handler for the card at position key; clickTime picks the stage, and a value of 2 or
    /// more ignores the click. A first click claims with 195002. A later click claims with 195001,
    /// directly when hasTwoClickChance is set, otherwise from a dialog during which tMgr5 is
    /// paused.
    /// </summary>
    public void SelectCard(int key) {
        if (key >= cards.Count) {
            throw new IndexOutOfRangeException();
        }

        if (clickTime >= 2) {
            return;
        }

        waitForClick = false;

        if (clickTime == 0) {
            foreach (var i in buttons) {
                i.enabled = false;
            }

            // Stops the first countdown so its timeout path cannot also claim and reveal.
            Single<GameCore.TimerMgr>.Instance.Remove("tMgr4");

            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request(195002u, args, delegate(uint msgID, object msg1) {
                LegendSelectItemInfo info = msg1 as LegendSelectItemInfo;
                GameInfo.AddItems(info.i1, info.i2, info.cards);

                // The clicked card always shows item 0, whatever its position was mapped to; the
                // swap below makes randomIndex agree with that.
                cards[key].Init(GameInfo.chapterSelectItems[0], GameInfo.mPlayerLogoID, true);

                // Moves value 0 to position 0 so positions 1 to 4 hold the items not yet shown.
                // Example: [3,0,4,1,2] gives temp 3, the match at i=1 swaps, and the array becomes
                // [0,3,4,1,2].
                var temp = randomIndex[0];
                for (int i = 0; i < randomIndex.Length; i++) {
                    if (randomIndex[i] == 0) {
                        randomIndex[0] = 0;
                        randomIndex[i] = temp;
                    }
                }

                buttons[key].enabled = false;
                cards[key].isClicked = true;
                cards[key].tipRoot.SetActive(false);
                notice1.enabled = false;


                StartCoroutine(ShowCard(key));
            });
        }
        else {
            if(!hasTwoClickChance){
                // When Bank.jb is below free_reward_cost, the countdown is paused while a
                // notice-only dialog is up and resumed on confirm; no pick happens.
                if (GameCore.GameInfo.Bank.jb < GameCore.NewStaticData.Instance.SystemConfig.data.free_reward_cost) {
                    Single<GameCore.TimerMgr>.Instance.Stop("tMgr5");
                    UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9030128), NLocalizer.get_single().get_info(9030120), delegate(string msg) {
                        if (msg.Equals("confirm")) {
                            Single<GameCore.TimerMgr>.Instance.Resume("tMgr5");
                        }
                    });
                }
                else {
                    Single<GameCore.TimerMgr>.Instance.Stop("tMgr5");
                    
                    // Confirm removes the countdown, shows item 1 on the clicked card and claims
                    // with 195001; cancel resumes the countdown.
                    UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9030118), NLocalizer.get_single().get_info(9030119), delegate(string msg) {
                        if (msg.Equals("confirm")) {
                            Single<GameCore.TimerMgr>.Instance.Remove("tMgr5");
                            cards[key].Init(GameInfo.chapterSelectItems[1], GameInfo.mPlayerLogoID, true);
                            // Same swap as the first pick but for value 1: afterwards
                            // randomIndex[1] is 1 and positions 2 to 4 hold the items still
                            // unseen.
                            var temp = randomIndex[1];
                            for (int i = 0; i < randomIndex.Length; i++) {
                                if (randomIndex[i] == 1) {
                                    randomIndex[1] = 1;
                                    randomIndex[i] = temp;
                                }
                            }

                            cards[key].isClicked = true;
                            cards[key].tipRoot.SetActive(false);

                            foreach (var i in buttons) {
                                i.enabled = false;
                            }
                            notice2.enabled = false;
                            foreach (var i in cards) {
                                i.tipRoot.SetActive(false);
                            }
                            NetworkArgument args = new NetworkArgument();
                            args.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(195001u, args, delegate(uint msgID, object msg1) {
                                LegendSelectItemInfo info = msg1 as LegendSelectItemInfo;
                                GameInfo.AddItems(info.i1, info.i2, info.cards);
                                // The give-up collider stays off during the reveal; AfterClick
                                // turns it back on and hides the button.
                                giveupbtn.gameObject.GetComponent<Collider>().enabled = false;
                                StartCoroutine(ShowCard(key));
                            });
                        }
                        else {
                            Single<GameCore.TimerMgr>.Instance.Resume("tMgr5");
                        }
                    });
                }
            }else{
                // VIP path: the same steps as a confirmed paid pick, without a dialog.
                Single<GameCore.TimerMgr>.Instance.Remove("tMgr5");

                cards[key].Init(GameInfo.chapterSelectItems[1], GameInfo.mPlayerLogoID, true);
                var temp = randomIndex[1];
                for (int i = 0; i < randomIndex.Length; i++) {
                    if (randomIndex[i] == 1) {
                        randomIndex[1] = 1;
                        randomIndex[i] = temp;
                    }
                }

                cards[key].isClicked = true;
                cards[key].tipRoot.SetActive(false);

                foreach (var i in buttons) {
                    i.enabled = false;
                }
                notice2.enabled = false;
                foreach (var i in cards) {
                    i.tipRoot.SetActive(false);
                }
                NetworkArgument args = new NetworkArgument();
                args.AddParam("uid", GameInfo.mUserID.ToString());
                NetworkHandler.Instance.Request(195001u, args, delegate(uint msgID, object msg1) {
                    LegendSelectItemInfo info = msg1 as LegendSelectItemInfo;
                    GameInfo.AddItems(info.i1, info.i2, info.cards);
                    giveupbtn.gameObject.GetComponent<Collider>().enabled = false;
                    StartCoroutine(ShowCard(key));
                });
            }
        }
    }

    /// <summary>
    /// Hands control back to the callback given to Show, passing this page; with no callback
    /// nothing happens.
    /// </summary>
    public void OnExit() {
        if (null != callBack) {
            callBack(this, null);
        }
    }

    /// <summary>
    /// Reveal sequence of about 1.95 seconds. Inner and corner effects play first; after 0.5 s the
    /// card jumps to local (0,0,-2) and scales toward 1.2 over 0.3 s. At 0.15 s into that its face
    /// and outer effect appear, and the mask then shows for 0.8 s. The card scales back to 1 with
    /// the second corner effect, and AfterClick runs 0.5 s later.
    /// </summary>
    IEnumerator ShowCard(int key) {
        this.cards[key].HideCard();
        this.cards[key].ShowSelected();
        this.cards[key].ShowFxInner();
        this.cards[key].ShowFxConner();

        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(this.cards[key].gameObject, 0, Vector3.back * 2);
        TweenScale.Begin(this.cards[key].gameObject, 0.3f, Vector3.one * 1.2f);
        yield return new WaitForSeconds(0.15f);

        this.cards[key].ShowCard();
        this.cards[key].ShowFxOuter();

        mask.SetActive(true);
        yield return new WaitForSeconds(0.8f);

        TweenScale.Begin(this.cards[key].gameObject, 0.2f, Vector3.one * 1);
        this.cards[key].ShowFxConner1();
        yield return new WaitForSeconds(0.1f);

        mask.SetActive(false);
        yield return new WaitForSeconds(0.4f);

        AfterClick();
    }

    /// <summary>
    /// Runs after each reveal; clickTime is still 0 after the first pick and 1 after the second,
    /// and is raised at the end.
    /// </summary>
    void AfterClick()
    {
        if (clickTime == 0)
        {

            // Reopens picks on the cards not yet revealed.
            for (int i = 0; i < buttons.Count;i++ )
            {
                if (!cards[i].isClicked){
                    buttons[i].enabled = true;
                }
            }

            if(hasTwoClickChance){
                foreach (var i in cards) {
                    i.tipRoot.SetActive(false);
                }

                giveupbtn.gameObject.SetActive(false);
            }else{
                // Non-VIP players see the second-pick price on each unpicked card, red when
                // Bank.jb is below free_reward_cost, and get the give-up button.
                foreach (var i in cards) {
                    if (GameCore.GameInfo.Bank.jb < GameCore.NewStaticData.Instance.SystemConfig.data.free_reward_cost) {
                        i.diamondTip.text = Utility.RedColor(GameCore.NewStaticData.Instance.SystemConfig.data.free_reward_cost.ToString());
                    }
                    else {
                        i.diamondTip.text = GameCore.NewStaticData.Instance.SystemConfig.data.free_reward_cost.ToString();
                    }
                    i.tipRoot.SetActive(!i.isClicked);
                }
                giveupbtn.gameObject.SetActive(true);
            }


            time1 = 0;
            notice2.enabled = true;
            // Repeating tMgr5 countdown: ticks one to five show 4 down to 0, and tick six closes
            // the second-pick window. SelectCard pauses, resumes or removes this timer, and
            // OnGiveUp removes it.
            Single<GameCore.TimerMgr>.Instance.Wait(1, new TimerCallback(() => {
                if (clickTime < 2) {
                    ++time1;
                    if (time1 <= COUNTDOWNTIME2) {
                        notice2.text = NLocalizer.get_single().get_format_info(9030117, Utility.RedColor((COUNTDOWNTIME2 - time1).ToString()));
                    }
                    else {
                        Single<GameCore.TimerMgr>.Instance.Remove("tMgr5");

                        // Moves value 1 to position 1 so that, in the loops below starting at j=1,
                        // the first unpicked card receives item 1 and the others take positions 2
                        // to 4.
                        var temp = randomIndex[1];
                        for (int i = 0; i < randomIndex.Length; i++) {
                            if (randomIndex[i] == 1) {
                                randomIndex[1] = 1;
                                randomIndex[i] = temp;
                            }
                        }

                        foreach (var i in buttons) {
                            i.enabled = false;
                        }
                        foreach (var i in cards) {
                            i.tipRoot.SetActive(false);
                        }
                        // Non-VIP: the rest are revealed without any claim. VIP: the closed window
                        // still claims item 1 with 195001, and the first unpicked card is marked
                        // obtained.
                        if (!hasTwoClickChance) {
                            notice2.text = String.Empty;
                            int j = 1;
                            for (int i = 0; i < cards.Count; i++) {
                                cards[i].tipRoot.SetActive(false);
                                if (!cards[i].isClicked) {
                                    cards[i].Init(GameInfo.chapterSelectItems[randomIndex[j]], GameInfo.mPlayerLogoID, false);
                                    j++;
                                }
                            }
                            exit.gameObject.SetActive(true);
                            giveupbtn.gameObject.SetActive(false);
                        }else {
                            NetworkArgument args = new NetworkArgument();
                            args.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(195001u, args, delegate(uint msgID, object msg1) {
                                LegendSelectItemInfo info = msg1 as LegendSelectItemInfo;
                                GameInfo.AddItems(info.i1, info.i2, info.cards);

                                notice2.text = String.Empty;
                                int j = 1;
                                for (int i = 0; i < cards.Count; i++){
                                    cards[i].tipRoot.SetActive(false);
                                    if (!cards[i].isClicked) {
                                        cards[i].Init(GameInfo.chapterSelectItems[randomIndex[j]], GameInfo.mPlayerLogoID, j == 1);
                                        j++; 
                                    }
                                }
                                exit.gameObject.SetActive(true);
                                giveupbtn.gameObject.SetActive(false);
                            });
                        }
                    }
                }
            }), true, "tMgr5");
        }
        else
        {
            // After the second reveal, the three unpicked cards take randomIndex[2] to [4]; with
            // five items i reaches 5 after the third card and the loop stops.
            int i = 2;
            foreach (var card in cards) {
                if (!card.isClicked) {
                    card.Init(GameInfo.chapterSelectItems[randomIndex[i++]], GameInfo.mPlayerLogoID, false);
                }
                if (i >= GameInfo.chapterSelectItems.Count)
                {
                    break;
                }
                
            }


            notice1.enabled = false;

            // Restores the give-up collider turned off in SelectCard, then hides the button since
            // no pick is left.
            giveupbtn.gameObject.GetComponent<Collider>().enabled = true;
            giveupbtn.gameObject.SetActive(false);
            exit.gameObject.SetActive(true);
        }

        // Going from 0 to 1 opens the second-pick stage; going from 1 to 2 makes SelectCard ignore
        // further clicks.
        clickTime++;
        
    }

    /// <summary>
    /// Declines the second pick: stops tMgr5 and reveals the four unpicked cards from
    /// randomIndex[1] to [4] without claiming. With five items j reaches 5 after the fourth card.
    /// Called after the first pick, the final increment makes clickTime 2, which blocks SelectCard.
    /// </summary>
    void OnGiveUp() {
        Single<GameCore.TimerMgr>.Instance.Remove("tMgr5");
        int j = 1;
        foreach(var card in cards){
            card.tipRoot.SetActive(false);
            if (!card.isClicked) {
                card.Init(GameInfo.chapterSelectItems[randomIndex[j++]], GameInfo.mPlayerLogoID, false);
            }
            if (j >= GameInfo.chapterSelectItems.Count) {
                break;
            }
        }
        giveupbtn.gameObject.SetActive(false);
        exit.gameObject.SetActive(true);
        foreach (var i in buttons) {
            i.enabled = false;
        }
        notice1.enabled = false;
        notice2.enabled = false;
        clickTime++;
    }

    /// <summary>
    /// Shuffles in place with n swaps of two random positions, which may coincide; a five-entry
    /// array gets five swaps and stays a permutation of its old contents.
    /// </summary>
    void GetRandomArray<T>(T[] arr) {
        int n = arr.Length;
        for (int i = 0; i < n; i++) {
            int r = rd.Next(0, arr.Length);
            int s = rd.Next(0, arr.Length);
            T t = arr[r];
            arr[r] = arr[s];
            arr[s] = t;
        }
    }
}
