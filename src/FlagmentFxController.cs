/*
 * Plays a timed reveal animation for a card. A coroutine fires the effect animations one after
 * another with fixed waits, shakes the card sprite, shows the card and then hides it again, and
 * finally invokes the callback given to Play. A WaitFlower lock is held from the first animation
 * until just before the callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlagmentFxController : MonoBehaviour {

    public GameObject card;
    public UIAnimation fx_mask;
    public UIAnimation fx_inner;
    public UIAnimation fx_outer;
    public UIAnimation fx_card;
    public UIAnimation fx_conner;
    public UIAnimation fx_front;
    public UIAnimation fx_outer_1;
    public UIAnimation fx_conner_1;

    /// <summary>
    /// True only when the card and all eight effect references are assigned. On success it also
    /// hides the card, so the card stays hidden until the sequence reveals it.
    /// </summary>
    public bool Completed
    {
        get
        {
            bool completed = card
                && fx_mask && fx_inner
                && fx_outer && fx_card
                && fx_conner && fx_front 
                && fx_outer_1 && fx_conner_1;

            if (completed)
                card.SetActive(false);

            return completed;
        }
    }

    public delegate void FlagmentDelegate();
    private FlagmentDelegate del;

    public void Play(FlagmentDelegate d)
    {
        del = d;
        StartCoroutine(PlayEffect());
    }

    IEnumerator PlayEffect()
    {
        WaitFlower.get_single().begin_lock();

        fx_mask.Play();

        yield return new WaitForSeconds(0.5f);

        fx_inner.Play();

        yield return new WaitForSeconds(0.33333334f);

        fx_outer.Play();

        yield return new WaitForSeconds(0.41666666f);

        // Shakes the card sprite in local space by up to 4 units on each axis for 1.8 seconds. Its
        // local position is set back to zero when the card is shown.
        Hashtable table = new Hashtable();
        table.Add("amount", 4 * Vector3.one);
        table.Add("time", 1.8f);
        table.Add("islocal", true);
        iTween.ShakePosition(fx_card.sprite.gameObject, table);

        fx_card.Play();

        yield return new WaitForSeconds(1.25f);

        card.SetActive(true);

        fx_card.sprite.transform.localPosition = Vector3.zero;

        fx_outer_1.Play();

        yield return new WaitForSeconds(0.41666666f);

        fx_conner.Play();
        fx_front.Play();

        yield return new WaitForSeconds(0.41666666f);

        fx_conner_1.Play();

        yield return new WaitForSeconds(1.25f);

        // About 4.58 seconds after the start, the sum of all the waits, the card is hidden again
        // and the lock is released, so the callback runs with the lock already released.
        card.SetActive(false);

        WaitFlower.get_single().end_lock();

        if (del != null)
            del();
    }
}
