/*
 * Abstract base for scrollable card lists that recycle a pool of at most 15 SelectCardUnit rows
 * over m_cards. The constructor finds the grid and scrollbar and starts with the shared card list.
 * filter_items replaces that list with the cards accepted by is_item_filter. list_check sorts
 * through the subclass, fills the first window with cards accepted by item_filiter and resets the
 * scrollbar. update, called each frame by the owner, shifts the window by up to five cards on
 * arrow keys or when the scrollbar nears either end, moving the grid 95 units per card. m_pref and
 * m_parent are not assigned here but are passed into every row.
 */
using UnityEngine;
using System.Collections.Generic;

namespace meltania
{
    public abstract class IMemberList
    {
        protected GameObject m_root;
        protected Transform m_member_root;

        protected GameObject m_pref;
        protected List<SelectCardUnit> m_member_list = new List<SelectCardUnit>();

        protected GameObject m_parent;
        protected SelectCardUnit m_current_card;

        /// <summary>
        /// The grid's starting local position; both reset methods restore it.
        /// </summary>
        private Vector3 mc_bpos = new Vector3(-390, 233, -2);

        protected const int maxCount = 10;
        /// <summary>
        /// The row pool holds 15 rows, and each scroll step moves at most 5 cards.
        /// </summary>
        private const int mc_max_num = 15;
        private const int mc_step_num = 5;

        private const float mc_reset_time = 0.1f;

        protected int mScrollIndex = 0;
        protected int mCount = 0;
        protected UIScrollBar ScrollBar;

        protected bool m_active = false;

        protected int m_index;
        private float m_scroll_record = -1;
        protected bool init = false;
        private float m_reset_tick = -1;

        /// <summary>
        /// The half-open range [m_bindex, m_eindex) of m_cards currently drawn. Row k shows
        /// m_cards[m_bindex + k].
        /// </summary>
        protected int m_bindex;
        protected int m_eindex;

        protected List<NetworkFrame.Card> m_cards;

        public IMemberList(GameObject _root)
        {
            m_root = _root;
            m_member_root = m_root.transform.FindChild("Window Root").FindChild("UIPanel (Clipped View)").FindChild("UIGrid");
            ScrollBar = m_root.transform.FindChild("Window Root").FindChild("Scroll Bar").GetComponent<UIScrollBar>();

            // Starts by referencing the shared GameInfo.Cards list itself; filter_items later
            // swaps in a separate list.
            m_cards = GameCore.GameInfo.Cards;
        }

        // 切换
        public virtual void switch_active(bool _active)
        {
            // Clears the texture handler on every switch, whether the list is activating or
            // deactivating.
            ResourceLoad.TextureHandler.Instance.Clear();
            m_active = _active;

            if (_active)
            {
                m_root.SetActive(true);
                list_check();
            }
            else
            {
                m_root.SetActive(false);
            }
        }

        public virtual bool is_item_filter(NetworkFrame.Card _card)
        {
            return true;
        }

        /// <summary>
        /// Builds a new list, so the shared GameInfo.Cards stays unchanged.
        /// </summary>
        public void filter_items()
        {
            m_cards = new List<NetworkFrame.Card>();
            foreach (NetworkFrame.Card _card in GameCore.GameInfo.Cards)
            {
                if (is_item_filter(_card))
                {
                    m_cards.Add(_card);
                }
            }

        }

        /// <summary>
        /// Full view: the panel sits at y 0 with a 790x480 clip. reset_pos_4 instead lowers the
        /// panel to y -48 and clips to 390 high at offset 48.
        /// </summary>
        protected void reset_pos()
        {
            m_member_root.localPosition = mc_bpos;
            m_member_root.parent.localPosition = new Vector3(m_member_root.parent.localPosition.x, 0, m_member_root.parent.localPosition.z);
            m_member_root.parent.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 790, 480);
        }

        protected void reset_pos_4()
        {
            m_member_root.localPosition = mc_bpos;
            m_member_root.parent.localPosition = new Vector3(m_member_root.parent.localPosition.x, -48, m_member_root.parent.localPosition.z);
            m_member_root.parent.GetComponent<UIPanel>().clipRange = new Vector4(0, 48, 790, 390);
        }

        /// <summary>
        /// Changes only the clip height: 390 when num is 4, otherwise 480.
        /// </summary>
        protected void reset_panel_clip_range(int num)
        {
            Vector4 _range = m_member_root.parent.GetComponent<UIPanel>().clipRange;
            if (num == 4)
            {
                m_member_root.parent.GetComponent<UIPanel>().clipRange = new Vector4(_range.x , _range.y , _range.z , 390);
            }
            else
            {
                m_member_root.parent.GetComponent<UIPanel>().clipRange = new Vector4(_range.x, _range.y, _range.z, 480);
            }
        }

        // 检查
        public bool get_active()
        {
            return m_active;
        }

        /// <summary>
        /// Rows are filled until 15 cards pass item_filiter. repick then redraws rows from
        /// m_cards[0] up to m_eindex, and the scrollbar returns to the top.
        /// </summary>
        public void list_check()
        {
            init = true;
            sort();

            m_bindex = 0;
            m_eindex = 0;

            hide_all_members();
            foreach (NetworkFrame.Card _card in m_cards)
            {
                if (item_filiter(_card))
                {
                    add_item(_card, m_eindex);

                    m_eindex++;
                    if (m_eindex >= mc_max_num)
                        break;
                }
            }
            repick();

            ScrollBar.scrollValue = 0;
        }

        public virtual void mclick(int _index)
        {
            m_index = _index;
        }
        // 显示卡片列表

        protected void hide_all_members()
        {
            for (int i = 0; i < m_member_list.Count; i++)
            {
                m_member_list[i].set_hide(true);
            }
        }

        /// <summary>
        /// The pool grows lazily. Callers pass consecutive indices starting at 0, so adding one row
        /// per call is enough to cover each index.
        /// </summary>
        protected void add_item(NetworkFrame.Card _card, int _index)
        {
            if (m_member_list.Count <= _index)
            {
                m_member_list.Add(new SelectCardUnit(m_pref, m_member_root));

            }
            m_member_list[_index].set_hide(false);

            PlayerCardModel pcm = new PlayerCardModel();
            pcm.update_info(_card, _index, m_parent, null);

            m_member_list[_index].update_info(pcm);
            item_check(_card, m_member_list[_index]);
        }

        public virtual bool item_filiter(NetworkFrame.Card _card)
        {
            return true;
        }

        public abstract void info_click(int _index);

        public abstract void item_check(NetworkFrame.Card _card, SelectCardUnit _scu);

        /// <summary>
        /// Rewrites rows 0 to m_eindex - m_bindex - 1 with the cards in the current window.
        /// </summary>
        private void repick()
        {
            int _page = 0;
            for (int i = m_bindex; i < m_eindex; i++)
            {
                add_item(m_cards[i], _page);
                _page++;
            }
        }

        /// <summary>
        /// Moves the window back by up to 5 cards, clamped at 0. For example, with m_bindex 3 the
        /// step is 3, giving window [0, 12) from [3, 15), and the grid moves up 285.
        /// </summary>
        private void step_up()
        {
            int _step = m_bindex - mc_step_num;
            if (_step < 0)
            {
                _step = 0;
            }

            int _sed = m_bindex - _step;

            if (_sed > 0)
            {
                m_bindex -= _sed;
                m_eindex -= _sed;
                repick();
                m_member_root.localPosition += new Vector3(0, _sed * 95, 0);
            }
        }

        /// <summary>
        /// Moves the window forward, clamped at the card count. For example, with m_eindex 15 and
        /// 18 cards the step is 3, giving window [3, 18), and the grid moves down 285.
        /// </summary>
        private void step_down()
        {
            int _step = m_eindex + mc_step_num;
            if (_step >= m_cards.Count)
            {
                _step = m_cards.Count;
            }

            int _sed = _step - m_eindex;

            if (_sed > 0)
            {
                m_bindex += _sed;
                m_eindex += _sed;
                repick();
                m_member_root.localPosition += new Vector3(0, _sed * (-95), 0);
            }

        }


        public abstract void sort();

        /// <summary>
        /// Does nothing until the pool holds 15 rows, so shorter lists never page. m_scroll_record
        /// starts at -1, so the first frame counts as a scroll change. Past 0.95 the window steps
        /// down; below 0.15 it steps up.
        /// </summary>
        public virtual void update()
        {
            if (m_member_list.Count < mc_max_num)
                return;

            if (m_reset_tick > 0)
            {
                m_reset_tick -= Time.deltaTime;
                if (m_reset_tick <= 0)
                {
                    m_reset_tick = -1;
                }
                else
                {
                    reset_pos();
                }
            }

            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                step_up();
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                step_down();
            }


            if (m_scroll_record != ScrollBar.scrollValue)
            {
                m_scroll_record = ScrollBar.scrollValue;

                if (ScrollBar.scrollValue > 0.95f)
                {
                    step_down();
                }

                if (ScrollBar.scrollValue < 0.15f)
                {
                    step_up();
                }

            }


        }



    }


}
