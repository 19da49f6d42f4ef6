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
                case "LuaConsole":
                    ToolObject("LuaConsole").AddComponent<LuaConsole>().gameObject.SetActive(true);
                    break;
                case "LuaHotfixTesting":
                    ToolObject("LuaHotfixTesting").AddComponent<LuaHotfixTesting>().gameObject.SetActive(true);
                    break;
                case "VariableInspector":
                    AddVariableInspector();
                    break;
                case "TestDownLoad":
                    AddTestDownLoad();
                    break;
                case "AvatarTester":
                    AddAvatarTester();
                    break;
                case "AvatarMaker":
                    AddAvatarMaker();
                    break;
                case "NguiTest":
                    AddNguiTest();
                    break;
                case "CgTest":
                    ToolObject("CgTest").AddComponent<CgTest>().gameObject.SetActive(true);
                    break;
                case "SampleViewPage":
                    AddSampleViewPage();
                    break;
                case "LoginDebuger":
                    AddLoginDebugerButtons();
                    break;
                case "ClientHandler":
                    ToolObject("ClientHandler").AddComponent<ClientHandler>().gameObject.SetActive(true);
                    break;
                default:
                    throw new ArgumentException("unknown tool " + settings.Tool + " (" + string.Join(", ", Names) + ")");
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

        public static readonly string[] Names = new string[]
        {
            "TestMatch", "LuaConsole", "LuaHotfixTesting", "VariableInspector", "TestDownLoad", "AvatarTester",
            "AvatarMaker", "NguiTest", "CgTest", "SampleViewPage", "LoginDebuger", "ClientHandler"
        };

        /// <summary>
        /// An OnGUI tool's own root object, inactive until its inspector values are set; the boot
        /// flow is stopped first.
        /// </summary>
        static GameObject ToolObject(string name)
        {
            StopBoot();
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>An avatar tool's object under MainPanel, where the sprites it makes are shown.</summary>
        static GameObject AddUnderPanel(string name)
        {
            GameObject go = ToolObject(name);
            go.transform.parent = GameObject.Find("MainPanel").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// VariableInspector is fed from the Lua console ("VariableInspector.Instance:AddVariable(...)"),
        /// so the console comes with it.
        /// </summary>
        static void AddVariableInspector()
        {
            GameObject go = ToolObject("VariableInspector");
            go.AddComponent<VariableInspector>();
            go.AddComponent<LuaConsole>();
            go.SetActive(true);
        }

        /// <summary>
        /// Bundles come from the resource address the login reply would give: the login server's
        /// "res" folder (DownLoadUrl.ResBaseURL); MainMgr's part of ticking the managers is done by
        /// ManagerTicker.
        /// </summary>
        static void AddTestDownLoad()
        {
            GameObject go = ToolObject("TestDownLoad");
            StreamLoad.DownLoadUrl.ResBaseURL = NetworkFrame.NetworkInitializer.LoginURL + "res";
            go.AddComponent<ManagerTicker>();
            go.AddComponent<TestDownLoad>();
            go.SetActive(true);
        }

        /// <summary>Four blank sprites, each with the UIFx that Stop/Play pauses.</summary>
        static void AddAvatarTester()
        {
            GameObject go = AddUnderPanel("AvatarTester");
            AvatarTester tool = go.AddComponent<AvatarTester>();
            tool.body_spirit = FxSprite(go, "body");
            tool.cloth_spirit = FxSprite(go, "cloth");
            tool.ball_spirit = FxSprite(go, "ball");
            tool.shoe_spirit = FxSprite(go, "shoe");
            go.SetActive(true);
        }

        static UISprite FxSprite(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            UISprite sprite = go.AddComponent<UISprite>();
            go.AddComponent<UIFx>();
            return sprite;
        }

        /// <summary>
        /// The edited avatars hang under global_fx_root inside m_panel_trans (the panel that W/A/S/D
        /// and +/- move and zoom); col_go and the atlas list stay blank.
        /// </summary>
        static void AddAvatarMaker()
        {
            GameObject go = AddUnderPanel("AvatarMaker");
            AvatarMaker tool = go.AddComponent<AvatarMaker>();
            GameObject panel = new GameObject("EditPanel");
            panel.transform.parent = go.transform;
            panel.AddComponent<UIPanel>();
            GameObject fx = new GameObject("GlobalFx");
            fx.transform.parent = panel.transform;
            tool.m_panel_trans = panel.transform;
            tool.global_fx_root = fx;
            tool.col_go = new GameObject("Col");
            tool.col_go.transform.parent = go.transform;
            tool.AtalsList = new GameObject[0];
            go.SetActive(true);
        }

        /// <summary>
        /// NguiTest's load_finish comes from AtlasBank's loading queue, which the scene that holds the
        /// tool ticks (as GsReady and TestMatch do): AtlasBankTicker here.
        /// </summary>
        static void AddNguiTest()
        {
            GameObject go = AddUnderPanel("NguiTest");
            go.AddComponent<AtlasBankTicker>();
            go.AddComponent<NguiTest>();
            go.SetActive(true);
        }

        /// <summary>
        /// The sample page opened as UIHandler opens pages; its pool is a ProcessManager process,
        /// which MainMgr would tick.
        /// </summary>
        static void AddSampleViewPage()
        {
            ToolObject("SampleViewPage").AddComponent<ManagerTicker>().gameObject.SetActive(true);
            UIManager.UIHandler.Instance.ShowPage("SampleViewPage");
        }

        /// <summary>
        /// LoginDebuger is in every scene (SceneBuilder) and stays on only in DM_Develop (--mode
        /// DM_Develop); the boot flow runs as usual. Its buttons, which its own view would hold, send
        /// switch_b (open or close the debug panel "offset") and OnNew (ServerPage's DebugNew: check in
        /// as a new account) to it.
        /// </summary>
        static void AddLoginDebugerButtons()
        {
            Transform debuger = GameObject.Find("MainPanel").transform.FindChild("LoginDebuger");
            if (debuger == null || !debuger.gameObject.activeSelf)
            {
                Debug.LogWarning("Player: LoginDebuger is off (it shows only with --mode DM_Develop)");
                return;
            }
            LoginDebuger tool = debuger.GetComponent<LoginDebuger>();
            DebugButton(debuger.gameObject, "BtnDebug", "Debug", "switch_b");
            DebugButton(tool.offset, "BtnNew", "New", "OnNew");
            tool.offset.SetActive(false);
        }

        static void DebugButton(GameObject parent, string name, string text, string message)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<BoxCollider>();
            go.AddComponent<UILabel>().text = text;
            UIButtonMessage button = go.AddComponent<UIButtonMessage>();
            button.target = parent.GetComponentInParent<LoginDebuger>().gameObject;
            button.functionName = message;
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

    /// <summary>MainMgr's per-frame part that a tool scene still needs: ProcessManager and TimerMgr.</summary>
    public class ManagerTicker : MonoBehaviour
    {
        void Update()
        {
            Single<GameCore.ProcessManager>.Instance.Update();
            Single<GameCore.TimerMgr>.Instance.Update();
        }
    }

    /// <summary>Ticks AtlasBank's loading queue, as the match scenes (GsReady, TestMatch) do.</summary>
    public class AtlasBankTicker : MonoBehaviour
    {
        void Update()
        {
            meltania.AtlasBank.get_single().update();
        }
    }
}
