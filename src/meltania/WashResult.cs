/*
 * Shows a wash outcome and then keeps or discards it. The constructor clones the Att row under
 * RawInfo and NewInfo, so each side has one row per attribute up to pa_max, spaced 35 units apart.
 * set_wash_info works out the amounts taken from attribute a2, added to a1 and taken from ql, and
 * writes before and after text. wash_ok then sends request 152001 and, on success, applies the
 * amounts to the card only when kept. set_wash_info must run before wash_ok, because both wash_ok
 * and ok_del read the stored card and amounts.
 */
using UnityEngine;
using System.Collections.Generic;
using ResourceLoad;
using NetworkFrame;

namespace meltania
{
public class WashResult
{
    private Card m_raw_card;
    private WashInfo m_wash_info;
    GameObject m_root;
    UILabel m_name;
    UITexture m_front;
    UILabel m_cost_label;
    List<UILabel> m_lvalue_list = new List<UILabel>();
    List<UILabel> m_rvalue_list = new List<UILabel>();
    List<UILabel> m_ltip_list = new List<UILabel>();
    List<UILabel> m_rtip_list = new List<UILabel>();

    /// <summary>
    /// Computed in set_wash_info and applied to the card in ok_del.
    /// </summary>
    int m_add;
    int m_sub;
    int m_sub_ql;

    /// <summary>
    /// Records the choice made in wash_ok so ok_del knows whether to apply the amounts.
    /// </summary>
    bool m_wait_ok = true;

    public WashResult(GameObject _go)
    {
        m_root = _go;

        m_name = m_root.transform.FindChild("Panel").FindChild("Name").GetComponent<UILabel>();
        m_front = m_root.transform.FindChild("Panel").FindChild("Front").GetComponent<UITexture>();
        m_cost_label = m_root.transform.FindChild("Cost").GetComponent<UILabel>();

        Transform _t = m_root.transform.FindChild("RawInfo");
        GameObject _go_1 = _t.transform.FindChild("Att").gameObject;
        m_lvalue_list.Add(_go_1.transform.FindChild("Value").GetComponent<UILabel>());
        m_ltip_list.Add(_go_1.transform.FindChild("Tip").GetComponent<UILabel>());

        for (int _i = 1; _i < (int)GameCore.player_att_type.pa_max; ++_i )
        {
            GameObject _obj = GameObject.Instantiate(_go_1) as GameObject;
            _obj.transform.parent = _go_1.transform.parent;
            _obj.transform.localPosition = _go_1.transform.localPosition + new Vector3(0, -35 * _i, 0);
            _obj.transform.localScale = _go_1.transform.localScale;
            m_lvalue_list.Add(_obj.transform.FindChild("Value").GetComponent<UILabel>());
            m_ltip_list.Add(_obj.transform.FindChild("Tip").GetComponent<UILabel>());
        }

        _t = m_root.transform.FindChild("NewInfo");
        _go_1 = _t.transform.FindChild("Att").gameObject;
        m_rvalue_list.Add(_go_1.transform.FindChild("Value").GetComponent<UILabel>());
        m_rtip_list.Add(_go_1.transform.FindChild("Tip").GetComponent<UILabel>());

        for (int _i = 1; _i < (int)GameCore.player_att_type.pa_max; ++_i)
        {
            GameObject _obj = GameObject.Instantiate(_go_1) as GameObject;
            _obj.transform.parent = _go_1.transform.parent;
            _obj.transform.localPosition = _go_1.transform.localPosition + new Vector3(0, -35 * _i, 0);
            _obj.transform.localScale = _go_1.transform.localScale;
            m_rvalue_list.Add(_obj.transform.FindChild("Value").GetComponent<UILabel>());
            m_rtip_list.Add(_obj.transform.FindChild("Tip").GetComponent<UILabel>());
        }

        // Both columns share localized attribute names, using keys 540 onward, one per attribute
        // index.
        for (int _i = 0; _i < (int)GameCore.player_att_type.pa_max; ++_i )
        {
            m_ltip_list[_i].text = NLocalizer.get_single().get_info(540 + _i);
            m_rtip_list[_i].text = NLocalizer.get_single().get_info(540 + _i);
        }
    }

    public void set_wash_info(Card _card, WashInfo _wi)
    {
        m_raw_card = _card;
        m_wash_info = _wi;

        // The removal is capped at what the card holds, and the ql taken is added on top. With av
        // 8, h[a2] 5, card ql 3 and WashInfo ql 7, the result is m_sub 5, m_sub_ql 3 and m_add 8.
        m_sub = Mathf.Min(m_wash_info.av, m_raw_card.h[m_wash_info.a2]);
        m_sub_ql = Mathf.Min(m_raw_card.ql, m_wash_info.ql);
        m_add = m_sub + m_sub_ql;

        m_name.text = m_raw_card.card.n;
        TextureHandler.Instance.LoadPortrait(_card.card._id.ToString(), tex_load);

        // Both columns start identical: the shown attribute value, then h in parentheses.
        List<int> _list = _card.get_show_att();
        int _i;
        for (_i = 0; _i < (int)GameCore.player_att_type.pa_max; ++_i)
        {
            UILabel _right = m_lvalue_list[_i];
            string _text = "[40c0ff]" + _list[_i] + "[-]" + "[40ff00](" + _card.h[_i] + ")[-]";
            m_rvalue_list[_i].text = _text;
            _right.text = _text;
        }

        // Clamps a1 and a2 to the last attribute so they can index the row lists below.
        if (m_wash_info.a1 >= (int)GameCore.player_att_type.pa_max)
            m_wash_info.a1 = (int)GameCore.player_att_type.pa_max - 1;

        if (m_wash_info.a2 >= (int)GameCore.player_att_type.pa_max)
            m_wash_info.a2 = (int)GameCore.player_att_type.pa_max - 1;

        // The left row gets a red minus marker and the right row the reduced h. The a1 rows below
        // do the same with a yellow plus marker and the increased h.
        if (m_sub > 0)
        {
            m_lvalue_list[m_wash_info.a2].text = "[40c0ff]" + _list[m_wash_info.a2] + "[-]" + "[40ff00](" + _card.h[m_wash_info.a2] + ")[-]" + "[ff0000]-" + m_sub + "[-]";
            m_rvalue_list[m_wash_info.a2].text = "[40c0ff]" + _list[m_wash_info.a2] + "[-]" + "[40ff00](" + (_card.h[m_wash_info.a2] - m_sub) + ")[-]";
        }
        if (m_add > 0)
        {
            m_lvalue_list[m_wash_info.a1].text = "[40c0ff]" + _list[m_wash_info.a1] + "[-]" + "[40ff00](" + _card.h[m_wash_info.a1] + ")[-]" + "[ffff00]+" + m_add + "[-]";
            m_rvalue_list[m_wash_info.a1].text = "[40c0ff]" + _list[m_wash_info.a1] + "[-]" + "[40ff00](" + (_card.h[m_wash_info.a1] + m_add) + ")[-]";
        }

        // Shows text 206 followed by the ql taken, or text 217001 when none is taken.
        if (m_sub_ql != 0)
        {
            m_cost_label.text = NLocalizer.get_single().get_info(206) + "-" + m_sub_ql;
        }
        else
        {
            m_cost_label.text = NLocalizer.get_single().get_info(217001);
        }
    }

    /// <summary>
    /// Hides the portrait when loading yields no texture.
    /// </summary>
    private void tex_load(Texture2D _tex)
    {
        m_front.mainTexture = _tex;
        if (_tex != null)
            m_front.enabled = true;
        else
            m_front.enabled = false;
    }

    public void switch_active(bool _active)
    {
        m_root.SetActive(_active);
    }

    public void wash_ok(bool _ok)
    {
		ClientEventSys.get_single().send_event(ClientEventType.SAVE_WASH_RESULT);

        m_wait_ok = _ok;

		NetworkArgument _na = new NetworkArgument();
		_na.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		_na.AddParam("ucid", m_raw_card._id.ToString());

        if (_ok)
        {
			_na.AddParam("todo", "1");
        }
        else
        {
			_na.AddParam("todo", "0");
        }
		NetworkHandler.Instance.Request(152001, _na, ok_del, fail_del);
    }

    /// <summary>
    /// Applies the amounts only for a kept result and floors ql at 0. In every case it then
    /// refreshes the page for the same card and returns to the home panel.
    /// </summary>
    void ok_del(uint msgId, object msg)
    {
        if (m_wait_ok)
        {
            m_raw_card.h[m_wash_info.a2] -= m_sub;
            m_raw_card.h[m_wash_info.a1] += m_add;
            m_raw_card.ql -= m_sub_ql;

            if (m_raw_card.ql < 0)
                m_raw_card.ql = 0;
        }

        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
        WashPageController.get_single().set_upgrade_player(m_raw_card);
        WashPageController.get_single().enter_root();
        m_raw_card.refresh();
        WashPageController.get_single().price_controller.SetInfo(m_raw_card.GetPrice(), true);
    }

    /// <summary>
    /// Shows the server message and leaves the result panel as it is.
    /// </summary>
    void fail_del(uint msgId, object err)
    {
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }
}
}
