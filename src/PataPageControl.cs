using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using UIManager;
using meltania;

/// <summary>
/// Tower page: holds the tower state (PataSys), the reward list, the auto-climb screen and the
/// "double" bonus button, and shows the tower coin balance. The parts are built from the roots
/// the prefab sets; a part whose root is not set stays off.
/// </summary>
public class PataPageControl : Page
{
    public UILabel m_money_line;

    public GameObject AwardRoot;
    public GameObject AutoRoot;
    public GameObject PlayButtonRoot;

    PataSys m_sys = new PataSys();
    PataAwarder m_awarder = null;
    PataAutoer m_autoer = null;
    PlayButtoner m_play_buttoner = null;
    bool m_double = false;

    static PataPageControl instance = null;

    /// <summary>
    /// The instance is found in the scene on first use and cached; it is null while no tower page
    /// is loaded.
    /// </summary>
    public static PataPageControl get_single()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(PataPageControl)) as PataPageControl;
            if (instance == null)
            {
                Debug.LogError("There needs to be one active PataPageControl in your scene.");
            }
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        if (AwardRoot != null)
        {
            m_awarder = new PataAwarder(AwardRoot);
        }
        if (AutoRoot != null)
        {
            m_autoer = new PataAutoer(AutoRoot);
            m_autoer.switch_active(false);
        }
        if (PlayButtonRoot != null)
        {
            m_play_buttoner = new PlayButtoner(PlayButtonRoot);
        }
    }

    public override void PageStart()
    {
        refresh_money();
        ClientEventSys.get_single().send_event(ClientEventType.ENTER_PATA_PAGE);

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(159000u, arg, pata_info_del, error_del);
    }

    void Update()
    {
        if (m_autoer != null)
        {
            m_autoer.update();
        }
        if (m_play_buttoner != null)
        {
            m_play_buttoner.update();
        }
    }

    void OnDisable()
    {
        if (m_autoer != null)
        {
            m_autoer.page_leave();
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void pata_info_del(uint msgId, object msg)
    {
        MsgPataInfo info = msg as MsgPataInfo;
        if (info == null)
        {
            return;
        }
        m_sys.set_pata_info(info);
        refresh_money();
        if (m_awarder != null)
        {
            m_awarder.switch_active(true);
        }
    }

    void error_del(uint msgId, object err)
    {
        ErrMessage error = err as ErrMessage;
        if (error != null)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, error.msg);
        }
    }

    void refresh_money()
    {
        if (m_money_line != null)
        {
            m_money_line.text = GameInfo.Bank.Pata_Coin.ToString();
        }
    }

    public PataSys get_sys()
    {
        return m_sys;
    }

    /// <summary>
    /// Redraws the coin balance and every reward row after coins changed.
    /// </summary>
    public void refresh_award()
    {
        refresh_money();
        if (m_awarder != null)
        {
            m_awarder.refresh_award();
        }
    }

    /// <summary>
    /// Marks the bought "double" bonus; the auto-climb result then shows its double badge.
    /// </summary>
    public void set_double(bool _double)
    {
        m_double = _double;
        if (m_autoer != null)
        {
            m_autoer.set_double(m_double);
        }
    }

    // The reward tabs (LevelUnit labels, keyed by their place in the strip).
    void level_b(int _index)
    {
        if (m_awarder != null)
        {
            m_awarder.level_b(_index);
        }
    }

    // The "double" bonus button.
    void double_b()
    {
        if (m_play_buttoner != null)
        {
            m_play_buttoner.switch_active();
        }
    }

    // The play button: the server fights the next floor and answers with its match.
    void play_b()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(159002u, arg, play_del, error_del);
    }

    // The result page counts up the tower coins the fight won.
    void play_del(uint msgId, object msg)
    {
        MsgPataResult result = (MsgPataResult)msg;
        GameInfo.mRewardInfo = new MatchRewardInfo();
        GameInfo.mRewardInfo.magic_num = GameInfo.GetAddedBankInfo(result.data.i1, (int)BankAttType.Pata_Coin);
        GameInfo.AddItems(result.data.i1, result.data.i2, result.data.cards);
        GameInfo.mReplayInfo = result.replay;
        GameInfo.mReplayType = REPLAY_TYPE.PATA;
        UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
    }

    // The auto-climb button: the server climbs from the current floor and the climb screen plays it.
    void auto_b()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(159005u, arg, auto_del, error_del);
    }

    void auto_del(uint msgId, object msg)
    {
        MsgPataAutoResult result = (MsgPataAutoResult)msg;
        List<AttElement> changed = GameInfo.GetAddedBankInfo(result.i1);
        GameInfo.AddItems(result.i1, result.i2, result.cards);
        if (m_autoer != null)
        {
            m_autoer.switch_active(true);
            m_autoer.play(result, m_sys.get_pata_info().data.c, changed);
        }
    }

    // The climb screen's button, shown once the climb is over.
    void auto_close_b()
    {
        if (m_autoer != null)
        {
            m_autoer.switch_active(false);
        }
    }

    // Reward row buttons (PataAwardItem wires them by these names, with the row index as key).
    void award_click(int _index)
    {
        if (m_awarder != null)
        {
            m_awarder.award_click(_index);
        }
    }

    void item_click(int _index)
    {
        if (m_awarder != null)
        {
            m_awarder.item_click(_index);
        }
    }
}
