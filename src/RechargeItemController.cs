/*
 * Fills one recharge row from a list of numbers. Entry 1 is the amount, shown as text and also
 * used to choose the shop_ background sprite; entry 2 fills the gift label through a localized
 * format; entry 0 is the dollar price. The row index becomes the button key, which the page later
 * uses as the product index. Completed reports whether the labels and button are wired.
 */
using System.Collections.Generic;
using UnityEngine;

using UIManager;

public class RechargeItemController : MonoBehaviour, ICompleted
{
    public UILabel buyNumber = null
        , giftNumber = null
        , totalMoney = null;
    public UISprite background = null;
    public UIButtonKeyMessage message = null;

    public bool Completed
    {
        get
        {
            bool completed = buyNumber != null
                && giftNumber != null
                && totalMoney != null
                && message != null;
            return completed;
        }
    }

    public void Show(List<double> data, int multiple, int index)
    {
        buyNumber.text = data[1].ToString();
        var icon = NLocalizer.get_single().get_element(19106);
        giftNumber.text = string.Format(icon.get_info(), data[2]);
        background.spriteName = "shop_" + data[1].ToString(); 
        totalMoney.text = "$" + data[0].ToString();
        message.key = index;
    }
}
