/*
 * Lists cards for the player to pick one for a star upgrade. It builds on IMemberList and takes
 * its parent object and head prefab from the page controller. item_check decides which entries can
 * be picked. sort flags the current card before sorting GameInfo.Cards with the shared comparer. A
 * click on a pickable entry sets it as the card to upgrade and enters the upgrade root.
 */
using System;
using UnityEngine;
using GameCore;
using NetworkFrame;
using UIManager;
namespace meltania
{
    public class StarUpgradeMemberListSys : IMemberList
    {
        private const int max_star = 10;

        /// <summary>
        /// The page controller must exist before construction, because the parent and prefab are
        /// read from it.
        /// </summary>
        public StarUpgradeMemberListSys(GameObject _root) : base(_root)
        {
            m_parent = StarUpgradePageController.get_single().gameObject;
            m_pref = StarUpgradePageController.get_single().HeadPref;
        }

        /// <summary>
        /// The ENTER_STAR_CHOOSE event is sent only when the list is activated, not when it is
        /// hidden.
        /// </summary>
        public void switch_active(bool _active)
        {
            base.switch_active(_active);
            if(_active)
            {
                ClientEventSys.get_single().send_event(ClientEventType.ENTER_STAR_CHOOSE);
            }
        }

        public override void item_check(global::NetworkFrame.Card _card, SelectCardUnit _scu)
        {
            if (StarUpgradePageController.get_single().get_current_card() == _card)
            {
                _scu.set_current_select();
                _scu.set_can_select(false);
                _scu.set_tip(string.Empty, false);
            }
            else if (_card.s >= GameCore.GameInfo.get_card_max_star(_card) || _card.s == max_star)
            {
                _scu.set_tip(NLocalizer.get_single().get_info(163), false);
                _scu.set_can_select(false);
            }
            else
            {
                _scu.set_tip(string.Empty, false);
                _scu.set_can_select(true);
            }
        }

        public override void sort()
        {
            foreach(var card in GameInfo.Cards)
            {
                if (StarUpgradePageController.get_single().get_current_card() == card)
                {
                    // The comparer receives the current card flagged with sort_value 1 and every
                    // other card with 0.
                    card.sort_value = 1;
                }
                else
                {
                    card.sort_value = 0;
                }
            }
            GameCore.GameInfo.Cards.Sort(new Comparison<global::NetworkFrame.Card>(GameCore.GameInfo._compass));
        }

        public override void mclick(int _index)
        {
            // During a guide, only the first entry responds to clicks.
            if (NaGuider.get_single().is_in_guide() && _index != 0)
                return;
            
            // m_current_card is updated even when the clicked entry cannot be selected.
            m_current_card = m_member_list[_index];
            if (m_member_list[_index].get_can_select())
            {
                StarUpgradePageController.get_single().set_upgrade_player(m_current_card.get_raw_card(), false);
                StarUpgradePageController.get_single().enter_root();
            }
        }

        public override void info_click(int _index)
        {
            // Opens the card info view in CS_SCAN style for the entry at that index.
            UIHandler.Instance.ShowControl("CardInfoControl",
                delegate(GameObject control) {
                    control.GetComponent<CardInfoController>().SetInfo(m_member_list[_index].get_raw_card(), ControlStyle.CS_SCAN, 0, false);
                }
            );
        }
    }
}
