/*
 * Shows one localized label in a small buy popup. BuyDiamond opens the recharge page and hides the
 * popup; BuyCoin jumps through PageMgr and leaves the popup open.
 */
using UnityEngine;

public class BuyDiamondCoinController : MonoBehaviour
{
    public UILabel buyDiamond;

    bool inited = false;

    void Start()
    {
        if (inited == false)
        {
            inited = true;
            Show();
        }
    }

    void OnEnable()
    {
        Show();
    }

    /// <summary>
    /// Does nothing until Start has run, because OnEnable fires before Start on first activation.
    /// </summary>
    void Show()
    {
        if (inited == false)
            return;

        buyDiamond.text = NLocalizer.get_single().get_info(53140);
    }

    public void BuyDiamond()
    {
        UIManager.UIHandler.Instance.ShowPage("RechargeViewPage");
        Close ();
    }

    public void BuyCoin()
    {
        PageMgr.FastGoTo(1011, "12");
    }

    public void Close()
    {
        UIManager.UIHandler.Instance.HideControl("BuyDiamondCoinControl");
    }
}
