/*
 * Base for one row in an event list. bound_root clones the controller's event_pref under a root,
 * caches the row's child widgets, and fills text and date from an EventMsgInfo. It also picks pay
 * or normal buttons from the d field, then calls the subclass's switch_state. update_index places
 * the row by its position and points its buttons at EventPageController with that position as the
 * message key. Subclasses supply switch_state, to redraw for the current state, and click.
 */
using NetworkFrame;
using meltania;
using UnityEngine;

namespace meltania
{
    public abstract class NaEvent
    {
        /// <summary>
        /// The row's cloned GameObject; release destroys it.
        /// </summary>
        protected GameObject m_go;

        //标题
        protected UILabel m_info;
        //时间
        protected UILabel m_time;

        protected GameObject m_button;
        protected UILabel m_button_label;

        protected GameObject m_sub_button;
        protected UILabel m_sub_button_label;

        protected GameObject m_pay_button;
        protected UILabel m_pay_button_label;

        protected GameObject m_pay_button_ex;
        protected UILabel m_pay_button_label_ex;

        protected GameObject m_win_loss_obj;

        protected UISprite m_background;

        protected string m_id;
        protected string m_att1;
        protected EventMsgInfo m_event_msg;
        protected MsgReplay m_replay_info;

        protected int m_index;
        protected bool m_isPay;

        protected NaEventSubType m_sub_event_type = NaEventSubType.Friend_Apply;
        /// <summary>
        /// Set from the message in bound_root and cleared by set_readed.
        /// </summary>
        protected bool m_new = true;

        public Color titleColor = new Color(0.91796f, 0.86328f, 0.49609f);
        public Color timeColor = new Color(0.77734f, 0.77734f, 0.77734f);

        public void release()
        {
            Object.Destroy(m_go);
        }

        public virtual void bound_root(Transform _root, EventMsgInfo _info)
        {
            // Needs the EventPageController instance for its template. The position set here is
            // temporary, because update_index sets the real one.
            m_go = Object.Instantiate(EventPageController.get_single().event_pref) as GameObject;
            m_go.transform.parent = _root;
            m_go.transform.localPosition = Vector3.one;
            m_go.transform.localScale = Vector3.one;

            //标题
            m_info = m_go.transform.FindChild("Info").GetComponent<UILabel>();
            m_time = m_go.transform.FindChild("Time").GetComponent<UILabel>();

            //按钮
            m_button = m_go.transform.FindChild("Button").gameObject;
            m_button_label = m_button.transform.FindChild("Label").GetComponent<UILabel>();

            m_sub_button = m_go.transform.FindChild("SubButton").gameObject;
            m_sub_button_label = m_sub_button.transform.FindChild("Label").GetComponent<UILabel>();

            m_pay_button = m_go.transform.FindChild("PayButton").gameObject;
            m_pay_button_label = m_pay_button.transform.FindChild("Label").GetComponent<UILabel>();

            m_pay_button_ex = m_go.transform.FindChild("PayButtonEx").gameObject;
            m_pay_button_label_ex = m_pay_button_ex.transform.FindChild("Label").GetComponent<UILabel>();

            m_background = m_go.transform.FindChild("Back").GetComponent<UISprite>();

            //数据
            m_event_msg = _info;
            m_go.SetActive(true);
            m_id = _info._id;
            // A message whose s field is 0 is treated as new.
            m_new = (_info.s == 0);
            // The raw t field is cast straight to NaEventSubType.
            m_sub_event_type = (NaEventSubType)(_info.t);


            //列表展示需要
            m_win_loss_obj = m_go.transform.FindChild("WinLoss").gameObject;

            //公用
            m_info.text = _info.m;
            // The message time is a Unix timestamp and is shown as a "yyyy-MM-dd" date.
            m_time.text = Utility.ConvertFromUnixTimestamp(_info.time).ToString("yyyy-MM-dd");
            m_att1 = _info.att;

            // A positive d shows both pay buttons, puts d on the extra pay button's label and
            // hides the normal button. Otherwise the normal button is shown and both pay buttons
            // are hidden.
            if (_info.d > 0)
            {
                m_pay_button.SetActive(true);
                m_pay_button_ex.SetActive(true);
                m_pay_button_label_ex.text = (_info.d).ToString();
                m_button.SetActive(false);
                m_isPay = true;
            }
            else
            {
                m_pay_button.SetActive(false);
                m_pay_button_ex.SetActive(false);
                m_button.SetActive(true);
                m_isPay = false;
            }

            // Runs last so subclasses see every field already filled.
            switch_state();
        }

        public virtual void update_index(int _index)
        {
            m_index = _index;
            // Rows are stacked 106 units apart going down: index 3 sits at y = -318.
            m_go.transform.localPosition = new Vector3(0, m_index * -106, 0);
            // Only the main button visible for this row is wired, PayButton to OnPay or Button to
            // OnClick. The sub button is always wired to OnSubClick. Each key is the row index
            // that the controller's handlers receive.
            if (m_isPay)
            {
                m_pay_button.GetComponent<UIButtonKeyMessage>().target = EventPageController.get_single().gameObject;
                m_pay_button.GetComponent<UIButtonKeyMessage>().functionName = "OnPay";
                m_pay_button.GetComponent<UIButtonKeyMessage>().key = _index;
            }
            else
            {
                m_button.GetComponent<UIButtonKeyMessage>().target = EventPageController.get_single().gameObject;
                m_button.GetComponent<UIButtonKeyMessage>().functionName = "OnClick";
                m_button.GetComponent<UIButtonKeyMessage>().key = _index;
            }

            m_sub_button.GetComponent<UIButtonKeyMessage>().target = EventPageController.get_single().gameObject;
            m_sub_button.GetComponent<UIButtonKeyMessage>().functionName = "OnSubClick";
            m_sub_button.GetComponent<UIButtonKeyMessage>().key = _index;
        }

        public abstract void switch_state();

        public abstract void click(bool _main);

        public void set_active(bool _active)
        {
            m_go.SetActive(_active);
        }

        public bool is_new()
        {
            return m_new;
        }

        public void set_readed()
        {
            // Clears the new flag, then reruns switch_state so the row redraws in its read state.
            m_new = false;
            switch_state();
        }

        public string get_id()
        {
            return m_id;
        }

        public NaEventSubType get_type()
        {
            return m_sub_event_type;
        }
    }
}
