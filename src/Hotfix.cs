/// <summary>
/// Holds a hotfix's Lua script and argument, and where and when it is injected.
/// </summary>
public class HotfixType
{
    public HotfixPoint InjectPoint;
    public HotfixContext Moment;
}

public class Hotfix
{    
    public string LuaScript;
    public HotfixType HotfixType = new HotfixType();

    public string Argument = string.Empty;
}
