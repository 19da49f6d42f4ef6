/*
 * Lists the ladder season's exchange rewards and lets the player redeem them. LadderAwarder builds
 * one LadderAward per exchange from LadderDatar's season info and shows the point and honor
 * values. It receives button messages keyed by each entry's index and forwards them to that entry.
 * LadderAward owns its instantiated row, switches its button and reddens unmet requirements
 * against LadderDatar's point and honor. On a confirmed redeem it sends the request, spends honor
 * and refreshes every entry through the LadderAwarder instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;
using GameCore;
using meltania;


public class LadderAwarder : MonoBehaviour
{
    public GameObject LadderPref;
    Transform m_member_root;
    UILabel m_point_label;
    UILabel m_honor_label;
    /// <summary>
    /// Season the list was built for; -1 before any build.
    /// </summary>
    int m_season_id = -1;
    List<LadderAward> m_award_list = new List<LadderAward>();

    #region singleton pattern
    static LadderAwarder instance = null;
    public static LadderAwarder get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(LadderAwarder)) as LadderAwarder;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a LadderAwarder in your scene.");
            }
        }

        return instance;
    }
    #endregion

    /// <summary>
    /// Looks up the grid and both value labels by fixed child paths, so the prefab must keep these
    /// names.
    /// </summary>
    void Awake()
    {
        m_member_root = transform.FindChild("Window Root").FindChild("UIPanel (Clipped View)").FindChild("UIGrid");
        m_point_label = transform.FindChild("PointLine").FindChild("Value").GetComponent<UILabel>();
        m_honor_label = transform.FindChild("HonorLine").FindChild("Value").GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // The list is rebuilt only when the season changes, but refresh runs on every enable so
        // button states follow the current points and honor.
        if (LadderDatar.season_info._id != m_season_id)
        {
            m_season_id = LadderDatar.season_info._id;
            set_info(LadderDatar.season_info);
            set_info(LadderDatar.self_info);
        }

        refresh();

        ClientEventSys.get_single().send_event(ClientEventType.ENTER_LADDER_AWARD_INFO);

    }

    /// <summary>
    /// Old rows are destroyed before the list is cleared. Each exchange gets its index, which sets
    /// its x position and the key its buttons send.
    /// </summary>
    public void set_info(TianTiData _s)
    {
        foreach (LadderAward i in m_award_list)
        {
            i.release();
        }

        m_award_list.Clear();

        int _index = 0;
        foreach (Exchange i in _s.exchange)
        {
            LadderAward a = new LadderAward(m_member_root, _index, i);
            _index++;
            m_award_list.Add(a);
        }
    }

    public void set_info(LadderMsgSelfInfoRoot _self)
    {
        m_point_label.text = _self.my.p.ToString();
        m_honor_label.text = _self.my.r.ToString();
    }

    #region button_click

    /// <summary>
    /// _index is the key set by the row's button; the redeem runs only when the dialog returns
    /// "confirm".
    /// </summary>
    public void award_click(int _index)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, (int)TextType.LADDER_Rule, (int)TextType.LADDER_AWARD, 
            (string msg) =>
            {
                if (msg == "confirm")
                {
                    m_award_list[_index].click();
                }
            },false);
    }

    public void card_click(int _index)
    {
        m_award_list[_index].clickcard();
    }
    #endregion

    public void update_honor(int _h)
    {
        m_honor_label.text = _h.ToString();
    }

    void info_del(string _del)
    {
        ClientEventSys.get_single().send_event(ClientEventType.CLOSE_LADDER_SEASON_AWARD_INFO);
    }

    public void refresh()
    {
        m_honor_label.text = LadderDatar.m_honor.ToString();
        foreach (LadderAward i in m_award_list)
        {
            i.refresh();
        }
    }

    void enter_root()
    {
        UIHandler.Instance.ShowPage("LadderPage");
    }
}

namespace meltania
{
    public class LadderAward
    {
        Transform m_root;
        GameObject m_go;
        UILabel m_honor_value;
        UILabel m_point_value;
        CardShower m_card_shower;
        Exchange m_exchange;
        GameObject m_button;
        UIButtonSwitch m_switch;

        /// <summary>
        /// Needs LadderAwarder's instance to exist, both for the prefab and as the message target.
        /// Rows sit 250 units apart on x, so index 2 lands at 500.
        /// </summary>
        public LadderAward(Transform _root, int _index, Exchange _change)
        {
            m_root = _root;
            m_exchange = _change;
            m_go = GameObject.Instantiate(LadderAwarder.get_single().LadderPref) as GameObject;
            m_go.transform.parent = m_root;
            m_go.transform.localScale = Vector3.one;
            m_go.transform.localPosition = new Vector3(_index * 250, 0, 0);

            m_honor_value = m_go.transform.FindChild("HonorValue").GetComponent<UILabel>();
            m_point_value = m_go.transform.FindChild("PointValue").GetComponent<UILabel>();
            m_honor_value.text = string.Format((NLocalizer.get_single().get_element((int)TextType.LADDER_SHOW_HONOR_DESC).get_info()), _change.r);
            m_point_value.text = string.Format((NLocalizer.get_single().get_element((int)TextType.LADDER_POINT).get_info()), _change.p);

            m_card_shower = m_go.transform.FindChild("CardShower").GetComponent<CardShower>();
            // The card shower gets a clone, laid out by the first c entry; with no card for this
            // id the shower is left unset.
            CommonCardData _card = NewStaticData.Instance.PlayerDataList.GetElement(_change.i);
            if (_card != null)
            {
                CommonCardData showCard = (CommonCardData)_card.Clone();
                m_card_shower.set_info(showCard, (LayoutPosition)_card.c[0]);
            }

            m_button = m_go.transform.FindChild("Button").gameObject;
            m_switch = m_button.GetComponent<UIButtonSwitch>();
            // Both the button and the card shower send their message to LadderAwarder with this
            // index, which finds this row in m_award_list.
            UIButtonKeyMessage btn = m_button.GetComponent<UIButtonKeyMessage>();
            btn.target = LadderAwarder.get_single().gameObject;
            btn.functionName = "award_click";
            btn.key = _index;
            btn = m_card_shower.gameObject.GetComponent<UIButtonKeyMessage>();
            btn.target = LadderAwarder.get_single().gameObject;
            btn.functionName = "card_click";
            btn.key = _index;
            refresh();
        }

        /// <summary>
        /// The button is on only when both point and honor meet the exchange, and each unmet
        /// requirement is drawn red. Nothing changes when the row has no UIButtonSwitch.
        /// </summary>
        public void refresh()
        {
            if (m_switch != null)
            {
                if (LadderDatar.m_point >= m_exchange.p && LadderDatar.m_honor >= m_exchange.r)
                {
                    m_switch.set_active(true);
                }
                else
                {
                    m_switch.set_active(false);
                }
                if (LadderDatar.m_point >= m_exchange.p)
                {
                    m_point_value.text = string.Format((NLocalizer.get_single().get_element((int)TextType.LADDER_POINT).get_info()), m_exchange.p);
                }
                else
                {
                    m_point_value.text = string.Format((NLocalizer.get_single().get_element((int)TextType.LADDER_POINT).get_info()), Utility.RedColor(m_exchange.p.ToString()));
                }
                if (LadderDatar.m_honor >= m_exchange.r)
                {
                    m_honor_value.text = string.Format((NLocalizer.get_single().get_element((int)TextType.LADDER_SHOW_HONOR_DESC).get_info()), m_exchange.r);
                }
                else
                {
                    m_honor_value.text = string.Format((NLocalizer.get_single().get_element((int)TextType.LADDER_SHOW_HONOR_DESC).get_info()), Utility.RedColor(m_exchange.r.ToString()));
                }
            }
        }

        public void clickcard()
        {
            UIHandler.Instance.ShowControl("CardInfoControl", (control) =>
            {
                control.GetComponent<CardInfoController>().SetInfo(NewStaticData.Instance.PlayerDataList.GetElement(m_exchange.i), ControlStyle.CS_SCAN);
            });
        }

        /// <summary>
        /// Points are checked first, then honor; each shortfall shows its own dialog instead of
        /// sending the request.
        /// </summary>
        public void click()
        {
            if (m_exchange.p <= LadderDatar.m_point)
            {
                if (m_exchange.r <= LadderDatar.m_honor)
                {
                    NetworkArgument argu = new NetworkArgument();
                    argu.AddParam("uid", GameInfo.mUserID.ToString());
                    argu.AddParam("iid", m_exchange.i.ToString());
                    NetworkHandler.Instance.Request((uint)RequestType.REQ_DRAW_TIANTI_ITEM, argu, ok_del, error_del);
                }
                else
                {
                    UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info((int)TextType.LADDER_ERROR_EXCHANGE_HONOR_FAIL));
                }
            }
            else
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info((int)TextType.LADDER_ERROR_EXCHANGE_POINT_FAIL));
            }
        }

        /// <summary>
        /// Only honor is taken from LadderDatar; m_point is left unchanged. The reward summary is
        /// built from i1 before AddItems applies the reward, then every row is refreshed and
        /// m_dirty is set.
        /// </summary>
        void ok_del(uint msgId, object msg)
        {
            LadderDatar.m_honor -= m_exchange.r;

            MsgBaseRewardRoot _reward = (MsgBaseRewardRoot) msg;

            Dictionary<string, object> paramter = new Dictionary<string, object>();
            paramter.Add("itemId",m_exchange.i);
            Single<TalkingDataMgr>.Instance.EventOnEvent("HonorExchange", paramter);

            List<AttElement> _list = GameInfo.GetAddedBankInfo(_reward.i1);

    
            UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj)=>
            {
                var con = obj.GetComponent<ItemGroupInfoController>();
                con.Init().SetItems(_list, _reward.i2, _reward.cards);
            });
            GameInfo.AddItems(_reward.i1, _reward.i2, _reward.cards);

            LadderAwarder.get_single().refresh();

            LadderDatar.m_dirty = true;
        }

        void error_del(uint msgId, object err)
        {
            ErrMessage _err = (ErrMessage)err;
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, _err.msg);
        }

        /// <summary>
        /// Destroys the row's GameObject; set_info clears the list right after calling this on each
        /// entry.
        /// </summary>
        public void release()
        {
            GameObject.Destroy(m_go);
        }
    }
}
