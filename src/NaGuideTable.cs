/*
 * Runs a one-time team-picking table for a guide sequence: a prefab is built lazily under the
 * given parent, slides in from above the screen, and shows five seed cards. A selected card is
 * focused and described; confirming it locks input, hands one fight card to the chosen card, and
 * fills the other four fight cards from a five-entry block of that seed's team list. Timers in
 * update then scale the table background, slide the table out after 4 seconds, and one second
 * later ask NaGuider to create the chosen team. update must be called every frame for any of these
 * timed steps to run.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaGuideTable
{
    private const float mc_move_time = 1f;
    /// <summary>
    /// Spacing between cloned cards: clone i (0 to 3) sits at the original's x plus 180*(i+1), so
    /// offsets 180, 360, 540 and 720 give five cards in a row.
    /// </summary>
    private const float mc_card_dis = 180.0f;
    private const float mc_delay_time = 0.1f;
    /// <summary>
    /// Base delay for fight card fade-in; card i waits i*0.1+2.5 seconds, so 2.5, 2.6, 2.7 and 2.8.
    /// </summary>
    private const float mc_delay_raw_time = 2.5f;
    private const float mc_table_scale = 1.3f;
    private const float mc_over_time = 4.0f;
    private const float mc_finish_time = 0.5f;
    private const float mc_shake_time = 1.0f;
    private bool m_init = false;
    private GameObject m_go = null;
    private Transform m_parent = null;
    private Vector3 m_out_pos = Vector3.zero;

    private GameObject m_card_go = null;
    private List<NaGuideCard> m_card_list = new List<NaGuideCard>();
    /// <summary>
    /// -1 means no card is selected; card_select_b reads it to unfocus the previous card, and
    /// card_ok_b and update use it to index the seed tables.
    /// </summary>
    private int m_card_index = -1;
    private GameObject m_fight_card_go = null;
    private List<NaGuideFightCard> m_fight_list = new List<NaGuideFightCard>();
    private int m_team_index = 0;

    private GameObject m_table = null;
    private UITexture m_raw_back = null;
    private UITexture m_end_back = null;
    private bool m_fade_out = false;
    /// <summary>
    /// Countdown of the current background scale phase; a value at or below zero means no scaling
    /// runs.
    /// </summary>
    private float m_tick = -1.0f;
    private float m_tabel_scale_time = mc_move_time;

    private GuiderTableInfoer m_infoer = null;

    /// <summary>
    /// Set once a card is confirmed; after that card_select_b and card_ok_b return at once.
    /// </summary>
    private bool m_over = false;
    private float m_over_tick = -1.0f;
    private float m_finish_tick = -1.0f;

    public NaGuideTable(Transform _p)
    {
        m_parent = _p;
    }

    /// <summary>
    /// Builds the table from the prefab only while m_go is null, then finds its child parts and
    /// clones four extra fight cards; it returns early if the table exists or the prefab fails to
    /// load, so the setup below runs once per created table.
    /// </summary>
    private void check()
    {
        if (m_go == null)
        {
            GameObject lo_ressource = Resources.Load("Prefabs/Others/Table") as GameObject;
            if (lo_ressource != null)
            {
                m_go = GameObject.Instantiate(lo_ressource) as GameObject;
                m_go.transform.parent = m_parent;
                m_go.transform.localScale = Vector3.one;
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        m_go.transform.localPosition = new Vector3(0f, 0f, 100f);
        // Starts 300 units above the screen height so the table is out of view until fade(true)
        // moves it to y 0.
        m_out_pos = new Vector3(0.0f, Screen.height + 300, 20.0f);
        m_go.transform.localPosition = m_out_pos;
        m_card_go = m_go.transform.FindChild("Card").gameObject;
        m_card_list.Clear();
        m_card_list.Add(m_card_go.GetComponent<NaGuideCard>());

        m_table = m_go.transform.FindChild("BackRoot").gameObject;
        m_raw_back = m_table.transform.FindChild("Raw").GetComponent<UITexture>();
        m_end_back = m_table.transform.FindChild("End").GetComponent<UITexture>();

        m_fight_card_go = m_go.transform.FindChild("FightCard").gameObject;
        m_fight_list.Clear();
        m_fight_list.Add(m_fight_card_go.GetComponent<NaGuideFightCard>());
        // Makes five fight cards in total, the original plus four clones laid out in the same row
        // spacing as the seed cards.
        for (int i = 0; i < 4; ++i)
        {
            GameObject lo_other = GameObject.Instantiate(m_fight_card_go) as GameObject;
            lo_other.transform.parent = m_fight_card_go.transform.parent;
            lo_other.transform.localScale = m_fight_card_go.transform.localScale;
            lo_other.transform.localPosition = m_fight_card_go.transform.localPosition + new Vector3(mc_card_dis * (i + 1), 0f, 0f);
            m_fight_list.Add(lo_other.GetComponent<NaGuideFightCard>());
        }

        m_infoer = m_go.transform.FindChild("Infoer").GetComponent<GuiderTableInfoer>();
    }

    /// <summary>
    /// Drives three independent countdowns: background scaling, the wait after confirmation, and
    /// the final wait before team creation.
    /// </summary>
    public void update()
    {
        if (m_tick > 0)
        {
            m_tick -= Time.deltaTime;
            // The first phase ends by snapping scale to 1, swapping the Raw background for End and
            // restarting the countdown for the second phase, which ends by fixing scale at
            // mc_table_scale.
            if (m_tick <= 0)
            {
                if (m_fade_out)
                {
                    m_table.transform.localScale = new Vector3(mc_table_scale, mc_table_scale, 1.0f);
                    m_tick = -1.0f;
                }
                else
                {
                    m_table.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    m_end_back.enabled = true;
                    m_raw_back.enabled = false;
                    m_fade_out = true;
                    m_tick = m_tabel_scale_time;
                }
            }
            else
            {
                if (m_fade_out)
                {
                    // Second phase grows the background from 1 toward mc_table_scale; the first
                    // phase below shrinks it back from mc_table_scale toward 1.
                    float ln_scale = Mathf.Lerp(1.0f, mc_table_scale, 1.0f - m_tick / mc_table_scale);
                    m_table.transform.localScale = new Vector3(ln_scale, ln_scale, 1.0f);
                }
                else
                {
                    float ln_scale = Mathf.Lerp(mc_table_scale, 1.0f, 1.0f - m_tick / mc_table_scale);
                    m_table.transform.localScale = new Vector3(ln_scale, ln_scale, 1.0f);
                }
            }
        }

        // After the 4 seconds set by card_ok_b, the mask is removed, the table slides out, and a
        // 1-second finish countdown starts.
        if (m_over_tick > 0.0f)
        {
            m_over_tick -= Time.deltaTime;
            if (m_over_tick <= 0.0f)
            {
                m_over_tick = -1.0f;
                m_finish_tick = 1.0f;
                NaGuider.get_single().get_masker().mask(false, false);
                fade(false);
            }
        }

        if (m_finish_tick > 0.0f)
        {
            m_finish_tick -= Time.deltaTime;
            if (m_finish_tick <= 0.0f)
            {
                m_finish_tick = -1.0f;
                // Creates the team from the chosen seed head and the block start picked in
                // card_ok_b.
                NaGuider.get_single().create(GameCore.NewStaticData.Instance.SystemTeamSeedHead.data[m_card_index], m_team_index);
            }
        }
    }

    /// <summary>
    /// Slides the table in to (0, 0, 20) or back out to its start position over one second,
    /// building it first if needed.
    /// </summary>
    public void fade(bool _in)
    {
        this.check();
        if (_in)
        {
            m_raw_back.enabled = true;
            // The first slide-in only hides the create team page, shows the table and fills the
            // seed cards.
            if (!m_init)
            {
                UIManager.UIHandler.Instance.HidePage("CreateTeamPage");
                m_init = true;
                m_go.SetActive(true);
                init_seed();
            }
            iTween.MoveTo(m_go, iTween.Hash(
                "position", new Vector3(0.0f, 0.0f, 20.0f),
                "time", mc_move_time,
                "islocal", true));
        }
        else
        {
			UIManager.UIHandler.Instance.SwitchBG("loading_bg", BGFit.FitStyle.BaseOnHeight, 0f);
            UIManager.UIHandler.Instance.ShowControl("GameLoaderControl");

            // Sliding out destroys every seed card object, including the original, and empties the
            // list.
            foreach (NaGuideCard lo_card in m_card_list)
            {
                Object.Destroy(lo_card.gameObject);
            }
            m_card_list.Clear();

            iTween.MoveTo(m_go, iTween.Hash(
                "position", m_out_pos,
                "time", mc_move_time,
                "islocal", true,
                "ignoretimescale", false));
        }
    }

    /// <summary>
    /// Clones four seed cards beside the original and gives card i the i-th seed head, so
    /// SystemTeamSeedHead.data needs at least five entries.
    /// </summary>
    private void init_seed()
    {
        check();
        for (int i = 0; i < 4; ++i)
        {
            GameObject lo_other = GameObject.Instantiate(m_card_go) as GameObject;
            lo_other.transform.parent = m_card_go.transform.parent;
            lo_other.transform.localScale = m_card_go.transform.localScale;
            lo_other.transform.localPosition = m_card_go.transform.localPosition + new Vector3(mc_card_dis * (i + 1), 0f, 0f);
            m_card_list.Add(lo_other.GetComponent<NaGuideCard>());
        }

        for (int i = 0; i < m_card_list.Count; ++i)
        {
			m_card_list[i].set_info(i, GameCore.NewStaticData.Instance.SystemTeamSeedHead.data[i]);
        }
    }

    /// <summary>
    /// Resets the selection without unfocusing any card, so the next selection does not try to
    /// unfocus the previous one.
    /// </summary>
    public void clear()
    {
        m_card_index = -1;
    }

    /// <summary>
    /// Moves focus to the card at _index and opens the info panel at that card's position.
    /// </summary>
    public void card_select_b(int _index)
    {
        if (m_over)
        {
            return;
        }

        check();
        if (m_card_index >= 0)
        {
            m_card_list[m_card_index].focus(false);
        }
        m_card_index = _index;
        m_card_list[m_card_index].focus(true);

        m_infoer.show(m_card_list[m_card_index].get_position());
    }

    /// <summary>
    /// Locks the table, picks a random five-entry block of the chosen seed's team list, for example
    /// count 20 and random 0.63 give floor(12.6/5)*5 = 10, and shows four teammates; a card must
    /// have been selected first, since m_card_index is used as a list index.
    /// </summary>
    public void card_ok_b()
    {
        if (m_over)
        {
            return;
        }

        check();
        m_over = true;

        // close infoer
        m_infoer.close();

		// team list
        m_team_index = Mathf.FloorToInt(GameCore.NewStaticData.Instance.SystemTeamSeedList.data[m_card_index].Count * UnityEngine.Random.value / 5) * 5;

        // create a card
        NaGuideFightCard lo_fight = m_fight_list[m_card_index];
        // The fight card at the chosen index is taken out of the list and passed to the chosen
        // seed card, leaving four for the teammates.
        m_fight_list.RemoveAt(m_card_index);
        for (int i = 0; i < m_card_list.Count; ++i)
        {
            if (i != m_card_index)
            {
                m_card_list[i].fade_out();
            }
            else
            {
                m_card_list[i].show(lo_fight);
            }
        }

        // fight fade in
        int ln_hit = 0;
        // ln_hit skips the entry equal to the chosen seed head; with block A, B, H, C, D and head
        // H the cards get A, B, C and D.
        for (int i = 0; i < m_fight_list.Count; ++i)
        {
			if (GameCore.NewStaticData.Instance.SystemTeamSeedList.data[m_card_index][m_team_index + ln_hit] == GameCore.NewStaticData.Instance.SystemTeamSeedHead.data[m_card_index])
            {
                ++ln_hit;
            }
			m_fight_list[i].set_info(GameCore.NewStaticData.Instance.SystemTeamSeedList.data[m_card_index][m_team_index + ln_hit]);
            m_fight_list[i].fade_in(i * mc_delay_time + mc_delay_raw_time);
            ++ln_hit;
        }

        // Starts the 4-second wait handled in update.
        m_over_tick = mc_over_time;
    }

    /// <summary>
    /// Unloads both background textures and destroys the table; a later check call builds a new
    /// one.
    /// </summary>
    public void release()
    {
        if (m_go == null)
        {
            return;
        }
        
        Resources.UnloadAsset(m_raw_back.mainTexture);
        Resources.UnloadAsset(m_end_back.mainTexture);
        Object.DestroyObject(m_go);
        m_go = null;
    }

    /// <summary>
    /// Starts the two-phase background scale, each phase lasting _time seconds.
    /// </summary>
    public void begin_scale(float _time)
    {
        m_tabel_scale_time = _time;
        m_tick = _time;
    }

    public void shake()
    {

    }
}
