/*
 * A lazily created singleton that loads assets from Resources by name and caches GameObject
 * prefabs in loadedObjDic. GetResObj loads on a cache miss and stores only non-null results, while
 * Preload stores whatever Load returns. GetResCopy instantiates the cached prefab under the
 * SceneMgr 2D UI root. LoadResource reads this cache but never writes to it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using StreamLoad;

//UIResManager
public class UIResManager
{

    /// <summary>
    /// Keyed by the name callers pass in, not by the resolved Resources path.
    /// </summary>
    public Dictionary<string, GameObject> loadedObjDic = new Dictionary<string, GameObject>();

    private static UIResManager s_Instance;
    public static UIResManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new UIResManager();
            }

            return UIResManager.s_Instance;
        }
    }

    public UIResManager()
    {
    }

    public void Preload(String objName)
    {
        if (!loadedObjDic.ContainsKey(objName))
        {
            // A null result is stored too, so a later GetResObj returns the cached null without
            // calling Load again.
            GameObject obj = Load(objName);
            loadedObjDic.Add(objName, obj);
        }
    }

    /// <summary>
    /// Returns null when the prefab is null or no 2D UI root exists.
    /// </summary>
    GameObject CreateGameObjectByPrefab(GameObject prefab)
    {
        if (prefab != null)
        {
            GameObject go = null;
            if (SceneMgr.Instance._2DUI != null)
            {
                go = SceneMgr.Instance._2DUI.AddChild(prefab, true);
            }

            return go;
        }
        return null;
    }

    GameObject Load(String objName)
    {
        String path = ResourcesPath.GetUIResPath(objName);

        // The as cast turns an asset that is not a GameObject into null.
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;

        return prefab;
    }

    public UnityEngine.Object PreloadObj(string path)
    {
        UnityEngine.Object obj = (UnityEngine.Object)(Resources.Load(path));

        return obj;
    }

    public GameObject GetResObj(String objName)
    {
        GameObject res = null;

        if (loadedObjDic.ContainsKey(objName))
        {
            res = loadedObjDic[objName];
        }
        else
        {
            res = Load(objName);

            if (res != null)
            {
                loadedObjDic.Add(objName, res);
            }
        }
        return res;
    }

    public GameObject GetResCopy(String objName)
    {
        GameObject res = GetResObj(objName);
        return CreateGameObjectByPrefab(res);
    }

    public UnityEngine.Object LoadAudioClip(string path)
    {
        UnityEngine.Object obj = LoadResource(path, ResourceType.AudioClip);
        return obj;
    }

    public UnityEngine.Object LoadTexture2D(string path)
    {
        UnityEngine.Object obj = LoadResource(path, ResourceType.Texture2D);
        return obj;
    }

    /// <summary>
    /// Non-UI names are passed to Resources.Load as raw paths, while LoadResource maps them through
    /// GetResourceFilePath first.
    /// </summary>
    public bool CheckHasRes(string objName, ResourceType _type)
    {
        if (_type == ResourceType.UI)
        {
            String path = ResourcesPath.GetUIResPath(objName);
            return Resources.Load(path) != null;
        }
        else
        {
            String path = objName;
            return Resources.Load(path) != null;
        }
    }

    /// <summary>
    /// The cache is checked by name whatever the type, so a cached UI prefab is returned even when
    /// another type was asked for.
    /// </summary>
    public UnityEngine.Object LoadResource(string objName, ResourceType _type)
    {
        UnityEngine.Object obj = null;

        if (loadedObjDic.ContainsKey(objName))
        {
            obj = loadedObjDic[objName];
        }
        else
        {
            if (_type == ResourceType.UI)
            {
                String path = ResourcesPath.GetUIResPath(objName);
                obj = Resources.Load(path);
            }
            else
            {
                String path = ResourcesPath.GetResourceFilePath(objName, _type);
                obj = Resources.Load(path);
            }
        }

        return obj;
    }

    /// <summary>
    /// The flag is not read; every call unloads unused assets.
    /// </summary>
    public void UnloadAssets(bool flag)
    {
        Resources.UnloadUnusedAssets();
    }

    public void OnDestory()
    {
        UnloadAssets(false);
    }
}
