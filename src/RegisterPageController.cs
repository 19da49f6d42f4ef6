/*
 * Checks the username, password and confirmation labels, then registers the account. On success it
 * saves the credentials under the PlayerPrefs keys the login page reads back, then returns to the
 * login page.
 */
using UnityEngine;
using UIManager;

public class RegisterPageController : MonoBehaviour {

	public UILabel UserNameLabel;

	public UILabel PasswordLabel;

	public UILabel ConfirmPasswordLabel;

	private meltania.RegisterBridaFenInfo registerBridaFenInfo;

	void OnBack()
	{
		UIHandler.Instance.ShowPage ("LoginPage", null, true);
	}

	void OnRegister()
	{
		// If any field is empty, dialog 53030 is shown and the method stops before registering.
		if (string.IsNullOrEmpty (UserNameLabel.text) || string.IsNullOrEmpty (PasswordLabel.text) || string.IsNullOrEmpty(ConfirmPasswordLabel.text)) {
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, 53030, false);
			return;
		}

		// This is an exact, case-sensitive comparison with no trimming.
		if (PasswordLabel.text != ConfirmPasswordLabel.text) {
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, "Password is inconsistent!");
			return;
		}

		// A new object is created for each attempt; RegisterCallback reads the name and password
		// back from it.
		registerBridaFenInfo = new meltania.RegisterBridaFenInfo ();
		registerBridaFenInfo.CbtName = UserNameLabel.text.ToString();
		registerBridaFenInfo.CbtPassword = PasswordLabel.text.ToString();
		registerBridaFenInfo.Register(RegisterCallback, RegisterErrorCallback);
	}

	void RegisterCallback(uint msgId, object msg)
	{
		PlayerPrefs.SetString ("userName" + Utility.Tag, registerBridaFenInfo.CbtName);
		PlayerPrefs.SetString ("passWord" + Utility.Tag, registerBridaFenInfo.CbtPassword);
		UIHandler.Instance.ShowPage ("LoginPage", null, true);
	}
	
	void RegisterErrorCallback(uint msgId, object err)
	{
		// Any dismissal of the error dialog quits the game.
		UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg, delegate(string msg){
			MainMgr.Instance.QuitGame();
		});
	}
}
