/*
 * Mirrors the KopiLua type tags and reference sentinels as CLR enums. Each member's value is the
 * matching Lua constant, so casting between the enum and the raw int keeps the number.
 */
using System;
using KopiLua;

namespace NLua
{
    /// <summary>
    /// Lua Native Lib Type enumeration
    /// </summary>
    public enum LuaTypes
    {
        None = Lua.LUA_TNONE,
        Nil = Lua.LUA_TNIL,
        Boolean = Lua.LUA_TBOOLEAN,
        LightUserdata = Lua.LUA_TLIGHTUSERDATA,
        Number = Lua.LUA_TNUMBER,
        String = Lua.LUA_TSTRING,
        Table = Lua.LUA_TTABLE,
        Function = Lua.LUA_TFUNCTION,
        UserData = Lua.LUA_TUSERDATA,
        Thread = Lua.LUA_TTHREAD
    }

    /// <summary>
    /// In Lua these mark a reference to nil and the absence of a reference, so they are not
    /// ordinary reference numbers.
    /// </summary>
    public enum References
    {
        RefNil = Lua.LUA_REFNIL,
        NoRef = Lua.LUA_NOREF
    }
}
