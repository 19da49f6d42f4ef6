/// <summary>
/// Declares integer-backed enums for activities, pages, sound effects, music, network actions and
/// awakening-page state. Members without explicit values number from 0 in declared order, so
/// inserting one shifts every later value. ActiveType has no members for 20 or 25; casting those
/// ints still succeeds but gives an unnamed value.
/// </summary>
public enum ActiveType
{
    Type0 = 0,
    Type1 = 1,
    Type2 = 2,
    Type3 = 3,
    Type4 = 4,
    Type5 = 5,
    Type6 = 6,
    Type7 = 7,
    Type8 = 8,
    Type9 = 9,
    Type10 = 10,
    Type11 = 11,
    Type12 = 12,
    Type13 = 13,
    Type14 = 14,
    Type15 = 15,
    Type16 = 16,
    Type17 = 17,
    Type18 = 18,
    Type19 = 19,
    Type21 = 21,
    Type22 = 22,
    Type23 = 23,
    Type24 = 24,
    Type26 = 26,
    Type27 = 27,
}

public enum AnnouncementUrlType
{
    Category_NOUSED = 1,
    External_URL = 1001,
    Event_Internal = 1011,
    InGame_Function = 1111,
    LanvoVan_GO = 1911,
}

public enum AwakePageState
{
    NO_MAIN_CARD,
    EVOLVING,
    SELECT_MAIN_CARD,
    SELECT_XP_CARD,
    SELECT_CATALYST_CARD,
}

public enum BgmType
{
    LOBBY,
    FIGHT,
    BACK,
    LOADING,
    FIGHT2,
}

public enum DisType
{
    Exception,
    Disconnect,
}

public enum NetActionType
{
    Connect,
    Message,
    Logout,
}

/// <summary>
/// Values jump from 27 to 101, 102 and 201, so code switching over page ids cannot assume a
/// contiguous range.
/// </summary>
public enum PageType
{
    Type0 = 0,
    Type1 = 1,
    Type2 = 2,
    Type3 = 3,
    Type4 = 4,
    Type5 = 5,
    Type6 = 6,
    Type7 = 7,
    Type8 = 8,
    Type9 = 9,
    Type10 = 10,
    Type11 = 11,
    Type12 = 12,
    Type13 = 13,
    Type14 = 14,
    Type15 = 15,
    Type16 = 16,
    Type17 = 17,
    Type18 = 18,
    Type19 = 19,
    Type20 = 20,
    Type21 = 21,
    Type22 = 22,
    Type23 = 23,
    Type24 = 24,
    Type25 = 25,
    Type26 = 26,
    Type27 = 27,
    Type101 = 101,
    Type102 = 102,
    Type201 = 201,
}

public enum PvePageType
{
    Map,
    Stage,
}

/// <summary>
/// Sound effect ids run from 0 upward in this order, so reordering members changes which member any
/// stored number maps to.
/// </summary>
public enum SeType
{
    UI_CLICK,
    UI_ROTATE,
    UI_FADE,
    UI_OPEN,
    UI_SUC,
    UI_FAIL,
    UI_GET_CARD1,
    UI_GET_CARD2,
    UI_EFFECT,
    UI_GIRL1,
    UI_GIRL2,
    UI_GIRL3,
    UI_WIN,
    UI_LOSE,
    UI_HIT,
    TIGGER_WIN1,
    TIGGER_QIFEN1,
    GAME_BEE,
    ATTACK,
    DEFNECE,
    PASS_BALL,
    P_DEFENCE,
    P_CHEER,
    HIT,
    REBOUNCE,
    GET_BALL,
    SPEED,
    FALL,
    SLAM,
    GAME_BEGIN,
    BLOCK,
    OUCH,
    SKILL_CARTOON,
    SKILL,
    GIRL_CHEER,
    BOARD_BROKEN,
    FLIGHT_FLY,
}
