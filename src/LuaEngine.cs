/*
 * Singleton owning the shared Lua interpreter and the default scripts that other Lua states
 * preload. Its constructor loads Helper.lua and json.lua from Resources, registers delegate
 * handlers on the interpreter and runs both scripts there. LuaStates is a shared cache that
 * LuaComponent fills with per-script states.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections.Generic;

using LuaInterfaceWrapper;
using LuaInterface;

public class LuaEngine
{
    private  LuaState _interpreter;

    /// <summary>
    /// Values are LuaState objects keyed by script asset name; a key may briefly hold null before
    /// its state is stored.
    /// </summary>
    public Dictionary<string, object> LuaStates = new Dictionary<string, object>();

    public  Dictionary<string, TextAsset> DefaultScripts = new Dictionary<string, TextAsset>();
    private  LuaEngine()
    {
        // These fixed key names are the ones LuaComponent.PreloadScripts looks up.
        DefaultScripts.Add("Helper.lua", Resources.Load("Lua/Helper.lua") as TextAsset);
        DefaultScripts.Add("json.lua", Resources.Load("Lua/json.lua") as TextAsset);

        _interpreter = new LuaState();

        _interpreter.RegisterLuaDelegateType(typeof(UIManager.PageCallback), typeof(VoidGameObjectCallbackEventArgsHandler));
        _interpreter.RegisterLuaDelegateType(typeof(UIManager.ControlCallback), typeof(VoidGameObjectCallbackEventArgsHandler));
        _interpreter.RegisterLuaDelegateType(typeof(UIManager.DialogCallback), typeof(VoidStringCallbackEventArgsHandler)); 
        _interpreter.RegisterLuaDelegateType(typeof(NetworkFrame.NetworkCallback), typeof(VoidUIntObjectCallbackEventArgsHandler));
        _interpreter.RegisterLuaDelegateType(typeof(NetworkFrame.NetworkErrorCallback), typeof(VoidUIntObjectCallbackEventArgsHandler));
        _interpreter.RegisterLuaDelegateType(typeof(GameCore.TimerCallback), typeof(VoidCallbackEventArgsHandler)); 

        foreach (TextAsset asset in DefaultScripts.Values)
        {
            _interpreter.DoString(asset.text);
        }

    }

    static LuaEngine _instance = null;

    public static LuaEngine Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LuaEngine();
            }
            return _instance;
        }
    }

    public bool IsAvalible
    {
        get
        {
            return _interpreter.IsAvalible;
        }
    }

    public LuaState Interpreter
    {

        get
        {
            return _interpreter;
        }
    }

    /// <summary>
    /// Runs code in the shared interpreter; errors are logged, not thrown, and nothing runs if the
    /// interpreter is null.
    /// </summary>
    public void Interpret(string script)
    {
        try
        {
            if (_interpreter != null)
                _interpreter.DoString(script);

        }
        catch(Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("Message:{0}\nStackTrace:{1}", e.Message, e.StackTrace));
        }
    }
}
