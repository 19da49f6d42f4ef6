/*
 * Numbers the Lua debug hook events from 0 to 4, and EventMasks shifts these numbers into bits.
 */
namespace NLua.Event
{
    public enum EventCodes
    {
        LUA_HOOKCALL = 0,
        LUA_HOOKRET = 1,
        LUA_HOOKLINE = 2,
        LUA_HOOKCOUNT = 3,
        LUA_HOOKTAILRET = 4,
    }
}
