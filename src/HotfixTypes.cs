/// <summary>
/// Declares hotfix hook points and resource and Lua enums. MetaOp and ObjAmbig are bit flags:
/// MetaOp.ALL is 63, the sum 1+2+4+8+16+32 of every operation, and ObjAmbig.All is 3, U3dObj
/// combined with NetObj.
/// </summary>
public enum HotfixContext
{
    None,
    Replace,
    Before,
    After,
}

public enum HotfixPoint
{
    None,
    StaticData,
    NetworkCallback,
    ShowPageCallback,
    PageAwake,
    PageStart,
    PageEnd,
    ShowControlCallback,
    ButtonMessage,
    NetworkJsonCallback,
    ShowActivity,
}

public enum ResHotfixType
{
    TEXTURE,
    PREFAB,
}

public delegate void ResHotfixLoadFinish();

public delegate void ResHotfixLoadedCallBack(int fileSize);

public interface ILuaWrap
{
    void Register();
}

public enum LuaEnumType
{
    AAA = 1,
    BBB = 2,
    CCC = 3,
    DDD = 4,
}

public enum MetaOp
{
    None = 0,
    Add = 1,
    Sub = 2,
    Mul = 4,
    Div = 8,
    Eq = 16,
    Neg = 32,
    ALL = 63,
}

public enum ObjAmbig
{
    None = 0,
    U3dObj = 1,
    NetObj = 2,
    All = 3,
}
