using UnityEngine;

namespace StreamLoad
{
    public class DownLoadUrl
    {
        static string curResUrl = null;
        static bool url_init = false;

        static string twDevelopUrl = "http://download.game.example";
        static string twReleaseUrl = "http://download-c.game.example:8200";
        static string cnDevelopUrl = "http://203.0.113.6:80";
        static string cnReleaseUrl = "http://download.game.example";

        static bool high_version = true;

        public static string ResBaseURL
        {
            get
            {
                if (curResUrl == null)
                {
                    if (GameCore.Config.mCurLocal == GameCore.Local.Local_CN &&
                        GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.DM_Develop)
                    {
                        curResUrl = cnDevelopUrl;
                    }
                    else if (GameCore.Config.mCurLocal == GameCore.Local.Local_CN &&
                    GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.DM_Release)
                    {
                        curResUrl = cnReleaseUrl;
                    }
                    else if (GameCore.Config.mCurLocal == GameCore.Local.Local_TW &&
                        GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.DM_Develop)
                    {
                        curResUrl = twDevelopUrl;
                    }
                    else if (GameCore.Config.mCurLocal == GameCore.Local.Local_TW &&
                       GameCore.Config.mCurDevelopMode == GameCore.DevelopMode.DM_Release)
                    {
                        curResUrl = twReleaseUrl;
                    }
                }

                if (!url_init)
                {
                    high_version = Application.unityVersion.Contains("4.3");
                    url_init = true;
                }
                
                high_version = true;
                if (high_version)
                {
                    return curResUrl + "/" + 1;
                }
                else
                {
                    return curResUrl;
                }
            }
            set
            {
                curResUrl = value;
            }
        }

        public static string BaseURL(ResourceType type)
        {
            switch (type)
            {
                case ResourceType.RT_ASSETBUNDLE:
                    return AssetbundleBaseURL;
                case ResourceType.RT_AUDIOCLIP:
                    return AudioBaseURL;
                case ResourceType.RT_TEXT:
                    return ConfigBaseURL;
                case ResourceType.RT_XML:
                    return XmlBaseURL;
                case ResourceType.RT_TEXTURE:
                    return TextureBaseURL;
                default:
                    return string.Empty;
            }
        }

        static string AssetbundleBaseURL
        {
            get
            {
                string finalResUrl = string.Empty;
                finalResUrl = ResBaseURL + "/android/";
#if UNITY_EDITOR
#if UNITY_IPHONE
                finalResUrl = ResBaseURL + "/ios/";

#else
                finalResUrl = ResBaseURL + "/android/";
#endif
#else
#if UNITY_IPHONE

                finalResUrl = ResBaseURL + "/ios/";
#else
                finalResUrl = ResBaseURL + "/android/";
#endif
#endif

                return finalResUrl;
            }
        }

        static string ConfigBaseURL
        {
            get
            {
                return ResBaseURL + "/";
            }
        }

        static string XmlBaseURL
        {
            get
            {
                return ResBaseURL + "/";
            }
        }

        static string TextureBaseURL
        {
            get
            {
                return ResBaseURL + "/";
            }
        }

        static string AudioBaseURL
        {
            get
            {
                return ResBaseURL + "/";
            }
        }
    }
}
