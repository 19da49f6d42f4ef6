/*
 * Shared enums and parameterless delegate types for match playback and its UI. Every enum here
 * sets explicit values starting at 0, so an uninitialized field holds the first member.
 */
using UnityEngine;

namespace meltania
{
    public enum NActionType
    {
        IDLE = 0,
        SCRUM = 1,
        RUN = 2,
        PASS = 3,
        TAKE = 4,
        SHOT = 5,
        SLAM_DUNK = 6,
        BLOCK = 7,
        DISTURB = 8,
        REBOUND = 9,
        STEAL = 10,
        BREAK = 11
    }

    public enum NFadeDir
    {
        TOP = 0,
        BOTTOM = 1,
        LEFT = 2,
        RIGHT = 3,
    }

    public enum PtStarType
    {
        DUMMY = 0,
        ACTIVE = 1,
        TARGET = 2,
        SHOW = 3,
        FLASH = 4,
        OVER = 5,
        FINISH = 6
    }

    public enum ViewerBarrageType
    {
        SHOT_SUC = 0,
        SHOT_FAIL = 1,
        SLAM_SUC = 2,
        BLOCK_SUC = 3,
        ASSIST_SUC = 4,
        STEAL_SUC = 5,
        BREAK_SUC = 6
    }


    public enum MatchState
    {
        DUMMY = 0,
        RED_ATTACK = 1,
        BLUE_ATTACK = 2
    }


    /// <summary>
    /// EXTEND is 2, between SECOND_QUARTER and THIRD_QUARTER, so numeric comparison of these values
    /// does not follow quarter order alone.
    /// </summary>
    public enum NcGameEvent
    {
        NORMAL = 0,
        SECOND_QUARTER = 1,
        EXTEND = 2,
        THIRD_QUARTER = 3,
        FOURTH_QUARTER = 4
    }

    public enum NcClipMatchType
    {
        NORMAL = 0,
        END = 1
    }

    public enum NcClipMsg
    {
        BLOCK_BEGIN = 0,
    }

    /// <summary>
    /// Callback signatures with no arguments and no result; any void parameterless method or lambda
    /// can be passed.
    /// </summary>
    public delegate void ani_load_del();
    public delegate void ani_all_load_del();

    public enum NaGuideAli
    {
        CENTER = 0,
        RIGHT = 1,
        LEFT_DOWN = 2,
    }

    public delegate void NaStremFun();

    public enum NaFxPosType
    {
        LAND = 0,
        HAND = 1,
        BODY = 2,
        HEAD = 3,
    }
}
