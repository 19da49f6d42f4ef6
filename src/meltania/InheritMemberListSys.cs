/*
 * Builds and pages the card picker for the inherit screen. set_choose_type says whether the main
 * card or the data card is being picked, and switch_active(true) shows the picker and rebuilds it
 * in list_check. The rebuild ranks the current choice, filters the cards, marks each one pickable
 * or blocked with a tip, and reuses a growing pool of SelectCardUnit rows. mclick hands a pickable
 * card to the InheritPageController singleton and returns to its root view. update, called from
 * outside, keeps at most ten rows enabled and slides that window one row when the scroll bar
 * reaches an end.
 */
using UnityEngine;
using System.Collections.Generic;

namespace meltania
{
    public class InheritMemberListSys
    {
        public enum ChooseType
        {
            OP_CARD,
            DATA_CARD,
        }

        private ChooseType m_choose_type;
        private GameObject m_root;
        /// <summary>
        /// If any named child is missing, the next call in the chain runs on null and throws.
        /// </summary>
        public InheritMemberListSys(GameObject _root)
        {
            m_root = _root;
            m_member_root = m_root.transform.FindChild("Window Root").FindChild("UIPanel (Clipped View)").FindChild("UIGrid");
            ScrollBar = m_root.transform.FindChild("Window Root").FindChild("Scroll Bar").GetComponent<UIScrollBar>();
            mTiper = m_root.transform.FindChild("Tip").GetComponent<UILabel>();
        }

        private Transform m_member_root;


        private List<SelectCardUnit> m_member_list = new List<SelectCardUnit>();

        /// <summary>
        /// Size of the enabled window; mScrollIndex is its first row and mCount is the number of
        /// rows filled by the last rebuild.
        /// </summary>
        private const int maxCount = 10;
        private int mScrollIndex = 0;
        private int mCount = 0;
        private UIScrollBar ScrollBar;
        private UILabel mTiper;
        public void set_choose_type(ChooseType _type)
        {
            m_choose_type = _type;
            switch (m_choose_type)
            {
                case ChooseType.OP_CARD:
                    mTiper.enabled = false;
                    break;
                case ChooseType.DATA_CARD:
                    mTiper.enabled = true;
                    break;
            }
        }
        public void switch_active(bool _active)
        {
            if (_active == true)
            {
                m_root.SetActive(true);

                list_check();
            }
            else
            {
                m_root.SetActive(false);
            }
        }

        /// <summary>
        /// Set by each rebuild so that update first walks the window back to the top.
        /// </summary>
        private bool init = false;
        private void list_check()
        {
            init = true;
            int _index = 0;

            // First pass sets sort_value to 1 for the card already holding the role being chosen
            // and 0 for the rest, as a key for the sort; picking a main card also clears any data
            // card.
            foreach (NetworkFrame.Card item in GameCore.GameInfo.Cards)
            {
                if (m_choose_type == ChooseType.OP_CARD)
                {
                    if (InheritPageController.get_single().get_data_card() != null)
                    {
                        InheritPageController.get_single().set_data_card(null);
                    }
                    if (InheritPageController.get_single().is_main_card(item) == true)
                    {
                        item.sort_value = 1;
                    }
                    else
                    {
                        item.sort_value = 0;
                    }
                }
                else
                {
                    if (InheritPageController.get_single().is_data_card(item) == true)
                    {
                        item.sort_value = 1;
                    }
                    else
                    {
                        item.sort_value = 0;
                    }
                }
            }


            GameCore.GameInfo.Cards.Sort(GameCore.GameInfo._compass);
            foreach (NetworkFrame.Card item in GameCore.GameInfo.Cards)
            {
                // Only cards of quality 3 or above are listed, and a card holding the other role
                // is skipped.
                if (item.card.q < 3)
                    continue;

                if (m_choose_type == ChooseType.OP_CARD)
                {
                    if (InheritPageController.get_single().is_data_card(item) == true)
                    {
                        continue;
                    }
                }
                else if (m_choose_type == ChooseType.DATA_CARD)
                {
                    if (InheritPageController.get_single().is_main_card(item) == true)
                    {
                        continue;
                    }
                }

                // Rows are created only when the pool is too short and are reused afterwards;
                // _index counts listed cards, not all cards.
                if (m_member_list.Count <= _index)
                {
                    m_member_list.Add(new SelectCardUnit(InheritPageController.get_single().HeadPref, m_member_root));
                }

                PlayerCardModel _model = new PlayerCardModel();
                _model.update_info(item, _index, InheritPageController.get_single().gameObject, null);

                m_member_list[_index].update_info(_model);
                m_member_list[_index].set_enable(true);

                // Main-card rules: the current main card is marked selected but cannot be picked
                // again; a card in training or already at its maximum level is blocked with a tip;
                // anything else can be picked.
                if (m_choose_type == ChooseType.OP_CARD)
                {
                    if (InheritPageController.get_single().is_main_card(item) == true)
                    {
                        m_member_list[_index].set_current_select();
                        m_member_list[_index].set_can_select(false);
                        m_member_list[_index].set_tip(string.Empty, false);
                    }
                    else
                    {
                        if (PlayerTrainDatar.m_train_list.Contains( item._id) == true)
                        {
                            m_member_list[_index].set_tip(NLocalizer.get_single().get_element(168).get_info(), false);
                            m_member_list[_index].set_can_select(false);
                        }
                        else
                        {
                            if (item.lv >= GameCore.GameInfo.get_card_max_lv(item))
                            {
                                m_member_list[_index].set_can_select(false);
                                m_member_list[_index].set_tip(NLocalizer.get_single().get_info(204002), false);
                            }
                            else
                            {
                                m_member_list[_index].set_tip(string.Empty, false);
                                m_member_list[_index].set_can_select(true);
                            }
                        }
                    }
                }
                else if (m_choose_type == ChooseType.DATA_CARD)
                {
                    // Data-card rules, first match wins: already the data card; c below 5; level
                    // not above the main card's, so with main at 40 a candidate at 40 is blocked;
                    // in training; equal to m_starup; equal to m_awake. Reads the main card's
                    // level, so a main card must be chosen first.
                    if (InheritPageController.get_single().is_data_card(item) == true)
                    {
                        m_member_list[_index].set_current_select();
                        m_member_list[_index].set_can_select(false);
                        m_member_list[_index].set_tip(string.Empty, false);
                    }
                    else
                    {
                        if (item.c < 5)
                        {
                            m_member_list[_index].set_tip(NLocalizer.get_single().get_element(570).get_info(), false);
                            m_member_list[_index].set_can_select(false);
                        }  
                        else
                        {
                            if (item.lv <= InheritPageController.get_single().get_main_card().lv)
                            {
                                m_member_list[_index].set_tip(NLocalizer.get_single().get_info(53265), false);
                                m_member_list[_index].set_can_select(false);
                            }
                            else
                            {
                                if (PlayerTrainDatar.m_train_list.Contains(item._id) == true)
                                {
                                    m_member_list[_index].set_tip(NLocalizer.get_single().get_element(168).get_info(), false);
                                    m_member_list[_index].set_can_select(false);
                                }
                                else
                                {
                                    if (PlayerTrainDatar.m_starup == item._id)
                                    {
                                        m_member_list[_index].set_tip(NLocalizer.get_single().get_element(9000364).get_info(), false);
                                        m_member_list[_index].set_can_select(false);
                                    }
                                    else
                                    {
                                        if (PlayerTrainDatar.m_awake == item._id)
                                        {
                                            m_member_list[_index].set_tip(NLocalizer.get_single().get_element(9000365).get_info(), false);
                                            m_member_list[_index].set_can_select(false);
                                        }
                                        else
                                        {
                                            m_member_list[_index].set_tip(string.Empty, false);
                                            m_member_list[_index].set_can_select(true);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }


                // Only the first ten listed rows stay enabled after a rebuild; update pages the
                // others in.
                if (_index < maxCount)
                {
                    m_member_list[_index].set_enable(true);
                }
                else
                {
                    m_member_list[_index].set_enable(false);
                }

                _index++;

            }

            // Pool rows left over from a longer earlier list are hidden.
            for (int i = _index; i < m_member_list.Count; i++)
            {
                m_member_list[i].set_enable(false);
            }
            mCount = _index;

            ScrollBar.scrollValue = 0;
        }

        /// <summary>
        /// Rows marked not pickable are ignored.
        /// </summary>
        public void mclick(int _index)
        {
            if (m_member_list[_index].get_can_select() == false)
                return;

            switch (m_choose_type)
            {
                case ChooseType.OP_CARD:
                    {
                        InheritPageController.get_single().set_main_card(m_member_list[_index].get_raw_card());
                        InheritPageController.get_single().enter_root();
                    }
                    break;
                case ChooseType.DATA_CARD:
                    {
                        InheritPageController.get_single().set_data_card(m_member_list[_index].get_raw_card());
                        InheritPageController.get_single().enter_root();
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the card info control in scan mode for the row's card once the control is ready.
        /// </summary>
        public void info_click(int _index)
        {
            UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
            {
                control.GetComponent<CardInfoController>().SetInfo(m_member_list[_index].get_raw_card(), UIManager.ControlStyle.CS_SCAN);
            });
        }

        /// <summary>
        /// Moves the window at most one row per call. After a rebuild, init holds the bar at the
        /// top, so the block below steps mScrollIndex back toward 0 one row per call, and the call
        /// that finds it at 0 clears init. Otherwise fewer than ten cards means no paging. At the
        /// bottom, the next row is enabled and the first one is disabled: with 14 cards, the window
        /// moves from rows 0-9 to rows 4-13 over four calls.
        /// </summary>
        public void update()
        {
            if (init)
            {
                if (mScrollIndex > 0)
                {
                    ScrollBar.scrollValue = 0;
                }
                else
                {
                    init = false;
                    ScrollBar.scrollValue = 0;
                }
            }
            else if (mCount < maxCount)
                return;

            if (ScrollBar.scrollValue == 0)
            {
                if (mScrollIndex > 0)
                {
                    m_member_list[--mScrollIndex].set_enable(true);
                    m_member_list[mScrollIndex + maxCount].set_enable(false);
                }
            }
            else if (ScrollBar.scrollValue == 1)
            {
                if ((mScrollIndex + maxCount) < mCount)
                {
                    m_member_list[mScrollIndex + maxCount].set_enable(true);
                    m_member_list[mScrollIndex].set_enable(false);
                    ++mScrollIndex;
                }
            }
        }
    }
}
