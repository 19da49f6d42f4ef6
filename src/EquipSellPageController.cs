/*
 * Lists the equipment chosen for sale, adds up its sell price from static data, and sends the
 * equipment ids to the server. SetInfo stores the table and fills a pooled set of rows inside a
 * prefab-load callback. OnSell and the success handler both read the stored table, so SetInfo has
 * to run first. On success the bank info is updated and a dialog is shown. Confirming the dialog
 * removes each item from GameInfo and reopens the equipment list in sell mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using GameCore;
using NetworkFrame;
using ResourceLoad;

public class EquipSellPageController : Page
{
    /// <summary>
    /// Stored by SetInfo. OnSell uses it to build the id list, and SaleEquipCallback uses it to
    /// remove the sold items.
    /// </summary>
    public Dictionary<int, Equip> mEquipTable = new Dictionary<int, Equip>();
    /// <summary>
    /// Row objects that last across SetInfo calls. Extra rows are deactivated rather than
    /// destroyed.
    /// </summary>
    private List<GameObject> Items = new List<GameObject>();

    public UILabel LabelTitle;
    public UILabel LabelConunt;
    public UILabel CountValue;
    public UILabel PriceValue;
    public UILabel CountName;
    public Transform Table;

    public UIScrollBar ScrollBar;

    public void SetInfo(Dictionary<int, Equip> equipTable)
    {
        mEquipTable = equipTable;
        LabelTitle.text = NLocalizer.get_single().get_info(23008);
        CountName.text = NLocalizer.get_single().get_info(23010);
        CountValue.text = equipTable.Count.ToString();
        // Stays "0" until the load callback has added up the prices.
        PriceValue.text = "0";
        int price = 0;
        // All row setup and price totals happen inside this load callback, after SetInfo has
        // returned.
        ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/EquipUnit", (prefab) =>
        {
            int ItemCount = 0;
            if (prefab != null)
            {
                foreach (Equip equip in equipTable.Values)
                {
                    // Instantiates a row only when every pooled row is already in use. Otherwise
                    // it turns the next pooled row back on.
                    if (ItemCount >= Items.Count)
                    {
                        GameObject go = ResourceHandler.Instance.Instantiate(prefab, Table);
                        go.transform.localPosition = new Vector3(0, 0, 0);
                        Items.Add(go);
                    }
                    else
                    {
                        Items[ItemCount].SetActive(true);
                    }
                    Items[ItemCount].GetComponent<EquipUnitController>().SetInfo(equip);
                    Items[ItemCount].GetComponent<EquipUnitController>().DragEnable(true);
                    // The price comes from static data keyed by the item's data id and its level,
                    // not from the equipment object itself. Two items of the same type can be
                    // worth different amounts at different levels.
                    price += NewStaticData.Instance.GetEquipSellPrice(equip.data._id, equip.lv);
                    ItemCount++;
                }
                PriceValue.text = price.ToString();
            }
            // Turns off rows left over from an earlier, larger selection. If the prefab failed to
            // load, ItemCount is 0 and all rows are hidden.
            for (int i = ItemCount; i < Items.Count; i++)
            {
                Items[i].SetActive(false);
            }
            // Lays the table out again so that hidden rows leave no gaps.
            Table.GetComponent<UITable>().Reposition();
        });
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG02", isAnim);
        // Each time the page is shown, the list scrolls back to the top.
        ScrollBar.scrollValue = 0.0f;
    }

    /// <summary>
    /// Success handler for request 10403. It stores the bank data from the AttElements reply first.
    /// The equipment is removed from GameInfo only when the confirm dialog is closed.
    /// </summary>
    private void SaleEquipCallback(uint msgId, object msg)
    {
        AttElements element = msg as AttElements;
        GameInfo.SetBankInfo(element.data);
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                                    string.Empty,
                                    NLocalizer.get_single().get_info(23012),
                                    (s) =>
                                        {
                                            foreach (Equip card in mEquipTable.Values)
                                            {
                                                // Removal takes the whole Equip object, not just its
                                                // id.
                                                GameInfo.RemoveEquip(card);
                                            }
                                            // Reopens the equipment list in sell mode after the
                                            // removals.
                                            UIHandler.Instance.ShowPage("EquipListPage", (page) =>
                                            {
                                                page.GetComponent<EquipListPageController>().SetInfo(PageStyle.PS_SELL, false);
                                            });
                                        });
    }
    /// <summary>
    /// Shows one fixed localized message for any failure.
    /// </summary>
    private void SaleErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
                    string.Empty, NLocalizer.get_single().get_info(23005));
    }

    void OnBack()
    {
        UIHandler.Instance.ShowLastPage();
    }

    void OnSell()
    {
        // If nothing is chosen, no request is sent.
        if (mEquipTable.Count > 0)
        {
            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            // Builds the ids as one string joined by "-" in dictionary order. Ids 3 and 9 become
            // "3-9". The temp++ check keeps the first id from getting a leading dash.
            string uiids = string.Empty;
            int temp = 0;
            foreach (Equip equip in mEquipTable.Values)
            {
                if (temp++ != 0)
                {
                    uiids += "-" + equip._id;
                }
                else
                {
                    uiids += equip._id.ToString();
                }
            }
            args.AddParam("uiids", uiids);
            // Request 10403 sends uid and uiids to the server. The handlers above deal with the
            // reply.
            NetworkHandler.Instance.Request(10403, args, SaleEquipCallback, SaleErrorCallback);
        }
    }
}
