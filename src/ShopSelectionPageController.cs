/*
 * A selection menu that hides its own control before opening one of three pages: draw, market or
 * purchase.
 */
using UnityEngine;

public class ShopSelectionPageController : MonoBehaviour
{
    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
        // Sent on every enable, not only the first one.
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_SHOP_SELECTION);
    }

    void OnClose()
    {
        UIManager.UIHandler.Instance.HideControl("ShopSelectionPage");
    }

    void OnDraft()
    {
        // Closes this menu before the draw page opens.
        OnClose();
        UIManager.UIHandler.Instance.ShowPage("DraftViewPage");
    }

    void OnMarket()
    {
        OnClose();
        UIManager.UIHandler.Instance.ShowPage("ShopViewPage");
    }

    void OnPurchase()
    {
        OnClose();
        UIManager.UIHandler.Instance.ShowPage("PurchaseViewPage");
    }
}
