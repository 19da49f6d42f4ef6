// The game's Lua backend behind LuaInterfaceWrapper.LuaState, written from its callers: one NLua interpreter (Lua 5.4) per state.
using System;
using UnityEngine;

namespace LuaInterfaceWrapper
{
    /// <summary>
    /// Scripts reach the game's classes through luanet.load_assembly / luanet.import_type. Script
    /// errors are thrown as NLua's LuaScriptException; LuaEngine.Interpret and the LuaDelegate
    /// handlers catch and log them. If the native Lua library cannot be loaded, the state logs
    /// that once and does nothing.
    /// </summary>
    public class DefaultLuaState : ILuaState
    {
        private NLua.Lua mLua = null;

        public DefaultLuaState()
        {
            try
            {
                mLua = new NLua.Lua();
                mLua.LoadCLRPackage();
            }
            catch (Exception e)
            {
                mLua = null;
                Debug.LogError("Lua is not available: " + e.Message);
            }
        }

        public void DoString(string script)
        {
            if (mLua == null || script == null)
            {
                return;
            }
            mLua.DoString(script, "chunk");
        }

        /// <summary>
        /// Null when the global (a dotted path is allowed) is not a Lua function.
        /// </summary>
        public LuaFunction GetFunction(string funcName)
        {
            if (mLua == null)
            {
                return null;
            }
            NLua.LuaFunction function = mLua[funcName] as NLua.LuaFunction;
            if (function == null)
            {
                return null;
            }
            return new LuaFunction(function);
        }

        public object this[string fieldName]
        {
            get
            {
                if (mLua == null)
                {
                    return null;
                }
                return mLua[fieldName];
            }
            set
            {
                if (mLua != null)
                {
                    mLua[fieldName] = value;
                }
            }
        }

        /// <summary>
        /// luaDelegateType derives from LuaInterface.LuaDelegate and has a CallFunction method with
        /// the signature of delegateType; a Lua function passed where a delegateType is expected
        /// becomes that method bound to a new luaDelegateType.
        /// </summary>
        public void RegisterLuaDelegateType(Type delegateType, Type luaDelegateType)
        {
            if (mLua != null)
            {
                mLua.RegisterLuaDelegateType(delegateType, luaDelegateType);
            }
        }
    }
}
