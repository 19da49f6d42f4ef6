/*
 * Turns Lua text assets into Hotfix entries keyed by inject point, moment and argument, all taken
 * from each asset's name. Init feeds every asset in LuaScripts to AddHotfixScript, which only
 * accepts a name that splits on '-' into exactly three parts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HotfixConfig : ScriptableObject {

    public TextAsset[] LuaScripts;

    public List<Hotfix> HotfixList = new List<Hotfix>();

    public TextAsset GetAsset(string name)
    {
        foreach (TextAsset asset in LuaScripts)
        {
            if (asset.name == name)
            {
                return asset;
            }
        }
        return null;
    }

    public void Init()
    {
        foreach (TextAsset asset in LuaScripts)
        {
            AddHotfixScript(asset.name, asset.text);
        }
    }

    public void AddHotfixScript(string arg, string script)
    {
        Hotfix hotfix = new Hotfix();

        string[] split = arg.Split(new char[]{'-'});

        if(split.Length == 3)
        {
            try
            {
                // A numeric first part packs both values: the tens give the point and the units
                // the moment, so "23" yields 2 and 3. Non-numeric text makes Convert throw and
                // falls through to the name match below.
                hotfix.HotfixType.InjectPoint = (HotfixPoint)Mathf.FloorToInt(Convert.ToInt32(split[0]) / 10f);
                hotfix.HotfixType.Moment = (HotfixContext)Mathf.FloorToInt(Convert.ToInt32(split[0]) % 10f);
            }
            catch
            {
                // The moment matches as a prefix and the point as a suffix; when several names
                // match, the last enum value checked wins.
                foreach (HotfixContext context in Enum.GetValues(typeof(HotfixContext)))
                {
                    if (split[0].StartsWith(Enum.GetName(typeof(HotfixContext), context)))
                    {
                        hotfix.HotfixType.Moment = context;
                    }
                }

                foreach (HotfixPoint point in Enum.GetValues(typeof(HotfixPoint)))
                {
                    if (split[0].EndsWith(Enum.GetName(typeof(HotfixPoint), point)))
                    {
                        hotfix.HotfixType.InjectPoint = point;
                    }
                }
            }
            

            hotfix.Argument = split[1];
            hotfix.LuaScript = script;

            // Entries with either value still None are dropped.
            if (hotfix.HotfixType.InjectPoint != HotfixPoint.None && hotfix.HotfixType.Moment != HotfixContext.None)
            {
                HotfixList.Add(hotfix);
            }
        }
    }

}
