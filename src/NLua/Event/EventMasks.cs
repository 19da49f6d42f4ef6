/*
 * Turns each hook event code into one bit by shifting 1 left by that code, so masks combine with
 * bitwise OR. LUA_MASKALL sets all 31 low bits.
 */
using System;

namespace NLua.Event
{
    [Flags()]
    public enum EventMasks
    {
        LUA_MASKCALL = 1 << (int)EventCodes.LUA_HOOKCALL,
        LUA_MASKRET = 1 << (int)EventCodes.LUA_HOOKRET,
        LUA_MASKLINE = 1 << (int)EventCodes.LUA_HOOKLINE,
        LUA_MASKCOUNT = 1 << (int)EventCodes.LUA_HOOKCOUNT,
        LUA_MASKALL = 0x7fffffff,
    }
}
