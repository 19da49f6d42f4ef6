// The game's download queue, written from its callers: one WWW per requested path, a few at a time, highest priority first.
using UnityEngine;
using System.Collections.Generic;
using GameCore;

namespace StreamLoad
{
    public enum LOAD_PRIORITY
    {
        LOAD_PRIORITY_0,
        LOAD_PRIORITY_1,
        LOAD_PRIORITY_2,
    }

    /// <summary>
    /// Requests are keyed by their path relative to DownLoadUrl.BaseURL(type). A path stays in the
    /// table from Request until its unit's ReleaseRes, so a second Request of the same path meanwhile
    /// shares the first download. Waiting units are started from Update (registered with
    /// ProcessManager) and also at once from Request while a slot is free.
    /// </summary>
    public class DownLoader : IProcess
    {
        private const int MAX_LOADING = 4;

        private static DownLoader mInstance = null;
        public static DownLoader Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DownLoader();
                }
                return mInstance;
            }
        }

        private Dictionary<string, DownLoadUnit> mUnitTable = new Dictionary<string, DownLoadUnit>();
        private List<DownLoadUnit> mWaitingList = new List<DownLoadUnit>();
        private List<DownLoadUnit> mLoadingList = new List<DownLoadUnit>();

        public void Request(string url, ResourceType type, int version, ThreadPriority priority = ThreadPriority.Normal, bool compress = false)
        {
            if (string.IsNullOrEmpty(url) || mUnitTable.ContainsKey(url))
            {
                return;
            }
            DownLoadUnitReq req = new DownLoadUnitReq();
            req.mUrl = url;
            req.mType = type;
            req.mVersion = version;
            req.mPriority = priority;
            req.compress = compress;

            DownLoadUnit unit = new DownLoadUnit(req);
            mUnitTable.Add(url, unit);

            // Higher thread priority goes first; equal priorities keep request order.
            int index = mWaitingList.Count;
            while (index > 0 && mWaitingList[index - 1].Priority < priority)
            {
                index--;
            }
            mWaitingList.Insert(index, unit);

            StartWaiting();
            Single<ProcessManager>.Instance.Add(Instance);
        }

        public void Request(string url, ResourceType type, LOAD_PRIORITY priority, ThreadPriority threadPriority = ThreadPriority.Normal, bool compress = false)
        {
            Request(url, type, (int)priority, threadPriority, compress);
        }

        /// <summary>
        /// True once the download of url has ended, with or without an error.
        /// </summary>
        public bool Loaded(string url)
        {
            DownLoadUnit unit = Find(url);
            return unit != null && unit.IsDone();
        }

        /// <summary>
        /// The finished unit of url, or null while it is unknown or still loading. The caller owns
        /// it from here and calls ReleaseRes when done.
        /// </summary>
        public DownLoadUnit Fetch(string url)
        {
            DownLoadUnit unit = Find(url);
            if (unit != null && unit.IsDone())
            {
                return unit;
            }
            return null;
        }

        public float GetProgress(string url)
        {
            DownLoadUnit unit = Find(url);
            if (unit == null || unit.GetWWW() == null)
            {
                return 0f;
            }
            return unit.GetWWW().isDone ? 1f : unit.GetWWW().progress;
        }

        internal void Remove(DownLoadUnit unit)
        {
            DownLoadUnit current = Find(unit.Key);
            if (current == unit)
            {
                mUnitTable.Remove(unit.Key);
            }
            mWaitingList.Remove(unit);
            mLoadingList.Remove(unit);
        }

        private DownLoadUnit Find(string url)
        {
            DownLoadUnit unit = null;
            if (url != null)
            {
                mUnitTable.TryGetValue(url, out unit);
            }
            return unit;
        }

        private void StartWaiting()
        {
            for (int i = mLoadingList.Count - 1; i >= 0; i--)
            {
                if (mLoadingList[i].IsDone())
                {
                    mLoadingList.RemoveAt(i);
                }
            }
            while (mLoadingList.Count < MAX_LOADING && mWaitingList.Count > 0)
            {
                DownLoadUnit unit = mWaitingList[0];
                mWaitingList.RemoveAt(0);
                unit.Begin(DownLoadUrl.BaseURL(unit.Type) + unit.Key);
                mLoadingList.Add(unit);
            }
        }

        public void Start()
        {
        }

        public void End()
        {
        }

        public bool IsFinished()
        {
            if (mWaitingList.Count > 0)
            {
                return false;
            }
            foreach (DownLoadUnit unit in mLoadingList)
            {
                if (!unit.IsDone())
                {
                    return false;
                }
            }
            return true;
        }

        public void Update()
        {
            StartWaiting();
        }
    }
}
