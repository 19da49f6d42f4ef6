/*
 * Drives a ring of ten stars on a rotating root. set_star marks each star active, target or dummy
 * and sets a target angle of 20 degrees per lit star. update steps the angle toward that target
 * each frame. flash starts a 3.1 second countdown; when it ends, update moves the star count by
 * the stored delta, then shakes the panel and pushes skill tips and flying text. A 0.3 second tail
 * follows, and can_do reports true only once both timers are back at -1. stop resets the angle,
 * timers, panel position and stars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameCore;

namespace meltania
{
    public class PtStarPanel
    {
        /// <summary>
        /// Degrees per second; turning from 0 to 80 degrees takes 0.5 seconds.
        /// </summary>
        private const float mc_rotate_speed = 160;
        private List<PtStar> m_star_list = new List<PtStar>();
        private GameObject m_root;
        /// <summary>
        /// Starts at -1, so the first set_star call always differs from it and sets every star's
        /// state.
        /// </summary>
        private int m_current_star = -1;
        private float m_current_deg;
        private float m_target_deg;
        /// <summary>
        /// True turns by increasing the angle, false by decreasing it.
        /// </summary>
        private bool m_rotate_dir = true;
        /// <summary>
        /// Both timers count down in seconds and use -1 for idle, which can_do tests with exact
        /// equality.
        /// </summary>
        private float m_flash_tick = -1;
        private float m_over_tick = -1;
        /// <summary>
        /// Star delta given to flash; it is applied only when the flash countdown expires.
        /// </summary>
        private int m_level_value;
        private GameObject m_panel_go;

        public PtStarPanel(GameObject _root)
        {
            m_root = _root;

            // Stars are found by the child names Star1 to Star10, and each PtStar gets its 1-based
            // number.
            for (int i = 0; i < 10; i++)
            {
                PtStar star = new PtStar(m_root.transform.FindChild("Star" + (i + 1)), i + 1);
                m_star_list.Add(star);
            }

            m_panel_go = m_root.transform.parent.parent.FindChild("StarRoot").FindChild("BackPanel").gameObject;
        }

        /// <summary>
        /// Fills up to three ScreenTiper slots. For each of three skill kinds, a skill is listed
        /// when the card's star s has reached the start level configured for its quality and lies
        /// on an exact step of that kind's interval. The level shown is wholeLevel = (s - start) /
        /// interval + 1. For example, start 2, interval 3 and s 8 give 3, so the tip reads 2 to 3.
        /// </summary>
        private void SetStarUpExInfo()
        {
            NetworkFrame.Card card = StarUpgradePageController.get_single().GetCardAfter();
            int index = 0;
            int quality = card.card.q;

            int level0 = GameCore.NewStaticData.Instance.SystemQualityList[quality].config[(int)GameCore.SkillOpenType.OpenStar];
            int level1 = GameCore.NewStaticData.Instance.SystemQualityList[quality].config[(int)GameCore.SkillOpenType.CloseStarWaza];
            int level2 = GameCore.NewStaticData.Instance.SystemQualityList[quality].config[(int)GameCore.SkillOpenType.UpperSkill];

            int level0Inter = (int)GameCore.SkillOpenInterval.OpenStar;
            int level1Inter = (int)GameCore.SkillOpenInterval.CloseStarWaza;
            int level2Inter = (int)GameCore.SkillOpenInterval.UpperSkill;
            int wholeLevel = 0;
            // index counts the slots filled so far, while skills are read from fixed positions 0,
            // 1 and 2 of card.j.
            if(card.s >= level0 && (card.s - level0) % level0Inter == 0 && index < card.j.Count)
            {
                wholeLevel = ((card.s - level0) / level0Inter) + 1;
                NetworkFrame.Skill skill0 = card.j[0];
                if(skill0.i > 0 && skill0.lv > 0)
                {
                    ScreenTiper.get_single().set_star_up_ex_info(index, skill0.i, GameCore.NewStaticData.Instance.SkillDataList.GetElement(skill0.i)[skill0.lv - 1].n, wholeLevel - 1, wholeLevel);
                    index++;
                }
            }
            // The second skill kind is also listed only while the star count is below
            // StarSystem.SILVER.
            if (card.s >= level1 && (card.s - level1) % level1Inter == 0 && index < card.j.Count && card.s < (int)GameCore.StarSystem.SILVER)
            {
                wholeLevel = ((card.s - level1) / level1Inter) + 1;
                NetworkFrame.Skill skill1 = card.j[1];
                if (skill1.i > 0 && skill1.lv > 0)
                {
                    ScreenTiper.get_single().set_star_up_ex_info(index, skill1.i, GameCore.NewStaticData.Instance.SkillDataList.GetElement(skill1.i)[skill1.lv - 1].n, wholeLevel - 1, wholeLevel);
                    index++;
                }
            }
            if (card.s >= level2 && (card.s - level2) % level2Inter == 0 && index < card.j.Count)
            {
                wholeLevel = ((card.s - level2) / level2Inter) + 1;
                NetworkFrame.Skill skill2 = card.j[2];
                if (skill2.i > 0 && skill2.lv > 0)
                {
                    List<NetworkFrame.CommonSkillData> list = GameCore.NewStaticData.Instance.SkillDataList.GetElement(skill2.i);
                    ScreenTiper.get_single().set_star_up_ex_info(index, skill2.i, GameCore.NewStaticData.Instance.SkillDataList.GetElement(skill2.i)[skill2.lv - 1].n, wholeLevel - 1, wholeLevel);
                    index++;
                }
            }
            // Unused slots are reset with id -1 and empty text, so entries from an earlier upgrade
            // do not linger.
            for (int i = index; i < 3; i++)
            {
                ScreenTiper.get_single().set_star_up_ex_info(i, -1, string.Empty, 0, 0);
            }
        }

        public void update()
        {
            foreach(var star in m_star_list)
            {
                star.update();
            }
            
            // Exact float comparison works here because the clamps below assign the target value
            // exactly, which stops the rotation.
            if (m_current_deg != m_target_deg)
            {
                if (m_rotate_dir)
                {
                    m_current_deg += Time.deltaTime * mc_rotate_speed;
                    if(m_current_deg > m_target_deg)
                    {
                        m_current_deg = m_target_deg;
                    }
                }
                else
                {
                    m_current_deg -= Time.deltaTime * mc_rotate_speed;
                    if(m_current_deg < m_target_deg)
                    {
                        m_current_deg = m_target_deg;
                    }
                }
                m_root.transform.localRotation = Quaternion.Euler(0, 0, m_current_deg);
            }

            if(m_flash_tick > 0)
            {
                m_flash_tick -= Time.deltaTime;
                if (m_flash_tick <= 0)
                {
                    m_flash_tick = -1f;

                    // Applies the delta to the current count; set_star caps the result at 10.
                    set_star(m_current_star + m_level_value);

                    if (m_level_value != 0)
                    {
                        // Keeps can_do false for a short while after a change.
                        m_over_tick = 0.3f;

                        iTween.ShakePosition(m_panel_go, new Vector3(0.02f, 0.02f, 0f), 0.5f);
                        if (m_level_value > 0)
                        {
                            // skill_open takes precedence over skill_up, so at most one tip plays.
                            if (StarUpgradePageController.get_single().skill_open)
                            {
                                SetStarUpExInfo();
                                ScreenTiper.get_single().play(ScreenTiper.TipType.SKILL_OPEN, false);
                            }
                            else if (StarUpgradePageController.get_single().skill_up)
                            {
                                SetStarUpExInfo();
                                ScreenTiper.get_single().play(ScreenTiper.TipType.SKILL_UP, false);
                            }
                            StarUpgradePageController.get_single().ShowCardAttrChanges();
                            StarUpgradePageController.get_single().num_flyer.push("[4dff00]" + StarUpgradePageController.get_single().att_str, 100);
                            StarUpgradePageController.get_single().num_flyer.fly();
                        }
                    }
                    // A delta of zero or less counts as failure and shows red text, using Failed!
                    // when the localizer returns empty.
                    if (m_level_value <= 0)
                    {
                        string str = NLocalizer.get_single().get_info(9000009);
                        if (string.IsNullOrEmpty(str))
                        {
                            str = "Failed!";
                        }
                        StarUpgradePageController.get_single().num_flyer.push("[ff0000]" + str, 100);
                        StarUpgradePageController.get_single().num_flyer.fly();
                    }
                }

            }

            if(m_over_tick > 0)
            {
                m_over_tick -= Time.deltaTime;
                if(m_over_tick <= 0)
                {
                    // Restores the -1 idle sentinel that can_do requires.
                    m_over_tick = -1;
                }
            }
        }

        /// <summary>
        /// Stars below the new count become active, the star at the count becomes the target unless
        /// all ten are lit, and the rest become dummies. The call does nothing when the count is
        /// unchanged. For example, set_star(3) makes stars 0 to 2 active, star 3 the target and
        /// stars 4 to 9 dummies, with a target of 60 degrees.
        /// </summary>
        public void set_star(int _star)
        {
            if (_star > 10)
            {
                _star = 10;
            }

            if (_star != m_current_star)
            {
                m_current_star = _star;
                m_target_deg = m_current_star * 20;

                for (int i = 0; i < m_current_star; i++)
                {
                    m_star_list[i].switch_state(PtStarType.ACTIVE);
                }
                if (m_current_star < 10)
                {
                    m_star_list[m_current_star].switch_state(PtStarType.TARGET);
                }

                for (int i = m_current_star + 1; i < 10; i++)
                {
                    m_star_list[i].switch_state(PtStarType.DUMMY);
                }

                // The direction is fixed once per change, and update clamps the angle at the
                // target from this side.
                if(m_target_deg > m_current_deg)
                {
                    m_rotate_dir = true;
                }
                else
                {
                    m_rotate_dir = false;
                }
            }
        }

        /// <summary>
        /// Does nothing once all ten stars are lit. Otherwise it flashes the current target star,
        /// showing success when the delta is positive, and arms the 3.1 second countdown.
        /// </summary>
        public void flash(int _level_value)
        {
            if (m_current_star < 10)
            {
                m_star_list[m_current_star].flash(_level_value > 0);
                m_flash_tick = 3.1f;
                m_level_value = _level_value;
            }

        }

        public bool can_do()
        {
            return m_flash_tick == -1 && m_over_tick == -1;
        }

        public void stop()
        {
            // The rotation snaps back to zero at once instead of easing back.
            m_root.transform.localRotation = Quaternion.Euler(0, 0, 0);

            m_current_deg = m_target_deg = 0;
            m_flash_tick = -1;
            m_over_tick = -1;
            // Stops any running shake before the panel is put back at its fixed position.
            iTween.Stop(m_panel_go);
            m_panel_go.transform.localPosition = new Vector3(-99f, 82f, 0f);
            for (int i = 0; i < m_star_list.Count; i++)
            {
                // Only the first star is stopped with the flag set to true.
                m_star_list[i].stop(i == 0);
            }
            StarUpgradePageController.get_single().gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }
}
