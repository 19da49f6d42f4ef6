/*
 * Holds the client's cached guild data in static fields: guild info, PvP and rank state, member
 * paging and a message-tag flag. Guild level and experience helpers compare union_info.u.exp with
 * the static UnionLevel table, so union_info must be set before they or get_flag_id are called.
 * Error handling turns codes 204 and 205 into page changes, and 205 also clears the cached guild.
 */
using NetworkFrame;
using UnityEngine;
using UIManager;
using GameCore;

public class UnionInfo
{
    //缓存客户端的公会数据
    public static NetworkFrame.MsgUnion union_info = null;

    public static bool quit_alarm = true;

    public static bool apply_ditry = false;

    static long latestStreamTime = 0;
    public static long LatestStreamTime
    {
        get
        {
            // Zero means not yet loaded, so the value is read from PlayerPrefs under a per-team
            // key, defaulting to 1 when absent.
            if(latestStreamTime == 0)
            {
                latestStreamTime = long.Parse(PlayerPrefs.GetString("latestStreamTime" + Utility.TeamTag, "1"));
            }
            return latestStreamTime;
        }
    }

    public static void SaveLatestStreamTime(long v)
    {
        // Updates the cache and PlayerPrefs together, so the getter will not read storage again.
        latestStreamTime = v;
        PlayerPrefs.SetString("latestStreamTime" + Utility.TeamTag, latestStreamTime.ToString());
    }

    public static NetworkFrame.UnionPVPInfo pvpInfo = null;

    public static NetworkFrame.RankInfo rankInfo = null;

    public static int curUnionPvpQuality = 2; //1精英2普通
    public static int curUnionPvpPoint = 0;
    public static int curUnionPvpIndex = 0;
    public static int rank = -1 * 10000;
    public static int selfRank = 0;

    public static NetworkFrame.MsgUnionMemeber member_unit = null; //临时换页用
    public static bool showMember = false;
    static bool showMsgTag = false;

    public static bool ShowMsgTag
    {
        get
        {
            return showMsgTag;
        }
        set
        {
            showMsgTag = value;
            // The event is sent on every assignment, even when the value is unchanged.
            EventManager.Instance.SendEvent("UPDATE_MSG_TAG");
        }
    }

    /// <summary>
    /// Casts the payload to ErrMessage and shows err.msg in a confirm-only dialog unless
    /// union_error_logic has already handled the code.
    /// </summary>
    public static void default_union_error_logic(uint _c, object _o)
    {
        NetworkFrame.ErrMessage err = (NetworkFrame.ErrMessage)_o;


        if (union_error_logic(err))
        {
            if (err.code == 212)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err.msg);
            }
            else
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err.msg);
            }
        }
    }

    /// <summary>
    /// Returns false when the code was handled here, which tells the caller not to show its own
    /// dialog.
    /// </summary>
    public static bool union_error_logic(NetworkFrame.ErrMessage _em)
    {
        if (_em.code == 204)
        {
            UIHandler.Instance.ShowPage("UnionMainPage");
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000205));
            return false;
        }
        else if (_em.code == 205)
        {
            UIManager.UIHandler.Instance.ShowMainPage();
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000206));
            // Drops the cached guild and resets julebu_gx.
            union_info = null;
            GameCore.GameInfo.Bank.julebu_gx = 0;
            return false;
        }

        return true;
    }

    public static bool level_max()
    {
        return get_level() >= NewStaticData.Instance.UnionLevel.data.Count - 1;
    }
    public static int get_level()
    {
        return get_level_frome_exp(union_info.u.exp);
    }
    /// <summary>
    /// lv is clamped to the last table index, and the loop returns the level just below the first
    /// threshold above _exp. With thresholds [0,100,300], exp 150 fails at i=1 (150&lt;100) and
    /// passes at i=2 (150&lt;300), returning 1, and exp 300 or more returns 2.
    /// </summary>
    public static int get_level_frome_exp(int _exp)
    {
        int lv = 999999;
        if (lv > NewStaticData.Instance.UnionLevel.data.Count - 1)
            lv = NewStaticData.Instance.UnionLevel.data.Count - 1;
        for (int i = 1; i <= lv; i++)
        {
            if (_exp < NewStaticData.Instance.UnionLevel.data[i].exp)
                return i - 1;
        }

        return lv;
    }
    /// <summary>
    /// Progress through the current level. At level 1 with exp 150 and thresholds 100 and 300, this
    /// gives (150-100)/(300-100)=0.25. The maximum level returns 1.
    /// </summary>
    public static float get_exp_offset()
    {
        int lv = get_level();
        if (lv >= NewStaticData.Instance.UnionLevel.data.Count - 1)
            return 1f;

        int min = union_info.u.exp - NewStaticData.Instance.UnionLevel.data[lv].exp;
        int max = NewStaticData.Instance.UnionLevel.data[lv + 1].exp - NewStaticData.Instance.UnionLevel.data[lv].exp;

        return (float)min / (float)max;
    }

    public static string get_exp_string()
    {
        int lv = get_level();
        if (lv >= NewStaticData.Instance.UnionLevel.data.Count - 1)
            return NLocalizer.get_single().get_info(9010174);

        int min = union_info.u.exp - NewStaticData.Instance.UnionLevel.data[lv].exp;
        int max = NewStaticData.Instance.UnionLevel.data[lv + 1].exp - NewStaticData.Instance.UnionLevel.data[lv].exp;

        // Same progress values as get_exp_offset, shown as a formatted current/needed string.
        return string.Format(NLocalizer.get_single().get_info(9010172), min, max);
    }

    public static int get_flag_id()
    {
        return union_info.u.i;
    }
}
