/*
 * Loads textures by name and caches them in mTextureTable. It tries a file under Config.FilePath
 * first, then Resources, then a download. Downloads are grouped per name in mCallBackTable, so one
 * request serves every waiting caller. Update polls DownLoader, writes each finished uncompressed
 * download to disk for the next file lookup, caches the texture and runs the waiting callbacks.
 * Names marked by ToUnloadTexture are passed to Resources.UnloadAsset during an Update that has
 * pending downloads, and ToHoldTexture withdraws a mark before that happens.
 */
using GameCore;
using UnityEngine;
using System.IO;
using StreamLoad;
using System.Collections.Generic;

namespace ResourceLoad
{
    public class DynamicTextureHandler : IProcess
    {
        /// <summary>
        /// Receives the texture together with the index and count that were given to LoadTexture,
        /// so one callback can tell requests apart.
        /// </summary>
        public delegate void TextureLoadedThisCallBack(Texture2D texture, int inIndex, int inCount);

        public class TextureCallBackClass
        {
            public TextureLoadedThisCallBack texCallback;
            public int index;
            public int count;
        }

        /// <summary>
        /// Scratch list of finished keys, filled during the loop in Update and removed from
        /// mCallBackTable afterwards.
        /// </summary>
        List<string> keys = new List<string>();
        /// <summary>
        /// Names awaiting unload. The unloaded list collects the successful ones so they are
        /// removed from toUnload outside its own foreach.
        /// </summary>
        List<string> toUnload = new List<string>();
        List<string> unloaded = new List<string>();

        Dictionary<string, Texture2D> mTextureTable = new Dictionary<string, Texture2D>();
        /// <summary>
        /// A key exists from the first download request for a name until Update sees it loaded or
        /// Clear runs.
        /// </summary>
        Dictionary<string, List<TextureCallBackClass>> mCallBackTable = new Dictionary<string, List<TextureCallBackClass>>();

        // Singleton instance.
        private static DynamicTextureHandler mInstance = null;

        public static DynamicTextureHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DynamicTextureHandler();
                }

                return mInstance;
            } 
        }

        public bool CheckTextureUsing(string url)
        {
            return mCallBackTable.ContainsKey(url);
        }

        public bool CheckTextureLoaded(string name)
        {
            return mTextureTable.ContainsKey(name);
        }

        public Texture2D GetTexture(string name)
        {
            if (mTextureTable.ContainsKey(name))
                return mTextureTable[name];
            return null;
        }

        /// <summary>
        /// Returns the texture unchanged; every callback path goes through it.
        /// </summary>
        Texture2D FormatTexture(Texture2D texture)
        {
            return texture;
        }

        public void ToHoldTexture(string name)
        {
            if (toUnload.Contains(name))
                toUnload.Remove(name);
        }
        public void ToUnloadTexture(string name)
        {
            if (!toUnload.Contains(name))
                toUnload.Add(name);
        }

        /// <summary>
        /// Returns false for a name that was never cached, which leaves it in toUnload for later
        /// Updates.
        /// </summary>
        bool UnloadTexture(string name)
        {
            if (mTextureTable.ContainsKey(name))
            {
                Resources.UnloadAsset(mTextureTable[name]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The id argument comes back to the callback as count. A cache hit, a file hit or a
        /// Resources hit calls back immediately; only a download defers the callback to Update.
        /// </summary>
        public void LoadTexture(string name, int index, int id, TextureLoadedThisCallBack textureLoaded)
        {
            TextureCallBackClass textureCallBack = new TextureCallBackClass();
            textureCallBack.texCallback = textureLoaded;
            textureCallBack.index = index;
            textureCallBack.count = id;

            if (mTextureTable.ContainsKey(name))
            {
                textureLoaded(FormatTexture(mTextureTable[name]), index, id);
            }
            else
            {
                string url = name;
                string path = Config.FilePath + url;

                //Internal Cache
                if (File.Exists(path))
                {
                    WWW www = new WWW("file://" + path);
                    // An empty file is skipped, and the load falls through to Resources and then
                    // to a download.
                    if (www.bytes.Length != 0)
                    {
                        Texture2D texture = www.textureNonReadable;
                        if (texture != null)
                        {
                            mTextureTable[name] = texture;
                            textureLoaded(FormatTexture(texture), index, id);
                            return;
                        }
                    }
                }

                //Resource Prefetch
                Texture2D resTexture = Resources.Load(name, typeof(Texture2D)) as Texture2D;
                if (resTexture != null)
                {
                    mTextureTable[name] = resTexture;
                    textureLoaded(FormatTexture(resTexture), index, id);
                    return;
                }

                //Emplace
                if (!mCallBackTable.ContainsKey(url))
                {
                    DownLoader.Instance.Request(url, ResourceType.RT_TEXTURE, Config.currentMainVersion, ThreadPriority.Normal);
                    mCallBackTable.Add(url, new List<TextureCallBackClass>());
                }
                mCallBackTable[url].Add(textureCallBack);

                // The handler is added to ProcessManager on every deferred request.
                Single<ProcessManager>.Instance.Add(DynamicTextureHandler.Instance);
            }
        }

        /// <summary>
        /// Drops every waiting callback, so IsFinished reports true and Update returns early.
        /// Cached textures are kept.
        /// </summary>
        public void Clear()
        {
            mCallBackTable.Clear();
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

            // Iterates over a copy, because a callback may change mCallBackTable, for example by
            // calling LoadTexture or Clear.
            foreach (KeyValuePair<string, List<TextureCallBackClass>> kv in new List<KeyValuePair<string, List<TextureCallBackClass>>>(mCallBackTable))
            {
                if (DownLoader.Instance.Loaded(kv.Key))
                {
                    DownLoadUnit unit = DownLoader.Instance.Fetch(kv.Key);

                    if (unit != null)
                    {
                        if (unit.GetWWW().error == null)
                        {
                            // Compressed downloads are not written, cached or called back here,
                            // but their key is still removed below.
                            if (unit.mCompress == false)
                            {
                                string filePath = Config.FilePath + kv.Key;
                                string fileName = Path.GetFileName(filePath);
                                // With key ui/icon.png, fileName icon.png is 8 characters long, so
                                // the last 9 characters are removed, which leaves FilePath
                                // followed by ui.
                                string path = filePath.Remove(filePath.Length - fileName.Length - 1);
                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }

                                //Write
                                byte[] bytes = unit.GetWWW().bytes;
                                // An empty body writes no file and runs no callback, yet the key
                                // is still released.
                                if (bytes.Length != 0)
                                {
                                    using (FileStream fs = File.Create(filePath))
                                    {
                                        fs.Write(bytes, 0, bytes.Length);
                                        fs.Close();
                                        fs.Dispose();
                                    }

                                    Texture2D texture = DownLoadResultFetcher.Instance.FetchTex(unit);
                                    mTextureTable[kv.Key] = texture;
                                    
                                    //Callback
                                    foreach (TextureCallBackClass callBack in kv.Value)
                                    {
                                        callBack.texCallback(FormatTexture(texture), callBack.index, callBack.count);
									
										// A callback that empties the table ends Update at once,
										// which skips the remaining callbacks, the key removal and
										// the unloading.
										if (mCallBackTable.Count == 0)
										{
											return ;
										}
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A failed download is logged, and its callers are dropped without any
                            // callback.
                            Debug.LogWarning(unit.GetWWW().error + "  " + unit.GetUrl());
                        }

                        unit.ReleaseRes();
                    }

                    if (kv.Key != null)
                    {
                        keys.Add(kv.Key);
                    }
                }
            }

            //释放请求
            foreach (string key in keys)
            {
                mCallBackTable.Remove(key);
            }

            unloaded.Clear();
            // This point is reached only when the early return was passed, that is, while some
            // download is pending.
            foreach (string name in toUnload)
            {
                if (UnloadTexture(name))
                    unloaded.Add(name);
            }

            foreach (string name in unloaded)
            {
                if (toUnload.Contains(name))
                    toUnload.Remove(name);
            }
        }

    }
}
