/*
 * Tracks a set of replacement asset bundles listed in a tab-separated config and downloads the
 * ones not yet on disk. LoadResHotfixConfig loads the config text and hands it to Init. Init fills
 * the table, sums the sizes, counts bundles already on disk through DownloadRes in cache-only
 * mode, and asks the player with a dialog if bytes remain. On confirm, DownloadRes requests each
 * missing bundle and registers this object as a process, whose Update polls the downloader, saves
 * finished bundles and fires per-file callbacks. Those callbacks raise the loaded count and size,
 * and the finish callback runs once the count reaches the number of entries.
 */
using UnityEngine;
using System.Collections.Generic;
using ResourceLoad;
using UIManager;
using GameCore;
using StreamLoad;
using System.IO;

public class ResourceHotfixMgr : Single<ResourceHotfixMgr>, GameCore.IProcess
{
    private const int hotfix_version = 0;

    /// <summary>
    /// Keyed by the first config column. SpriteHandler looks entries up by atlas path with an empty
    /// prefix.
    /// </summary>
    private Dictionary<string, ResourceHotfixUnit> mHotfixDict = new Dictionary<string, ResourceHotfixUnit>();
    /// <summary>
    /// Pending downloads, keyed by bundle file name (resName + ".unity3d"), each with the callbacks
    /// waiting on it. When it is empty, IsFinished reports true.
    /// </summary>
    private Dictionary<string, List<ResHotfixLoadedCallBackUnit>> mCallBackTable = new Dictionary<string, List<ResHotfixLoadedCallBackUnit>>();
    /// <summary>
    /// Scratch list reused by Update to collect finished keys, which are removed only after the
    /// loop because the dictionary cannot change while it is being enumerated.
    /// </summary>
    List<string> keys = new List<string>();

    private bool init = false;

    private int loadedFileCount;
    private int totalFileSize;
    private int totalLoadedFileSize;
    private int totalNeedDownloadFileSize;
    private ResHotfixLoadFinish loadedCallback;

    public ResourceHotfixMgr() { }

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
            return;

        keys.Clear();

        foreach (var pair in mCallBackTable)
        {
            // Bundles still downloading are left in the table for a later frame.
            if (DownLoader.Instance.Loaded(pair.Key))
            {
                bool failed = false;
                DownLoadUnit unit = DownLoader.Instance.Fetch(pair.Key);
                if (unit != null)
                {
                    if (unit.GetWWW().error == null)
                    {
                        AssetBundle ab = DownLoadResultFetcher.Instance.FetchAssetBundle(unit);
                        if (ab != null)
                        {
                            // Uncompressed downloads are saved under Config.FilePath with the same
                            // relative name, so later File.Exists checks find them. The folder is
                            // the path minus the file name and one separator: "a/b/x.unity3d"
                            // gives path2 "x.unity3d" and path1 "a/b".
                            if (!unit.mCompress)
                            {
                                string path = Config.FilePath + pair.Key;
                                string path2 = Path.GetFileName(path);
                                string path1 = path.Remove(path.Length - path2.Length - 1);
                                if (!Directory.Exists(path1)) Directory.CreateDirectory(path1);

                                byte[] bts = unit.GetWWW().bytes;
                                using (FileStream fs = File.OpenWrite(path))
                                {
                                    fs.Write(bts, 0, bts.Length);
                                    fs.Close();
                                    fs.Dispose();
                                }
                            }
                            // The bundle is only tested for null here. Unload(false) frees it but
                            // keeps any objects already loaded from it.
                            ab.Unload(false);
                            ab = null;
                            foreach (var cb in pair.Value)
                            {
                                cb.cb(cb.fileSize);
                                // A callback can empty the table, for instance through Reset, and
                                // returning then stops enumeration over a changed dictionary.
                                if (mCallBackTable.Count == 0)
                                    return;
                            }
                        }
                        else
                        {
                            failed = true;
                        }
                    }
                    else
                    {
                        Debug.LogWarning(unit.GetWWW().error + "  " + unit.GetUrl());
                        failed = true;
                    }
                    // The download unit is released whether it succeeded or failed. A failed
                    // bundle keeps its key and is requested again.
                    unit.ReleaseRes();
                }

                // A successful bundle is marked for removal. A unit that was not fetched is
                // neither failed nor retried, and its key is also removed.
                if (failed)
                    DownLoader.Instance.Request(pair.Key, ResourceType.RT_ASSETBUNDLE, 1);
                else if (pair.Key != null)
                    keys.Add(pair.Key);
            }
        }


        foreach (string key in keys)
        {
            mCallBackTable.Remove(key);
        }
    }

    #region property
    public bool IsInit
    {
        get 
        {
            return init;
        }
        set
        {
            init = value;
        }
    }

    public int HotfixVersion
    {
        get { return hotfix_version; }
    }

    public int Count
    {
        get { return loadedFileCount; }
        set { loadedFileCount = value; }
    }

    public int TotalFileSize
    {
        get { return totalFileSize; }
        set { totalFileSize = value; }
    }

    public int TotalLoadedFileSize
    {
        get { return totalLoadedFileSize; }
        set { totalLoadedFileSize = value; }
    }

    public int TotalLoadedFileSizeThisTime
    {
        // Bytes fetched since Init. Example: total 100 with 30 already cached gives a need of 70;
        // after 20 more arrive, loaded is 50, so 70 + 50 - 100 = 20.
        get { return TotalNeedDownoadFileSizeThisTime + TotalLoadedFileSize - TotalFileSize; }
    }

    public int TotalNeedDownoadFileSizeThisTime
    {
        get { return totalNeedDownloadFileSize; }
        set { totalNeedDownloadFileSize = value; }
    }

    public float Progress
    {
        // Ratio of bytes fetched this run to bytes needed, clamped to 0..1, and 0 while no config
        // is loaded.
        get { return TotalFileSize == 0 ? 0f : Mathf.Clamp01((float)TotalLoadedFileSizeThisTime / TotalNeedDownoadFileSizeThisTime); }
    }

    public bool IsAllLoaded()
    {
        // Count rises once per callback, for cached and downloaded files alike.
        return Count == mHotfixDict.Count;
    }

    public bool NeedUpdate(string name, string prePath)
    {
        string key = prePath + name;
        if (mHotfixDict.ContainsKey(key))
            return true;
        return false;
    }

    public string GetResName(string name, string prePath)
    {
        string key = prePath + name;
        // Throws KeyNotFoundException for an unknown key, so NeedUpdate must be checked first.
        var unit = mHotfixDict[key];
        return unit.resName;
    }

    static Dictionary<string, int> keyTable;
    /// <summary>
    /// The name must be a key of mHotfixDict. In cache-only mode, a file on disk is counted at once
    /// and nothing is requested. Otherwise only missing files are requested, since files on disk
    /// were already counted by Init.
    /// </summary>
    public void DownloadRes(string name, bool onlyFromCache = false)
    {
        string key = name;
        var unit = mHotfixDict[key];
        ResHotfixLoadedCallBack loadCallBack = new ResHotfixLoadedCallBack(ResHotfixLoadedCallback);
        string subName = unit.resName + ".unity3d";
        string path = Config.FilePath + subName;
        if (onlyFromCache)
        {
            if (File.Exists(path))
                loadCallBack(unit.fileSize);
        }
        else
        {
            if (!File.Exists(path))
            {
                // One request per bundle; later callers are only appended to its callback list.
                if (!mCallBackTable.ContainsKey(subName))
                {
                    int priorty = 1;
                    DownLoader.Instance.Request(subName,ResourceType.RT_ASSETBUNDLE,priorty);
                    mCallBackTable.Add(subName, new List<ResHotfixLoadedCallBackUnit>());
                }
                mCallBackTable[subName].Add(new ResHotfixLoadedCallBackUnit(loadCallBack, unit.fileSize));
                Single<ProcessManager>.Instance.Add(this);
            }
        }
    }

    public void ResHotfixLoadedCallback(int fileSize)
    {
        // Each finished file adds its configured size, not the number of bytes actually received.
        TotalLoadedFileSize += fileSize;
        Count++;
        if (IsAllLoaded() && loadedCallback!=null)
        {
            loadedCallback();
            // Cleared so the finish callback runs at most once per LoadResHotfixConfig.
            loadedCallback = null;
        }
    }

    public void Reset()
    {
        IsInit = false;
        Count = 0;
        TotalLoadedFileSize = 0;
        TotalFileSize = 0;
        mHotfixDict.Clear();
        mCallBackTable.Clear();
    }

    public void LoadResHotfixConfig(ResHotfixLoadFinish finish = null)
    {
        loadedCallback = finish;
        // Init runs only if the loaded asset is a TextAsset.
        ResourceHandler.Instance.LoadResHotFixConfig("ResHotfixConfig/res_hotfix", delegate(Object asset)
        {
            TextAsset txt = asset as TextAsset;
            if (txt != null)
                Init(txt.text);
        });
    }

    /// <summary>
    /// The first line is skipped as a header. Rows with fewer than four tab-separated columns are
    /// ignored, and columns 1 and 3 (zero-based) must parse as int, or int.Parse throws.
    /// </summary>
    public void Init(string _res_hotfix)
    {
        mHotfixDict.Clear();
        if (_res_hotfix != null)
        {
            var lines = _res_hotfix.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                var row = lines[i].Split('\t');
                if (row.Length >= 4)
                {
                    ResourceHotfixUnit unit = new ResourceHotfixUnit(row[0], int.Parse(row[1]), row[2], int.Parse(row[3]));
                    // On duplicate keys the later row wins.
                    mHotfixDict[row[0]] = unit;
                }
            }
        }

        TotalFileSize = 0;
        foreach (var pair in mHotfixDict)
        {
            TotalFileSize += pair.Value.fileSize;
        }
        // This cache pass raises TotalLoadedFileSize for every bundle already on disk before the
        // remaining size is computed.
        foreach (string key in new List<string>(mHotfixDict.Keys))
        {
            DownloadRes(key, true);
        }
        // If any bytes are missing, the dialog shows the size still needed and waits for
        // OnConfirm. Otherwise loading is marked done at once.
        if (TotalLoadedFileSize<TotalFileSize)
        {
            TotalNeedDownoadFileSizeThisTime = TotalFileSize - TotalLoadedFileSize;
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, NLocalizer.get_single().get_info(9010093), 
                string.Format(NLocalizer.get_single().get_info(9010094), TotalNeedDownoadFileSizeThisTime), OnConfirm);
        }
        else
        {
            IsInit = true;
        }
    }

    /// <summary>
    /// "confirm" starts every missing download and sets IsInit right away, before any of them
    /// finishes. "close" quits the game, and any other selection does nothing.
    /// </summary>
    private void OnConfirm(string selection)
    {
        switch (selection)
        {
            case "confirm":
                foreach (var pair in mHotfixDict)
                {
                    DownloadRes(pair.Key);
                }
                IsInit = true;
                break;
            case "close":
                MainMgr.Instance.QuitGame();
                break;
        }
    }
}
#endregion
