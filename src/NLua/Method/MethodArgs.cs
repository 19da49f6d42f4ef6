/*
 * Carries how to read one method argument from a Lua stack: its slot index, a reader delegate, and
 * params-array details.
 */
using System;
using KopiLua;

namespace NLua.Method
{
    internal delegate object ExtractValue(LuaState luaState, int stackPos);

    struct MethodArgs
    {
        public int index;
        public ExtractValue extractValue;
        public bool isParamsArray;
        public Type paramsArrayType;
    }
}
