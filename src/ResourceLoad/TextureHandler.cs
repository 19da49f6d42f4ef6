/*
 * Caches Texture2D objects by bare name behind a lazily created singleton and loads them on
 * request. Each Load method passes a folder prefix and a fallback name to LoadTexture, which tries
 * the cache, a hotfix asset bundle, Resources, then a local bundle file. If all of these miss, it
 * hands the caller the fallback texture and queues a download. It then registers itself with
 * ProcessManager, and its Update polls DownLoader, saves finished bundles to disk, caches the
 * texture and calls each waiting callback again. Each load sets a life count, which
 * RefreshLifeTimes lowers, unloading textures whose count runs out.
 */
using UnityEngine;
using StreamLoad;
using System.Collections.Generic;
using System;
using System.IO;
using GameCore;
using NetworkFrame;

namespace ResourceLoad
{
    public class TextureHandler : IProcess
    {
        /// <summary>
        /// Number of RefreshLifeTimes passes an unused texture survives. With 1, the count goes 1,
        /// then 0 (kept), then -1, and the texture is unloaded on the second pass.
        /// </summary>
        public static int LIFE_TIMES = 1;
        /// <summary>
        /// Indexed by c[0] + q * 5 when q is 0 or 1, so c[0] must be 0 to 4 to stay within the ten
        /// entries.
        /// </summary>
        private int[] mDefaultPortraits = new int[10]
        {
            10357,
            10429,
            10445,
            10255,
            10075,
            10309,
            10257,
            10188,
            10129,
            10343
        };
        private static TextureHandler mInstance;
        /// <summary>
        /// Scratch list that Update fills with finished download keys and removes after its loop.
        /// </summary>
        private List<string> keys = new List<string>();
        /// <summary>
        /// Life counts per bare texture name. Entries are never removed; an expired one stays at -1
        /// until InitCount resets it.
        /// </summary>
        private Dictionary<string, CountElement> mTextureCount = new Dictionary<string, CountElement>();
        /// <summary>
        /// Loaded textures keyed by bare name, without folder or extension.
        /// </summary>
        private Dictionary<string, Texture2D> mTextureTable = new Dictionary<string, Texture2D>();
        //存储着一系列未加载完毕的回调事件
        private Dictionary<string, List<TextureLoadedCallBack>> mCallBackTable = new Dictionary<string, List<TextureLoadedCallBack>>();
        /// <summary>
        /// Created on first access.
        /// </summary>
        public static TextureHandler Instance 
        {
            get 
            {
                if (mInstance == null)
                    mInstance = new TextureHandler();
                return mInstance;
            }
        }
        /// <summary>
        /// The key must be the asset path form, such as prefix + name + ".unity3d", not the bare
        /// name.
        /// </summary>
        public bool CheckTextureUsing(string url)
        {
            if (mCallBackTable.ContainsKey(url))
            {
                return true;
            }
            return false;
        }
        public bool CheckTextureLoaded(string name)
        {
            if (mTextureTable.ContainsKey(name))
                return true;
            return false;
        }

        /// <summary>
        /// Returns false for names never loaded or already expired at -1. It resets the count but
        /// does not reload anything.
        /// </summary>
        public bool UpdateLifeTimes(string name)
        {
            if (mTextureCount.ContainsKey(name) && mTextureCount[name].count >= 0)
            {
                mTextureCount[name].count = LIFE_TIMES;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Dropping the count to 0 means the next RefreshLifeTimes takes it to -1.
        /// </summary>
        public void UnLoadRes(string name)
        {
            if (mTextureCount.ContainsKey(name) && mTextureCount[name].count > 0)
            {
                mTextureCount[name].count = 0;
            }
            if (mTextureTable.ContainsKey(name))
            {
                Resources.UnloadAsset(mTextureTable[name]);
                mTextureTable[name] = null;
                mTextureTable.Remove(name);
            }
        }

        public Texture2D GetTexture(string name)
        {
            if (mTextureTable.ContainsKey(name))
                return mTextureTable[name];
            else
                return null;
        }

        public void LoadCard(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/Card/", "50000", textureLoaded);
        }

        public void LoadPortrait(string name, TextureLoadedCallBack textureLoaded)
        {
            int unitID = 0;
            // The fallback name "10000" and any non-numeric name pass through unchanged.
            if (name != "10000" && int.TryParse(name, out unitID))
            {
                var player = MyExtensions.GetElement<int, CommonCardData>(NewStaticData.Instance.PlayerDataList, unitID);

                if (player.q < 2)
                {
                    // For example, q 1 and c[0] 2 give index 7, which is 10257.
                    unitID = this.mDefaultPortraits[player.c[0] + player.q * 5];
                }
                // An id found in Redirect is redirected. Otherwise a player of q 2 or more takes
                // his own i2; a default portrait chosen above stays.
                if (SpriteHandler.Redirect.ContainsKey(unitID))
                {
                    unitID = SpriteHandler.Redirect[unitID];
                }
                else if (player.q >= 2)
                {
                    unitID = player.i2;
                }
                // The resolved id replaces the name, so the cache and life count are keyed by it.
                name = unitID.ToString();
            }
            LoadTexture(name, "Texture/Portrait/", "10000", textureLoaded);
        }

        public void LoadPortraitBig(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/BigPortrait/", "21000", textureLoaded);
        }

        public void LoadPickBg(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/PickBg/", "1000", textureLoaded);
        }

        public void LoadNewTutorialTexture(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/NewTutorial/", "Caption_01Training", textureLoaded);
        }

        public void LoadLogo(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/TeamLogo/", "13000", textureLoaded);
        }

        public void LoadLogoBW(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/TeamLogoBlack/", "14001", textureLoaded);
        }
        public void LoadJXZLJiangBei(string name, TextureLoadedCallBack textureLoaded)
        {
            LoadTexture(name, "Texture/JXZLJiangbei/", "JXZL_jiangbei_01", textureLoaded);
        }

        private void LoadTexture(string name, string prePath, string defaultName, TextureLoadedCallBack textureLoaded)
        {
            // Runs even on a cache hit, so every request renews the texture's life.
            InitCount(name);
            //有该纹理
            if (mTextureTable.ContainsKey(name))
            {
                textureLoaded(mTextureTable[name]);
                return;
            }
            Texture2D t2d = null;
            string path = prePath + name;

            // Hotfix bundles are checked before Resources, so an updated copy takes precedence
            // over the built-in one.
            if (Single<ResourceHotfixMgr>.Instance.NeedUpdate(name, prePath))
            {
                string newResName = Single<ResourceHotfixMgr>.Instance.GetResName(name, prePath);
                string cdnName = newResName + ".unity3d";
                string cdnPath = Config.FilePath + cdnName;
                AssetBundle cdnAssetBundle = AssetBundle.CreateFromFile(cdnPath);
                if (cdnAssetBundle != null)
                {
                    t2d = cdnAssetBundle.mainAsset as Texture2D;
                    mTextureTable[name] = t2d;
                    textureLoaded(t2d);
                    // Unload(false) releases the bundle but keeps the texture already taken from
                    // it.
                    cdnAssetBundle.Unload(false);
                    cdnAssetBundle = null;
                    return;
                }
            }
            t2d = Resources.Load(path, typeof(Texture2D)) as Texture2D;
            if (t2d != null)
            {
                mTextureTable[name] = t2d;
                textureLoaded(t2d);
                return;
            }

            string assetName = path + ".unity3d";
            string localPath = Config.FilePath + assetName;

            // A local bundle is used only when ResourceChecker does not mark it as outdated;
            // otherwise the download path below fetches it again.
            if (File.Exists(localPath)&&!ResourceChecker.Instance.needUpdate(name))
            {
                AssetBundle localAssetBundle = AssetBundle.CreateFromFile(localPath);
                if (localAssetBundle != null)
                {
                    t2d = localAssetBundle.mainAsset as Texture2D;
                    mTextureTable[name] = t2d;
                    textureLoaded(t2d);
                    localAssetBundle.Unload(false);
                    localAssetBundle = null;
                    return;
                }
            }

            // Stops the recursion: the fallback itself is never substituted or downloaded. If the
            // fallback cannot be loaded either, no callback is made.
            if (!name.Equals(defaultName) && !name.Equals(defaultName + "_A"))
            {
                string realName = name;
                // For example, "12345_A" with fallback "10000" gets "10000_A", and "12345" gets
                // "10000".
                if (name.Contains("_A"))
                {
                    name = defaultName + "_A";
                }
                else
                {
                    name = defaultName;
                }
                // The caller gets the fallback right away and, through the queue below, the
                // downloaded texture later, so its callback can run twice.
                LoadTexture(name, prePath, defaultName, delegate(Texture2D tex2d)
                    {
                        textureLoaded(tex2d);
                    });

                // Only the first request for an asset path starts a download; later callers only
                // join its callback list.
                if (!mCallBackTable.ContainsKey(assetName))
                {
                    // Version 1 is used when the original name is not in the new check list.
                    int version = 1;
                    if (ResourceChecker.Instance.NewCheckList.ContainsKey(realName))
                        version = ResourceChecker.Instance.NewCheckList[realName];
                    DownLoader.Instance.Request(assetName, ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Normal, false);
                    mCallBackTable.Add(assetName, new List<TextureLoadedCallBack>());
                }
                mCallBackTable[assetName].Add(textureLoaded);
                // 回调加入
                Single<ProcessManager>.Instance.Add(TextureHandler.Instance);
            }
        }

        private void InitCount(string name)
        {
            if (!mTextureCount.ContainsKey(name))
            {
                mTextureCount[name] = new CountElement();

            }
            mTextureCount[name].count = LIFE_TIMES;
        }
        /// <summary>
        /// Changing counts while iterating over Keys is allowed because only CountElement contents
        /// change, not the dictionary. Entries already at -1 are skipped.
        /// </summary>
        public void RefreshLifeTimes()
        {
            foreach (string key in mTextureCount.Keys)
            {
                if (mTextureCount[key].count >= 0)
                {
                    if ((--mTextureCount[key].count) < 0)
                    {
                        Debug.Log("(mTextureCount[key].count:" + mTextureCount[key].count);
                        if (mTextureTable.ContainsKey(key))
                        {
                            Debug.Log("Resources.UnloadTexture>>>>>>>>>>>>>>>>>>>>>>>>:" + key);
                            Resources.UnloadAsset(mTextureTable[key]);
                            mTextureTable[key] = null;
                            mTextureTable.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops waiting callbacks so IsFinished becomes true; DownLoader is not touched.
        /// </summary>
        public void Clear()
        {
            mCallBackTable.Clear();
        }
        public void Reset() { ;}
        public void Start() { ;}
        public void End() { ;}

        public bool IsFinished()
        {
            return mCallBackTable.Count == 0;
        }
        
        /// <summary>
        /// Polls each pending asset path. For a finished one, it saves the bundle if needed, caches
        /// the texture, calls every waiting callback, and then removes the path from the table.
        /// </summary>
        public void Update()
        {
            if (mCallBackTable.Count == 0)
            {
                return;
            }
            keys.Clear();
            // Iterates over a copy, so callbacks that start new loads can add entries without
            // breaking the loop.
            foreach (var callBacks in new List<KeyValuePair<string, List<TextureLoadedCallBack>>>(mCallBackTable))
            {
                if (DownLoader.Instance.Loaded(callBacks.Key))
                {
                    DownLoadUnit unit = DownLoader.Instance.Fetch(callBacks.Key);
                    if (unit != null)
                    {
                        if (unit.GetWWW().error == null)
                        {
                            AssetBundle assetBundle = DownLoadResultFetcher.Instance.FetchAssetBundle(unit);
                            if (assetBundle != null)
                            {
                                // Uncompressed downloads are written under Config.FilePath at the
                                // same relative path, so a later LoadTexture finds them as a local
                                // bundle.
                                if (!unit.mCompress)
                                {
                                    string path = Config.FilePath + callBacks.Key;
                                    string fileName = Path.GetFileName(path);
                                    // Removes the file name and its separator;
                                    // "Texture/Portrait/12345.unity3d" gives the directory
                                    // Config.FilePath + "Texture/Portrait".
                                    string temppath = path.Remove(path.Length - fileName.Length - 1);
                                    if (!Directory.Exists(temppath))
                                    {
                                        Directory.CreateDirectory(temppath);
                                    }
                                    byte[] tempBytes = unit.GetWWW().bytes;
                                    using (FileStream fs = File.Create(path))
                                    {
                                        fs.Write(tempBytes, 0, tempBytes.Length);
                                        fs.Close();
                                        fs.Dispose();
                                    }

                                    var nameKey = Path.GetFileNameWithoutExtension(path);
                                    if (ResourceChecker.Instance.NewCheckList.ContainsKey(nameKey))
                                    {
                                        // Records the downloaded version as the local one and
                                        // saves the check list.
                                        ResourceChecker.Instance.localCheckList[nameKey] = ResourceChecker.Instance.NewCheckList[nameKey];
                                        ResourceChecker.Instance.SaveCheckList((int)ResourceType.RT_ASSETBUNDLE);
                                    }
                                }

                                UnityEngine.Object asset = assetBundle.mainAsset;
                                assetBundle.Unload(false);
                                assetBundle = null;
                                Texture2D t2d = asset as Texture2D;
                                int index = callBacks.Key.LastIndexOf('/');
                      
                                // "Texture/Portrait/12345.unity3d" gives "12345", the same bare
                                // name LoadTexture used before it fell back.
                                mTextureTable[callBacks.Key.Substring(index + 1).Split('.')[0]] = t2d;
                                foreach (TextureLoadedCallBack callBack in callBacks.Value)
                                {
                                    callBack(t2d);
                                    // If a callback calls Clear, the table is empty and the method
                                    // stops without running the removal loop.
                                    if (mCallBackTable.Count == 0)
                                    {
                                        return;
                                    }

                                }
                            }

                        }
                        else
                        {
                            // On a download error, the key is still removed below, so its
                            // callbacks never receive a texture and nothing retries here.
                            Debug.LogWarning(unit.GetWWW().error + "  " + unit.GetUrl());
                        }
                        unit.ReleaseRes();
                    }
                    if (callBacks.Key != null)
                    {
                        keys.Add(callBacks.Key);
                    }
                }
            }
            foreach (var item in keys)
            {
                mCallBackTable.Remove(item);
            }
        }
    }
}
