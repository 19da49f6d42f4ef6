/*
 * NLua counterparts of the Lua code enums and the generated-type hook.
 */
namespace NLua
{
    public enum GCOptions
    {
        Stop = 0,
        Restart = 1,
        Collect = 2,
        Count = 3,
        CountB = 4,
        Step = 5,
        SetPause = 6,
        SetStepMul = 7,
    }

    public interface ILuaGeneratedType
    {
        LuaTable LuaInterfaceGetLuaTable();
    }

    internal struct LuaClassType
    {
        public System.Type klass;
        public System.Type[][] returnTypes;
    }

    /// <summary>
    /// Mixes the result-count sentinel MultiRet (-1), which means every result is kept, with status
    /// codes from 0 to 6.
    /// </summary>
    public enum LuaEnums
    {
        MultiRet = -1,
        Ok = 0,
        Yield = 1,
        ErrorRun = 2,
        ErrorSyntax = 3,
        ErrorMemory = 4,
        ErrorError = 5,
        ErrorFile = 6,
    }
}
