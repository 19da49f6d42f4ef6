/*
 * Drives the login page. Each time the page is enabled, it builds registration data from either
 * the device identifier or the platform user info, sets the server and region selections, and
 * fills the name and password labels from PlayerPrefs. Login validates the labels and saves the
 * credentials, server and region under those same PlayerPrefs keys. It then either sends a signed
 * login request or hands off to a platform login component, and destroys the page. In quick-login
 * mode, Start registers automatically, and the registration callback fills the labels and calls
 * login itself, so no user input is needed.
 */
using UnityEngine;
using UIManager;

public class LoginPageController : MonoBehaviour {

	public UILabel InputUserName;

	public UILabel InputPassword;

	public UIPopupList PopupList;
	
	public UIPopupList RegionList;
	
	public GameObject registerBtn;

	/// <summary>
	/// Built fresh in SetRegisterInfo on every enable; RegisterCBTCallback reads the name and
	/// password back from this same object.
	/// </summary>
	private meltania.RegisterBridaFenInfo registerBridaFenInfo;
	
	void SetRegisterInfo()
	{
		registerBridaFenInfo = new meltania.RegisterBridaFenInfo ();
		// Outside quick login, the device's unique identifier is the registration name, and no sex
		// or nickname is set.
		if (!PrefsConfig.Instance.QUICK_LOGIN)
		{
			registerBridaFenInfo.CbtName = SystemInfo.deviceUniqueIdentifier;
		}
		else
		{
			// Without platform user info the registration data cannot be filled in, so an error
			// dialog is shown whose confirm button quits the application.
			if (KNPlatformHandler.KNUserInfo == null)
			{
				UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, "Error Login!", delegate(string msg) {
					if(msg == "confirm")
					{
						Application.Quit();
					}
				});
				return;
			}
			registerBridaFenInfo.CbtName = KNPlatformHandler.KNUserInfo.UserId;
			
			// Gender maps to a code string: "Male" gives "1", "Female" gives "2", and anything
			// else, including null, gives "3".
			if(KNPlatformHandler.KNUserInfo.Gender == "Male")
			{
				registerBridaFenInfo.Sex = "1";
			}
			else if(KNPlatformHandler.KNUserInfo.Gender == "Female")
			{
				registerBridaFenInfo.Sex = "2";
			}
			else
			{
				registerBridaFenInfo.Sex = "3";
			}
			registerBridaFenInfo.Nickname = KNPlatformHandler.KNUserInfo.Nickname;
		}
	}
	
	void Awake()
	{
		// Both lists route through UpdateInfo; OnDestroy removes these same handlers.
		PopupList.onSelectionChange += UpdateInfo;
		RegionList.onSelectionChange += UpdateInfo;
	}

	void OnEnable()
	{
		GameCore.GameInfo.init = false;
		// OnEnable runs before Start, so this data exists by the time quick login registers.
		SetRegisterInfo();
		UIHandler.Instance.MainBG.color = Color.white;
		UIHandler.Instance.SwitchBG("loading_bg", BGFit.FitStyle.BaseOnHeight);
		// These are the choices saved by the last successful OnLogin, with defaults when nothing
		// is stored.
		string tmpServer = PlayerPrefs.GetString("selectSer", "DevServer");
		string tmpRegion = PlayerPrefs.GetString("region", "CN");
		
		// In CBT builds the saved server is ignored: CBT_LIVE picks "RelServer", otherwise
		// "DevServer".
		if(PrefsConfig.Instance.CBT)
		{
			tmpServer = "DevServer";
			if(PrefsConfig.Instance.CBT_LIVE)
			{
				tmpServer = "RelServer";
			}
			else
			{
				tmpServer = "DevServer";
			}
		}
		// Replaces the region read from PlayerPrefs, so the region check below takes its US
		// branch.
		tmpRegion = "US";
		
		// Any server value other than "DevServer" selects release mode.
		if(tmpServer == "DevServer")
		{
			GameCore.Config.mCurDevelopMode = GameCore.DevelopMode.DM_Develop;
			PopupList.selection = "DevServer";
		}
		else
		{
			GameCore.Config.mCurDevelopMode = GameCore.DevelopMode.DM_Release;
			PopupList.selection = "RelServer";
		}
		
		if(tmpRegion == "CN")
		{
			MainMgr.Instance.Region = MBG_REGION.MBG_REGION_CN;
			RegionList.selection = "CN";
		}
		else if(tmpRegion == "TW")
		{
			MainMgr.Instance.Region = MBG_REGION.MBG_REGION_TW;
			RegionList.selection = "TW";
		}
		else
		{
			MainMgr.Instance.Region = MBG_REGION.MBG_REGION_US;
			RegionList.selection = "US";
		}
		// Re-derives the mode and region from the selections just set, and loads the saved
		// credentials into the labels.
		UpdateInfo(string.Empty);
	}
	
	void Start()
	{
		// Quick login registers without waiting for input; on success the callback goes straight
		// into OnLogin.
		if(PrefsConfig.Instance.QUICK_LOGIN)
		{
			OnRegisterCBT();
		}
	}
	
	void OnDestroy()
	{
		PopupList.onSelectionChange -= UpdateInfo;
		RegionList.onSelectionChange -= UpdateInfo;
	}
	
	/// <summary>
	/// The item argument is not read; the method works from both lists' current selections, which
	/// is why OnEnable can pass string.Empty.
	/// </summary>
	void UpdateInfo(string item)
	{
		if (PopupList.selection == "DevServer")
		{
			GameCore.Config.mCurDevelopMode = GameCore.DevelopMode.DM_Develop;
		}
		else
		{
			GameCore.Config.mCurDevelopMode = GameCore.DevelopMode.DM_Release;
		}
		
		// The register button is hidden first and shown again only in the fallback region branch
		// outside quick login, e.g. selection "US" with QUICK_LOGIN false.
		registerBtn.SetActive(false);
		if(RegionList.selection == "CN")
		{
			MainMgr.Instance.Region = MBG_REGION.MBG_REGION_CN;
		}
		else if(RegionList.selection == "TW")
		{
			MainMgr.Instance.Region = MBG_REGION.MBG_REGION_TW;
		}
		else
		{
			MainMgr.Instance.Region = MBG_REGION.MBG_REGION_US;
			if(!PrefsConfig.Instance.QUICK_LOGIN)
			{
				registerBtn.SetActive(true);
			}
		}
		
		// PlayerPrefs.GetString returns an empty string for a missing key, which leaves the labels
		// blank.
		InputUserName.text = PlayerPrefs.GetString("userName" + Utility.Tag);
		InputPassword.text = PlayerPrefs.GetString("passWord" + Utility.Tag);
	}
	
	void OnRegister()
	{
		UIHandler.Instance.ShowPage ("RegisterPage");
	}
	
	void OnRegisterCBT()
	{
		registerBridaFenInfo.Register(RegisterCBTCallback, RegisterCBTErrorCallback);
	}

	void RegisterCBTCallback(uint msgId, object msg)
	{
		PlayerPrefs.SetString ("userName" + Utility.Tag, registerBridaFenInfo.CbtName);
		PlayerPrefs.SetString ("passWord" + Utility.Tag, registerBridaFenInfo.CbtPassword);
		// The labels are set before OnLogin because OnLogin reads the credentials from them, not
		// from the registration data.
		InputUserName.text = registerBridaFenInfo.CbtName;
		InputPassword.text = registerBridaFenInfo.CbtPassword;
		OnLogin ();
	}
	
	void RegisterCBTErrorCallback(uint msgId, object err)
	{
		// The dialog callback ignores which button was pressed, so any dismissal quits the game.
		UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg, delegate(string msg){
			MainMgr.Instance.QuitGame();
		});
	}
	
	void OnLoginOrRegister()
	{
		OnRegisterCBT();
	}
	void OnLogin()
	{
		// The trimmed values are the ones saved and sent, and whitespace-only input counts as
		// empty.
		string strUserName = InputUserName.text.Trim();
		string strPassword = InputPassword.text.Trim();
		
		if (!string.IsNullOrEmpty(strUserName) && !string.IsNullOrEmpty(strPassword))
		{
			PlayerPrefs.SetString("userName" + Utility.Tag, strUserName);
			PlayerPrefs.SetString("passWord" + Utility.Tag, strPassword);
			
			// The server and region persisted here are what OnEnable reads back next time.
			if (PopupList.selection == "DevServer")
			{
				GameCore.Config.mCurDevelopMode = GameCore.DevelopMode.DM_Develop;
				PlayerPrefs.SetString("selectSer", "DevServer");
			}
			else
			{
				GameCore.Config.mCurDevelopMode = GameCore.DevelopMode.DM_Release;
				PlayerPrefs.SetString("selectSer", "RelServer");
			}
			
			if(RegionList.selection == "CN")
			{
				MainMgr.Instance.Region = MBG_REGION.MBG_REGION_CN;
				PlayerPrefs.SetString("region", "CN");
			}
			else if(RegionList.selection == "TW")
			{
				MainMgr.Instance.Region = MBG_REGION.MBG_REGION_TW;
				PlayerPrefs.SetString("region", "TW");
			}
			else
			{
				MainMgr.Instance.Region = MBG_REGION.MBG_REGION_US;
				PlayerPrefs.SetString("region", "US");
			}
			
			SDKForIDEEditor.MobageUserName = strUserName;
			SDKForIDEEditor.MobagePassword = strPassword;
			
			// Locales other than CN and TW send their own signed request; CN and TW go through the
			// platform login component instead.
			if(GameCore.Config.mCurLocal != GameCore.Local.Local_CN && GameCore.Config.mCurLocal != GameCore.Local.Local_TW)
			{
	            NetworkFrame.NetworkArgument na = new NetworkFrame.NetworkArgument();
	            na.AddParam("mob", strUserName);
	            na.AddParam("password", strPassword);
	            na.AddParam("version", 33.ToString());
				na.AddParam("device", GameCore.Config.curDevice.ToString());
				na.AddParam("affcode", GameCore.Config.affcode);

				// Whole seconds since the Unix epoch; Convert.ToInt64 rounds, so 12.6 seconds
				// becomes "13".
				System.TimeSpan span = System.DateTime.UtcNow - new System.DateTime(1970,1,1,0,0,0,0);
                string timeStamp = System.Convert.ToInt64(span.TotalSeconds).ToString();
				na.AddParam("timeStamp", timeStamp);

				string androidId = GameCore.AndroidSystemInfo.GetAndroidID();
				string imei = GameCore.AndroidSystemInfo.GetAndroidIMEI();
				string imsi = GameCore.AndroidSystemInfo.GetAndroidIMSI();
				string mac = GameCore.AndroidSystemInfo.GetAndroidMacAddr();
				na.AddParam("androidid", androidId);
				na.AddParam("imei", imei);
				na.AddParam("imsi", imsi);
				na.AddParam("mac", mac);

				// The signature covers these fields in this exact order, joined with '|' and
				// ending with "1" and a fixed token; changing any field or the order changes the
				// sign.
				string unEncryptStr = androidId + "|" + imei + "|" + imsi + "|" + mac + "|" + GameCore.Config.affcode + "|" + GameCore.Config.curDevice.ToString()
					+ "|" + strUserName + "|" + strPassword
					+ "|" + timeStamp + "|" + 33.ToString()
					+ "|" + "1" + "|" + "YOUR_LOGIN_SIGN_SECRET";
				byte[] md5Bytes = System.Text.Encoding.UTF8.GetBytes(unEncryptStr);
				System.Security.Cryptography.SHA1 sha = new System.Security.Cryptography.SHA1CryptoServiceProvider();
				byte[] digestBytes = sha.ComputeHash(md5Bytes);
				// BitConverter gives uppercase hex pairs separated by dashes, e.g. "0A-FF";
				// removing the dashes yields "0AFF", 40 characters for the 20-byte SHA-1 digest.
				string sign = System.BitConverter.ToString(digestBytes).Replace("-", string.Empty);
				na.AddParam ("sign", sign);

				NetworkFrame.NetworkHandler.Instance.Request(10007u, na, LoginCallback, LoginErrorCallback);
			}
			else
			{
				MobageLogin.Instance.LoginMobage();
			}

			// The page is destroyed as soon as the request or platform login has been started,
			// without waiting for its result.
			UIHandler.Instance.DestroyPage("LoginPage");
			if(!PrefsConfig.Instance.QUICK_LOGIN)
			{
				// Outside quick login, the game loader is shown right away.
				MainMgr.Instance.ShowGameLoaderControl();
			}
		}
		else
		{
			// Reached when either trimmed field is empty; nothing is saved or sent.
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info("LoginEmptyContent"));
		}
	}
	
	void LoginCallback(uint msgId, object msg)
	{
		NetworkFrame.LoginResult loginResult = msg as NetworkFrame.LoginResult;
		// Hands the result's data to MainMgr, which carries the flow on after login.
		MainMgr.Instance.login_suc(loginResult.data);
	}
	
	void LoginErrorCallback(uint msgId, object err)
	{
		// As with registration errors, dismissing this dialog quits the game.
		UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as NetworkFrame.ErrMessage).msg, delegate(string msg){
			MainMgr.Instance.QuitGame();
		});
	}

	void OnClickLanvoVanProfile()
	{
		KNPlatformHandler.enterPlatformCenter (KNPlatformCenterType.KNPlatformCenterProfile);
	}
}
