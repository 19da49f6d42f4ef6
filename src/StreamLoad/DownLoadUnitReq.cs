/*
 * Data holder for one download request: URL, resource type, version, thread priority and
 * compression flag.
 */
using UnityEngine;

namespace StreamLoad
{
    public class DownLoadUnitReq
    {
        public string mUrl = string.Empty;
        public ResourceType mType = ResourceType.RT_ASSETBUNDLE;
        public int mVersion = 0;
        public ThreadPriority mPriority = ThreadPriority.Normal;
        public bool compress=false;
    }
}
