using System;
using System.Reflection;

/// <summary>
/// Reflection helpers for Lua scripts, which reach a static member that luanet cannot index
/// directly (e.g. Single&lt;GameCore.TimerMgr&gt;.Instance, declared on the generic base).
/// </summary>
public class PrivateExtensions
{
    /// <summary>
    /// The value of the public static property name of the type typeName (full name, searched in
    /// the game's assembly first), including one declared on a base class; null when there is none.
    /// </summary>
    public static object GetStaticPublicProperty(string typeName, string name)
    {
        Type type = typeof(PrivateExtensions).Assembly.GetType(typeName);
        if (type == null)
        {
            type = Type.GetType(typeName);
        }
        if (type == null)
        {
            return null;
        }
        PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        if (property == null)
        {
            return null;
        }
        return property.GetValue(null, null);
    }
}
