/*
 * Holds one slot that shows a card, equipment or item by turning on the matching child controller
 * and passing the data to it. The type code and mData remember what was shown last, so ShowDetail
 * can open a detail control for that object. ItemSet input is first converted into equipment or
 * item data and then sent through the same overloads.
 */
using GameCore;
using ResourceLoad;
using UnityEngine;
using UIManager;
using NetworkFrame;

public class CommonUnitController : MonoBehaviour
{
    public CardUnitController cardUnit;
    public EquipUnitController equipUnit;
    public ItemUnitController itemUnit;

    /// <summary>
    /// Set by the SetInfo overloads: 1 equipment, 2 card, 3 item. Zero means nothing has been shown
    /// yet.
    /// </summary>
    private int type = 0;
    private object mData;



    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(CommonEquipData equip)
    {
        type = 1;
        mData = equip;
        cardUnit.gameObject.SetActive(false);
        itemUnit.gameObject.SetActive(false);
        equipUnit.gameObject.SetActive(true);

        equipUnit.SetInfo(equip);
    }

    public void SetInfo(CommonCardData card)
    {
        type = 2;
        mData = card;
        cardUnit.gameObject.SetActive(true);
        equipUnit.gameObject.SetActive(false);
        itemUnit.gameObject.SetActive(false);

        cardUnit.SetInfo(card);
    }

    public void SetInfo(ItemSet itemset)
    {
        // A fragment type of 0 for the first icon builds equipment whose id comes from the first
        // entry of i. Any other type builds an item whose id is the first icon itself. Both copy
        // the icon, quality, name and d fields.
        if (GameInfo.GetFlagmentType(itemset.icon[0]) == 0)
        {
            CommonEquipData equip = new CommonEquipData();
            equip._id = itemset.i[0].i;
            equip.i = itemset.icon;
            equip.q = itemset.q;
            equip.n = itemset.n;
            equip.d = itemset.d;
            SetInfo(equip);
        }
        else
        {
            CommonItemData item = new CommonItemData();
            item._id = itemset.icon[0];
            item.i = itemset.icon;
            item.q = itemset.q;
            item.n = itemset.n;
            item.d = itemset.d;
            SetInfo(item);
        }
    }

    public void SetInfo(CommonItemData item)
    {
        type = 3;
        mData = item;
        cardUnit.gameObject.SetActive(false);
        equipUnit.gameObject.SetActive(false);
        itemUnit.gameObject.SetActive(true);

        itemUnit.SetInfo(item);
    }

    public void ShowDetail()
    {
        // Only equipment (1) and item (3) configure the detail control. For a card (2), or before
        // any SetInfo call, the control is shown without SetInfo or Title being called.
        UIHandler.Instance.ShowControl("DetailInfoControl", (GameObject control) =>
        {
            switch (type)
            {
                case 1:
                    control.GetComponent<DetailInfoController>().SetInfo(mData as CommonEquipData, ControlStyle.CS_SCAN);
                    control.GetComponent<DetailInfoController>().Title = NLocalizer.get_single().get_info(9000329);
                    break;
                case 3:
                    control.GetComponent<DetailInfoController>().SetInfo(mData as CommonItemData, ControlStyle.CS_SCAN);
                    control.GetComponent<DetailInfoController>().Title = NLocalizer.get_single().get_info(9000329);
                    break;
            }
        });
    }
}
