/*
 * Builds one row showing last season's ladder result. It instantiates the prefab held by
 * LadderSeasonAwarder under the given root, fills in the rank and season labels, shows up to four
 * reward items and picks the rank badge. release removes the row again.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;

public class LadderLastReward {
    GameObject m_go;
    UISprite m_rank_pic;
    UISprite m_rank_num_pic;
    UILabel m_rank_num_label;
    UILabel m_season_num_label;
    UILabel m_no_reward_label;
    UIGrid m_grid;

    List<ItemGroupInfoItem> item_list;

    public LadderLastReward(Transform _root, int _index, LastReward _reward, string _ladder_str, int _rank) {
        m_grid = _root.GetComponent<UIGrid>();
        item_list = new List<ItemGroupInfoItem>();
        m_go = GameObject.Instantiate(LadderSeasonAwarder.get_single().LadderLastRewardPref) as GameObject;
        m_go.transform.parent = _root;
        m_go.transform.localPosition = Vector3.zero;
        m_go.transform.localScale = Vector3.one;
        m_rank_pic = m_go.transform.FindChild("RankPic").GetComponent<UISprite>();
        m_rank_num_pic = m_go.transform.FindChild("RankNumPic").GetComponent<UISprite>();
        m_rank_num_label = m_go.transform.FindChild("RankNum").GetComponent<UILabel>();
        m_rank_num_label.text = _rank.ToString();
        m_no_reward_label = m_go.transform.FindChild("Msg").GetComponent<UILabel>();
        m_no_reward_label.enabled = false;
        m_season_num_label = m_go.transform.FindChild("Season").FindChild("Label").GetComponent<UILabel>();
        // The season number is put into the localized format string that NLocalizer returns for
        // 51027.
        m_season_num_label.text = string.Format(NLocalizer.get_single().get_info(51027), _reward.seas);
        // Every item slot in the prefab is collected and then hidden, so only the slots filled
        // below become visible.
        foreach(var item in m_go.GetComponentsInChildren<ItemGroupInfoItem>()) {
            item_list.Add(item);
        }

        foreach(var item in item_list) {
            item.gameObject.SetActive(false);
        }
        int index = 0;
        // Ranks below 500 show their rewards; any other rank hides AwardRoot and shows the message
        // label.
        if (_rank < 500) {
            if (_reward.i != null) {
                foreach (var reward in _reward.i) {
                    // Entries whose a is not positive are skipped and use up no slot; slots are
                    // filled in order and stop after four.
                    if (reward.a > 0) {
                        if (index >= 4)
                            break;
                        // The icon id is the first entry of reward.icon, or 0 when the list is
                        // null or empty.
                        item_list[index].Show(new ShowElement(reward.icon!=null&&reward.icon.Count>0?reward.icon[0]:0, reward.n,
                            reward.a, reward.q),
                            true, true, false);
                        item_list[index].gameObject.SetActive(true);
                        // Card rewards get an enabled collider and a key message that calls
                        // card_click on LadderSeasonAwarder with the icon id as key; for other
                        // rewards the collider is turned off, so they cannot be clicked.
                        if (NewStaticData.Instance.IsCardByID(reward.icon != null && reward.icon.Count > 0 ? reward.icon[0] : 0)) {
                            item_list[index].transform.GetComponent<BoxCollider>().enabled = true;
                            UIButtonKeyMessage new_msg = item_list[index].transform.GetComponent<UIButtonKeyMessage>();
                            new_msg.target = LadderSeasonAwarder.get_single().gameObject;
                            new_msg.functionName = "card_click";
                            new_msg.key = reward.icon[0];
                        }
                        else {
                            item_list[index].transform.GetComponent<BoxCollider>().enabled = false;
                        }
                        ++index;
                    }
                }
            }
        }
        else {
            m_go.transform.FindChild("AwardRoot").gameObject.SetActive(false);
            m_no_reward_label.text = "You have no corresponding rewards in this season.";
            m_no_reward_label.enabled = true;
        }

        // Defaults for the badge position and the number sprite; the branches below override them
        // as needed.
        m_rank_pic.transform.localPosition = new Vector3(-380, 29, 0);
        m_rank_num_pic.enabled = true;
        m_rank_num_label.enabled = false;
        // Ranks 1 to 3 get their own badge and number sprites. Ranks 4 to 499 use a generic badge
        // moved up 5 units and show the number in the label, so rank 7 shows "Ladder_icon_four"
        // with the text 7. Rank 500 and above hide the badge and show only the label.
        if (_rank == 1) {
            m_rank_pic.spriteName = "paiming_jinpai";
            m_rank_num_pic.spriteName = "paiming_one1";
        }
        else if (_rank == 2) {
            m_rank_pic.spriteName = "paiming_yinpai";
            m_rank_num_pic.spriteName = "paiming_tow2";
        }
        else if (_rank == 3) {
            m_rank_pic.spriteName = "paiming_tongpai";
            m_rank_num_pic.spriteName = "paiming_three3";
        }
        else if(_rank < 500) {
            m_rank_pic.spriteName = "Ladder_icon_four";
            m_rank_pic.transform.localPosition = new Vector3(-380, 34, 0);
            m_rank_num_pic.enabled = false;
            m_rank_num_label.enabled = true;
        }
        else {
            m_rank_pic.gameObject.SetActive(false);
            m_rank_num_pic.enabled = false;
            m_rank_num_label.enabled = true;
        }
        // Resizes the badge to the native size of its new sprite.
        m_rank_pic.MakePixelPerfect();
    }

    public void release() {
        // Destroy only takes effect at the end of the frame, so the row is deactivated first to
        // hide it at once.
        m_go.SetActive(false);
        GameObject.Destroy(m_go);
    }
}
