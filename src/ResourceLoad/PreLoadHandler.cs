/*
 * Downloads asset bundles ahead of use and reports each outcome to PreLoadCallBack delegates as a
 * success flag. LoadRes maps a name to a bundle path by numeric range or a fixed name. The private
 * loaders issue one DownLoader request per path, queue every caller's callback under that path in
 * mCallBackTable, and hand this handler to the ProcessManager. Each Update call handles at most
 * one finished download. It checks the WWW result, saves the raw bytes under Config.FilePath when
 * the unit is not compressed, unloads the bundle, calls every queued callback and removes the
 * entry. IsFinished turns true once nothing is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using StreamLoad;
using System.IO;
namespace ResourceLoad
{
    public class PreLoadHandler : IProcess
    {
        /// <summary>
        /// Created lazily; this same instance is what every loader passes to the ProcessManager.
        /// </summary>
        private static PreLoadHandler mInstance = null;
        public static PreLoadHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new PreLoadHandler();
                }
                return mInstance; 
            }
        }

        /// <summary>
        /// Scratch list reused by Update to collect keys for removal, since removing from
        /// mCallBackTable inside its own foreach would break the enumeration.
        /// </summary>
        List<string> keys = new List<string>();
        /// <summary>
        /// Maps a bundle path ending in ".unity3d" to the callbacks waiting for it. An entry lives
        /// from the first request for that path until Update handles the finished download.
        /// </summary>
        Dictionary<string, List<PreLoadCallBack>> mCallBackTable = new Dictionary<string, List<PreLoadCallBack>>();
        public void LoadRes(string name, int version, PreLoadCallBack loadedCallback)
        {
            int id = 0;
            // Examples: "50012" becomes card "Texture/Card/50012.unity3d" and "10003" becomes a
            // portrait. "30000" parses but falls in neither range, so its callback gets false at
            // once and nothing is requested.
            if (int.TryParse(name, out id))
            {
                if (id >= 50000 && id < 60000)
                {
                    LoadCard(name, version, loadedCallback);
                }
                else if (id >= 10000 && id < 20000)
                {
                    LoadPortrait(name, version, loadedCallback);
                }
                else
                {
					loadedCallback(false);
                }
            }
            else
            {
                if (name == "Equip0")
                {
                    // Becomes "Prefabs/Atlas/EquipIcon/Equip0.unity3d" inside LoadPrefab; "Equip0"
                    // is the only non-numeric name accepted.
                    LoadPrefab("Prefabs/Atlas/EquipIcon/" + name, version, loadedCallback);
                }
                else
                {
					Debug.Log(">>>>>>>>>>>>>>>>>>resource id is invalid:" + name);
					loadedCallback(false);
                }
            }
        }

        private void LoadCard(string name, int version, PreLoadCallBack textureLoaded)
        {
            string pre = "Texture/Card/" + name;
            string actual = pre + ".unity3d";

            // Only the first request for a path starts a download. Later callers just join its
            // callback list, and their version argument is not used.
            if (!this.mCallBackTable.ContainsKey(actual))
            {
                StreamLoad.DownLoader.Instance.Request(actual, StreamLoad.ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Low, false);
                this.mCallBackTable.Add(actual, new List<PreLoadCallBack>());
            }
            this.mCallBackTable[actual].Add(textureLoaded);
            // Called on every request, even when the path is already pending.
            Single<ProcessManager>.Instance.Add(Instance);
        }

        private void LoadPortrait(string name, int version, PreLoadCallBack textureLoaded)
        {
            string pre = "Texture/Portrait/" + name;
            string actual = pre + ".unity3d";
            string filePath = Config.FilePath + actual;

            if (!this.mCallBackTable.ContainsKey(actual))
            {
                StreamLoad.DownLoader.Instance.Request(actual, StreamLoad.ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Low, false);
                this.mCallBackTable.Add(actual, new List<PreLoadCallBack>());
            }
            this.mCallBackTable[actual].Add(textureLoaded);
            Single<ProcessManager>.Instance.Add(Instance);
        }
        private void LoadPortraitBig(string name, int version, PreLoadCallBack textureLoaded)
        {
            string pre = "Texture/BigPortrait/" + name;
            string actual = pre + ".unity3d";
            string filePath = Config.FilePath + actual;

            // Unlike LoadCard and LoadPortrait, a copy already saved under Config.FilePath counts
            // as success at once, with no download and no table entry.
            if (File.Exists(filePath))
            {
                textureLoaded.Invoke(true);
                return;
            }
            if (!this.mCallBackTable.ContainsKey(actual))
            {
                StreamLoad.DownLoader.Instance.Request(actual, StreamLoad.ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Low, false);
                this.mCallBackTable.Add(actual, new List<PreLoadCallBack>());
            }
            this.mCallBackTable[actual].Add(textureLoaded);
            Single<ProcessManager>.Instance.Add(Instance);
        }

        private void LoadPrefab(string path, int version, PreLoadCallBack resLoaded)
        {
            string p = path + ".unity3d";
			if (!this.mCallBackTable.ContainsKey(p))
			{
                this.mCallBackTable.Add(p, new List<PreLoadCallBack>());
                StreamLoad.DownLoader.Instance.Request(p, StreamLoad.ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Low, false);
			}
			this.mCallBackTable[p].Add(resLoaded);
			Single<ProcessManager>.Instance.Add(Instance);
        }

        private void LoadLogo(string name, int version, PreLoadCallBack textureLoaded)
        {
            string pre = "Texture/TeamLogo/" + name;
            string actual = pre + ".unity3d";
            string filePath = Config.FilePath + actual;

            // Same early success as LoadPortraitBig when a saved logo bundle already exists.
            if (File.Exists(filePath))
            {
                textureLoaded.Invoke(true);
                return;
            }
            if (!this.mCallBackTable.ContainsKey(actual))
            {
                StreamLoad.DownLoader.Instance.Request(actual, StreamLoad.ResourceType.RT_ASSETBUNDLE, version, ThreadPriority.Low, false);
                this.mCallBackTable.Add(actual, new List<PreLoadCallBack>());
            }
            this.mCallBackTable[actual].Add(textureLoaded);
            Single<ProcessManager>.Instance.Add(Instance);
        }

        #region IProcess 成员

        public void Start()
        {

        }

        public void End()
        {

        }

        public bool IsFinished()
        {
            // True when no path has callbacks waiting, which covers the time before any request
            // and after every download has been handled.
            return mCallBackTable.Count == 0;
        }

        public void Update()
        {
            if (mCallBackTable.Count == 0)
            {
                return;
            }
            keys.Clear();
            foreach (KeyValuePair<string, List<PreLoadCallBack>> pair in mCallBackTable)
            {
                // Entries still downloading are skipped and stay queued for a later Update call.
                if (DownLoader.Instance.Loaded(pair.Key))
                {
                    DownLoadUnit unit = DownLoader.Instance.Fetch(pair.Key);
                    // A missing WWW or one with an error leads to the else branch, where every
                    // waiting callback gets false and a warning with the error and URL is logged.
                    if (unit.GetWWW() != null && unit.GetWWW().error == null)
                    {
                        // The bundle is built only to prove the download is usable; a null bundle
                        // reports false to every callback.
                        AssetBundle ab = DownLoadResultFetcher.Instance.FetchAssetBundle(unit);
                        if (ab != null)
                        {
							// Only uncompressed downloads are written to disk, at a path mirroring
							// the key, e.g. Config.FilePath + "Texture/Card/50012.unity3d". These
							// saved files are what LoadPortraitBig and LoadLogo later detect with
							// File.Exists.
							if (!unit.mCompress)
							{
	                            string strSavePath = GameCore.Config.FilePath + pair.Key;
	
	                            string strFile = Path.GetFileName(strSavePath);
	                            // Drops the file name and one separator character to get the
	                            // folder, which is created if absent.
	                            string strDirectory = strSavePath.Remove(strSavePath.Length - strFile.Length - 1);
								
	                            if (!Directory.Exists(strDirectory))
	                            {
	                                Directory.CreateDirectory(strDirectory);
	                            }
	
	                            byte[] data = unit.GetWWW().bytes;
	                            // File.Create overwrites any earlier copy of the same bundle.
	                            using (FileStream fsSave = File.Create(strSavePath))
	                            {
	                                fsSave.Write(data, 0, data.Length);
	                                fsSave.Close();
	                                fsSave.Dispose();
	                            }
							}
                            // Unload(true) frees the bundle and any objects loaded from it, so
                            // callbacks receive only the success flag, not the bundle.
                            ab.Unload(true);
                            ab = null;

                            foreach (PreLoadCallBack cb in pair.Value)
                            {
                                cb.Invoke(true);
                            }
                        }
                        else
                        {
                            foreach (PreLoadCallBack cb in pair.Value)
                            {
                                cb.Invoke(false);
                            }
                        }
                    }
                    else
                    {
                        foreach (PreLoadCallBack cb in pair.Value)
                        {
							cb.Invoke(false);
						}
                        Debug.LogWarning((unit.GetWWW() != null ? unit.GetWWW().error : "") + "  " + unit.GetUrl());
                    }
                    // Releases the download unit on success and failure alike, before the entry is
                    // queued for removal.
                    unit.ReleaseRes();
                    /*每帧只释放一个www对象，
                     * 否则在释放一个对象时，
                     * 字典table还有很多个对象等待释放，导致释放不完*/
                    if (pair.Key != null)
                    {
                        keys.Add(pair.Key);
                    }
                    break;
                }
            }
            // Because of the break, keys holds at most one path, and it is removed only after
            // enumeration has ended.
            foreach (string key in keys)
            {
                mCallBackTable.Remove(key);
            }
        }
        #endregion
    }//End PreLoadHandler

}//End ResourceLoad
