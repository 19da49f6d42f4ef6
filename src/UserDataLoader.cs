// The game's loader of the player's data after check-in, written from its caller (MainMgr) and GameInfoMgr.
using System.Collections.Generic;
using GameCore;

/// <summary>
/// Runs GameInfoMgr's Check* loads one after another; the progress is the share finished. A load
/// that fails never reports back (GameInfoMgr shows the error), so the loader then stays
/// unfinished.
/// </summary>
public class UserDataLoader
{
    private delegate void DataCheck(DataLoaded loadedCallback);

    private List<DataCheck> m_checks = new List<DataCheck>();
    private int m_next = 0;
    private int m_loaded = 0;
    private bool m_waiting = false;

    public UserDataLoader()
    {
        GameInfoMgr mgr = Single<GameInfoMgr>.Instance;
        m_checks.Add(mgr.CheckCardInfo);
        m_checks.Add(mgr.CheckEquipInfo);
        m_checks.Add(mgr.CheckNiuDanInfo);
        m_checks.Add(mgr.CheckPlayerTrain);
        m_checks.Add(mgr.CheckPlayerStarUp);
        m_checks.Add(mgr.CheckPlayerAwake);
        m_checks.Add(mgr.CheckPlayerLeague);
    }

    public void update()
    {
        // A load answered from the cache calls back at once, so the next one starts in the same
        // frame.
        while (!m_waiting && m_next < m_checks.Count)
        {
            m_waiting = true;
            DataCheck check = m_checks[m_next];
            ++m_next;
            check(on_loaded);
        }
    }

    private void on_loaded()
    {
        ++m_loaded;
        m_waiting = false;
    }

    public float get_progress()
    {
        return (float)m_loaded / m_checks.Count;
    }

    public bool is_finish()
    {
        return m_loaded >= m_checks.Count;
    }
}
