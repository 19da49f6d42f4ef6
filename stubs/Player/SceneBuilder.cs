// The host standing in for the Unity player: builds the first scene in code, the objects src finds by name or type at start.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class SceneBuilder
    {
        /// <summary>
        /// Each root is built inactive, its inspector references set, then activated, so Awake sees
        /// a wired scene: the UI first (UIHandler finds MainPanel, MainBG, AssistBG and MainCamera by
        /// name), the singletons next, MainMgr last (its Awake uses all of them).
        /// </summary>
        public static MainMgr Build(Settings settings)
        {
            if (settings.Locale != null)
            {
                string locale = settings.Locale.StartsWith("Local_") ? settings.Locale : "Local_" + settings.Locale.ToUpperInvariant();
                GameCore.Config.mCurLocal = (GameCore.Local)Enum.Parse(typeof(GameCore.Local), locale);
            }
            if (settings.Mode != null)
            {
                GameCore.Config.mCurDevelopMode = (GameCore.DevelopMode)Enum.Parse(typeof(GameCore.DevelopMode), settings.Mode);
            }
            if (settings.LoginServer != null)
            {
                PlayerPrefs.SetString("LoginServer", settings.LoginServer);
            }
            if (settings.QuickLogin != null)
            {
                PrefsConfig.Instance.QUICK_LOGIN = bool.Parse(settings.QuickLogin);
            }

            // Prefabs the scene's inspector fields point at (NaGuider.game_list); never active themselves.
            GameObject prefabs = Root("Prefabs");
            GameObject guideMasker = Child(prefabs, "GuideMasker");
            GameObject box = Child(guideMasker, "Box");
            box.AddComponent<UISprite>();
            box.AddComponent<BoxCollider>();
            Child(guideMasker, "Focus").AddComponent<UISprite>();

            GameObject uiRoot = Root("UI Root");
            GameObject camera = Child(uiRoot, "MainCamera");
            // NGUI's UI camera: orthographic, one unit a pixel, seeing the flat UI at z 0.
            Camera cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = Screen.height * 0.5f;
            cam.nearClipPlane = -10f;
            cam.farClipPlane = 10f;
            camera.AddComponent<UICamera>();
            GameObject panel = Child(camera, "MainPanel");
            panel.AddComponent<UIPanel>();
            panel.AddComponent<UIStretch>();
            GameObject mainBg = Child(panel, "MainBG");
            mainBg.AddComponent<UITexture>();
            mainBg.AddComponent<BGFit>();
            mainBg.AddComponent<BoxCollider>().enabled = false;
            UIButtonMessage tapToContinue = mainBg.AddComponent<UIButtonMessage>();
            tapToContinue.functionName = "OnTapToContinue";
            // The two background layers swap roles on a sliding switch (UIHandler.SwitchBG), so both fit.
            GameObject assistBg = Child(panel, "AssistBG");
            assistBg.AddComponent<UITexture>().enabled = false;
            assistBg.AddComponent<BGFit>();
            Wire(Child(panel, "WaitFlower").AddComponent<WaitFlower>());
            Wire(Child(panel, "BlackBgMasker").AddComponent<BlackBgMasker>());
            Wire(Child(panel, "LoginDebuger").AddComponent("LoginDebuger"));
            GameObject guider = Child(panel, "NaGuider");
            guider.AddComponent<NaGuider>().game_list = new GameObject[] { guideMasker };
            NaGuideTexture guideTexture = Child(guider, "NaGuideTexture").AddComponent<NaGuideTexture>();
            Wire(guideTexture);
            // A tap on the tutorial picture's collider goes on to the next picture (NaGuideTexture.OnTap).
            UIButtonMessage tapTexture = guideTexture.m_collider.gameObject.AddComponent<UIButtonMessage>();
            tapTexture.target = guideTexture.gameObject;
            tapTexture.functionName = "OnTap";
            uiRoot.SetActive(true);

            Root("NLocalizeBank").AddComponent<NLocalizeBank>().gameObject.SetActive(true);
            Root("PlatformHandler").AddComponent<PlatformMgr.PlatformHandler>().gameObject.SetActive(true);
            GameObject callbacks = Root("KNPlatformCallback");
            callbacks.AddComponent<KNPlatformCallback>();
            callbacks.AddComponent<KNPlatformAndroidCallback>();
            callbacks.SetActive(true);
            Root("MobageLogin").AddComponent<MobageLogin>().gameObject.SetActive(true);
            Root("ActiveTaskMgr").AddComponent<ActiveTaskMgr>().gameObject.SetActive(true);
            Root("KamcordController").AddComponent<KamcordController>().gameObject.SetActive(true);

            GameObject mgrObject = Root("MainMgr");
            MainMgr mgr = mgrObject.AddComponent<MainMgr>();
            mgr.GameMode = GameCore.Config.mCurDevelopMode;
            mgr.Region = GameCore.Config.mCurLocal == GameCore.Local.Local_CN ? MBG_REGION.MBG_REGION_CN
                : GameCore.Config.mCurLocal == GameCore.Local.Local_TW ? MBG_REGION.MBG_REGION_TW : MBG_REGION.MBG_REGION_US;
            mgr.LoadInEditor = settings.LoadInEditor;
            mgr.msg_list = Resources.Load(settings.MsgList) as TextAsset;
            if (mgr.msg_list == null)
            {
                Debug.LogWarning("Player: no msg_list text asset at Resources/" + settings.MsgList);
            }
            tapToContinue.target = mgrObject;
            mgrObject.SetActive(true);
            return mgr;
        }

        static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// Inspector references: each unset public GameObject or component field points at a child
        /// named after the field, holding that component (one level further for the child's own
        /// game fields, e.g. UIAnimation.sprite). Colliders and widgets start off; the code turns
        /// them on when it shows them.
        /// </summary>
        static void Wire(Component comp)
        {
            Wire(comp, 1);
        }

        static void Wire(Component comp, int depth)
        {
            if (comp == null)
            {
                return;
            }
            foreach (FieldInfo field in comp.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(comp) != null || field.IsInitOnly)
                {
                    continue;
                }
                if (type == typeof(GameObject))
                {
                    field.SetValue(comp, Child(comp.gameObject, field.Name));
                }
                else if (type == typeof(Transform))
                {
                    field.SetValue(comp, Child(comp.gameObject, field.Name).transform);
                }
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    Component added = Child(comp.gameObject, field.Name).AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
                    field.SetValue(comp, added);
                    if (added is Collider)
                    {
                        ((Collider)added).enabled = false;
                    }
                    else if (added is UIWidget)
                    {
                        ((UIWidget)added).enabled = false;
                    }
                    if (depth > 0 && !(added is UIWidget) && !(added is UIPanel))
                    {
                        Wire(added, depth - 1);
                    }
                }
            }
        }
    }
}
