/*
 * Lists the cards chosen for sale, keeps a running total of their price, and sends their ids to
 * the server when the player sells. SetInfo stores the card table, fills the labels, and fills a
 * pool of row objects inside a prefab-load callback. OnSell reads the table that SetInfo stored,
 * so SetInfo must run first. A successful reply updates the bank info and shows a dialog.
 * Confirming that dialog removes the sold cards from GameInfo and returns to the player list in
 * sell mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using GameCore;
using NetworkFrame;
using ResourceLoad;

public class CardSellPageController : Page
{
    /// <summary>
    /// Set by SetInfo and read later by both OnSell and SaleCardCallback, so all three use the same
    /// set of cards.
    /// </summary>
    public Dictionary<int, Card> mCardsTable = new Dictionary<int, Card>();
    /// <summary>
    /// Pool of row objects that lasts across SetInfo calls. Rows are reused or deactivated, never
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

    public void SetInfo(Dictionary<int, Card> cardsTable)
    {
        // The caller's dictionary is stored as it is, not copied.
        mCardsTable = cardsTable;
        LabelTitle.text = NLocalizer.get_single().get_info(23007);
        CountName.text = NLocalizer.get_single().get_info(23009);
        CountValue.text = cardsTable.Count.ToString();
        // Shows 0 until the load callback below finishes adding up the prices.
        PriceValue.text = "0";
        int price = 0;
        // The rows and the total price are filled in only when this load calls back. Until then
        // the page shows the labels set above with an empty table.
        ResourceHandler.Instance.LoadRes("Prefabs/CustomUnit/PlayerUnit", (prefab) =>
        {
            int ItemCount = 0;
            if (prefab != null)
            {
                foreach (NetworkFrame.Card card in cardsTable.Values)
                {
                    // A new row is made only when the pool runs out. With 3 pooled rows and 5
                    // cards, rows 0 to 2 are turned back on and two new rows are instantiated.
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
                    // The running index is passed to each row together with its card.
                    Items[ItemCount].GetComponent<PlayerUnitController>().SetInfo(card, ItemCount);
                    Items[ItemCount].GetComponent<PlayerUnitController>().DragEnable(true);
                    // Adds up card.card.p for each card. For example, 120 + 80 shows "200".
                    price += card.card.p;
                    ItemCount++;
                }
                PriceValue.text = price.ToString();
            }
            // Hides the leftover pooled rows. With 5 rows and 2 cards, rows 2 to 4 are turned off.
            // If the prefab failed to load, ItemCount stays 0 and every row is hidden.
            for (int i = ItemCount; i < Items.Count; i++)
            {
                Items[i].SetActive(false);
            }
            // Reposition lays the table out again so that only the active rows take up space.
            Table.GetComponent<UITable>().Reposition();
        });
    }

    /// <summary>
    /// Turns dragging of this page's panel on or off.
    /// </summary>
    public void DragEnable(bool isDrag)
    {
        GetComponent<UIDraggablePanel>().enabled = isDrag;
    }
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG02", isAnim);
        // Resets the scroll bar to the top each time the page becomes active.
        ScrollBar.scrollValue = 0.0f;
    }

	/// <summary>
	/// Success handler for request 10203. It takes the bank data from the AttElements reply right
	/// away. The sold cards are removed from GameInfo only after the confirm dialog is closed.
	/// </summary>
	private void SaleCardCallback(uint msgId, object msg)
	{
        AttElements element = msg as AttElements;
        GameInfo.SetBankInfo(element.data);
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
                    NLocalizer.get_single().get_info(23007),
                    NLocalizer.get_single().get_info(23004),
                    (s) =>
                    {
                        foreach( Card card in mCardsTable.Values)
                        {
                            GameInfo.RemoveCard(card._id);
                        }
                        // Goes back to the player list in sell mode once the removals are done.
                        UIHandler.Instance.ShowPage("PlayerListPage", (page) =>
                        {
                            page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELL, 0, 0, 0, false);
                        });
                    });
        
	}
    /// <summary>
    /// Shows the same localized message whatever error comes back.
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
        // When no cards are chosen, no request is sent.
        if (mCardsTable.Count > 0)
        {
            NetworkArgument args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            // Joins the card ids with "-" in dictionary order. Ids 7, 12 and 30 become "7-12-30".
            // temp++ is 0 only for the first card, so the string never starts with a dash.
            string ucids = string.Empty;
            int temp = 0;
            foreach (Card card in mCardsTable.Values)
            {
                if (temp++ != 0)
                {
                    ucids += "-" + card._id;
                }
                else
                {
                    ucids += card._id;
                }
            }
            args.AddParam("ucids", ucids);
            // Request 10203 carries uid and ucids. The reply goes to SaleCardCallback, or to
            // SaleErrorCallback on failure.
            NetworkHandler.Instance.Request(10203, args, SaleCardCallback, SaleErrorCallback);
        }
    }
}
