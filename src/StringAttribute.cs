/*
 * Attribute holding one string; UnionFlag reads it from UnionFlagType members as the flag sprite
 * name.
 */
using System;

public class StringAttribute : Attribute
{
    private string _value;

    public StringAttribute(string str)
    {
        _value = str;
    }

    public string Value
    {
        get
        {
            return _value;
        }
    }
}
