using GameCore;

/// <summary>
/// Checks before a purchase. When the bank is short, the player is told so (diamonds with a
/// recharge offer) and false is returned.
/// </summary>
public static class PredicateTool
{
    public static bool CheckDiamond(int price)
    {
        if (GameInfo.Bank == null || GameInfo.Bank.jb < price)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, null, 615, false);
            return false;
        }
        return true;
    }

    public static bool CheckTicket(int price)
    {
        if (GameInfo.Bank == null || GameInfo.Bank.QiuPiao < price)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, 53157);
            return false;
        }
        return true;
    }
}
