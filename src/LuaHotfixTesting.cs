/*
 * Debug panel that drives the Lua scripting bridge from Unity's immediate-mode GUI: each button
 * either sends a Lua snippet to LuaEngine.Instance.Interpret or registers a hotfix script with
 * HotfixManager before opening a UI control through UIHandler. Start hooks Unity's log callback so
 * that error and exception messages open the ErrorController control, and Update ticks the
 * ProcessManager and TimerMgr singletons each frame. The three hotfix fields hold the same Lua
 * program and differ only in the word they append to the DailyAttendViewer title, so the Before,
 * Replace and After buttons can be compared against the C# callback's own "Callback " text.
 */
using UnityEngine;
using UIManager;

public class LuaHotfixTesting : MonoBehaviour
{
	/// <summary>
	/// Defines a global showcontrol(go) that logs Config.mCurLocal and, only when its string form
	/// equals 'Local_CN', appends 'Before ' to the title of go's DailyAttendViewer; any other
	/// locale leaves the title untouched.
	/// </summary>
	string BeforeScript = @"luanet.load_assembly('UnityEngine')
GameObject = luanet.import_type('UnityEngine.GameObject')
luanet.load_assembly('Assembly-CSharp')
DialogStyle = luanet.import_type('UIManager.DialogStyle')
UIHandler = luanet.import_type('UIManager.UIHandler')
DailyAttendController = luanet.import_type('DailyAttendController')
PrivateExtensions = luanet.import_type('PrivateExtensions')
Local = luanet.import_type('GameCore.Local')
Config = luanet.import_type('GameCore.Config')

function showcontrol(go)
	Debug.Log(Config.mCurLocal)
	if LuaHelper.ToString(Config.mCurLocal) == 'Local_CN' then
		view = go:GetComponent('DailyAttendViewer')
		view.Title.text = view.Title.text .. 'Before '
	end
end";
	/// <summary>
	/// Identical to BeforeScript except that the appended word is 'Replace '.
	/// </summary>
	string ReplaceScript = @"luanet.load_assembly('UnityEngine')
GameObject = luanet.import_type('UnityEngine.GameObject')
luanet.load_assembly('Assembly-CSharp')
DialogStyle = luanet.import_type('UIManager.DialogStyle')
UIHandler = luanet.import_type('UIManager.UIHandler')
DailyAttendController = luanet.import_type('DailyAttendController')
PrivateExtensions = luanet.import_type('PrivateExtensions')
Local = luanet.import_type('GameCore.Local')
Config = luanet.import_type('GameCore.Config')

function showcontrol(go)
	Debug.Log(Config.mCurLocal)
	if LuaHelper.ToString(Config.mCurLocal) == 'Local_CN' then
		view = go:GetComponent('DailyAttendViewer')
		view.Title.text = view.Title.text .. 'Replace '
	end
end";
	/// <summary>
	/// Identical to BeforeScript except that the appended word is 'After '.
	/// </summary>
	string AfterScript = @"luanet.load_assembly('UnityEngine')
GameObject = luanet.import_type('UnityEngine.GameObject')
luanet.load_assembly('Assembly-CSharp')
DialogStyle = luanet.import_type('UIManager.DialogStyle')
UIHandler = luanet.import_type('UIManager.UIHandler')
DailyAttendController = luanet.import_type('DailyAttendController')
PrivateExtensions = luanet.import_type('PrivateExtensions')
Local = luanet.import_type('GameCore.Local')
Config = luanet.import_type('GameCore.Config')

function showcontrol(go)
	Debug.Log(Config.mCurLocal)
	if LuaHelper.ToString(Config.mCurLocal) == 'Local_CN' then
		view = go:GetComponent('DailyAttendViewer')
		view.Title.text = view.Title.text .. 'After '
	end
end";
    void Start()
    {
        // Registered once; the handler then receives every log message but reacts only to the
        // Error and Exception types.
        Application.RegisterLogCallback(systerm_log_del);
    }

    void Update()
    {
        Single<GameCore.ProcessManager>.Instance.Update();
        Single<GameCore.TimerMgr>.Instance.Update();
    }
	
	void OnGUI()
	{

		// OnGUI can run several times per frame, but GUILayout.Button returns true only during the
		// event that carries the click, so each snippet is interpreted once per click. The snippet
		// re-imports its types as Lua globals on every click and passes ShowDialogCallback, which
		// toasts the message it receives.
		if (GUILayout.Button("Show Dialog"))
		{
			LuaEngine.Instance.Interpret(@"ToastManager = luanet.import_type('ToastManager')
				DialogStyle = luanet.import_type('UIManager.DialogStyle')
				function ShowDialogCallback(msg)
					ToastManager.Instance:ShowMessage(5, msg)
				end
				UIHandler.Instance:ShowDialog(DialogStyle.DS_ConfirmOnly, '111', '2222', ShowDialogCallback)");
		}
		// BeginHorizontal and EndHorizontal must stay paired within the same OnGUI pass, or
		// GUILayout reports a layout mismatch.
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Show Page"))
		{
			LuaEngine.Instance.Interpret(@"ToastManager = luanet.import_type('ToastManager')
				function ShowPageCallback()
					ToastManager.Instance:ShowMessage(5, 'ShowPageCallback')
				end
				UIHandler.Instance:ShowPage('UnionCreatePage', ShowPageCallback)");
		}
		if (GUILayout.Button("Hide Page"))
		{
			// This snippet imports nothing itself, so UIHandler must already exist as a global in
			// the Lua state.
			LuaEngine.Instance.Interpret("UIHandler.Instance:HidePage('UnionCreatePage')");
		}
		GUILayout.EndHorizontal();

		if (GUILayout.Button("Show Control"))
		{
			// The callback receives the shown GameObject and fetches its ToastController component
			// to post the message.
			LuaEngine.Instance.Interpret(@"ToastManager = luanet.import_type('ToastManager')
				ToastController = luanet.import_type('ToastController')
				function ShowControlCallback(go)
					control = go:GetComponent('ToastController')
					control:ShowMessage(5, 'ShowControlCallback')
				end
				UIHandler.Instance:ShowControl('ToastControl', ShowControlCallback)");
		}
		if (GUILayout.Button("Wait 5 Seconds"))
		{
			// Reaches the TimerMgr singleton by type name and property name through
			// PrivateExtensions.GetStaticPublicProperty, then asks it to run showToast after 5
			// seconds.
			LuaEngine.Instance.Interpret(@"ToastManager = luanet.import_type('ToastManager')
				TimerMgr = luanet.import_type('GameCore.TimerMgr')
				function showToast()
					ToastManager.Instance:ShowMessage(4, 'After 5 Seconds')
				end
				PrivateExtensions.GetStaticPublicProperty('GameCore.TimerMgr', 'Instance'):Wait(5, showToast)");
		}
		if (GUILayout.Button("Network Callback"))
		{
			// Registers a NetworkCommand under a fixed id and then requests that same id, so the
			// two numbers must match. On success the JSON reply is decoded and
			// token.msg.tempTokenId is shown in a dialog; on error the message is converted with
			// LuaHelper.ToString.
			LuaEngine.Instance.Interpret(@"DialogStyle = luanet.import_type('UIManager.DialogStyle')
				NetworkHandler = luanet.import_type('NetworkFrame.NetworkHandler')
				NetworkArgument = luanet.import_type('NetworkFrame.NetworkArgument')
				local json = require 'json'
				function RegisterCommand()
					cmd = NetworkCommand()
					cmd.mId = 121212122
					cmd.mUrl = 'login/mobage/tempToken'
					cmd.mRuntimeClass = nil
					cmd.isBlock = true
					cmd.loginServer = true
					NetworkHandler.Instance:RegisterCommand (cmd.mId, cmd)
				end

				function sucessCallback(id, msg)
					local token = json.decode(msg)
				    UIHandler.Instance:ShowDialog(DialogStyle.DS_ConfirmOnly, 'XXX', token.msg.tempTokenId)
				end
				function errorCallback(msg)
				    UIHandler.Instance:ShowDialog(DialogStyle.DS_ConfirmOnly, 'XXX', LuaHelper.ToString(msg))
				end
				RegisterCommand()
				arg = NetworkArgument()
				NetworkHandler.Instance:Request(121212122, arg, sucessCallback, errorCallback)");
		}
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Before"))
		{
			// Clearing first leaves only this button's script registered, so scripts from the
			// three buttons do not accumulate.
			HotfixManager.Instance.ClearHitfixScript();
			HotfixManager.Instance.AddHotfixScript("BeforeShowControlCallback-DailyAttendControl-CallbackReplace", BeforeScript);
			// The C# callback appends "Callback ", so the final title shows where the hotfix word
			// lands relative to it under this key.
			UIManager.UIHandler.Instance.ShowControl("DailyAttendControl", delegate (GameObject go) {
				var view = go.GetComponent<DailyAttendViewer>();
				view.Title.text += "Callback ";
			});
		}
		if (GUILayout.Button("Replace"))
		{
			HotfixManager.Instance.ClearHitfixScript();
			HotfixManager.Instance.AddHotfixScript("ReplaceShowControlCallback-DailyAttendControl-CallbackReplace", ReplaceScript);
			UIManager.UIHandler.Instance.ShowControl("DailyAttendControl", delegate (GameObject go) {
				var view = go.GetComponent<DailyAttendViewer>();
				view.Title.text += "Callback ";
			});
		}
		if (GUILayout.Button("After"))
		{
			HotfixManager.Instance.ClearHitfixScript();
			HotfixManager.Instance.AddHotfixScript("AfterShowControlCallback-DailyAttendControl-CallbackReplace", AfterScript);
			UIManager.UIHandler.Instance.ShowControl("DailyAttendControl", delegate (GameObject go) {
				var view = go.GetComponent<DailyAttendViewer>();
				view.Title.text += "Callback ";
			});
		}
		GUILayout.EndHorizontal();
		if (GUILayout.Button("Console"))
		{
			// Searches the scene for any LuaConsole and adds one to this GameObject only if none
			// exists, so repeated clicks toggle a single console rather than stacking components.
			var console = GameObject.FindObjectOfType<LuaConsole>();
			if (console == null)
			{
				console = gameObject.AddComponent<LuaConsole>();
			}
			console.Enable = !console.Enable;
		}
	}
	void systerm_log_del(string _log, string _track_trace, LogType _type)
	{
		if (_type == LogType.Error || _type == LogType.Exception)
		{
			// The callback is empty; the handler's only effect is opening ErrorController.
			UIHandler.Instance.ShowControl("ErrorController", delegate (GameObject _go)
			{
			});
		}
	}
}
