// The host standing in for the Unity player: the developer tools' scenes, a tool component added to the first scene on --tool.
using System;
using UnityEngine;

namespace Player
{
    public static class Tools
    {
        /// <summary>
        /// A tool's scene holds the UI root and the scene singletons but not the boot flow: MainMgr
        /// stays in the scene (its Awake has run) but is switched off before its Start, and the tool's
        /// object is added with its inspector values.
        /// </summary>
        public static void Add(Settings settings)
        {
            if (settings.Tool == null)
            {
                return;
            }
            switch (settings.Tool)
            {
                case "TestMatch":
                    AddTestMatch(settings);
                    break;
                default:
                    throw new ArgumentException("unknown tool " + settings.Tool + " (TestMatch)");
            }
        }

        /// <summary>
        /// TestMatch sits beside MainPanel under the camera, so the match it makes lands where
        /// MatchReadyPage puts it. The replay address comes from --test-match-ip (PlayerPrefs
        /// "TestMatchIp"), never from the code's default.
        /// </summary>
        static void AddTestMatch(Settings settings)
        {
            StopBoot();
            if (settings.TestMatchIp != null)
            {
                PlayerPrefs.SetString("TestMatchIp", settings.TestMatchIp);
            }
            GameObject go = new GameObject("TestMatch");
            go.SetActive(false);
            go.transform.parent = GameObject.Find("MainCamera").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            TestMatch tool = go.AddComponent<TestMatch>();
            tool.pref = Resources.Load("Prefabs/GamePages/MatchCore") as GameObject;
            tool.msg_list = Resources.Load(settings.MsgList) as TextAsset;
            go.SetActive(true);
        }

        static void StopBoot()
        {
            GameObject mgr = GameObject.Find("MainMgr");
            if (mgr != null)
            {
                mgr.SetActive(false);
            }
        }
    }
}
