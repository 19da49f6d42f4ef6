/*
 * Unity component that runs a Lua script as its behaviour, forwarding Start, Update, OnEnable,
 * OnDisable, OnClick and OnClickIndex to Lua functions of the same name. In Awake it either builds
 * its own LuaState or reuses one stored in LuaEngine.LuaStates under the script's name, so
 * components sharing a script share that state's globals. Lua functions are looked up once per
 * name and cached; setting ReloadScript at runtime re-runs the script and replays OnEnable and
 * Start. The handler classes at the end adapt C# delegate calls into Lua calls for the delegate
 * types registered on each state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LuaInterfaceWrapper;
using LuaInterface;


public class LuaComponent : MonoBehaviour
{

    public TextAsset LuaScript;

    /// <summary>
    /// When false, a state already cached for this script is reused instead of building a new one.
    /// </summary>
    public bool UsingNewLuaInstance = false;

    /// <summary>
    /// Checked each Update; set it to re-run LuaScript in the current state.
    /// </summary>
    public bool ReloadScript = false;

    private LuaState _luaState;



    /// <summary>
    /// Holds null for names the script lacks, so a missing function is queried only once until the
    /// cache is cleared.
    /// </summary>
    private Dictionary<string, LuaFunction> _luaFunctions = new Dictionary<string, LuaFunction>();

    public void SetAssetBundle()
    {

    }

    public void NewLuaInstance()
    {

        _luaState = new LuaState();

        // Maps each C# delegate type to the handler class used when Lua code supplies a function
        // for that delegate.
        _luaState.RegisterLuaDelegateType(typeof(UIManager.PageCallback), typeof(VoidGameObjectCallbackEventArgsHandler));
        _luaState.RegisterLuaDelegateType(typeof(UIManager.ControlCallback), typeof(VoidGameObjectCallbackEventArgsHandler));
        _luaState.RegisterLuaDelegateType(typeof(UIManager.DialogCallback), typeof(VoidGameObjectCallbackEventArgsHandler));
        _luaState.RegisterLuaDelegateType(typeof(NetworkFrame.NetworkCallback), typeof(VoidUIntObjectCallbackEventArgsHandler));
        _luaState.RegisterLuaDelegateType(typeof(NetworkFrame.NetworkErrorCallback), typeof(VoidUIntObjectCallbackEventArgsHandler));
        _luaState.RegisterLuaDelegateType(typeof(GameCore.TimerCallback), typeof(VoidCallbackEventArgsHandler));
        _luaState.RegisterLuaDelegateType(typeof(UITweener.OnFinished), typeof(VoidUITweenerCallbackEventArgsHandler));

        NewLuaState(LuaScript);
    }

    void ReloadLuaScript()
    {
        // Re-running the text redefines its globals, and clearing the cache makes CallMethod fetch
        // the new functions. OnEnable and Start then run again as if the component were freshly
        // enabled.
        _luaState.DoString(LuaScript.text);
        _luaFunctions.Clear();
        OnEnable();
        Start();
    }
    void NewLuaState(object obj)
    {

        // Helper.lua and json.lua load before the component script so it can use them.
        PreloadScripts();

        TextAsset script = obj as TextAsset;
        if (script != null)
        {
            _luaState.DoString(script.text);
        }

        SetLuaData(_luaState);
    }

    void CacheLuaState(object obj)
    {

        // Stores this state under the script name, replacing any earlier one.
        if(!LuaEngine.Instance.LuaStates.ContainsKey(LuaScript.name))
        {
            LuaEngine.Instance.LuaStates.Add(LuaScript.name, null);
        }
        LuaEngine.Instance.LuaStates[LuaScript.name] = _luaState;
    }



    void Awake()
    {
        if (UsingNewLuaInstance)
        {
            NewLuaInstance();
        }
        else
        {
            FetchLuaInstance();
        }

    }

    public void FetchLuaInstance()
    {

        // A key whose value is null counts as missing, so a new state is built and cached.
        if (LuaEngine.Instance.LuaStates.ContainsKey(LuaScript.name) && LuaEngine.Instance.LuaStates[LuaScript.name] != null)
        {
            _luaState = (LuaState)LuaEngine.Instance.LuaStates[LuaScript.name];
            SetLuaData(_luaState);
        }
        else
        {
            NewLuaInstance();
            // Awake with UsingNewLuaInstance builds a state that is not cached here.
            CacheLuaState(LuaScript);
        }
    }

    void SetLuaData(LuaState lua)
    {
    }

    public void SetLuaData(string name ,object obj)
    {
    }

    void PreloadScripts()
    {
        // Indexing throws if a key is missing; LuaEngine's constructor adds both keys.
        _luaState.DoString(LuaEngine.Instance.DefaultScripts["Helper.lua"].text);
        _luaState.DoString(LuaEngine.Instance.DefaultScripts["json.lua"].text);
    }


    /// <summary>
    /// 主动函数回调
    /// </summary>


    void Start()
    {
        CallMethod("Start", this.gameObject, this.transform);
    }

    void Update()
    {
        CallMethod("Update", this.gameObject, this.transform);
        // The flag is checked after this frame's Lua Update, so the reloaded Update runs from the
        // next frame.
        if (ReloadScript)
        {
            ReloadScript = false;
            ReloadLuaScript();
        }
    }

    void OnClick()
    {
        CallMethod("OnClick", this.gameObject, this.transform);
    }

    void OnEnable()
    {
        CallMethod("OnEnable", this.gameObject, this.transform);
    }

    void OnDisable()
    {
        CallMethod("OnDisable", this.gameObject, this.transform);
    }
    void OnClickIndex(int index)
    {
        CallMethod("OnClickIndex", index);
    }
    /// <summary>
    /// Each overload returns null when there is no state or the script lacks the function;
    /// otherwise it returns whatever the Lua function returns.
    /// </summary>
    protected object[] CallMethod(string func)
    {
        if (_luaState == null) return null;

        if (!_luaFunctions.ContainsKey(func))
        {
            _luaFunctions[func] = _luaState.GetFunction(func);
        }

        if (_luaFunctions[func] != null)
            return _luaFunctions[func].Call();
        return null;
    }

    protected object[] CallMethod(string func, int index)
    {
        if (_luaState == null) return null;

        if (!_luaFunctions.ContainsKey(func))
        {
            _luaFunctions[func] = _luaState.GetFunction(func);
        }

        if (_luaFunctions[func] != null)
            return _luaFunctions[func].Call(index);
        return null;
    }

    protected object[] CallMethod(string func, GameObject go, Transform trans)
    {
        if (_luaState == null) return null;

        if (!_luaFunctions.ContainsKey(func))
        {
            _luaFunctions[func] = _luaState.GetFunction(func);
        }

        if (_luaFunctions[func] != null)
            return _luaFunctions[func].Call(go, trans);

        return null;
    }

    /// <summary>
    /// Public entry points for other code; each forwards to CallLuaMethodWithArgs, which shares the
    /// function cache with CallMethod.
    /// </summary>
    public object[] CallLuaMethod(string func, object args)
    {
        return CallLuaMethodWithArgs(func, args);
    }

    public object[] CallLuaMethod(string func, object arg0, object arg1)
    {
        return CallLuaMethodWithArgs(func, arg0, arg1);
    }

    public object[] CallLuaMethod(string func, object arg0, object arg1, object arg2)
    {
        return CallLuaMethodWithArgs(func, arg0, arg1, arg2);
    }

    public object[] CallLuaMethod(string func, object arg0, object arg1, object arg2, object arg3)
    {
        return CallLuaMethodWithArgs(func, arg0, arg1, arg2, arg3);
    }

    protected object[] CallLuaMethodWithArgs(string func, params object[] args)
    {
        if (_luaState == null) return null;

        if (!_luaFunctions.ContainsKey(func))
        {
            _luaFunctions[func] = _luaState.GetFunction(func);
        }
        if (_luaFunctions[func] != null)
            return _luaFunctions[func].Call(args);

        return null;
    }
}

/// <summary>
/// Adapts a GameObject callback: the object goes into both arrays passed to the base CallFunction
/// with no ref indices, and any exception from the Lua side is logged rather than rethrown.
/// </summary>
class VoidGameObjectCallbackEventArgsHandler : LuaDelegate
{
    void CallFunction(GameObject go)
    {

        object[] objs = new object[] { go };

        object[] args = new object[] { go };
        int[] refIndex = new int[] { };
        try
        {

            CallFunction(objs, args, refIndex);

        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("{0}\n{1}", e.Message, e.StackTrace));
        }
    }
}

/// <summary>
/// Same pattern for a string argument.
/// </summary>
class VoidStringCallbackEventArgsHandler : LuaDelegate
{
    void CallFunction(string msg)
    {

        object[] objs = new object[] { msg };

        object[] args = new object[] { msg };
        int[] refIndex = new int[] { };
        try
        {

            CallFunction(objs, args, refIndex);

        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("{0}\n{1}", e.Message, e.StackTrace));
        }
    }
}

/// <summary>
/// Same pattern for an id and an object, passed in that order.
/// </summary>
class VoidUIntObjectCallbackEventArgsHandler : LuaDelegate
{
    void CallFunction(uint id, object obj)
    {

        object[] objs = new object[] { id,obj };

        object[] args = new object[] { id, obj };
        int[] refIndex = new int[] { };
        try
        {

            CallFunction(objs, args, refIndex);

        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("{0}\n{1}", e.Message, e.StackTrace));
        }
    }
}

/// <summary>
/// Same pattern with no arguments.
/// </summary>
class VoidCallbackEventArgsHandler : LuaDelegate
{
    void CallFunction()
    {

        object[] objs = new object[]{  };

        object[] args = new object[]{};
        int[] refIndex = new int[] { };
        try
        {

            CallFunction(objs, args, refIndex);

        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("{0}\n{1}", e.Message, e.StackTrace));
        }
    }
}
/// <summary>
/// Same pattern for a tweener, except only the first array holds it and the second is empty.
/// </summary>
class VoidUITweenerCallbackEventArgsHandler : LuaDelegate
{
    void CallFunction(UITweener tween)
    {

        object[] objs = new object[] { tween };

        object[] args = new object[] { };
        int[] refIndex = new int[] {  };
        try
        {

            CallFunction(objs, args, refIndex);

        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("{0}\n{1}", e.Message, e.StackTrace));
        }
    }
}
