/*
 * Controls one turntable slot: Show fills it from a LuckRingData entry, and SetState switches
 * which object in states is visible, indexed by the TableState value (Normal 0 through Shining2
 * 6). Completed must be read before the Shining state is used, because it caches the tweens on
 * states[4] that SetState restarts.
 */
using System;
using ResourceLoad;
using NetworkFrame;
using UIManager;
using GameCore;
using UnityEngine;


public class TurntableItemController : IgnoreTimeScale
{


    public ItemGroupInfoItem item;
    public UISprite cardImage;
    public GameObject quality;
    public GameObject gotted;
    public GameObject[] states;

    public bool isGood = false;

    public float speed = 30;
    public float offset = 50;
    private UITweener[] tweens;

    public enum TableState
    {
        None = -1,
        Normal,
        Select,
        Select1,
        Select2,
        Shining,
        Shining1,
        Shining2
    }

    private TableState curState = TableState.None;


    void Update()
    {
        if (curState == TableState.Shining2)
        {
            // Spins the Shining2 object about its z axis by speed degrees per unit of the
            // UpdateRealTimeDelta value.
            states[(int)curState].transform.Rotate(UpdateRealTimeDelta() * speed * Vector3.forward);
        }
    }
    public bool Completed
    {
        get
        {
            // Unity objects convert to false when unassigned or destroyed, so this is true only if
            // every reference and every states entry is set; only then is the slot reset and the
            // Shining tweens stopped.
            bool b = item && quality && gotted && cardImage;
            foreach (GameObject g in states)
            {
                b &= g;
            }

            if (b)
            {
                quality.SetActive(quality);
                SetState(TableState.Normal);
                tweens = states[4].GetComponents<UITweener>();
                foreach (UITweener t in tweens)
                {
                    t.enabled = false;
                }
            }

            return b;
        }
    }

    public void Show(TurnData data)
    {
        LuckRingData ld = NewStaticData.Instance.LuckRingList.GetElement(data.i);
        ItemSet sd = ld.i[0];
        // Only the entry's first ItemSet is shown, with icon 0 when it has none.
        ShowElement element = new ShowElement(sd.icon != null && sd.icon.Count > 0 ? sd.icon[0] : 0, sd.n, sd.a, sd.q);

        item.Show(element, false, false, false);
        isGood = ld.ic > 0;
        quality.SetActive(isGood);
        // Runs after quality is set, so an item already obtained hides the quality mark.
        SetGotted(data.s != 0);
        SetState(TableState.Normal);
    }

    public bool IsGood()
    {
        return isGood;
    }

    public void SetState(TableState state)
    {
        // Objects are swapped only on a change, but the Shining branch below runs on every call.
        if (curState != state)
        {
            foreach (GameObject g in states)
            {
                g.SetActive(false);
            }
            states[(int)state].SetActive(true);
        }

        switch (state)
        {
            case TableState.Shining:
                {
                    // Random offset on x and y within ±offset/2, for example ±25 with offset 50; z
                    // stays at -2.
                    states[4].transform.localPosition = new Vector3((UnityEngine.Random.value - 0.5f) * offset, (UnityEngine.Random.value - 0.5f) * offset, -2);
                    foreach (UITweener t in tweens)
                    {
                        t.Reset();
                        t.enabled = true;
                    }
                    break;
                }
            case TableState.Shining1:
                {
                    break;
                }
            case TableState.Shining2:
                {

                    break;
                }
        }
        curState = state;
    }

    public void SetGotted(bool g)
    {
        if (g)
        {
            if (quality)
            {
                quality.SetActive(false);
            }
            cardImage.color = Color.grey;
            gotted.SetActive(true);
        }
        else
        {
            cardImage.color = Color.white;
            gotted.SetActive(false);
        }
    }

    public void SetBeat(bool beat)
    {
        switch (curState)
        {
            case TableState.Shining1:
                {
                    // Only Shining1 blinks: its object is hidden while beat is true.
                    states[(int)curState].SetActive(!beat);
                    break;
                }
        }
    }
}
