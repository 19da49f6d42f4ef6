/*
 * Groups descriptive strings as compile-time constants. C# copies a const value into every
 * assembly that uses it, so after changing one, those assemblies must be rebuilt to see the new
 * text.
 */
namespace NLua.Config
{
    public static class Consts
    {
        public const string NLuaDescription = @"Bridge between the Lua runtime and the CLR";
        public const string NLuaConfiguration = @"Release";
        public const string NLuaCompany = @"NLua.org";
        public const string NLuaProduct = @"NLua";
        public const string NLuaCopyright = @"Copyright 2003-2014 Alex Sample , Jordan Example, Casey Demo and Robin Test";
        public const string NLuaTrademark = @"MIT license";
        public const string NLuaVersion = @"1.3.2";
        public const string NLuaFileVersion = @"1.3.2";
    }
}
