/*
 * The same hook and native-function shapes, but the hook takes a LuaDebug record instead of a
 * pointer.
 */
namespace KopiLua
{
    public delegate void LuaHook(LuaState L, LuaDebug ar);
    public delegate int LuaNativeFunction(LuaState L);
}
