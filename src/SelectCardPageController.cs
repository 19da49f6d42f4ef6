/*
 * Runs a pick-one-of-several-cards page. Show prepares the card slots and trims the preset cards
 * in GameInfo.selectCards. SelectCard takes the first click only, tops the list up to five cards,
 * assigns the cards to the slots, and starts the reveal coroutine. The list is shared state in
 * GameInfo: index 0 always goes to the clicked slot, index 1 to one random other slot, and the
 * rest in order. OnExit passes control back through the callback given to Show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using UIManager;
using GameCore;

public class SelectCardPageController : Page
{
    public UILabel notice;
    public UIButton exit;
    public SelectCardShower[] cards;
    public UIButton[] buttons;
    public GameObject mask;

    /// <summary>
    /// Set by Show and called by OnExit.
    /// </summary>
    private EventHandler callBack;
    private System.Random random;
    /// <summary>
    /// Set by Show and cleared by the first SelectCard, so each Show accepts only one pick.
    /// </summary>
    private bool waitForClick;

    void Awake()
    {
        // Every slot must have a matching button and be fully wired. Reading card.Completed also
        // builds that slot's star sprites, so this check has to run before any slot's Init.
        bool completed = notice && exit && cards.Length > 0 && (buttons.Length == cards.Length) && mask;
        foreach (SelectCardShower card in cards)
        {
            completed &= card.Completed;
        }

        if (completed)
        {
            mask.SetActive(false);

            random = new System.Random();
        }
        else
        {
            // If any reference is missing, the page throws during Awake and never runs.
            throw new Exception(
                "the script " + typeof(SelectCardPageController).Name + " not completed");
        }
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("Bg14", isAnim);
        // The menu bar and title are hidden while the page is shown, and OnDisable brings them
        // back.
        UIHandler.Instance.HideControl("MenuBarControl");
        UIHandler.Instance.HideControl("TopTitleControl");
    }
    void OnDisable()
    {
        UIHandler.Instance.ShowControl("MenuBarControl");
        UIHandler.Instance.ShowControl("TopTitleControl");
    }

    public void Show(EventHandler callBack = null)
    {
        this.callBack = callBack;

        foreach (SelectCardShower card in cards)
        {
            card.ResetInfo();
        }
        foreach (UIButton btn in buttons)
        {
            btn.isEnabled = true;
        }
        // The exit button stays hidden until the reveal coroutine finishes.
        exit.gameObject.SetActive(false);

        if (GameInfo.showNotice)
        {
            notice.gameObject.SetActive(GameInfo.showNotice);
            var element = NLocalizer.get_single().get_element(notice.ID);
            // The notice names the second preset card, with its name colored by its quality.
            element.SetText(notice, Utility.GetQualityColorStr((Utility.QualityColor)(GameInfo.selectCards[1].q)) + GameInfo.selectCards[1].n);
        }
        else
        {
            notice.gameObject.SetActive(GameInfo.showNotice);
        }

        if (GameInfo.showNotice)
        {
            // The second preset card is dropped unless showSecondCard is set and its id differs
            // from the first. After this, only the clicked card is guaranteed to be preset.
            if (!GameInfo.showSecondCard || (GameInfo.showSecondCard && GameInfo.selectCards[0]._id == GameInfo.selectCards[1]._id))
            {
                GameInfo.selectCards.RemoveAt(1);
            }
        }

        // The one-shot flags are cleared so the next Show starts from defaults.
        GameInfo.showNotice = false;
        GameInfo.showSecondCard = false;
        waitForClick = true;
    }

    public void SelectCard(int key)
    {
        if (key >= cards.Length)
        {
            throw new IndexOutOfRangeException();
        }

        if (waitForClick)
        {
            // Any later click is ignored until Show runs again.
            waitForClick = false;
        }
        else
        {
            return;
        }

        foreach (UIButton btn in buttons)
        {
            btn.isEnabled = false;
        }

        int cardCount = NewStaticData.Instance.PlayerDataList.Count;
        // Chooses the pick chance so that each pass is expected to add about as many cards as are
        // missing. With 100 cards and 1 already chosen, the threshold is 96, so each card with
        // quality below 4 is added with chance 4/100. Passes repeat until there are five cards.
        int threshold = cardCount - (5 - GameInfo.selectCards.Count);
        while (GameInfo.selectCards.Count < 5)
        {
            if (NewStaticData.Instance.PlayerDataList.Count > 0)
            {
                foreach (CommonCardData card in NewStaticData.Instance.PlayerDataList.Values)
                {
                    if (GameInfo.selectCards.Count == 5)
                    {
                        break;
                    }
                    if (random.Next(0, cardCount) >= threshold && card.q < 4)
                    {
                        GameInfo.selectCards.Add(card);
                    }
                }
            }
            else
            {
                GameInfo.selectCards.Add(NewStaticData.Instance.PlayerDataList.GetElement(0));
            }
        }

        int self = key;
        // Picks a slot other than the clicked one. Next returns 0 to Length-2, and a draw equal to
        // self is moved up by one. With 5 slots and self = 2, draws 0, 1, 2, 3 map to 0, 1, 3, 3.
        int other = random.Next(0, cards.Length - 1);
        if (other == self)
        {
            other += 1;
        }
        int rest = -1;
        // j starts at 1 so that the first ++j reads index 2, the first card that is not preset for
        // the two special slots.
        int j = 1;
        foreach (SelectCardShower card in cards)
        {
            ++rest;
            if (rest == self)
            {
                CommonCardData temp = GameInfo.selectCards[0];
                // Only the clicked slot gets the gotted flag set to true. Every slot is set up
                // with star count 0, level 1 and art index 0.
                card.Init(temp, (LayoutPosition)temp.c[0], GameInfo.mPlayerLogoID, 0, 0, 1, true);
            }
            else if (rest == other)
            {
                CommonCardData temp = GameInfo.selectCards[1];
                card.Init(temp, (LayoutPosition)temp.c[0], GameInfo.mPlayerLogoID, 0, 0, 1, false);
            }
            else
            {
                CommonCardData temp = GameInfo.selectCards[++j];
                card.Init(temp, (LayoutPosition)temp.c[0], GameInfo.mPlayerLogoID, 0, 0, 1, false);
            }
        }

        StartCoroutine(ShowCard(key));
    }

    public void OnExit()
    {
        if (callBack != null)
        {
            callBack(this, null);
        }
    }

    /// <summary>
    /// Reveal timeline. After 0.5s the chosen card flips 180 degrees and grows to 1.2 over 0.3s.
    /// After 0.15s, about halfway through the flip, its face appears. It scales back to 1 after
    /// 0.8s more. The exit button appears after another 0.5s, and the other cards are then shown
    /// already turned over.
    /// </summary>
    IEnumerator ShowCard(int key)
    {
        cards[key].HideCard();
        cards[key].ShowSelected();
        cards[key].ShowFxInner();
        cards[key].ShowFxConner();

        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(cards[key].gameObject, 0.000f, Vector3.back * 2);
        TweenRotation.Begin(cards[key].gameObject, 0.300f, Quaternion.Euler(0, 180, 0));
        TweenScale.Begin(cards[key].gameObject, 0.300f, Vector3.one * 1.2f);

        yield return new WaitForSeconds(0.15f);

        cards[key].ShowCard();
        cards[key].ShowFxOuter();
        // The mask covers the screen only for the 0.9s while the face is shown.
        mask.SetActive(true);

        yield return new WaitForSeconds(0.8f);

        TweenScale.Begin(cards[key].gameObject, 0.2f, Vector3.one * 1f);
        cards[key].ShowFxConner1();

        yield return new WaitForSeconds(0.1f);

        mask.SetActive(false);

        yield return new WaitForSeconds(0.4f);

        exit.gameObject.SetActive(true);

        int rest = -1;
        foreach (var card in cards)
        {
            if (++rest != key)
            {
                card.ShowCard();
                // The other cards skip the flip animation and are turned straight to 180 degrees.
                card.gameObject.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            }
        }
    }
}
