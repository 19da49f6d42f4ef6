// The game's loader of text lists from the resource server (the check list), written from its caller.
using UnityEngine;
using StreamLoad;
using System.Collections.Generic;
using GameCore;

namespace ResourceLoad
{
    public delegate void AssetLoadedCallBack(string text);

    /// <summary>
    /// Downloads "&lt;name&gt;.txt" from DownLoadUrl's config folder and calls back with its text,
    /// or with null when the download fails.
    /// </summary>
    public class AssetHandler : IProcess
    {
        private static AssetHandler mInstance = null;
        /// <summary>
        /// Created on first read; LoadAsset registers this same instance with the ProcessManager,
        /// so every caller shares one pending table.
        /// </summary>
        public static AssetHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new AssetHandler();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Scratch list of finished urls, reused each frame, so that entries are removed from
        /// mCallBackTable only after its enumeration has ended.
        /// </summary>
        private List<string> keys = new List<string>();
        /// <summary>
        /// Url ("name.txt") to the callbacks waiting for it; a url is present only while its
        /// download is pending, which is what IsFinished reads.
        /// </summary>
        private Dictionary<string, List<AssetLoadedCallBack>> mCallBackTable = new Dictionary<string, List<AssetLoadedCallBack>>();

        public void LoadAsset(string name, AssetLoadedCallBack assetLoaded)
        {
            string url = name + ".txt";
            // Only the first request for a url starts a download; later calls while it is pending
            // just add their callback, so two LoadAsset("a", ...) calls make one request for
            // "a.txt" and both callbacks receive the same text.
            if (!mCallBackTable.ContainsKey(url))
            {
                DownLoader.Instance.Request(url, ResourceType.RT_TEXT, 1, ThreadPriority.High, false);
                mCallBackTable.Add(url, new List<AssetLoadedCallBack>());
            }
            mCallBackTable[url].Add(assetLoaded);
            Single<ProcessManager>.Instance.Add(Instance);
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
                if (!mCallBackTable.ContainsKey(key))
                {
                    continue;
                }
                List<AssetLoadedCallBack> callBacks = mCallBackTable[key];
                // The url is removed before its callbacks run, so a callback that asks for the
                // same file again starts a fresh download instead of joining the finished one.
                mCallBackTable.Remove(key);

                string text = null;
                DownLoadUnit unit = DownLoader.Instance.Fetch(key);
                // With no unit, text stays null and the callbacks are still called.
                if (unit != null)
                {
                    if (unit.GetWWW().error == null)
                    {
                        text = unit.GetWWW().text;
                    }
                    else
                    {
                        Debug.LogWarning(unit.GetWWW().error + "  " + unit.GetUrl());
                    }
                    unit.ReleaseRes();
                }
                // Every waiting callback is called exactly once, with null on failure, so no
                // caller is left waiting.
                foreach (AssetLoadedCallBack callBack in callBacks)
                {
                    callBack(text);
                }
            }
        }
    }
}
