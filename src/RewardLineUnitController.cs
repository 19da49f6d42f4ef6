/*
 * Shows one row of reward icons. Each SetInfo overload sets the title text, flattens its inputs
 * into a ShowElement list and lays the list out horizontally. Layout reuses the instances pooled
 * in itemList, creates more only when the list is longer than the pool and hides the leftovers.
 * The three overloads share the same layout steps and differ only in their title and source data.
 */
using UnityEngine;
using System;
using NetworkFrame;
using System.Collections.Generic;
using New = GameCore.NewStaticData;
using ResourceLoad;
using GameCore;
using Card = NetworkFrame.Card;

public class RewardLineUnitController : MonoBehaviour
{
    public GameObject item;
    public UILabel title;


    public Transform parent;
    /// <summary>
    /// The pool persists across SetInfo calls and only grows. Surplus entries are deactivated
    /// rather than destroyed.
    /// </summary>
    List<GameObject> itemList = new List<GameObject>();


    public void SetInfo(int t, List<AttElement> atts, List<Equip> equips, List<Card> cards)
    {
        // t is a server time in seconds. It is converted to client time before the date and time
        // are formatted for the title.
        DateTime dt = MonoTimer.ServerTimeToClientTimeBySecond(t);
        title.text = dt.ToShortDateString() + " " + dt.ToShortTimeString();

        List<ShowElement> list = new List<ShowElement>();

        // A null list is skipped. Items appear left to right in the order attributes, then
        // equipment, then cards.
        if (atts != null)
        {
            foreach (AttElement e in atts)
            {
                list.Add(new ShowElement(
                    New.Instance.GetIconID(e.i),
                    New.Instance.GetName(e.i),
                    e.a,
                    New.Instance.GetQuality(e.i)));
            }
        }

        if (equips != null)
        {
            foreach (Equip e in equips)
            {
                list.Add(new ShowElement(
                        New.Instance.GetIconID(e.data._id),
                        e.data.n,
                        e.num,
                        e.data.q));
            }
        }

        if (cards != null)
        {
            foreach (Card card in cards)
            {
                list.Add(new ShowElement(
                        New.Instance.GetIconID(card.card._id),
                        card.card.n,
                        card.num,
                        card.card.q));
            }
        }
        // i is declared outside the loop so the hiding loop below continues from the first unused
        // pool slot.
        int i = 0;
        for (; i < list.Count; ++i)
        {

            // A new instance is created only when the pool is shorter than the list. For example,
            // a pool of 3 with 5 elements creates two.
            if (i >= itemList.Count)
            {
                GameObject g = ResourceLoad.ResourceHandler.Instance.Instantiate(
                    item, parent) as GameObject;
                itemList.Add(g);
            }
            // Items are spaced 125 units apart, so the third item (i = 2) sits at x = 250.
            itemList[i].transform.localPosition = new Vector3(125 * i, 0, -5);
            itemList[i].GetComponent<ItemGroupInfoItem>().Show(list[i], true, true, true);
            itemList[i].SetActive(true);

        }
        // Hides pooled items left over from a longer earlier call. A pool of 5 with 2 elements
        // hides indices 2 to 4.
        for (; i < itemList.Count; ++i)
        {
            itemList[i].SetActive(false);
        }
        // No overload activates gameObject again, so a caller that reuses a row hidden here must
        // reactivate it.
        if (list.Count == 0)
        {
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Same flow as the overload above, but the attributes arrive as EventMsgRewardElement.
    /// </summary>
    public void SetInfo(int t, List<EventMsgRewardElement> atts, List<Equip> equips, List<NetworkFrame.Card> cards)
    {
        DateTime dt = MonoTimer.ServerTimeToClientTimeBySecond(t);
        title.text = dt.ToShortDateString() + " " + dt.ToShortTimeString();

        List<ShowElement> list = new List<ShowElement>();

        if (atts != null)
        {
            foreach (EventMsgRewardElement e in atts)
            {
                list.Add(new ShowElement(
                    New.Instance.GetIconID(e.i),
                    New.Instance.GetName(e.i),
                    e.a,
                    New.Instance.GetQuality(e.i)));
            }
        }

        if (equips != null)
        {
            foreach (Equip e in equips)
            {
                list.Add(new ShowElement(
                        New.Instance.GetIconID(e.data._id),
                        e.data.n,
                        e.num,
                        e.data.q));
            }
        }

        if (cards != null)
        {
            foreach (NetworkFrame.Card card in cards)
            {
                list.Add(new ShowElement(
                        New.Instance.GetIconID(card.card._id),
                        card.card.n,
                        card.num,
                        card.card.q));
            }
        }
        int i = 0;
        for (; i < list.Count; ++i)
        {

            if (i >= itemList.Count)
            {
                GameObject g = ResourceLoad.ResourceHandler.Instance.Instantiate(
                    item, parent) as GameObject;
                itemList.Add(g);
            }
            itemList[i].transform.localPosition = new Vector3(125 * i, 0, -5);
            itemList[i].GetComponent<ItemGroupInfoItem>().Show(list[i], true, true, true);
            itemList[i].SetActive(true);

        }
        for (; i < itemList.Count; ++i)
        {
            itemList[i].SetActive(false);
        }
        if (list.Count == 0)
        {
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 公会战结算用
    /// </summary>
    public void SetInfo(List<ItemSet> itemSets, int id)
    {
        // id is shown in the title. Values up to 5, including zero or negatives, use text
        // 20000048, and larger values use 20000049.
        if (id <= 5)
        {
            title.text = NLocalizer.get_single().get_format_info(20000048, id.ToString());
        }
        else
        {
            title.text = NLocalizer.get_single().get_format_info(20000049, id.ToString());
        }
        List<ShowElement> list = new List<ShowElement>();

        if (itemSets != null)
        {
            foreach (ItemSet item in itemSets)
            {
                // ItemSets with a null icon array are dropped, and only the first icon entry is
                // used.
                if (item.icon != null)
                {
                    list.Add(new ShowElement(item.icon[0], item.n, item.a, item.q));
                }
            }
        }

        int i = 0;
        for (; i < list.Count; ++i)
        {

            if (i >= itemList.Count)
            {
                GameObject g = ResourceLoad.ResourceHandler.Instance.Instantiate(
                    item, parent) as GameObject;
                itemList.Add(g);
            }
            itemList[i].transform.localPosition = new Vector3(125 * i, 0, -5);
            itemList[i].GetComponent<ItemGroupInfoItem>().Show(list[i], true, true, true);
            itemList[i].SetActive(true);

        }
        for (; i < itemList.Count; ++i)
        {
            itemList[i].SetActive(false);
        }
        if (list.Count == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
