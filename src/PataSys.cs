using NetworkFrame;

/// <summary>
/// Tower data held by the tower page: the state the server last sent (current and best floor,
/// rewards, ranking), and the mapping from reward tab to floor.
/// </summary>
public class PataSys
{
    /// <summary>
    /// Floors covered by one reward tab; PataDater.LevelCollNum divides the top floor by the same
    /// step.
    /// </summary>
    public const int mc_level_floors = 20;

    MsgPataInfo m_pata_info = null;

    /// <summary>
    /// The floor a reward tab asks for: tab 0 needs floor 20, tab 1 floor 40, and so on.
    /// </summary>
    public static int get_pata_level_num(int _level)
    {
        return (_level + 1) * mc_level_floors;
    }

    public void set_pata_info(MsgPataInfo _info)
    {
        m_pata_info = _info;
    }

    /// <summary>
    /// Before the server answered, an empty state stands in, so callers that read data.h see
    /// floor 0.
    /// </summary>
    public MsgPataInfo get_pata_info()
    {
        if (m_pata_info == null)
        {
            m_pata_info = new MsgPataInfo();
        }
        if (m_pata_info.data == null)
        {
            m_pata_info.data = new MsgPataHistory();
        }
        return m_pata_info;
    }
}
