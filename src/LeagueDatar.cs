/*
 * Static league state shared between pages: name, base data and open flag.
 */
using UnityEngine;
using NetworkFrame;

public class LeagueDatar
{
    public static int league_name = -1;
    public static LeagueMsgDataRoot base_info;

    public static bool league_open = true;
}
