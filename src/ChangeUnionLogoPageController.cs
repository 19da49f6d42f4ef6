/*
 * Lets the player pick a new union flag and pay to change it. onConfirm compares the configured
 * change cost with GameInfo.Bank.jb and opens either a confirm dialog or a recharge dialog. On
 * "confirm", _callBack sends request 169080 with the user id and the flag id that
 * FlagStyleSelector builds. The success handler stores the returned bank data and opens
 * UnionMainPage. PageStart hides the selector items, and MoveStyleSelector later brings them in
 * with animation.
 */
using UnityEngine;
using UIManager;
using NetworkFrame;
using GameCore;
using System.Text;

public class ChangeUnionLogoPageController : Page
{
    const int mc_max_lenght = 7;

    bool _isPlayed;


    public FlagStyles FlagStyleSelector;

    public GameObject AlphaChangeObject;

    public UILabel CostLabel;
    int m_cost;

    StringBuilder stringBuilder = new StringBuilder();
    void onConfirm()
    {

    	// The cost is read again on each confirm, so the check uses the same config value that
    	// PageStart put in CostLabel.
    	m_cost = GameCore.NewStaticData.Instance.SystemConfig.data.change_clublogo_cost;
        if(GameInfo.Bank.jb >= m_cost)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9030010),NLocalizer.get_single().get_info(9030011), _callBack);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, 9030010, NLocalizer.get_single().get_element(9030017).get_info(), false);
        }

    }

    void _callBack(string msg)
    {
        // Any dialog result other than "confirm" does nothing, so cancelling sends no request.
        if (msg == "confirm")
        {
            // The flag id is the four-digit value from FlagStyles.GetUnionFlagId, for example
            // 3124.
            string ss = FlagStyleSelector.GetUnionFlagId().ToString();

            NetworkArgument x = new NetworkArgument();
            x.AddParam("uid", GameInfo.mUserID.ToString());
            x.AddParam("icon", ss);
            NetworkHandler.Instance.Request(169080, x, changeUnionLogoDel, error_del);
        }
    }
    void changeUnionLogoDel(uint msgId, object msg)
    {
        ChangeUnionLogoData data = (NetworkFrame.ChangeUnionLogoData)msg;
		// The bank is replaced with the server's data.ii rather than having the cost subtracted
		// locally.
		GameInfo.SetBankInfo(data.ii);

		UIHandler.Instance.ShowPage("UnionMainPage");
    }

   
    void error_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    
    public override void PageStart()
    {
        UIHandler.Instance.SwitchBG("clube_bg01", false);
		animation.Play("UnionCreation");
		FlagStyleSelector.HideChildren();
        CostLabel.text = GameCore.NewStaticData.Instance.SystemConfig.data.change_clublogo_cost.ToString();
    }
    
    void MoveStyleSelector()
    {
        // The slide-in animation plays only on the first call per instance, but the list startup
        // animation replays on every call.
        if (!_isPlayed)
        {
            _isPlayed = true;
            FlagStyleSelector.gameObject.animation.Play("RightInto");
        }

        FlagStyleSelector.PlayStartupAnim();
    }
}
