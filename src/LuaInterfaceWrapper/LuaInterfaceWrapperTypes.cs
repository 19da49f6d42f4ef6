/*
 * Interfaces over a Lua state and a callable Lua function, so callers can run scripts, get
 * functions, read and write fields by name and map delegate types.
 */
namespace LuaInterfaceWrapper
{
    public interface ILuaFunction
    {
        object[] Call();
        object[] Call(params object[] args);
    }

    public interface ILuaState
    {
        void DoString(string script);
        LuaFunction GetFunction(string funcName);
        object this[string fieldName] { get; set; }
        void RegisterLuaDelegateType(System.Type delegateType, System.Type luaDelegateType);
    }
}
