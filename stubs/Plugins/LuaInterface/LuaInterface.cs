// Stand-in for the LuaInterface Lua binding: LuaTable and LuaDelegate, which the game's LuaInterface fragment and LuaComponent name; both are the NLua package's types.
namespace LuaInterface
{
    /// <summary>
    /// A Lua table held by reference in its interpreter.
    /// </summary>
    public class LuaTable : NLua.LuaTable
    {
        public LuaTable(int reference, NLua.Lua interpreter)
            : base(reference, interpreter)
        {
        }
    }

    /// <summary>
    /// Base of the classes registered with RegisterLuaDelegateType: a subclass declares
    /// CallFunction with the delegate's signature and forwards to CallFunction(args, inArgs,
    /// outArgs), which calls the bound Lua function.
    /// </summary>
    public class LuaDelegate : NLua.Method.LuaDelegate
    {
    }
}
