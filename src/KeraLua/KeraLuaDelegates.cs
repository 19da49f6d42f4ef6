/*
 * Delegate shapes for a Lua debug hook and for native functions that Lua calls.
 */
namespace KeraLua
{
    public delegate void LuaHook(LuaState l, System.IntPtr ar);
    public delegate int LuaNativeFunction(LuaState luaState);
}
