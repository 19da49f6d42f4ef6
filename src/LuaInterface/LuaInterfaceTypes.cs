/*
 * Types for bridging .NET and Lua: delegates for native callbacks, chunk reading and stack value
 * extraction, plus enums holding Lua's numeric codes. The structs carry per-class return types and
 * per-parameter extraction data.
 */
namespace LuaInterface
{
    internal delegate object ExtractValue(System.IntPtr luaState, int stackPos);

    public interface ILuaGeneratedType
    {
        LuaTable __luaInterface_getLuaTable();
    }

    public delegate int LuaCSFunction(System.IntPtr luaState);

    /// <summary>
    /// The chunk text comes back as the return value and its length through size; ReaderInfo
    /// carries the chunk and a finished flag between calls.
    /// </summary>
    public delegate string LuaChunkReader(System.IntPtr luaState, ref ReaderInfo data, ref uint size);

    internal struct LuaClassType
    {
        public System.Type klass;
        public System.Type[][] returnTypes;
    }

    public delegate int LuaFunctionCallback(System.IntPtr luaState);

    /// <summary>
    /// Members carry the numeric option codes that Lua's garbage-collector control call accepts.
    /// </summary>
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    /// <summary>
    /// No member is 0, which Lua uses for success, so a successful status matches no named member.
    /// </summary>
    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    /// <summary>
    /// Declared out of numeric order, but the values follow Lua's type tags; LUA_TNONE (-1) is the
    /// tag for an invalid stack index.
    /// </summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
        LUA_TLIGHTUSERDATA = 2,
    }

    /// <summary>
    /// Holds per-parameter data: the argument index, the delegate that reads its value off the Lua
    /// stack, and whether it collects a trailing params array of paramsArrayType.
    /// </summary>
    internal struct MethodArgs
    {
        public int index;
        public ExtractValue extractValue;
        public bool isParamsArray;
        public System.Type paramsArrayType;
    }

    public delegate byte[] ReadLuaFile(string name);

    public struct ReaderInfo
    {
        public string chunkData;
        public bool finished;
    }
}
