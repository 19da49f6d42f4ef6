/*
 * Singleton that holds the loaded hotfix config, finds the Lua script for a given inject point,
 * moment and argument, and runs it around a C# callback. LoadConfig swaps in a loaded HotfixConfig
 * asynchronously and sets init once that is done. TryDoHotfix drives each call: it fetches the
 * Before, Replace and After functions through TryGetFunction, which builds and caches one LuaState
 * per script key, and runs them in that order around the callback.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections.Generic;

using LuaInterfaceWrapper;
using ResourceLoad;
using LuaInterface;

public class HotfixManager{

    private HotfixConfig _hotfixConfig;

    /// <summary>
    /// Holds one Lua state per hotfix script, keyed as "point|moment|argument", and is cleared
    /// whenever the scripts change so stale states are not reused.
    /// </summary>
    private Dictionary<string,LuaState> _luaStates = new Dictionary<string, LuaState>();

    public bool init = false;
    private HotfixManager()
    {
        // An empty config lets lookups run, finding nothing, before LoadConfig completes.
        _hotfixConfig = ScriptableObject.CreateInstance<HotfixConfig>();
    }

    static HotfixManager _instance = null;
    public static HotfixManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new HotfixManager();
            }
            return _instance;
        }
    }

    public TextAsset GetAsset(string name)
    {
        return _hotfixConfig.GetAsset(name);
    }

    public void LoadConfig()
    {
        init = false;
        // The callback may run later; init stays false until it does, and it is set true even when
        // nothing was loaded.
        ResourceHandler.Instance.LoadHotFixConifg("HotfixConfig/HotfixConfig", delegate(UnityEngine.Object res)
        {
            if (res != null)
            {
                _hotfixConfig = res as HotfixConfig;
                // Cached states hold the old scripts' code, so they are dropped along with the old
                // config.
                _luaStates.Clear();
                if (_hotfixConfig != null)
                {
                    _hotfixConfig.Init();
                }
                // An asset named MsgList, if present, is appended to the localizer for the current
                // locale.
                TextAsset msgConfig = Instance.GetAsset("MsgList") as TextAsset;
                if (msgConfig != null)
                {
                    NLocalizer.get_single().append(GameCore.Config.mCurLocal,(msgConfig as TextAsset));
                }
            }
            UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>hot fix load finish");
            init = true;
        });
    }

    public void AddHotfixScript(string arg,string script)
    {
        _hotfixConfig.AddHotfixScript(arg, script);
    }
    public void ClearHitfixScript()
    {
        _hotfixConfig.HotfixList.Clear();
        _luaStates.Clear();
    }

    public bool TryGetLuaScript(HotfixPoint injectPoint,HotfixContext moment, string argument,out string text)
    {
        if(_hotfixConfig != null)
        {
            foreach(Hotfix hotfix in _hotfixConfig.HotfixList)
            {
                // Returns the first entry matching all three keys, so any later duplicate is never
                // used.
                if (hotfix.HotfixType.InjectPoint == injectPoint && hotfix.HotfixType.Moment == moment && hotfix.Argument == argument)
                {
                    text = hotfix.LuaScript;
                    return true;
                }
            }
        }
        text = null;
        return false;
    }
    /// <summary>
    /// States are keyed by inject point, moment and argument. The matching script is loaded when the
    /// state is created. Later lookups with the same keys reuse it and only fetch the named function.
    /// </summary>
    public bool TryGetFunction(HotfixPoint injectPoint,HotfixContext moment, string argument,string luaFuncName,out LuaFunction luaFunc)
    {
        string script = null;
        luaFunc = null;
        if(TryGetLuaScript(injectPoint, moment, argument, out script))
        {
            // For example PageStart, Before and "Login" give the key "PageStart|Before|Login".
            string key = injectPoint + "|" + moment + "|" + argument;
            if (!_luaStates.ContainsKey(key))
            {
                _luaStates.Add(key, new LuaState());
                // The default helper scripts run first so the hotfix script can use them.
                foreach(TextAsset asset in LuaEngine.Instance.DefaultScripts.Values)
                {
                    _luaStates[key].DoString(asset.text);
                }

                _luaStates[key].DoString(script);
            }
            luaFunc = _luaStates[key].GetFunction(luaFuncName);
            // Returns false when the script defines no function by that name, though its state
            // stays cached.
            return luaFunc != null;
        }
        return false;
    }

    public bool TryDoHotfix(HotfixPoint injectPoint,string argument, string luaFuncName, Delegate callback ,out object[] returnValues, params object[] args)
    {
        bool result = false;

        returnValues = null;

        LuaFunction luaFunc = null;

        // Set once a Replace function runs; the C# callback is then skipped.
        bool isBeforeAfterDo = false;

        if(TryGetFunction(injectPoint,HotfixContext.Before, argument, luaFuncName, out luaFunc))
        {
            // Each stage that runs overwrites returnValues, so the last stage to run supplies the
            // final result.
            returnValues = luaFunc.Call(args);
            // When the single argument is a Page, its matching lifecycle method runs after the Lua
            // function; with both Before and After present it runs twice.
            CheckPageTypeAndExecute(injectPoint, args);
            result = result ? true : true;
        }

        if(TryGetFunction(injectPoint,HotfixContext.Replace, argument, luaFuncName,out luaFunc))
        {

            returnValues = luaFunc.Call(args);
            result = result ? true : true;
            isBeforeAfterDo = true;
        }

        if(!isBeforeAfterDo)
        {
            // The callback only runs when a Before or After function exists for this key; with no
            // hotfix at all, nothing runs and false is returned.
            if (TryGetFunction(injectPoint, HotfixContext.After, argument, luaFuncName, out luaFunc) || TryGetFunction(injectPoint, HotfixContext.Before, argument, luaFuncName, out luaFunc))
            {
                if (callback != null)
                {
                    try
                    {
                        object ret = null;
                        if (injectPoint == HotfixPoint.NetworkJsonCallback)
                        {
                            Type type = args[1] as Type;
                            string text = args[0] as string;
                            // Network JSON callbacks take the argument as a uint message id,
                            // args[0] as JSON text and args[1] as the target Type; a non-numeric
                            // argument throws and is logged below.
                            ret = callback.DynamicInvoke(new object[] { uint.Parse(argument), NetworkFrame.JsonMapperExtend.ToObject(type, text) });
                        }
                        else
                        {
                            ret = callback.DynamicInvoke(args);
                        }

                        returnValues = new object[] { ret };
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log(string.Format("{0}\n{1}", e.Message, e.StackTrace));
                    }
                }
            }

        }
        if(TryGetFunction(injectPoint,HotfixContext.After, argument, luaFuncName, out luaFunc))
        {
            returnValues = luaFunc.Call(args);
            CheckPageTypeAndExecute(injectPoint, args);
            result = result ? true : true;

            
        }



        return result;
    }

    /// <summary>
    /// Same as above but discards the return values.
    /// </summary>
    public bool TryDoHotfix(HotfixPoint injectPoint, string argument, string luaFuncName, Delegate callback, params object[] args)
    {
        return TryDoHotfix(injectPoint, argument, luaFuncName, callback, out _, args);
    }

    void CheckPageTypeAndExecute(HotfixPoint injectPoint, object[] args)
    {
        if(args.Length == 1 && args[0] != null && args[0] is Page )
        {
            switch (injectPoint)
            {
                case HotfixPoint.PageAwake:
                    (args[0] as Page).PageAwake();
                    break;
                case HotfixPoint.PageStart:
                    (args[0] as Page).PageStart();
                    break;
                case HotfixPoint.PageEnd:
                    (args[0] as Page).PageEnd();
                    break;
            }
        }
    }
    /// <summary>
    /// Builds the argument by plain concatenation: sender "Btn", target "Panel" and "OnClick" give
    /// "BtnPanelOnClick". Returns empty if any piece is missing.
    /// </summary>
    public static string GetButtonMessageHotfixArugument(GameObject sender, GameObject target, string funcName)
    {
        if(sender != null && target != null && !string.IsNullOrEmpty(funcName))
        {
            return sender.name + target.name + funcName;
        }
        return string.Empty;
    }
}
