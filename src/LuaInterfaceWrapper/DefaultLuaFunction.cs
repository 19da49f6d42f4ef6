// The game's Lua function backend behind LuaInterfaceWrapper.LuaFunction, written from its callers: calls an NLua function.
namespace LuaInterfaceWrapper
{
    /// <summary>
    /// Call returns every value the function returned (Lua integers come back as long, other
    /// numbers as double), and an empty array when it returned nothing. Errors are thrown as
    /// NLua's LuaScriptException.
    /// </summary>
    public class DefaultLuaFunction : ILuaFunction
    {
        private static readonly object[] sNoResult = new object[0];

        private NLua.LuaFunction mFunction;

        public DefaultLuaFunction(object luaFunction)
        {
            mFunction = luaFunction as NLua.LuaFunction;
        }

        public object[] Call()
        {
            return Call(sNoResult);
        }

        public object[] Call(params object[] args)
        {
            if (mFunction == null)
            {
                return sNoResult;
            }
            object[] results = mFunction.Call(args != null ? args : sNoResult);
            return results != null ? results : sNoResult;
        }
    }
}
