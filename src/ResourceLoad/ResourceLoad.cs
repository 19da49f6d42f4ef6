/*
 * Declares callback signatures that report a loaded texture, a generic Unity object, an atlas with
 * a sprite, or a preload outcome, plus an enum of resource kinds.
 */
using UnityEngine;

namespace ResourceLoad
{
    public delegate void TextureLoadedCallBack(Texture2D texture);
    public delegate void ResLoadedCallBack(UnityEngine.Object res);
    public delegate void AtlasLoadedCallBack(UIAtlas atlas, UIAtlas.Sprite sprite);
    public delegate void PreLoadCallBack(bool isSuccess);
} //namespace ResourceLoad

namespace StreamLoad
{
    public enum ResourceType
    {
        RT_BYTE,
        RT_TEXT,
        RT_TEXTURE,
        RT_XML,
        RT_MOVIE,
        RT_AUDIOCLIP,
        RT_ASSETBUNDLE,
        /// <summary>
        /// After the seven RT_ members, UI is 7, AudioClip 8 and Texture2D 9.
        /// </summary>
        UI,
        AudioClip,
        Texture2D,
    }
} //namespace StreamLoad
