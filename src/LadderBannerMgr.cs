/*
 * Slides two banners under one root in and out of view every ten seconds and fills three card
 * slots on the second banner from the current ladder season's rewards. refresh_info reads the
 * shared LadderDatar.season_info and rebuilds the slots only when the season id changes. update
 * must be called once per frame, because it is the only place the swap timer advances.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;

public class LadderBannerMgr {
    const float mc_time = 10f;
    GameObject m_root;
    GameObject m_b1;
    GameObject m_b2;
    /// <summary>
    /// Starts at -1 so that the first non-null season info always triggers a rebuild.
    /// </summary>
    int m_season_id = -1;
    bool m_side = true;
    /// <summary>
    /// Starts at the full interval, so the first swap happens ten seconds after construction;
    /// m_side true means Banner1 is the one in view.
    /// </summary>
    float m_tick = mc_time;
    public LadderBannerMgr(GameObject _root) {
        m_root = _root;
        m_b1 = m_root.transform.FindChild("Banner1").gameObject;
        m_b2 = m_root.transform.FindChild("Banner2").gameObject;
    }
    public void refresh_info() {
        // When season_info is null or its id matches the cached one, nothing changes and the slots
        // keep their earlier content.
        if (LadderDatar.season_info !=null && LadderDatar.season_info._id != m_season_id) {
            m_season_id = LadderDatar.season_info._id;
            List<int> _reward_list = new List<int>();
            foreach(var reward in LadderDatar.season_info.reward) {
                if (reward.i != null) {
                    foreach(var items in reward.i) {
                        foreach(var item in items.i) {
                            // Keeps each distinct item id whose static type is Player0 or Player1,
                            // in the order it is met; a repeated id is skipped.
                            if(NewStaticData.Instance.GetType(item.i) == StaticDataType.Player0 ||
                            NewStaticData.Instance.GetType(item.i) == StaticDataType.Player1) {
                                if (!_reward_list.Contains(item.i))
                                    _reward_list.Add(item.i);
                            }
                        }
                    }
                }
            }
            // Only the first three collected ids are shown; with fewer than three, the unused
            // slots keep whatever they showed before. The layout comes from the first element of
            // the card data's c.
            if (_reward_list.Count > 0) {
                var card_data = NewStaticData.Instance.PlayerDataList.GetElement(_reward_list[0]);
                m_b2.transform.FindChild("Card1").GetComponent<CardShower>().set_info(card_data, (LayoutPosition)card_data.c[0]);
            }
            if (_reward_list.Count > 1) {
                var card_data = NewStaticData.Instance.PlayerDataList.GetElement(_reward_list[1]);
                m_b2.transform.FindChild("Card2").GetComponent<CardShower>().set_info(card_data, (LayoutPosition)card_data.c[0]);
            }
            if (_reward_list.Count > 2) {
                var card_data = NewStaticData.Instance.PlayerDataList.GetElement(_reward_list[2]);
                m_b2.transform.FindChild("Card3").GetComponent<CardShower>().set_info(card_data, (LayoutPosition)card_data.c[0]);
            }
        }
    }
    public void update() {
        m_tick -= Time.deltaTime;
        // The tick is reset to the constant rather than carrying over the overshoot, so each cycle
        // can run one frame long.
        if (m_tick<=0) {
            m_tick = mc_time;
            m_side = !m_side;
            // The banner coming into view moves to local origin while the other moves 400 units
            // aside (Banner2 to +400, Banner1 to -400), both over 0.5 seconds.
            if (m_side) {
                iTween.MoveTo(m_b1, iTween.Hash("position", Vector3.zero, "time", 0.5f, "islocal", true, "ignoretimescale", false));
                iTween.MoveTo(m_b2, iTween.Hash("position", new Vector3(400.0f, 0, 0), "time", 0.5f, "islocal", true, "ignoretimescale", false));
            }
            else {
                iTween.MoveTo(m_b2, iTween.Hash("position", Vector3.zero, "time", 0.5f, "islocal", true, "ignoretimescale", false));
                iTween.MoveTo(m_b1, iTween.Hash("position", new Vector3(-400.0f, 0, 0), "time", 0.5f, "islocal", true, "ignoretimescale", false));
            }
        }
    }
}
