/*
 * Runs the equipment reroll page. set_info fills the header for one item. When _force is true, it
 * clears the locks and asks the server (10409) for the use count, and num_del redraws once the
 * count arrives; otherwise it redraws at once. m_in_ad picks between a base-attribute view and an
 * extra-attribute view. real_in redraws the three rows for that view, then reprices. Lock toggles
 * and view switches change the locks and reprice. wash_b sends the reroll (10410), and wash_del
 * applies the reply, charges the cached price and redraws without asking for the count again.
 */
using UnityEngine;

public class HubiWashPageController : Page
{
    /// <summary>
    /// Returns the cached page, finding it in the scene on first use; if none is active it logs an
    /// error and returns null.
    /// </summary>
    public static HubiWashPageController get_single()
    {
        if (!instance)
        {
            instance = (HubiWashPageController)FindObjectOfType(typeof(HubiWashPageController));

            if (!instance)
                Debug.LogError("There needs to be one active HubiWashPageController script on a " + "HubiWashPageController" + " in your scene.");
        }

        return instance;
    }

    public HuBiHeadBar m_bar;
    public UILabel level_label;
    public UILabel level_max_label;
    public UILabel money_label;
    public UILabel name_label;
    public UISprite item_sprite;
    public UISprite quilty_sprite;
    private NetworkFrame.Equip m_current_ep;

    public override void PageStart () {
    }
    /// <summary>
    /// Attribute rows, indexed 0 to 2 directly, so at least three entries are needed; each row's
    /// lock state feeds both the price and the locks parameter.
    /// </summary>
    public System.Collections.Generic.List<HubiWashLine> wash_line_list;

    private static HubiWashPageController instance = null;
    /// <summary>
    /// True while the extra-attribute view is shown; set only in refresh_ui and sent as type 2,
    /// otherwise 1.
    /// </summary>
    private bool m_in_ad = false;
    public UISprite normal_back;
    public UISprite ad_back;
    public UILabel total_num_label;
    /// <summary>
    /// Uses so far, loaded from the 10409 reply and raised locally after each reroll; compared with
    /// m_max_num to hide the go button and with the free count to price the next reroll.
    /// </summary>
    private int m_use_num = 0;
    private int m_max_num = 0;
    private int m_free_num = 0;
    public UIButtonNum button_num;
    /// <summary>
    /// Price set by refresh_cost; wash_b checks the balance against it and wash_del subtracts it.
    /// </summary>
    private int m_cost = 0;
    public GameObject button_go;
    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG08", this.isAnim);
    }

    void OnClose()
    {
    }
    private void wash_b()
    {
        // When locked and active row counts match, for example two active rows both locked, a
        // notice is shown and no request is sent.
        int lock_num = 0;
        int active_num = 0;
        for (int i = 0; i < 3; ++i)
        {
            if (wash_line_list[i].is_lock() == true)
            {
                ++lock_num;
            }

            if (wash_line_list[i].is_active() == true)
            {
                ++active_num;
            }
        }

        if (lock_num == active_num)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000296));
            return;
        }

        if (GameCore.GameInfo.Bank.jb < m_cost)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, null, NLocalizer.get_single().get_info(1030));
            return;
        }

        NetworkFrame.NetworkArgument item = new NetworkFrame.NetworkArgument();
        item.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        item.AddParam("uiid", m_current_ep._id.ToString());

        if (m_in_ad == true)
        {
            item.AddParam("type", "2");
        }
        else
        {
            item.AddParam("type", "1");
        }

        // Locked row indices joined by dashes, e.g. rows 0 and 2 give 0-2; the trailing dash is
        // trimmed, and the parameter is left out when nothing is locked.
        string _locks = string.Empty;
        for (int i = 0; i < 3; ++i)
        {
            if (wash_line_list[i].is_lock() == true)
            {
                _locks += (i.ToString() + "-");
            }
        }

        if (_locks.Length > 0)
        {
            _locks = _locks.Substring(0, _locks.Length - 1);
            item.AddParam("locks", _locks);
        }

        NetworkFrame.NetworkHandler.Instance.Request(10410u, item, new NetworkFrame.NetworkCallback(wash_del));
    }
    private void wash_del(uint _msgid, object _msg)
    {

        // Copies the reply's e and i values into the held item so the redraw below shows the new
        // attributes.
        NetworkFrame.BiZhangWashResultRoot msg = _msg as NetworkFrame.BiZhangWashResultRoot;
        m_current_ep.e = msg.data.item.e;
        m_current_ep.i = msg.data.item.i;
        if (msg.data.e != null)
        {
            GameCore.GameInfo.Bank.e = msg.data.e;
        }

        // The balance drops by the price computed before the request, not by a value from the
        // reply.
        GameCore.GameInfo.Bank.jb -= m_cost;

        // Counting locally and redrawing with _force false keeps the current view and locks and
        // skips another count request; the new count may end the free range and raise the price.
        m_use_num++;
        set_info(m_current_ep, false, m_in_ad);
    }

    private void num_del(uint _msgid, object _msg)
    {
        m_max_num = GameCore.NewStaticData.Instance.VipDataList[GameCore.GameInfo.Bank.vip].equip_hb_xl_count;
        NetworkFrame.BiZhangWashNumResut msg = _msg as NetworkFrame.BiZhangWashNumResut;
        m_use_num = msg.data;
        // No view flag is passed, so a forced set_info ends on the base view.
        real_in();
    }

    /// <summary>
    /// The first xlFreeCount uses cost 0 whatever is locked; after that the base price grows once
    /// per locked row, the first lock adding xlLock[0], the second xlLock[1], the third xlLock[2].
    /// With base 100 and xlLock 20, 50, 80, two locks cost 170.
    /// </summary>
    private void refresh_cost()
    {
        total_num_label.text = NLocalizer.get_single().get_info(3000295) + Mathf.Max(0, m_max_num - m_use_num).ToString();


        if (m_use_num < GameCore.NewStaticData.Instance.BiZhangConfig.xlFreeCount)
        {
            m_cost = 0;
            button_num.set_cost(m_cost, true);
            return;
        }

        m_cost = GameCore.NewStaticData.Instance.BiZhangConfig.xlBase;
        int _num = 0;
        foreach (HubiWashLine item in wash_line_list)
        {
            if (item.is_lock() == true)
            {
                _num++;
                switch (_num)
                {
                    case 1:
                        m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[0];
                        break;
                    case 2:
                        m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[1];
                        break;
                    case 3:
                        m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[2];
                        break;
                }
            }
        }

        button_num.set_cost(m_cost, GameCore.GameInfo.Bank.jb >= m_cost);
    }

    public void set_info(NetworkFrame.Equip _eq, bool _force = true, bool _ad = false)
    {
        m_current_ep = _eq;

        m_bar.set_equip(m_current_ep);
        level_max_label.text = NLocalizer.get_single().get_info(3000289) + ":" + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel.ToString();
        
        money_label.text = GameCore.GameInfo.Bank.jb.ToString();

        ResourceLoad.SpriteHandler.Instance.LoadIcon(m_current_ep.data.i[0].ToString(), new ResourceLoad.AtlasLoadedCallBack((UIAtlas atlas, UIAtlas.Sprite sprite) =>
            {
                item_sprite.atlas = atlas;
                item_sprite.spriteName = sprite.name;
                item_sprite.MakePixelPerfect();
            }));

        string _qiloty = GameCore.GameInfo.GetEquipQuality(m_current_ep.data.q);
        quilty_sprite.enabled = (_qiloty == string.Empty ? false : true);
        quilty_sprite.spriteName = _qiloty;

        name_label.text = Utility.GetQualityColorStr((Utility.QualityColor)_eq.data.q) + _eq.data.n + "[-]";

        if (_force == true)
        {
            NetworkFrame.NetworkArgument item = new NetworkFrame.NetworkArgument();
            item.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(10409u, item, new NetworkFrame.NetworkCallback(num_del));
            foreach (HubiWashLine item1 in wash_line_list)
            {
                item1.reset_lock();
            }
        }
        else
        {
            real_in(_ad);
        }
        
    }
    private void real_in(bool _ad = false)
    {
        refresh_ui(m_current_ep, _ad);
        refresh_cost();
    }

    private void refresh_ui(NetworkFrame.Equip _eq, bool _ad)
    {
        if (m_use_num >= m_max_num)
        {
            button_go.SetActive(false);
        }
        else
        {
            button_go.SetActive(true);
        }
        m_in_ad = _ad;
        if (m_in_ad == true)
        {
            normal_back.spriteName = "chuanqi_jingyingbutton01";
            ad_back.spriteName = "chuanqi_jingyingbutton02";
        }
        else
        {
            normal_back.spriteName = "chuanqi_jingyingbutton02";
            ad_back.spriteName = "chuanqi_jingyingbutton01";
        }

        if (_ad == true)
        {
            int _num = 0;
            // Extra entries with a positive first value fill up to three rows; attribute 48 shows
            // its text as is, others format it with that value, and unused rows are hidden.
            foreach (NetworkFrame.BiZhangExt item in _eq.e.ext)
            {
                if (item.a[0] > 0)
                {
                    NetworkFrame.BiZhangAttInfo ad = GameCore.NewStaticData.Instance.BiZhangAttList[item.ei];
                    if (ad.i == 48)
                    {
                        wash_line_list[_num].info_label.text = ad.d;
                    }
                    else
                    {
                        wash_line_list[_num].info_label.text = string.Format(ad.d, item.a[0]);
                    }
                    

                    wash_line_list[_num].set_active(true);
                    ++_num;
                    if (_num >= 3)
                        break;
                }
            }

            for (int i = _num; i < 3; ++i)
            {
                wash_line_list[i].set_active(false);
            }
        }
        else
        {
            //base
            level_label.text = NLocalizer.get_single().get_format_info(103, _eq.lv);

            int _num = 0;
            foreach (NetworkFrame.BiZhangEffectBase item in _eq.e._base)
            {
                if (item.a[0] > 0)
                {
                    // Value shown is the base plus attrGrow times level, rounded: base 10,
                    // attrGrow 1.5, level 4 shows +16.
                    wash_line_list[_num].info_label.text = NLocalizer.get_single().get_info(540 + item.i) + "+" + (Utility.RoundToInt(item.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow * _eq.lv));
                    if (_eq.lv < GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].maxLevel)
                    {
                        if (item.a[1] == 0)
                            wash_line_list[_num].info_label.text += string.Empty;
                        else
                            wash_line_list[_num].info_label.text += "%";
                    }

                    wash_line_list[_num].set_active(true);
                    ++_num;
                    if (_num >= 3)
                        break;
                }
            }

            for (int i = _num; i < 3; ++i)
            {
                wash_line_list[i].set_active(false);
            }

        }
    }

    /// <summary>
    /// Changing view clears every lock, so the price returns to the base or free price.
    /// </summary>
    private void base_b()
    {
        refresh_ui(m_current_ep, false);

        foreach (HubiWashLine item in wash_line_list)
        {
            item.reset_lock();
        }
        refresh_cost();
    }
    private void ad_b()
    {
        refresh_ui(m_current_ep, true);

        foreach (HubiWashLine item in wash_line_list)
        {
            item.reset_lock();
        }

        refresh_cost();
    }

    private void lock_b(int i)
    {
        wash_line_list[i].switch_lock();
        refresh_cost();
    }
}
