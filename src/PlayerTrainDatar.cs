using System.Collections.Generic;

/// <summary>
/// Card ids that are busy elsewhere, shared by the list pages: in training, in the fusion
/// selection, in the league lineup and its gear, in the league's daily and weekly A/S player
/// lists, and the cards in a star-up or awake (-1 for none).
/// </summary>
public static class PlayerTrainDatar
{
    public static List<int> m_train_list = new List<int>();
    public static List<int> m_fushion_list = new List<int>();

    /// <summary>
    /// League lineup: one card id (0 = empty) per position.
    /// </summary>
    public static List<int> m_leaplayer_list = new List<int>();

    /// <summary>
    /// League gear: slot key (position * 20 + slot) to equip id.
    /// </summary>
    public static Dictionary<int, int> m_leagear_list = new Dictionary<int, int>();

    public static List<int> m_daily_player_a = new List<int>();
    public static List<int> m_weekly_player_a = new List<int>();
    public static List<int> m_daily_player_s = new List<int>();
    public static List<int> m_weekly_player_s = new List<int>();

    public static int m_starup = -1;
    public static int m_awake = -1;
}
