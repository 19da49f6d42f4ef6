/*
 * Drives the league reward page. Awake builds four LeagueAward cards from one template in the
 * scene, and the first enable fills them from LeagueDatar.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueAwarder : Page {
    bool m_init = false;
    UILabel m_name;
    List<LeagueAward> m_award_list = new List<LeagueAward>();
 
    void Awake()
    {
        m_name = transform.FindChild("Name").GetComponent<UILabel>();
        GameObject award = transform.FindChild("AwardItem").gameObject;
        m_award_list.Add(award.GetComponent<LeagueAward>());
        // Three clones are placed 200 units apart along x from the template, giving offsets 0,
        // 200, 400 and 600.
        for (int i = 1; i < 4; i++ )
        {
            GameObject n_award = Object.Instantiate(award) as GameObject;
            n_award.transform.parent = award.transform.parent;
            n_award.transform.localPosition = award.transform.localPosition + new Vector3(i * 200, 0, 0);
            m_award_list.Add(n_award.GetComponent<LeagueAward>());
        }
        for(int i =0;i<4;i++)
        {
            m_award_list[i].set_info(i);
        }
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("paiming_pic_background", isAnim: isAnim);

        // Only the first enable fills the cards, so data changed later in LeagueDatar is not shown
        // by this instance.
        if (m_init == false)
        {
            set_info(LeagueDatar.base_info, LeagueDatar.league_name);
            m_init = true;
        }
    }

    public void set_info(NetworkFrame.LeagueMsgDataRoot lmdr, int _n)
    {
        m_name.text = string.Format(NLocalizer.get_single().get_info(51029), _n);
        // Groups map to cards by position, so group.Count must not exceed the four cards built in
        // Awake.
        for (int i = 0; i < lmdr.group.Count; i++)
        {
            m_award_list[i].set_data(lmdr.group[i]);
        }
    }

    void enter_root()
    {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.CLOSE_LEAGUE_AWARD_INFO);
        UIManager.UIHandler.Instance.ShowPage("LeaguePage");
    }
}
