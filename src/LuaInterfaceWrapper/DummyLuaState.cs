// The game's Lua backend for builds without Lua, written from its caller (LuaState.IsAvalible): runs nothing.
using System;
using System.Collections.Generic;

namespace LuaInterfaceWrapper
{
    /// <summary>
    /// Scripts are ignored and no function is ever found; fields only keep what was set.
    /// </summary>
    public class DummyLuaState : ILuaState
    {
        private Dictionary<string, object> mFields = new Dictionary<string, object>();

        public void DoString(string script)
        {
        }

        public LuaFunction GetFunction(string funcName)
        {
            return null;
        }

        public object this[string fieldName]
        {
            get
            {
                object value = null;
                mFields.TryGetValue(fieldName, out value);
                return value;
            }
            set
            {
                mFields[fieldName] = value;
            }
        }

        public void RegisterLuaDelegateType(Type delegateType, Type luaDelegateType)
        {
        }
    }
}
