/*
 * Fills one monthly-card row from an EventMonthlyBuy record, switching between a not-bought state
 * with a buy button and price and a bought state with an expiry date and an accept button. Each
 * button's key message carries the record's _id. The nested Unit fills item slots from a reward
 * list: the not-bought state shows return1 and return2 through unit and unit1, the bought state
 * only return2 through unit1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using NetworkFrame;

public class ActiveMonthCardItemController : MonoBehaviour, ICompleted {

    public UILabel nname;

    public GameObject aaa;

    public UILabel deadTime;

    public UIButton buy;

    public GameObject qualityLow;
    public GameObject qualityHigh;

    public UIButtonKeyMessage buyMessage;
    public UILabel buyMoney;

    public UIButton accept;
    public UIButtonKeyMessage acceptMessage;
    public UIGrid grid;

    public Unit unit;
    public Unit unit1;

    [Serializable]
    public class Unit {
        public GameObject root;
        public UILabel leftCount;
        public ItemGroupInfoItem[] itemGroup;

        public bool Completed {
            get {
                return root && leftCount && itemGroup.Length > 0;
            }
        }

        public void Hide() {
            root.SetActive(false);
        }
        public void Show(int leftCount, List<ItemSet> atts, int multiple = 1) {
            root.SetActive(true);
            this.leftCount.gameObject.SetActive(false);
            List<ShowElement> elements = new List<ShowElement>();
            if (atts != null) {
                foreach (ItemSet att in atts) {
                    // Rewards with an amount of 0 or less get no slot; amounts are scaled by
                    // multiple, and the first icon is used, or 0 when there is none.
                    if (att.a > 0) {
                        elements.Add(new ShowElement(att.icon != null && att.icon.Count > 0 ? att.icon[0] : 0, att.n, att.a * multiple, att.q));
                    }
                }
            }
            // Slots run to the larger of slot count and reward count: a slot with a reward is
            // shown, a slot without one is hidden, and rewards beyond the slots are dropped.
            // Example: 3 slots and 2 rewards show slots 0 and 1 and hide slot 2.
            for (int i = 0, length = Mathf.Max(itemGroup.Length, elements.Count); i < length; i ++) {
                if (i < itemGroup.Length && i < elements.Count) {
                    itemGroup[i].gameObject.SetActive(true);
                    itemGroup[i].Show(elements[i], true);
                } else if (i >= elements.Count) {
                    itemGroup[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public bool Completed {
        get {
            return nname && aaa && deadTime && buy && qualityLow && qualityHigh && accept && grid && unit != null && unit.Completed && unit1 != null && unit1.Completed;
        }
    }

    public void Show(EventMonthlyBuy data, bool hasBuy, bool hasAccepted, DateTime endTime, int leftCount) {
        // A quality of 0 picks the low-quality frame, any other value the high one.
        qualityLow.SetActive(data.q == 0);
        qualityHigh.SetActive(data.q != 0);
        nname.text = data.n;

		if (hasBuy) {
            aaa.gameObject.SetActive(true);
            NLocalizeElement nLocalize = NLocalizer.get_single().get_element(deadTime.ID);
            // The localized text for the ID of deadTime is formatted with the end date as
            // year-month-day.
            nLocalize.SetText(deadTime, endTime.ToString("yyyy-MM-dd"));
            buy.gameObject.SetActive(false);
            accept.gameObject.SetActive(true);
            if (hasAccepted) {
				accept.isEnabled = false;
			} else {
                accept.isEnabled = true;
                accept.gameObject.SetActive(true);
                acceptMessage.key = data._id;
            }
            unit.Hide();
            // When the reward has already been accepted, leftCount is reduced by one before it is
            // passed to unit1.
            if (hasAccepted) {
                leftCount --;
            }
            unit1.Show(leftCount, data.return2);
            grid.Reposition();
		} else {
            aaa.gameObject.SetActive(false);
            buy.gameObject.SetActive(true);
            buyMessage.key = data._id;
            NLocalizeElement element = NLocalizer.get_single().get_element(19108);
            buyMoney.text = string.Format(element.get_info(), data.jb);
            accept.gameObject.SetActive(false);
            unit.Show(-1, data.return1);
            unit1.Show(-1, data.return2);
            grid.Reposition();
        }
	}
}
