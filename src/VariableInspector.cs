/*
 * Shows an on-screen watch list for Lua expressions. AddVariable wraps each expression in a global
 * Lua function named by the key, and OnGUI calls every stored function on each GUI pass and prints
 * its first result beside the key. Instance is set in Awake and is null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterfaceWrapper;
/************************************************
 * 变量监视器，用命令行传递的消息显示在屏幕右上角
 * 
 *-----------使用示例-------------------
VariableInspector.Instance.AddVariable("l0", "Time.realtimeSinceStartup");
输出个Time.realtimeSinceStartup
 * ***********************************************/

public class VariableInspector : MonoBehaviour
{
    private static  VariableInspector mInstance= null;
    public static VariableInspector Instance { get { return mInstance; } }
    Dictionary<string, LuaFunction> mInspectedVariables = new Dictionary<string, LuaFunction>();
    void Awake()
    {
        mInstance = this;
    }

    void OnGUI()
    {
        if (mInspectedVariables.Count == 0)
        {
            return;
        }
        GUILayout.BeginVertical();
        foreach (KeyValuePair<string, LuaFunction> var in mInspectedVariables)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(var.Key);
            if (var.Value != null)
            {

                // Runs the Lua function on every OnGUI call, which Unity may make more than once
                // per frame.
                object[] objs = var.Value.Call();
                if (objs.Length > 0)
                {
                    // A nil result from Lua makes objs[0] null, so it is shown as "null".
                    GUILayout.Label(objs[0] != null ? objs[0].ToString() : "null");
                }
            }
            else
            {
                GUILayout.Label("null");
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }

    public void AddVariable(string key, string variable)
    {
        // The key is pasted into Lua source as the function name, so it must be a valid Lua
        // identifier; re-adding a key redefines the function and replaces the stored entry.
        LuaEngine.Instance.Interpreter.DoString(string.Format("function {0}() return {1} end", key, variable));
        LuaFunction function = LuaEngine.Instance.Interpreter.GetFunction(key);
        if (!mInspectedVariables.ContainsKey(key))
        {
            mInspectedVariables.Add(key, function);
        }
        else
        {
            mInspectedVariables[key] = function;
        }
    }
}
