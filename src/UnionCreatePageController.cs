/*
 * Union creation page. create_b checks the typed name and stops with a dialog at the first failed
 * check. It then sends request 169001 with the user id, the name and the packed flag id. On
 * success, union_del charges the creation cost locally, confirms, resets UIHelper and opens
 * UnionMainPage. It then requests 169037, whose handler stores the returned e value and refreshes
 * the top title bar if one exists.
 */
using System;
using System.Text;
using UnityEngine;
using UIManager;
using NetworkFrame;
using ResourceLoad;
using GameCore;


public class UnionCreatePageController : Page
{
    const int mc_max_lenght = 7;

    bool _isPlayed;


    public FlagStyles FlagStyleSelector;

    public GameObject AlphaChangeObject;

    public GameObject InputObject;
    public UILabel GoldLabel;
    public UILabel input_label;
    int m_logo_id;

    StringBuilder stringBuilder = new StringBuilder();
    void create_b()
    {
        string _name = input_label.text;
        // The checks run in order: empty, special punctuation, equal to localized text 3000188,
        // too long, and banned keywords.
        if (string.IsNullOrEmpty(_name))
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(3000339).get_info());
            return;
        }

        if (SpecialPuncFilter.Find(_name))
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(3000338).get_info());
            return;
        }

        // A name equal to localized text 3000188 gets the same message as an empty name.
        if (_name == NLocalizer.get_single().get_element(3000188).get_info())
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(3000339).get_info());
            return;
        }

		if (Utility.GetLength(_name) > GameInfo.TEAM_NAME_LENGTH)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(3000340).get_info());
			return;
		}

		// The keyword filter is skipped when the locale is Local_TW.
		if (Config.mCurLocal != Local.Local_TW && KeyWordFilter.Find(_name))
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(1029).get_info());
			return;
		}

        m_logo_id = FlagStyleSelector.GetUnionFlagId();

        NetworkArgument x = new NetworkArgument();
        x.AddParam("uid", GameInfo.mUserID.ToString());
        x.AddParam("nick", _name.ToString());
        x.AddParam("icon", m_logo_id.ToString());
        // Only a success handler is registered for this request.
        NetworkHandler.Instance.Request(169001, x, union_del);

    }


    void union_del(uint msgId, object ms)
    {
        // The creation cost comes from UnionConfig found_money_a and is subtracted from yb
        // locally; the balance is not taken from the response.
        GameInfo.Bank.yb -= NewStaticData.Instance.UnionConfig.data.found_money_a;

        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000208));
        Single<UIHelper>.Instance.Reset();

		UIHandler.Instance.ShowPage("UnionMainPage");

		NetworkArgument _sendData = new NetworkArgument();
        _sendData.AddParam("uid", GameInfo.mUserID.ToString());
        // Sent after switching pages; its handler updates only Bank.e.
        NetworkHandler.Instance.Request(169037, _sendData, update_effect_del);
    }

    void update_effect_del(uint msgId, object ms)
    {
        MsgUpdateEffectResult _data = ms as MsgUpdateEffectResult;
        GameInfo.Bank.e = _data.e;

        TopTitleController _t = TopTitleController.Instance;
        // The title bar instance may be absent, so the refresh is skipped when it is null.
        if (_t != null)
        {
            _t.UpdateView();
        }
    }
    
    
    public override void PageStart()
    {
        // The yb balance shown is the value at page start.
        GoldLabel.text = GameInfo.Bank.yb.ToString();
        UIHandler.Instance.SwitchBG("clube_bg01", false);
		animation.Play("UnionCreation");
		FlagStyleSelector.HideChildren();

    }
    
    void MoveStyleSelector()
    {
        if (!_isPlayed)
        {
            _isPlayed = true;
            FlagStyleSelector.gameObject.animation.Play("RightInto");
        }

        FlagStyleSelector.PlayStartupAnim();
    }
}
