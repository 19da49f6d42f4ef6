// The game's download result reader, written from its callers: turns a finished DownLoadUnit into a bundle or a texture.
using UnityEngine;

namespace StreamLoad
{
    public class DownLoadResultFetcher
    {
        private static DownLoadResultFetcher mInstance = null;
        public static DownLoadResultFetcher Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DownLoadResultFetcher();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Null when the unit has not finished, failed, or its bytes are not a bundle.
        /// </summary>
        public AssetBundle FetchAssetBundle(DownLoadUnit unit)
        {
            WWW www = Finished(unit);
            if (www == null)
            {
                return null;
            }
            return www.assetBundle;
        }

        public Texture2D FetchTex(DownLoadUnit unit)
        {
            WWW www = Finished(unit);
            if (www == null)
            {
                return null;
            }
            return www.texture;
        }

        private WWW Finished(DownLoadUnit unit)
        {
            if (unit == null || unit.GetWWW() == null)
            {
                return null;
            }
            WWW www = unit.GetWWW();
            if (!www.isDone || www.error != null)
            {
                return null;
            }
            return www;
        }
    }
}
