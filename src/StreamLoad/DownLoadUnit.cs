// The game's download unit, written from its callers: one request of DownLoader and the WWW that serves it.
using UnityEngine;

namespace StreamLoad
{
    public class DownLoadUnit
    {
        /// <summary>
        /// A compressed bundle goes through Unity's own cache (LoadFromCacheOrDownload); callers
        /// write only uncompressed downloads to Config.FilePath.
        /// </summary>
        public bool mCompress = false;

        private DownLoadUnitReq mReq;
        private WWW mWWW = null;
        private string mFullUrl = null;

        public DownLoadUnit(DownLoadUnitReq req)
        {
            mReq = req;
            mCompress = req.compress;
        }

        /// <summary>
        /// Null until the download has started, and again after ReleaseRes.
        /// </summary>
        public WWW GetWWW()
        {
            return mWWW;
        }

        public string GetUrl()
        {
            return mFullUrl != null ? mFullUrl : mReq.mUrl;
        }

        /// <summary>
        /// Frees the WWW and forgets the request, so the next Request of the same path downloads
        /// again. An asset bundle already taken from the WWW stays valid.
        /// </summary>
        public void ReleaseRes()
        {
            DownLoader.Instance.Remove(this);
            Abort();
        }

        internal string Key
        {
            get { return mReq.mUrl; }
        }

        internal ResourceType Type
        {
            get { return mReq.mType; }
        }

        internal ThreadPriority Priority
        {
            get { return mReq.mPriority; }
        }

        internal bool IsDone()
        {
            return mWWW != null && mWWW.isDone;
        }

        internal void Begin(string fullUrl)
        {
            mFullUrl = fullUrl;
            if (mCompress && mReq.mType == ResourceType.RT_ASSETBUNDLE)
            {
                mWWW = WWW.LoadFromCacheOrDownload(fullUrl, mReq.mVersion);
            }
            else
            {
                mWWW = new WWW(fullUrl);
            }
            mWWW.threadPriority = mReq.mPriority;
        }

        internal void Abort()
        {
            if (mWWW != null)
            {
                mWWW.Dispose();
                mWWW = null;
            }
        }
    }
}
