/*
 * Returns the one attribute of the requested type on an enum value's member field: null if the
 * value has no name or no such attribute, an exception if there are several.
 */
using System;
using System.Linq;
using System.Reflection;

public static class EnumExtensions
{
    public static TAttribute GetAttribute<TAttribute>(this Enum value)
        where TAttribute : Attribute
    {
        var type = value.GetType();
        var name = Enum.GetName(type, value);
        if (name == null)
            return null;
        return type.GetField(name)
            .GetCustomAttributes(false)
            .OfType<TAttribute>()
            .SingleOrDefault();
    }
}
