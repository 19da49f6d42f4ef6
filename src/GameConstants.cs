// The game's small enums and constant holders that its screens read (global namespace).
// Text ids (TextType, TiShengType, eUIType) are rows of the localisation list (NLocalizer); their
// numbers are the client's own and must be present in that list.

public enum TextType
{
    LADDER_Rule = 9100001,
    LADDER_AWARD = 9100002,
    LADDER_POINT = 9100003,
    LADDER_SHOW_HONOR_DESC = 9100004,
    LADDER_ERROR_EXCHANGE_POINT_FAIL = 9100005,
    LADDER_ERROR_EXCHANGE_HONOR_FAIL = 9100006,
    JUDGE_GIFT = 9100007,
    DM_TIP = 9100008,
}

/// <summary>
/// Prompt texts of the draft screens.
/// </summary>
public enum TiShengType
{
    TS_DraftCantJion = 9100101,
    TS_CardBagCantAdd = 9100102,
    TS_ConfirmOperation = 9100103,
    TS_ConfirmDraftMaxCost = 9100104,
    TS_ConfirmDraftMaxCostOne = 9100105,
    TS_GoldDiamondNoEnoughTop = 9100106,
}

public enum eUIType
{
    RP_INTRO_DIALOG_CONTROL = 9100201,
}

/// <summary>
/// Item quality, the same scale as the q of cards and equipment (0 white ... 5 red, 6 the top).
/// </summary>
public enum ItemQuality
{
    IQ_White = 0,
    Iq_Green = 1,
    Iq_Blue = 2,
    Iq_Purple = 3,
    Iq_Orange = 4,
    Iq_Red = 5,
    Iq_Silver = 6,
}

/// <summary>
/// Card quality marks: inheritance needs at least BRONZE (the inherit list drops q &lt; 3); EX
/// cards, above the top colour, have no pieces to look for.
/// </summary>
public enum CardQuality
{
    BRONZE = 3,
    EX = 7,
}

public enum eCardQuality
{
    LEGEND = 6,
}

public enum StarType
{
    ORANGE = 4,
}

/// <summary>
/// News icon kinds, the values of NewsShowPageType.ICON_* that news rows carry.
/// </summary>
public enum ENewsIconType
{
    SALE = (int)NetworkFrame.NewsShowPageType.ICON_SALE,
    FB = (int)NetworkFrame.NewsShowPageType.ICON_FACEBOOK,
    FORUM = (int)NetworkFrame.NewsShowPageType.ICON_FORUM,
    DRAFT = (int)NetworkFrame.NewsShowPageType.ICON_DRAFT,
    EVENT = (int)NetworkFrame.NewsShowPageType.ICON_EVENT,
    UPDATE = (int)NetworkFrame.NewsShowPageType.ICON_UPDATE,
}

/// <summary>
/// Column of the attribute rating table (GameInfo.PlayerRatings takes 0..2).
/// </summary>
public static class PlayerRatingsType
{
    public const int ATTACK = 0;
    public const int DEFEND = 1;
    public const int TEC = 2;
}

/// <summary>
/// Golden cup tier, the index into the gold cup table.
/// </summary>
public enum eGoldCupType
{
    EN_GCT_BABY = 0,
    EN_GCT_YOUTH = 1,
    EN_GCT_ADULT = 2,
}

/// <summary>
/// PlayerListPage select types that return to the inherit page (7 the receiving card, 8 the source).
/// </summary>
public enum PlayerListPageSelectType
{
    PLST_INHERIT_MAIN = 7,
    PLST_INHERIT_DATA = 8,
}

/// <summary>
/// Daily mission slot state l: 0 taken on and running, 1 done.
/// </summary>
public enum TaskState
{
    TS_ACCEPT = 0,
    TS_DOING = 1,
}

/// <summary>
/// Bank.LeagueType values that use the league lineup.
/// </summary>
public enum eLeaugeType
{
    E_REGULAR_LEAUGE = 2,
    E_MASTER_LEAUGE = 4,
}

public enum LeagueType
{
    HAVE_HOME = 4,
}

/// <summary>
/// A card shows eight attributes.
/// </summary>
public enum CardAttributeType
{
    MAX = 8,
}

public enum EventTypeEnum
{
    VipUpdate,
}

/// <summary>
/// Feature ids of the feature table (RightsMgr.HasRight).
/// </summary>
public enum Fun_enum
{
    TRAIN_TEX = 13,
}

public enum UIFeatureType
{
    FTRT_SUPERSTAR = 47,
}

public enum ITEM_ID
{
    HART_BEAT = 30014,
}
