// The game's other request-id holders: feature-local names for NetworkCmd entries, each set to the NetworkCmd entry of the same purpose.
using NetworkFrame;

namespace NetworkFrame
{
    /// <summary>
    /// Id constants used as (uint)NetworkCommand.X by the shop, sponsor and month-card screens.
    /// </summary>
    public partial class NetworkCommand
    {
        public const uint BUYSPECIALITEM = (uint)NetworkCmd.NC_MSG_BUG_ITEM_SPECIAL;
        public const uint BUYSPONSER = (uint)NetworkCmd.NC_MSG_BUY_SPONSER_GIFT;
        public const uint BUY_MONTHLYBUY = (uint)NetworkCmd.NC_MSG_BUY_EVENT_MONTHLY_BUY_INIT;
        public const uint GETSPONSERDATA = (uint)NetworkCmd.NC_MSG_GET_SPONSER_GIFT;
        public const uint GET_MONTHLYBUY_DATA = (uint)NetworkCmd.NC_MSG_GET_EVENT_MONTHLY_BUY;
        public const uint NEWS_INFO = (uint)NetworkCmd.NC_MSG_GET_NEWS_LIST;
        public const uint NOTICEMESSAGE = (uint)NetworkCmd.NC_MSG_NOTICE_GET;
        public const uint PAY_MONTHLYBUY = (uint)NetworkCmd.NC_MSG_BUY_EVENT_MONTHLY_BUY_CONFIRM;
        public const uint RECEIVE_REWARD_MONTHLYBUY = (uint)NetworkCmd.NC_MSG_CLAIM_EVENT_MONTHLY_BUY;
        public const uint VIEWSPECIALITEM = (uint)NetworkCmd.NC_MSG_VIEW_ITEM_SPECIAL;
    }

    /// <summary>
    /// Daily mission ports (the number suffix is the port's own number, not the id).
    /// </summary>
    public enum NetPortType
    {
        PORT_GET_TASK_UID_13 = (int)NetworkCmd.NC_MSG_GET_TASK_LIST,
        PORT_GET_TASK_REAWRD_BY_TASK_ID_14 = (int)NetworkCmd.NC_MSG_Get_TASK_REWARD,
        PORT_RESET_ALL_TASK_UID_15 = (int)NetworkCmd.NC_MSG_RESET_TASK_LIST,
        PORT_GIVE_UP_TASK_BY_TASK_ID_16 = (int)NetworkCmd.NC_MSG_CANCEL_TASK,
        PORT_GET_TASK_17 = (int)NetworkCmd.NC_MSG_ACCEPT_TASK,
        PORT_DIRECT_FINISH_BY_TASK_ID_18 = (int)NetworkCmd.NC_MSG_COMPLETE_TASK,
        PORT_GET_TASK_REWARD_BY_TASK_ID_19 = (int)NetworkCmd.NC_MSG_CLAIM_TASK_REWARD,
    }

    /// <summary>
    /// Friend detail box requests.
    /// </summary>
    public enum MsgId
    {
        MsgCommonBoxReq = (int)NetworkCmd.NC_MSG_SEND_FRIEND_GIFT,
        MsgFightFirReq = (int)NetworkCmd.NC_MSG_FIGHTING_FRIEND,
        MsgFriComparisonReq = (int)NetworkCmd.NC_MSG_GET_FRIEND_COMPARE_INFO,
        MsgFriendLibDetailInfoReq = (int)NetworkCmd.NC_MSG_GET_FRIEND_INFO,
        MsgGetFriCardsReq = (int)NetworkCmd.NC_MSG_GET_MAIN_CARDS,
        MsgUnFollowReq = (int)NetworkCmd.NC_MSG_DEL_FRIEND,
        MsgViewOtherTeamReq = (int)NetworkCmd.NC_MSG_NEWLEAGUE_GET_TEAM_INFO,
    }
}

namespace GameCore
{
    /// <summary>
    /// Union member page requests.
    /// </summary>
    public enum MessageID
    {
        FRIEND_ADD = (int)NetworkCmd.NC_MSG_APPLY_FRIEND,
        FRIEND_GET = (int)NetworkCmd.NC_MSG_GET_FRIEND_LIST,
        UNION_APPLY_MEMBER_LIST = (int)NetworkCmd.NC_MSG_GET_UNION_APPLY_LIST,
        UNION_FIGHT_START = (int)NetworkCmd.NC_MSG_FIGHTING_FRIEND,
        UNION_KICK = (int)NetworkCmd.NC_MSG_UNION_FIRE_MEMBER,
        UNION_MEMBER_LIST = (int)NetworkCmd.NC_MSG_GET_UNION_MEMEBER_LIST,
        UNION_REJECT_ALL = (int)NetworkCmd.NC_MSG_UNION_ALL_REJECT,
        UNION_TRANSFER = (int)NetworkCmd.NC_MSG_UNION_RESIGN,
    }
}

/// <summary>
/// Member detail box requests (same purposes as MsgId).
/// </summary>
public enum EventIDAndType
{
    EIDT_CapacityCompare_Friend = (int)NetworkCmd.NC_MSG_GET_FRIEND_COMPARE_INFO,
    EIDT_Friend_Check = (int)NetworkCmd.NC_MSG_GET_FRIEND_INFO,
    EIDT_Friend_Delete = (int)NetworkCmd.NC_MSG_DEL_FRIEND,
    EIDT_Friend_Fight = (int)NetworkCmd.NC_MSG_FIGHTING_FRIEND,
    EIDT_Hart_Beat_Give = (int)NetworkCmd.NC_MSG_SEND_FRIEND_GIFT,
    EIDT_Layout_Get = (int)NetworkCmd.NC_MSG_GET_MAIN_CARDS,
    EIDT_Partner_Find = (int)NetworkCmd.NC_MSG_NEWLEAGUE_GET_TEAM_INFO,
}

public enum CommonCmd
{
    GetVIP = (int)NetworkCmd.NC_MSG_VIP_DATA,
}

public enum MESSAGE_ID
{
    CARD_FUSION_INIT = (int)NetworkCmd.NC_MSG_FUSION_INIT,
    FUSION_CARD = (int)NetworkCmd.NC_MSG_FUSION,
}

public enum MsgID
{
    BUY_SPONSER_REQ = (int)NetworkCmd.NC_MSG_BUY_SPONSER_GIFT,
    CHARGE_GIFT_CLAIM_REQ = (int)NetworkCmd.NC_MSG_CLAIM_RECHARGE_GIFT,
    GET_ANNOUNCEMENT_LIST_REQ = (int)NetworkCmd.NC_MSG_GET_ANNOUCEMENT_LIST,
    GET_SPONSER_GIFT_GROUP_REQ = (int)NetworkCmd.NC_MSG_GET_SPONSER_GIFT,
}

public enum PackageId
{
    PI_GETFENCOURAGE = (int)NetworkCmd.NC_MSG_GET_FRIEND_ENCOURAGE_INFO,
}

public enum RequestType
{
    REQ_DRAW_TIANTI_ITEM = (int)NetworkCmd.NC_MSG_LADDER_GET_EXCHANGE,
    REQ_FEEDBACK_REWARD = (int)NetworkCmd.NC_MSG_CLAIM_EVENT_GOOD_FEEDBACK_REWARD,
    REQ_GET_INHERIT = (int)NetworkCmd.NC_MSG_INHIRENT,
    REQ_GET_INHIRENT_PRE = (int)NetworkCmd.NC_MSG_INHIRENT_RETURN,
}

/// <summary>
/// Union PVP ids, passed to Request without a cast.
/// </summary>
public static class Macros
{
    public const uint NC_MSG_UNION_PVP_INDEX = (uint)NetworkCmd.NC_MSG_UNION_PVP_INDEX;
    public const uint NC_MSG_UNION_PVP_RESET_CD = (uint)NetworkCmd.NC_MSG_UNION_PVP_RESET_CD;
    public const uint NC_MSG_UNION_PVP_CHALLENGE = (uint)NetworkCmd.NC_MSG_UNION_PVP_FIGHTING;
}

/// <summary>
/// Legend chapter ids, passed to Request without a cast.
/// </summary>
public static class NetworkMsg
{
    public const uint M_10501 = (uint)NetworkCmd.NC_MSG_GET_LEGEND_SECTIONS;
    public const uint M_10531 = (uint)NetworkCmd.NC_MSG_GET_LEGEND_UNLOCK_RETIRED_CHAPTER;
}

public static class NetworkDefine
{
    /// <summary>
    /// Shop detail page: buying with in-game money (same ids as the market page) and the
    /// platform purchase steps.
    /// </summary>
    public enum MobageEnum
    {
        BUY_ITEM = (int)NetworkCmd.NC_MSG_BUY_ITEM_TYPE1,
        BUY_EQUIP = (int)NetworkCmd.NC_MSG_BUY_ITEM_TYPE2,
        BUY_ITEMPACK = (int)NetworkCmd.NC_MSG_BUY_ITEM_PACK,
        INIT_IAP = (int)NetworkCmd.NC_MSG_RECHARGE_PAY_SHOPITEM_INIT,
        RECHARGE_RECEIPT = (int)NetworkCmd.NC_MSG_RECHARGE_PAY_SHOPITEM,
    }
}
