/*
 * Runs the inherit screen, where a data card is combined into a main card. Picking either slot
 * opens the player list in a select mode. set_main_card and set_data_card then fill the slots
 * through m_mainer and m_dataer. A filled data card shows both modes' costs and asks the server
 * for a preview, whose num and a_num go with lv_change and get_lv to predict the main card's new
 * level. inherit checks the Bank against the cost row for the data card's level, stores the mode
 * in m_ad and sends the request. ok_del then charges the Bank, plays the gain effects and swaps in
 * the two cards the server returns.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;
using GameCore;
public class InheritPageController : Page
{
    meltania.InheritMemberListSys m_member_list;
    public GameObject member_root;
    public GameObject inherit_root;
    public GameObject HeadPref;
    public GameObject Header;

    public InheritMainer m_mainer;
    public InheritDataer m_dataer;

    public UILabel mBijiLine;
    public UILabel mAdBijiLine;
    public UILabel mMoneyLine;
    public GameObject play_g;
    public GameObject ad_play_g;
    public GameObject Infoer;
    public GameObject Arrow;

    public UILabel n_cost_money_label;
    public UILabel n_cost_biji_label;
    public UILabel a_cost_money_label;
    public UILabel a_cost_biji_label;

    public NumFlyer m_flyer;
    public UIFx m_fx;
    public List<UIFx> m_fx_list;

    /// <summary>
    /// Mode of the request in flight, set by inherit and read, then cleared, by ok_del so the right
    /// costs and gain are applied.
    /// </summary>
    bool m_ad = false;
    /// <summary>
    /// Gains from the preview reply, pt for mode 0 and gj for mode 1; ok_del adds the one for the
    /// chosen mode to Bank.xd.
    /// </summary>
    int num;
    int a_num;

    public UILabel max_tiper_label;

    #region singleton pattern
    static InheritPageController instance = null;
    /// <summary>
    /// Finds the scene's instance on the first call and caches it; when none exists it logs an
    /// error and returns null.
    /// </summary>
    public static InheritPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(InheritPageController)) as InheritPageController;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a InheritPageController in your scene.");
            }
        }

        return instance;
    }
    #endregion

    void Awake()
    {
        InheritPageController.get_single();
    }

    void Start()
    {

    }

    /// <summary>
    /// Works on the scene instance through get_single. Main is set before data because
    /// set_data_card sends the main card's _id.
    /// </summary>
    public void SetInfo(NetworkFrame.Card card1, NetworkFrame.Card card2)
    {
        get_single().set_main_card(card1);
        get_single().set_data_card(card2);
        get_single().enter_root();
    }

    /// <summary>
    /// Each time the page opens it reloads the Bank labels and hides the max level tip until a new
    /// result shows it.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("active-bg", isAnim);
        refresh_money();
        inherit_root.SetActive(true);
        max_tiper_label.enabled = false;

        Infoer.SetActive(true);
    }

    /// <summary>
    /// Data is cleared before main because set_data_card(null) still reads the main card's level to
    /// decide whether Infoer shows.
    /// </summary>
    void OnDisable()
    {
        set_data_card(null);
        set_main_card(null);
    }


    /// <summary>
    /// Maps a tab index to a page name; index 4 returns at once, leaving this page in place.
    /// </summary>
    public void switch_yangc(int _index)
    {
        if (_index == 4)
            return;

        switch (_index)
        {
            case 0:
                UIHandler.Instance.ShowPage("PlayerTrainPage");
                break;
            case 1:
                UIHandler.Instance.ShowPage("StarUpPage");
                break;
            case 2:
                UIHandler.Instance.ShowPage("WashPage");
                break;
            case 3:
                UIHandler.Instance.ShowPage("AwakePage");
                break;
            case 4:
                UIHandler.Instance.ShowPage("InheritPage");
                break;
            case 5:
                UIHandler.Instance.ShowPage("SynthesisPage");
                break;
        }
    }


    /// <summary>
    /// Copies bj, ad_bj and yb into the labels, then notifies bank listeners so other views update
    /// as well.
    /// </summary>
    void refresh_money()
    {
        mBijiLine.text = GameInfo.Bank.bj.ToString();
        mAdBijiLine.text = GameInfo.Bank.ad_bj.ToString();
        mMoneyLine.text = GameInfo.Bank.yb.ToString();

        GameInfo.InvokeBankInfoUpdate();
    }

    #region  en_dis_button
    void play_b()
    {
        inherit(false);
    }

    void ad_play_b()
    {
        inherit(true);
    }

    /// <summary>
    /// Checks the Bank against the cost row indexed by the data card's level. Mode 0 checks yb
    /// against column 16 and bj against column 15; mode 1 checks yb against column 19 and ad_bj
    /// against column 18. The first shortfall shows its dialog and returns without a request. Both
    /// cards must be set, since this reads the data card's lv and both _id values.
    /// </summary>
    void inherit(bool _ad)
    {
        //判断金钱是否足够
        if (_ad)
        {
            if (GameInfo.Bank.yb < NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][19])
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, string.Empty, NLocalizer.get_single().get_element(614).get_info());
                return;
            }
            if (GameInfo.Bank.ad_bj < NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][18])
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_BuySpecialNoteCancel, string.Empty, NLocalizer.get_single().get_element(53272).get_info());
                return;
            }

        }
        else
        {
            if (GameInfo.Bank.yb < NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][16])
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, string.Empty, NLocalizer.get_single().get_element(614).get_info());
                return;
            }
            if (GameInfo.Bank.bj < NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][15])
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(53271).get_info());
                return;
            }
        }
        // Stored because ok_del gets only the reply and must know which costs to charge.
        m_ad = _ad;


        NetworkArgument argu = new NetworkArgument();
        argu.AddParam("uid", GameInfo.mUserID.ToString());
        // ucid1 is the data card and ucid2 the main card, the same order the preview request in
        // set_data_card uses.
        argu.AddParam("ucid1", m_dataer.get_card()._id.ToString());
        argu.AddParam("ucid2", m_mainer.get_card()._id.ToString());
        if (_ad) argu.AddParam("mode", "1");
        else argu.AddParam("mode", "0");
        NetworkHandler.Instance.Request((uint)RequestType.REQ_GET_INHERIT, argu, ok_del, fail_del);
    }
    #endregion

    #region http_request
    /// <summary>
    /// Charges read the cost row from m_dataer's current card, so they must run before set_card
    /// replaces it below. In mode 0 with a data card at lv 5 and num 40, xd rises by 40, bj falls
    /// by row 5 column 15 and yb by row 5 column 16.
    /// </summary>
    void ok_del(uint msgId, object msg)
    {

        if (m_ad)
        {

            GameInfo.Bank.xd += a_num;
            GameInfo.Bank.ad_bj -= NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][18];
            GameInfo.Bank.yb -= NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][19];
        }
        else
        {

            GameInfo.Bank.xd += num;
            GameInfo.Bank.bj -= NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][15];
            GameInfo.Bank.yb -= NewStaticData.Instance.UpdateLevelList.data[m_dataer.get_card().lv][16];
        }
        m_ad = false;

        refresh_money();
        MsgInhirent _data = (MsgInhirent)msg;

        List<double> _change_list = new List<double>();

        int _index = 0;

        // Differences are taken before the main card is replaced. Each shown attribute of the old
        // main card is paired with the same index on data[1], the new main card; 120 before and
        // 135 after gives 15.
        foreach (int i in m_mainer.get_card().get_show_att())
        {
            _change_list.Add((_data.data[1].get_show_att()[_index] - i));
            _index++;
        }

        level_up_fx(_change_list);

        // Reply slot 0 becomes the data card and slot 1 the main card.
        m_dataer.set_card(_data.data[0]);
        m_mainer.set_card(_data.data[1]);

        m_dataer.clear();

        play_g.SetActive(false);
        ad_play_g.SetActive(false);

        GameInfo.UpdateCard(_data.data[0]);
        GameInfo.UpdateCard(_data.data[1]);

        // Shows the max level tip when the new main card has reached its cap.
        if (_data.data[1].lv >= GameInfo.get_card_max_lv(_data.data[1]))
        {
            max_tiper_label.enabled = true;
        }
        else
        {
            max_tiper_label.enabled = false;
        }

    }

    /// <summary>
    /// Shows the server's error text in a confirm dialog; both the preview and the inherit request
    /// use it.
    /// </summary>
    void fail_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    /// <summary>
    /// Reads _change_list at every index below CardAttributeType.MAX, so the list must hold at
    /// least that many entries. Only rises are queued as flying text, such as the attribute name
    /// plus "+15". The second argument of each listed effect's play grows by 0.1 per effect,
    /// starting at 0.3.
    /// </summary>
    void level_up_fx(List<double> _change_list)
    {
        for (int i = 0; i < (int)CardAttributeType.MAX; i++)
        {
            if (_change_list[i] > 0)
            {
                m_flyer.push(NewStaticData.Instance.CardAttributeList[i].n + "+" + _change_list[i], 100);
            }
        }

        m_flyer.fly();

        m_fx.play(1, 0.1f);

        for (int i = 0; i < m_fx_list.Count; i++)
        {
            m_fx_list[i].play(2, 0.3f + 0.1f * i);
        }

        Arrow.GetComponent<InheritArrower>().Play();
    }
    #endregion

    #region on_part_button
    /// <summary>
    /// Passes both current ids, with 0 for an empty slot, together with the main select type.
    /// </summary>
    void main_click_b()
    {
        int _id1 = 0;
        int _id2 = 0;
        if (m_mainer.get_card() != null) _id1 = m_mainer.get_card()._id;
        if (m_dataer.get_card() != null) _id2 = m_dataer.get_card()._id;
        UIHandler.Instance.ShowPage("PlayerListPage",
            (GameObject page) =>
            {
                page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, (int)PlayerListPageSelectType.PLST_INHERIT_MAIN, _id1, _id2);
            });
    }

    void data_click_b()
    {

        // No data card can be picked while the main card is at its max level.
        if (m_mainer.get_card() != null && m_mainer.get_card().lv >= GameInfo.get_card_max_lv(m_mainer.get_card()))
        {
            return;
        }

        int _id1 = 0;
        int _id2 = 0;
        if (m_mainer.get_card() != null) _id1 = m_mainer.get_card()._id;
        if (m_dataer.get_card() != null) _id2 = m_dataer.get_card()._id;
        UIHandler.Instance.ShowPage("PlayerListPage",
            (GameObject page) =>
            {
                page.GetComponent<PlayerListPageController>().SetInfo(PageStyle.PS_SELECT, (int)PlayerListPageSelectType.PLST_INHERIT_DATA, _id1, _id2);
            });
    }
    #endregion

    #region view_root

    public void enter_root()
    {
        inherit_root.SetActive(true);
    }

    /// <summary>
    /// Compares references, not ids.
    /// </summary>
    public bool is_main_card(Card _c)
    {
        return m_mainer.get_card() == _c;
    }

    public bool is_data_card(Card _c)
    {
        return m_dataer.get_card() == _c;
    }

    public Card get_main_card()
    {
        return m_mainer.get_card();
    }

    public Card get_data_card()
    {
        return m_dataer.get_card();
    }

    /// <summary>
    /// The data slot is enabled only while a main card is set, and any new main card hides the max
    /// tip.
    /// </summary>
    public void set_main_card(Card _card)
    {
        m_mainer.set_card(_card);
        max_tiper_label.enabled = false;
        if (_card != null)
        {
            m_dataer.set_active(true);
        }
        else
        {
            m_dataer.set_active(false);
        }
    }

    /// <summary>
    /// With a card, it shows both buttons and their costs from the row for this card's level, then
    /// asks for a preview. The preview needs a main card already set, since its _id is sent. With
    /// null, it hides the buttons and shows Infoer unless the main card is at max level.
    /// </summary>
    public void set_data_card(Card _card)
    {
        m_dataer.set_card(_card);

        if (_card != null)
        {
            play_g.SetActive(true);
            ad_play_g.SetActive(true);
            Infoer.SetActive(false);
            Arrow.SetActive(true);
            Arrow.GetComponent<InheritArrower>().Ready();

            n_cost_money_label.text = "X" + NewStaticData.Instance.UpdateLevelList.data[_card.lv][16];
            n_cost_biji_label.text = "X" + NewStaticData.Instance.UpdateLevelList.data[_card.lv][15];
            a_cost_money_label.text = "X" + NewStaticData.Instance.UpdateLevelList.data[_card.lv][19];
            a_cost_biji_label.text = "X" + NewStaticData.Instance.UpdateLevelList.data[_card.lv][18];

            NetworkArgument argu1 = new NetworkArgument();
            argu1.AddParam("uid", GameInfo.mUserID.ToString());
            argu1.AddParam("ucid1", m_dataer.get_card()._id.ToString());
            argu1.AddParam("ucid2", m_mainer.get_card()._id.ToString());

            NetworkHandler.Instance.Request((uint)RequestType.REQ_GET_INHIRENT_PRE, argu1, inhirent_pro_del, fail_del);
        }
        else
        {
            play_g.SetActive(false);
            ad_play_g.SetActive(false);
            if (m_mainer.get_card() != null)
            {
                if (m_mainer.get_card().lv >= GameInfo.get_card_max_lv(m_mainer.get_card()))
                {
                    Infoer.SetActive(false);
                }
                else
                {
                    Infoer.SetActive(true);
                }
            }
            else
            {
                Infoer.SetActive(true);
            }
            Arrow.SetActive(false);
        }
    }

    /// <summary>
    /// Stores both modes' gains from the preview, then predicts the resulting levels.
    /// </summary>
    void inhirent_pro_del(uint msgId, object msg)
    {

        MsgInhirentPre _t = msg as MsgInhirentPre;

        num = _t.data.pt;
        a_num = _t.data.gj;

        lv_change();
    }
    #endregion

    void aboutTraining()
    {
       UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info((int)TextType.DM_TIP), NLocalizer.get_single().get_info(53253),
            null, false, true, null, true);
    }

    /// <summary>
    /// For each card, sums column 2*q, where q is that card's quality, over rows 0 through the
    /// card's level clamped to the last row. _percen1 uses the data card and _percen2 the main
    /// card. Each mode then adds its own percent of the data total to the main total, truncated:
    /// with 500, 300 and ptchuanshou 50 that is 500 + 150 = 650.
    /// </summary>
    void lv_change()
    {
        int _percen1 = 0;
        int _percen2 = 0;

        int _mian_lv = NewStaticData.Instance.UpdateLevelList.data.Count - 1 < m_dataer.get_card().lv ? NewStaticData.Instance.UpdateLevelList.data.Count - 1 : m_dataer.get_card().lv;

        int _data_lv = NewStaticData.Instance.UpdateLevelList.data.Count - 1 < m_mainer.get_card().lv ? NewStaticData.Instance.UpdateLevelList.data.Count - 1 : m_mainer.get_card().lv;

        for (int i = 0; i < NewStaticData.Instance.UpdateLevelList.data.Count; i++)
        {
            if (i > _mian_lv) break;
            _percen1 += NewStaticData.Instance.UpdateLevelList.data[i][2 * m_dataer.get_card().card.q];
        }

        for (int i = 0; i < NewStaticData.Instance.UpdateLevelList.data.Count; i++)
        {
            if (i > _data_lv) break;
            _percen2 += NewStaticData.Instance.UpdateLevelList.data[i][2 * m_mainer.get_card().card.q];
        }


        int _num1 = _percen2 + (int)(_percen1 * NewStaticData.Instance.SystemConfig.data.ptchuanshou / 100.0f);
        int _num2 = _percen2 + (int)(_percen1 * NewStaticData.Instance.SystemConfig.data.gjchuanshou / 100.0f);

        m_mainer.set_ready(get_lv(_num1), get_lv(_num2), num, a_num);

    }

    /// <summary>
    /// Walks the rows adding column 2*q for the main card's quality and stops before the row whose
    /// amount would pass _ex. It returns the last row index fully covered: with rows 100, 200, 300
    /// and _ex 350 it returns 1. If row 0 alone passes _ex it returns 0, and the result is capped
    /// at GameInfo.Bank.lv.
    /// </summary>
    int get_lv(int _ex)
    {
        int _percen = 0;
        int _lv = 0;

        for (int i = 0; i < NewStaticData.Instance.UpdateLevelList.data.Count; i++)
        {
            if (_percen + NewStaticData.Instance.UpdateLevelList.data[i][2 * m_mainer.get_card().card.q] > _ex)
            {
                break;
            }
            else
            {
                _percen += NewStaticData.Instance.UpdateLevelList.data[i][2 * m_mainer.get_card().card.q];
                _lv = i;
            }
        }

        if (_lv > GameInfo.Bank.lv)
        {
            _lv = GameInfo.Bank.lv;
        }

        return _lv;
    }
}
