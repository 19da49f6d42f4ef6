/*
 * Resolves numeric icon ids to an atlas path and sprite name, and hands both to a caller's
 * callback. An atlas is looked for in the in-memory table, then as a hotfix bundle named by
 * ResourceHotfixMgr, then as a cached bundle on disk when ResourceChecker does not flag it, then
 * in Resources. If the sprite is still not found, LoadIcon first serves the type's default icon
 * and then queues a download of the bundle. Update polls the downloader, saves uncompressed
 * bundles, records their checklist entry, stores the atlas and fires the waiting callbacks. Every
 * load resets the atlas's life counter, and RefreshLifeTimes counts it down, unloading the atlas
 * texture once it falls below zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UIManager;
using GameCore;
using System.IO;
using NetworkFrame;
using StreamLoad;

namespace ResourceLoad
{
    public class SpriteHandler : IProcess
    {
        /// <summary>
        /// The value each load resets an atlas counter to. With 1, an unused atlas survives one
        /// RefreshLifeTimes call (1 to 0) and is unloaded on the next (0 to -1).
        /// </summary>
        public static int LIFE_TIMES = 1;
        /// <summary>
        /// Avatar id substitutions used by LoadIcon, filled once, when the instance is first
        /// created.
        /// </summary>
        public static Dictionary<int, int> Redirect = new Dictionary<int, int>();

        private static SpriteHandler mInstance = null;
        public static SpriteHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new SpriteHandler();
                    Redirect.Add(10580, 10031);
                    Redirect.Add(10598, 10500);
                    Redirect.Add(10613, 10515);
                    Redirect.Add(10620, 10523);
                    Redirect.Add(10650, 10302);
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Cards keep their own id. Items with fragment type 1 get 30188 + q, and type 2 get the
        /// icon of the crumb entry's pid. Any other id keeps itself. isFragment is set for every
        /// nonzero fragment type, so another type leaves shopIconId at 0 while isFragment is true.
        /// </summary>
        public void GetShopPackIconId(int id, int q, out int shopIconId, out bool isFragment)
        {
            shopIconId = 0;
            isFragment = false;
            if (NewStaticData.Instance.IsCardByID(id))
                shopIconId = id;
            else if (NewStaticData.Instance.IsItemByID(id) && GameInfo.GetFlagmentType(id) != 0)
            {
                isFragment = true;
                if (GameInfo.GetFlagmentType(id) == 1)//碎片物品
                    shopIconId = 30188 + q;
                else if (GameInfo.GetFlagmentType(id) == 2)//临时道具
                    shopIconId = NewStaticData.Instance.GetIconID(NewStaticData.Instance.MeltaniaEquipCrumbList.GetElement(id).pid);
            }
            else
            {
                shopIconId = id;
            }
        }

        /// <summary>
        /// True for cards and for items of fragment type 1.
        /// </summary>
        public bool IsAvatarIcon(int id)
        {
            if (NewStaticData.Instance.IsCardByID(id))
                return true;
            else if (NewStaticData.Instance.IsItemByID(id) && GameInfo.GetFlagmentType(id) != 0 && GameInfo.GetFlagmentType(id) == 1)
                return true;//碎片物品
            return false;
        }

        /// <summary>
        /// The id is not used: q 3, for example, yields 30191, the same value GetShopPackIconId
        /// gives a type-1 fragment.
        /// </summary>
        public int ConvertAvatarIconToShopPackIcon(int id, int q)
        {
            int icon_qualit = 30188 + q;
            return icon_qualit;
        }

        /// <summary>
        /// All shop icons share one atlas, and sprites are named id + "_resize". The table and
        /// hotfix paths fall back to "32101_resize" when the sprite is missing, while the disk and
        /// Resources paths call back only on a match. Nothing is queued for download here, and
        /// negative ids are ignored.
        /// </summary>
        public void LoadShopPackIcon(int id, AtlasLoadedCallBack atlasLoaded)
        {
            if (id < 0) return;

            string path = "Prefabs/Atlas/ShopIcon/ShopIcon0";
            // The life counter is reset on every request, even when the atlas is already loaded.
            InitCount(path);
            if (mAtlasTable.ContainsKey(path))
            {
                var atlas = mAtlasTable[path];
                if (atlas.GetSprite(id.ToString()+"_resize") != null)
                {
                    atlasLoaded(atlas, atlas.GetSprite(id.ToString()+"_resize"));
                }
                else
                {
                    atlasLoaded(atlas, atlas.GetSprite("32101_resize"));
                }
                return;
            }

            string subName = path + ".unity3d";
            string path1 = Config.FilePath + subName;
            string name = Path.GetFileNameWithoutExtension(subName);
            // With an empty prefix, the hotfix key is the atlas path itself.
            if (Single<ResourceHotfixMgr>.Instance.NeedUpdate(path, string.Empty))
            {
                string resName = Single<ResourceHotfixMgr>.Instance.GetResName(path, string.Empty);
                string subResName = resName + ".unity3d";
                string path1Res = Config.FilePath + subResName;
                // A missing file yields null, and the search falls through to the regular bundle
                // and Resources.
                var ab1 = AssetBundle.CreateFromFile(path1Res);
                if (ab1 != null)
                {
                    UIAtlas atlas = (ab1.mainAsset as GameObject).GetComponent<UIAtlas>();
                    mAtlasTable[path] = atlas;
                    if (atlas.GetSprite(id.ToString()+"_resize") != null)
                    {
                        ReBuildMaterial(atlas);
                        atlasLoaded(atlas, atlas.GetSprite(id.ToString()+"_resize"));
                    }
                    else
                    {
                        ReBuildMaterial(atlas);
                        atlasLoaded(atlas, atlas.GetSprite("32101_resize"));
                    }
                    ab1.Unload(false);
                    ab1 = null;
                    return;
                }
            }

            // The name is the file name without extension, e.g. "ShopIcon0". The disk copy is used
            // only when the checker does not flag it.
            if (!ResourceChecker.Instance.needUpdate(name))
            {
                if (File.Exists(path1) == true)
                {
                    var ab = AssetBundle.CreateFromFile(path1);
                    if (ab != null)
                    {
                        UIAtlas atlas = (ab.mainAsset as GameObject).GetComponent<UIAtlas>();
                        mAtlasTable[path] = atlas;
                        if (atlas.GetSprite(id.ToString()+"_resize") != null)
                        {
                            ReBuildMaterial(atlas);
                            atlasLoaded(atlas, atlas.GetSprite(id.ToString()+"_resize"));
                        }
                        ab.Unload(false);
                        ab = null;
                        return;
                    }

                }

                //大标图Cache没，去Resource里面找
                UnityEngine.Object res = Resources.Load(path, typeof(GameObject));
                if (res != null)
                {
                    UIAtlas atlas = (res as GameObject).GetComponent<UIAtlas>();
                    mAtlasTable[path] = atlas;
                    if (atlas.GetSprite(id.ToString()+"_resize") != null)
                    {
                        atlasLoaded(atlas, atlas.GetSprite(id.ToString()+"_resize"));
                    }
                }
            }
        }

        /// <summary>
        /// An id splits into a type and a sprite number: 15023 gives index 15 and id2 23. Since id2
        /// is below 1000, id3 starts at 0, so this picks "SkillIcon/Skill0". An id2 of 0 selects
        /// the shared DefaultIcon atlas.
        /// </summary>
        public void LoadIcon(int id, AtlasLoadedCallBack atlasLoaded)
        {
            if (id < 0)
            {
                Debug.LogWarning("Load icon:" + id + " error!");
                return;
            }

            string path = "Prefabs/Atlas/";
            int index = id / 1000;
            int id2 = id % 1000;
            if (id2 != 0)
            {
                int id3 = id2 / 1000;
                switch (index)
                {
                    case (int)IconType.AvatarIcon0:
                        {
                            // The card is found by the requested id. For q below 2, the icon comes
                            // from table c at card.c[0] + q * 5, so c[0] 2 with q 1 picks c[7].
                            CommonCardData card = NewStaticData.Instance.PlayerDataList[id];
                            if (card.q < 2)
                            {
                                id = c[card.c[0] + card.q * 5];
                            }
                            // A redirect applies only when the current id is listed. Otherwise a
                            // card of q 2 or more takes its own i1; a value from table c stays.
                            if (Redirect.ContainsKey(id))
                                id = Redirect[id];
                            else if (card.q >= 2)
                                id = card.i1;
                            // Avatars are split 500 per atlas: icon 10729 gives id2 729 and id3 1,
                            // so "Avatars/Avatar1".
                            id2 = id % 1000;
                            id3 = id2 / 500;
                            path += "Avatars/Avatar" + id3;
                        }
                        break;
                    case (int)IconType.AvatarIcon1:
                        {
                            CommonCardData card = NewStaticData.Instance.PlayerDataList[id];
                            if (card.q < 2)
                            {
                                id = c[card.c[0] + card.q * 5];
                            }
                            if (Redirect.ContainsKey(id))
                                id = Redirect[id];
                            else if (card.q >= 2)
                                id = card.i1;
                            id2 = id % 1000;
                            id3 = id2 / 500;
                            path += "Avatars/Avatar" + id3;
                        }
                        break;
                    case (int)IconType.LogoIcon:
                        path += "LogoIcon/TeamLogo";
                        break;
                    case (int)IconType.SkillIconBig:
                        // Big skill icons are the normal skill number plus 1000 in atlas Skill1:
                        // 14005 becomes sprite 15005 in "SkillIcon/Skill1".
                        id += 1000;
                        id3 = 1;
                        path += "SkillIcon/Skill" + id3;
                        break;
                    case (int)IconType.SkillIcon:
                        path += "SkillIcon/Skill" + id3;
                        break;
                    case (int)IconType.TalentIcon:
                        // Talents are split by id2: below 45, below 90, and the rest.
                        if (id2 < 45)
                            path += "TalentIcon/Talent";
                        else if (id2 < 90)
                            path += "TalentIcon/Talent2";
                        else
                            path += "TalentIcon/Talent3";
                        break;
                    case (int)IconType.BiZhangIcon:
                    case (int)IconType.EquipIcon:
                        path += "EquipIcon/Equip" + id3;
                        break;
                    case (int)IconType.ItemIcon:
                    case (int)IconType.GiftIcon:
                        path += "ItemIcon/Item" + id3;
                        break;
                    case (int)IconType.SpiritIcon:
                        path += "SpiritIcon/Spirit";
                        break;
                    case (int)IconType.UnionIcon:
                        path += "UnionIcon/UnionIconAtlas";
                        break;
                    default:
                        Debug.LogWarning("Load icon:" + id + " error! The type " + index + " is not define!");
                        return;
                }
            }
            else
            {
                path += "DefaultIcon";
            }

            InitCount(path);
            // A stored atlas that lacks the sprite is not trusted to be final, and the search goes
            // on to the other sources.
            if (mAtlasTable.ContainsKey(path))
            {
                UIAtlas atlas = mAtlasTable[path];
                if (atlas.GetSprite(id.ToString()) != null)
                {
                    atlasLoaded(atlas, atlas.GetSprite(id.ToString()));
                    return;
                }
            }

            string subName = path + ".unity3d";
            string path1 = Config.FilePath + subName;
            string name = Path.GetFileNameWithoutExtension(subName);
            // A hotfix atlas replaces the table entry and returns whether or not the sprite
            // exists, so a missing sprite there gets neither a callback nor a default icon.
            if (Single<ResourceHotfixMgr>.Instance.NeedUpdate(path, string.Empty))
            {
                string resName = Single<ResourceHotfixMgr>.Instance.GetResName(path, string.Empty);
                string subResName = resName + ".unity3d";
                string path1Res = Config.FilePath + subResName;
                var ab1 = AssetBundle.CreateFromFile(path1Res);
                if (ab1 != null)
                {
                    UIAtlas atlas = (ab1.mainAsset as GameObject).GetComponent<UIAtlas>();
                    mAtlasTable[path] = atlas;
                    if (atlas.GetSprite(id.ToString()) != null)
                    {
                        ReBuildMaterial(atlas);
                        atlasLoaded(atlas, atlas.GetSprite(id.ToString()));
                    }
                    else
                    {
                        ReBuildMaterial(atlas);
                    }
                    ab1.Unload(false);
                    ab1 = null;
                    return;
                }
            }
            
            // A disk bundle also returns once loaded, even without a callback. Only a Resources
            // atlas lacking the sprite falls through to the fallback below.
            if (!ResourceChecker.Instance.needUpdate(name))
            {
                if (File.Exists(path1) == true)
                {
                    var ab = AssetBundle.CreateFromFile(path1);
                    if (ab != null)
                    {
                        UIAtlas atlas = (ab.mainAsset as GameObject).GetComponent<UIAtlas>();
                        mAtlasTable[path] = atlas;
                        if (atlas.GetSprite(id.ToString()) != null)
                        {
                            ReBuildMaterial(atlas);
                            atlasLoaded(atlas, atlas.GetSprite(id.ToString()));
                        }
                        ab.Unload(false);
                        ab = null;
                        return;
                    }
                }

                UnityEngine.Object res = Resources.Load(path, typeof(GameObject));
                if (res != null)
                {
                    UIAtlas atlas = (res as GameObject).GetComponent<UIAtlas>();
                    mAtlasTable[path] = atlas;
                    if (atlas.GetSprite(id.ToString()) != null)
                    {
                        atlasLoaded(atlas, atlas.GetSprite(id.ToString()));
                        return;
                    }
                }            
            }
            // The default sprite is named after the type alone: index 15 loads sprite "15000" from
            // DefaultIcon. Because that call has id2 0, it never queues a download itself.
            if (id2 != 0)
            {
                LoadIcon(index * 1000, delegate (UIAtlas atlas, UIAtlas.Sprite sprite)
                {
                    atlasLoaded(atlas, sprite);
                });
                // If some source above already stored this atlas, the sprite is not in it, and
                // downloading the bundle again would not help.
                if (mAtlasTable.ContainsKey(path))
                    return;

                if (!mCallBackTable.ContainsKey(subName))
                {
                    mCallBackTable.Add(subName, new List<KeyValuePair<string, AtlasLoadedCallBack>>());

                    int priority = 1;
                    // The priority comes from the new check list when the bundle is listed there,
                    // and is 1 otherwise.
                    if (ResourceChecker.Instance.NewCheckList.ContainsKey(name))
                    {
                        priority = ResourceChecker.Instance.NewCheckList[name];
                    }
                    DownLoader.Instance.Request(subName, ResourceType.RT_ASSETBUNDLE,priority);
                }
                // Callbacks are keyed by sprite name, so several icons can wait on one bundle.
                // When it arrives, each gets its real sprite after the default one.
                mCallBackTable[subName].Add(new KeyValuePair<string, AtlasLoadedCallBack>(id.ToString(), atlasLoaded));
                // Registers the handler so Update polls the download.
                Single<ProcessManager>.Instance.Add(Instance);
            }
            else
            {
                Debug.LogWarning("Load default icon:" + id + " warning!");
            }
        }

        /// <summary>
        /// Only names that parse as integers load anything. Any other name is ignored without a
        /// warning.
        /// </summary>
        public void LoadIcon(string spriteName, AtlasLoadedCallBack atlasLoaded)
        {
            if (spriteName == null)
                return;
            int id = 0;
            if (int.TryParse(spriteName, out id))
                LoadIcon(id, atlasLoaded);
        }

        /// <summary>
        /// Changing the count inside each CountElement does not alter the dictionary, so
        /// enumerating Keys stays valid. A counter already below zero stays there until InitCount
        /// resets it.
        /// </summary>
        public void RefreshLifeTimes()
        {
            foreach (var key in mAtlasCount.Keys)
            {
                if (mAtlasCount[key].count >= 0)
                {
                    if ((--mAtlasCount[key].count) < 0)
                    {
                        if (mAtlasTable.ContainsKey(key))
                        {
                            Debug.Log("Resources.UnloadAtlas>>>>>>>>>>>>>>>>>>>>>>>>:" + key);
                            // The atlas texture is unloaded and the entry removed, so the next
                            // request loads the atlas again from its sources.
                            Resources.UnloadAsset(mAtlasTable[key].texture);
                            mAtlasTable[key] = null;
                            mAtlasTable.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called on every load request, so any use restores the full LIFE_TIMES count.
        /// </summary>
        private void InitCount(string name)
        {
            if (!mAtlasCount.ContainsKey(name))
            {
                mAtlasCount[name] = new CountElement();
            }
            mAtlasCount[name].count = LIFE_TIMES;
        }

        /// <summary>
        /// Drops every pending callback. Update then has nothing to poll, and IsFinished returns
        /// true.
        /// </summary>
        public void Clear()
        {
            mCallBackTable.Clear();
        }

        public void Reset()
        {
        }

        /// <summary>
        /// The thousands part of an icon id, which selects the atlas family in LoadIcon.
        /// </summary>
        private enum IconType
        {
            AvatarIcon0 = 10,
            AvatarIcon1 = 11,
            LogoIcon = 13,
            SkillIconBig = 14,
            SkillIcon = 15,
            TalentIcon = 16,
            ItemIcon = 30,
            GiftIcon = 31,
            EquipIcon = 32,
            SpiritIcon = 34,
            UnionIcon = 40,
            BiZhangIcon = 60,
        }

        // 头像替换
        private int[] c = new int[] { 10357, 10429, 10445, 10255, 10075, 10309, 10257, 10188, 10129, 10343 };
        /// <summary>
        /// Life counters per atlas path, decremented by RefreshLifeTimes.
        /// </summary>
        private Dictionary<string, CountElement> mAtlasCount = new Dictionary<string, CountElement>();
        /// <summary>
        /// Loaded atlases keyed by path without ".unity3d". LoadIcon and Update must use the same
        /// form of the key.
        /// </summary>
        private Dictionary<string, UIAtlas> mAtlasTable = new Dictionary<string, UIAtlas>();
        /// <summary>
        /// Pending bundle downloads, keyed by path plus ".unity3d", each with the sprite names and
        /// callbacks waiting on it.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<string, AtlasLoadedCallBack>>> mCallBackTable = new Dictionary<string, List<KeyValuePair<string, AtlasLoadedCallBack>>>();
        List<string> keys = new List<string>();

        private void ReBuildMaterial(UIAtlas atlas)
        {
            // The new material keeps only the old main texture and its "_Mask" texture. Other
            // properties of the old material are not copied.
            var oldTex = atlas.spriteMaterial.mainTexture;
            var oldMask = atlas.spriteMaterial.GetTexture("_Mask");
            atlas.spriteMaterial = null;
            atlas.spriteMaterial = new Material(Shader.Find("Unlit/Seperate Alpha Colored"));
            atlas.spriteMaterial.mainTexture = oldTex;
            atlas.spriteMaterial.SetTexture("_Mask", oldMask);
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
            Debug.Log("SPRITE");
			if(mCallBackTable.Count == 0)
                return;

            keys.Clear();

			// The loop runs over a copy because callbacks may call LoadIcon, which can add entries
			// to the table.
			foreach(var pair in new List<KeyValuePair<string, List<KeyValuePair<string, AtlasLoadedCallBack>>>>(mCallBackTable))
			{
                if (DownLoader.Instance.Loaded(pair.Key))
                {
                    DownLoadUnit unit = DownLoader.Instance.Fetch(pair.Key);
                    if (unit != null)
                    {
                        if (unit.GetWWW().error == null)
                        {
                            AssetBundle ab = DownLoadResultFetcher.Instance.FetchAssetBundle(unit);
                            if (ab != null)
                            {
                                if (!unit.mCompress)
                                {
                                    string path = Config.FilePath + pair.Key;
                                    string path2 = Path.GetFileName(path);
                                    string path1 = path.Remove(path.Length - path2.Length - 1);
                                    if (!Directory.Exists(path1)) Directory.CreateDirectory(path1);

                                    byte[] bts = unit.GetWWW().bytes;
                                    // File.Create truncates any older copy before the new bytes
                                    // are written.
                                    using (FileStream fs = File.Create(path))
                                    {
                                        fs.Write(bts, 0, bts.Length);
                                        fs.Close();
                                        fs.Dispose();
                                    }

                                    // Copies this bundle's entry from the new check list into the
                                    // local one and saves it, so the two lists agree for this
                                    // bundle.
                                    string name = Path.GetFileNameWithoutExtension(path);
                                    if (ResourceChecker.Instance.NewCheckList.ContainsKey(name))
                                    {
                                        ResourceChecker.Instance.localCheckList[name] = ResourceChecker.Instance.NewCheckList[name];
                                        ResourceChecker.Instance.SaveCheckList(1);
                                    }
                                }
                                // mainAsset is read before Unload(false), which keeps that object
                                // alive after the bundle is freed.
                                var asset = ab.mainAsset;
                                ab.Unload(false);
                                ab = null;
                                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>UIAtlas>>>>>>>>>>>>>>>>>>>>");
                                UIAtlas atlas = (asset as GameObject).GetComponent<UIAtlas>();
                                ReBuildMaterial(atlas);
                                // ".unity3d" is stripped so the key matches the atlas path
                                // LoadIcon looks up.
                                mAtlasTable[pair.Key.Replace(".unity3d", string.Empty)] = atlas;
                                foreach (var cb in pair.Value)
                                {
                                    // A waiting callback whose sprite is not in the atlas is never
                                    // called.
                                    if (atlas.GetSprite(cb.Key) != null)
                                    {
                                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>:" + cb.Key);
                                        cb.Value(atlas, atlas.GetSprite(cb.Key));

                                        if (mCallBackTable.Count == 0)
                                            return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.LogWarning(unit.GetWWW().error + "  " + unit.GetUrl());
                        }
                        unit.ReleaseRes();
                    }

                    // The key is removed after an error too, so a failed bundle is not requested
                    // again here, unlike in ResourceHotfixMgr.
                    if (pair.Key != null)
                        keys.Add(pair.Key);
                }
			}

            foreach (string key in keys)
			{
				mCallBackTable.Remove(key);
			}
		}
    }

    /// <summary>
    /// count holds the refreshes an atlas may go unused before RefreshLifeTimes unloads it.
    /// </summary>
    public class CountElement
    {
        public int count;
        public bool noticeError = false;
    }
}
