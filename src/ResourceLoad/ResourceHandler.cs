// The game's loader for prefabs, backgrounds, static data and hotfix configs, written from its callers.
using UnityEngine;
using StreamLoad;
using System;
using System.Collections.Generic;
using System.IO;
using GameCore;

namespace ResourceLoad
{
    /// <summary>
    /// Same order as the other handlers: cache, hotfix bundle, built-in Resources, cached bundle
    /// under Config.FilePath, then a download whose result calls the callback later from Update.
    /// Prefabs and backgrounds are cached by path with a life counter; configs and static data are
    /// loaded fresh each time.
    /// </summary>
    public class ResourceHandler : IProcess
    {
        /// <summary>
        /// The count InitCount sets on each request of a cached path; RefreshLifeTimes lowers it by
        /// one. With 1, an unrequested asset goes 1 to 0 on the first refresh (kept) and 0 to -1 on
        /// the second (dropped).
        /// </summary>
        public static int LIFE_TIMES = 1;

        /// <summary>
        /// One waiting caller; several requests with different types or caching may wait on the
        /// same bundle download.
        /// </summary>
        private class LoadRequest
        {
            public string path;
            public Type type;
            public bool cache;
            public bool failCallBack;
            public ResLoadedCallBack callBack;
        }

        /// <summary>
        /// A class rather than an int, so RefreshLifeTimes can lower the count through the stored
        /// object without writing to mResCount while it enumerates its keys.
        /// </summary>
        private class LifeCount
        {
            public int count;
        }

        private static ResourceHandler mInstance = null;
        public static ResourceHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ResourceHandler();
                }
                return mInstance;
            }
        }

        private List<string> keys = new List<string>();
        /// <summary>
        /// Path to life count; entries stay after expiry (at -1) and leave only through Reset.
        /// </summary>
        private Dictionary<string, LifeCount> mResCount = new Dictionary<string, LifeCount>();
        /// <summary>
        /// Path to asset, filled only by loads made with cache set.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> mResTable = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Keyed by bundle name (path + ".unity3d"), not by path, so requests sharing a bundle
        /// share a download.
        /// </summary>
        private Dictionary<string, List<LoadRequest>> mCallBackTable = new Dictionary<string, List<LoadRequest>>();

        public void LoadRes(string path, ResLoadedCallBack resLoaded)
        {
            LoadRes(path, resLoaded, false);
        }

        /// <summary>
        /// With failCallBack, a failed download calls back with null; otherwise the callback is
        /// dropped.
        /// </summary>
        public void LoadRes(string path, ResLoadedCallBack resLoaded, bool failCallBack)
        {
            // Prefab loads are cached by path and take part in the life count.
            Load(path, typeof(UnityEngine.Object), true, failCallBack, resLoaded);
        }

        public void LoadBg(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture("Texture/Bg/" + name, textureLoaded);
        }

        public void LoadUnionPvpCityTexture(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture("Texture/UnionPvp/" + name, textureLoaded);
        }

        public void LoadStaticData(string path, ResLoadedCallBack resLoaded)
        {
            // Static data is neither cached nor called back on a failed download.
            Load(path, typeof(StaticDataObject), false, false, resLoaded);
        }

        /// <summary>
        /// Always calls back: with the HotfixConfig, or with null when there is none.
        /// </summary>
        public void LoadHotFixConifg(string path, ResLoadedCallBack resLoaded)
        {
            Load(path, typeof(HotfixConfig), false, true, resLoaded);
        }

        public void LoadResHotFixConfig(string path, ResLoadedCallBack resLoaded)
        {
            Load(path, typeof(TextAsset), false, true, resLoaded);
        }

        /// <summary>
        /// The copy keeps the prefab's local position, rotation and scale under parent.
        /// </summary>
        public GameObject Instantiate(UnityEngine.Object prefab, Transform parent)
        {
            GameObject source = prefab as GameObject;
            // For a non-GameObject, Vector3.zero is passed and the overload below logs and returns
            // null.
            return Instantiate(prefab, parent, source != null ? source.transform.localPosition : Vector3.zero);
        }

        public GameObject Instantiate(UnityEngine.Object prefab, Transform parent, Vector3 localPos)
        {
            GameObject source = prefab as GameObject;
            if (source == null)
            {
                Debug.LogWarning("Instantiate: the prefab is not a GameObject");
                return null;
            }
            GameObject go = UnityEngine.Object.Instantiate(source) as GameObject;
            Transform t = go.transform;
            // Setting parent keeps the world placement, so the local position, rotation and scale
            // are set afterwards to match the prefab's.
            t.parent = parent;
            t.localPosition = localPos;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            return go;
        }

        private void LoadTexture(string path, TextureLoadedCallBack textureLoaded)
        {
            // Textures are cached; the wrapper hands the asset on as Texture2D.
            Load(path, typeof(Texture2D), true, false, delegate(UnityEngine.Object res)
            {
                textureLoaded(res as Texture2D);
            });
        }

        private void Load(string path, Type type, bool cache, bool failCallBack, ResLoadedCallBack resLoaded)
        {
            if (cache)
            {
                // The life count is renewed before the cache check, so a cache hit also keeps the
                // asset alive.
                InitCount(path);
                // A destroyed Unity object compares equal to null, so such an entry is loaded
                // again rather than returned.
                if (mResTable.ContainsKey(path) && mResTable[path] != null)
                {
                    resLoaded(mResTable[path]);
                    return;
                }
            }

            UnityEngine.Object res = null;
            // A hotfixed resource is read first, from the bundle file named by the hotfix manager
            // under Config.FilePath.
            if (Single<ResourceHotfixMgr>.Instance.NeedUpdate(path, string.Empty))
            {
                string resName = Single<ResourceHotfixMgr>.Instance.GetResName(path, string.Empty);
                res = LoadBundle(Config.FilePath + resName + ".unity3d", type);
            }
            // Also tried when the hotfix bundle was missing or held an asset of another type.
            if (res == null)
            {
                res = Resources.Load(path, type);
            }

            // For "Texture/Bg/day" this gives assetName "Texture/Bg/day.unity3d" and name "day",
            // the key used in the check lists.
            string assetName = path + ".unity3d";
            string name = Path.GetFileNameWithoutExtension(assetName);
            if (res == null)
            {
                string localPath = Config.FilePath + assetName;
                // A bundle saved by an earlier download is used only while the check list does not
                // ask for a newer one.
                if (File.Exists(localPath) && !ResourceChecker.Instance.needUpdate(name))
                {
                    res = LoadBundle(localPath, type);
                }
            }

            // When found locally, the callback runs before Load returns; otherwise it runs later
            // from Update.
            if (res != null)
            {
                if (cache)
                {
                    mResTable[path] = res;
                }
                resLoaded(res);
                return;
            }

            // Requests for the same bundle share one download.
            if (!mCallBackTable.ContainsKey(assetName))
            {
                // Version 1 is asked for when the check list does not know the bundle.
                int version = 1;
                if (ResourceChecker.Instance.NewCheckList.ContainsKey(name))
                {
                    version = ResourceChecker.Instance.NewCheckList[name];
                }
                DownLoader.Instance.Request(assetName, ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Normal, false);
                mCallBackTable.Add(assetName, new List<LoadRequest>());
            }
            // Each caller keeps its own request even when the download is shared.
            LoadRequest request = new LoadRequest();
            request.path = path;
            request.type = type;
            request.cache = cache;
            request.failCallBack = failCallBack;
            request.callBack = resLoaded;
            mCallBackTable[assetName].Add(request);
            Single<ProcessManager>.Instance.Add(Instance);
        }

        private UnityEngine.Object LoadBundle(string filePath, Type type)
        {
            AssetBundle assetBundle = AssetBundle.CreateFromFile(filePath);
            if (assetBundle == null)
            {
                return null;
            }
            UnityEngine.Object asset = assetBundle.mainAsset;
            // Unload(false) frees the bundle but keeps its loaded assets, so mainAsset stays
            // usable.
            assetBundle.Unload(false);
            // An asset of the wrong type counts as missing, so Load goes on to the next source.
            return Accept(asset, type);
        }

        private UnityEngine.Object Accept(UnityEngine.Object asset, Type type)
        {
            // Subclasses pass: a request typed UnityEngine.Object accepts any asset.
            if (asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            return null;
        }

        private void InitCount(string path)
        {
            if (!mResCount.ContainsKey(path))
            {
                mResCount[path] = new LifeCount();
            }
            // Every request resets the count to LIFE_TIMES, whatever it had fallen to.
            mResCount[path].count = LIFE_TIMES;
        }

        /// <summary>
        /// Drops every cached asset not requested within LIFE_TIMES + 1 calls. Prefabs are only
        /// forgotten (Resources.UnloadUnusedAssets frees them); other assets are unloaded.
        /// </summary>
        public void RefreshLifeTimes()
        {
            foreach (string key in mResCount.Keys)
            {
                // Counts already below zero are skipped, so an expired path is handled only once
                // until it is requested again.
                if (mResCount[key].count >= 0)
                {
                    if ((--mResCount[key].count) < 0)
                    {
                        if (mResTable.ContainsKey(key))
                        {
                            UnityEngine.Object res = mResTable[key];
                            if (res != null && !(res is GameObject))
                            {
                                Resources.UnloadAsset(res);
                            }
                            mResTable.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pending callbacks are dropped without being called, and cached assets are forgotten
        /// without being unloaded.
        /// </summary>
        public void Reset()
        {
            mCallBackTable.Clear();
            mResTable.Clear();
            mResCount.Clear();
        }

        public void Start()
        {
        }

        public void End()
        {
        }

        public bool IsFinished()
        {
            return mCallBackTable.Count == 0;
        }

        public void Update()
        {
            if (mCallBackTable.Count == 0)
            {
                return;
            }
            // Finished keys are taken out before their callbacks run, so a callback may load or
            // reset without disturbing this loop.
            keys.Clear();
            foreach (string key in mCallBackTable.Keys)
            {
                if (DownLoader.Instance.Loaded(key))
                {
                    keys.Add(key);
                }
            }
            foreach (string key in keys)
            {
                // Skips a key a callback earlier in this loop removed, e.g. through Reset.
                if (!mCallBackTable.ContainsKey(key))
                {
                    continue;
                }
                List<LoadRequest> requests = mCallBackTable[key];
                mCallBackTable.Remove(key);

                // One fetch per bundle; each waiting request then checks the asset against its own
                // type.
                UnityEngine.Object asset = FetchDownload(key);
                foreach (LoadRequest request in requests)
                {
                    // If a Texture2D request and an Object request share a bundle whose main asset
                    // is a prefab, only the Object request receives it; the other gets null only
                    // if it asked for failCallBack.
                    UnityEngine.Object res = Accept(asset, request.type);
                    if (res != null)
                    {
                        if (request.cache)
                        {
                            // Only successful loads are cached, under the request's path.
                            mResTable[request.path] = res;
                        }
                        request.callBack(res);
                    }
                    else if (request.failCallBack)
                    {
                        request.callBack(null);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the main asset of a finished download. An uncompressed bundle is also written to
        /// Config.FilePath and recorded in the local check list, so the next load reads it from
        /// disk.
        /// </summary>
        private UnityEngine.Object FetchDownload(string key)
        {
            DownLoadUnit unit = DownLoader.Instance.Fetch(key);
            if (unit == null)
            {
                return null;
            }
            UnityEngine.Object asset = null;
            if (unit.GetWWW().error == null)
            {
                AssetBundle assetBundle = DownLoadResultFetcher.Instance.FetchAssetBundle(unit);
                if (assetBundle != null)
                {
                    // Only uncompressed downloads are saved; a compressed bundle is used from
                    // memory only and downloaded again next time.
                    if (!unit.mCompress)
                    {
                        string path = Config.FilePath + key;
                        string directory = Path.GetDirectoryName(path);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }
                        // The downloaded bytes are written unchanged under the same relative path
                        // the local lookup in Load reads.
                        File.WriteAllBytes(path, unit.GetWWW().bytes);

                        string name = Path.GetFileNameWithoutExtension(path);
                        // The local check list takes the new version only for bundles the new
                        // check list names, and is saved at once so it matches the file just
                        // written.
                        if (ResourceChecker.Instance.NewCheckList.ContainsKey(name))
                        {
                            ResourceChecker.Instance.localCheckList[name] = ResourceChecker.Instance.NewCheckList[name];
                            ResourceChecker.Instance.SaveCheckList((int)ResourceType.RT_ASSETBUNDLE);
                        }
                    }
                    asset = assetBundle.mainAsset;
                    assetBundle.Unload(false);
                }
            }
            else
            {
                Debug.LogWarning(unit.GetWWW().error + "  " + unit.GetUrl());
            }
            // The unit is released after success and failure alike, once the main asset has been
            // taken.
            unit.ReleaseRes();
            return asset;
        }
    }
}
