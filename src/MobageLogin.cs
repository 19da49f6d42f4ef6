/*
 * Runs a Mobage login as a state machine that Update polls. Each non-idle state performs one step,
 * drops back to Idle and waits for a callback to choose the next state. The chain goes TempToken
 * (server request 10900), Verifier (MobageAuth.authorizeToken), AccessToken (request 10901 with
 * the temp token and verifier) and then StartGame. LoginFail shows a dialog offering relogin or
 * quit. The login flag separates the first login from later refreshes. It turns false after
 * StartGame, and once the RefreshToken timer re-enters TempToken, token and auth errors only reset
 * that timer and success only replaces GameInfo.mToken.
 */
using GameCore;
using UIManager;
using UnityEngine;
using System;
using NetworkFrame;

public class MobageLogin : MonoBehaviour
{
	private enum LoginState
	{
		Idle				= 0,
		TempToken,
		Verifier,
		AccessToken,
		StartGame,
		LoginFail
	}	

	public MobageManager MobageManager = new MobageManager();

	private LoginState mState 			= LoginState.Idle;
	private NetworkFrame.LoginResultInfo mResult;
	
	private string mVerifier;
	private string mTempToken = string.Empty;
	
	private string msgInfo;
	
	int MBGbuttonW;
	int MBGbuttonH;
	
	private string mMobageID;
	
	/// <summary>
	/// True until the first StartGame. After that the same chain runs as a token refresh and never
	/// enters the game again.
	/// </summary>
	private bool login = true;
	
	// Singleton instance.
	private static MobageLogin mInstance = null;
	/// <summary>
	/// Searches the scene for an existing component on first use. It only logs when none is found,
	/// so callers can still receive null.
	/// </summary>
	public static MobageLogin Instance
	{
		get
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(MobageLogin)) as MobageLogin;
				
				if (!mInstance)
				{
					Debug.Log("There needs to be one active test script on a GameObject in your scene.");
				}
			}
			
			return mInstance;
		}
	}
	
	void Awake()
	{
		// Only the CN and TW locales start the timer; elsewhere the state stays Idle until another
		// method changes it.
		if(Config.mCurLocal != Local.Local_CN && Config.mCurLocal != Local.Local_TW)
			return;

		// When the wait ends, the timer named RefreshToken sets TempToken, and Update turns that
		// into a temp-token request. The callbacks later reset this same named timer.
		Single<TimerMgr>.Instance.Wait(3200, delegate()
		{
			mState = LoginState.TempToken;
		}, true, "RefreshToken", true);
	}
	
	/// <summary>
	/// Switches back to first-login mode and restarts the chain from the temp-token step on the
	/// next Update.
	/// </summary>
	public void Reset()
	{
		login = true;
		mState = LoginState.TempToken;
	}
	
	/// <summary>
	/// Shows the Mobage menubar only on MainPage. It is registered as a SwitchPage listener after
	/// the first login.
	/// </summary>
	void UpdateMobageBtn(string pageName)
	{
		if (pageName.Equals("MainPage"))
		{
			MobageCNService.setMenubarVisibility("TRUE");
		}
		else
		{
			MobageCNService.setMenubarVisibility("FALSE");
		}
	}
	
	
	private void TempTokenCallback(uint msgId, object msg)
	{
		
		NetworkFrame.TempToken token = msg as NetworkFrame.TempToken;
		Debug.Log("token.msg.tempTokenId:"+ token.msg.tempTokenId);
		mTempToken = token.msg.tempTokenId;
		mState = LoginState.Verifier;
	}
	
	/// <summary>
	/// During the first login the error is shown in the fail dialog. During a refresh nothing is
	/// shown and RefreshToken is reset to 60*1 to retry.
	/// </summary>
	private void TempTokenErrorCallback(uint msgId, object err)
	{
		if(login)
		{
			print("TempTokenError!");
			msgInfo = (err as NetworkFrame.ErrMessage).msg;
			mState = LoginState.LoginFail;
		}
		else
		{
			Single<TimerMgr>.Instance.ResetTime(60*1, "RefreshToken");
		}
	
		Debug.Log("TempTokenError!");
	}
		
	
	public void AuthOnSuccess(string verifier)
	{
		mVerifier = verifier;
		mState = LoginState.AccessToken;
	}
	
	/// <summary>
	/// On the first login the result is kept for StartGame. On a refresh, RefreshToken is reset to
	/// 60*60*10 and only the token is swapped in.
	/// </summary>
	private void AccessTokenCallback(uint msgId, object msg)
	{
		mResult = (msg as NetworkFrame.LoginResult).data;
		
		if(login)
			mState = LoginState.StartGame;
		else
		{
			Single<TimerMgr>.Instance.ResetTime(60*60*10, "RefreshToken");
			GameInfo.mToken		= mResult.token;
		}
	}
	
	private void AccessTokenErrorCallback(uint msgId, object err)
	{
		if(login)
		{
			msgInfo = (err as NetworkFrame.ErrMessage).msg;
			mState = LoginState.LoginFail;
		}
		else
		{
			Single<TimerMgr>.Instance.ResetTime(60*1, "RefreshToken");
		}
	}
	
	public void AuthOnError(MobageError error)
	{
		if(login)
		{
			msgInfo = error.description;
			mState = LoginState.LoginFail;
		}
		else
		{
			Single<TimerMgr>.Instance.ResetTime(60*1, "RefreshToken");
		}
	}
	
	
	/// <summary>
	/// Keeps the ID for the temp-token step, starts the chain and shows the menubar.
	/// </summary>
	public void LoginComplete(string mobageID)
	{
		mMobageID = mobageID;
		mState=LoginState.TempToken;
        MobageCNService.setMenubarVisibility("TRUE");
        MobageCNService.setMenubarPosition("2");
	}
	
	public void LoginRequired()
	{
		print("SampleApp; at C# LoginRequired:");
	}
	
	public void LoginCancel()
	{
		print("SampleApp; at C# LoginCancel :: ");
	}
	
	/// <summary>
	/// Unlike the token and auth errors, this ignores the login flag and always goes to LoginFail.
	/// </summary>
	public void LoginError(MobageError error)
	{
		print("SampleApp; at C# LoginError :: " + error.description);
		msgInfo = error.description;
		mState = LoginState.LoginFail;
	}
	
	public void LoginMobage()
	{
		MobagePlatform.addLoginListener(LoginComplete, LoginRequired, LoginCancel, LoginError);
		MobagePlatform.addDashBoardListener(DashBoardCompOnDismiss);
	}
	
	/// <summary>
	/// Each branch sets Idle before it issues its request, so a step runs once per state change
	/// even though Update runs every frame.
	/// </summary>
	void Update()
	{
		if(mState == LoginState.Idle)
		{
			//Nothing
		}
		else if(mState == LoginState.TempToken)
		{
            Debug.Log(">>>>>>>LoginState.TempToken");
			mState = LoginState.Idle;
			Mobage.MobageInfo.mMobabgeID = mMobageID;
			NetworkArgument arg = new NetworkArgument();
            NetworkHandler.Instance.Request(10900u, arg,
			                                TempTokenCallback, TempTokenErrorCallback);
		}
	    else if(mState == LoginState.Verifier)
		{
			mState = LoginState.Idle;
            MobageAuth.authorizeToken(mTempToken,
			                                AuthOnSuccess, AuthOnError);
		}
		else if(mState == LoginState.AccessToken)
		{
			mState = LoginState.Idle;
			print("SampleApp; at C# AuthOnSuccess :: "+ mVerifier);
			NetworkArgument arg = new NetworkArgument();			
			arg.AddParam("tempTokenId", mTempToken);
			arg.AddParam("tokenVerifier", mVerifier);		
			// Tells the server whether this is the first login (1) or a refresh (0).
			if(login)
				arg.AddParam("login", "1");
			else
				arg.AddParam("login", "0");
			
            NetworkHandler.Instance.Request(10901u, arg,
			                                AccessTokenCallback, AccessTokenErrorCallback);
		}
		else if(mState == LoginState.StartGame)
		{
			mState = LoginState.Idle;
			if(login)
			{
				MainMgr.Instance.login_suc(mResult);
				
				EventManager.Instance.AddListener<string>("SwitchPage", UpdateMobageBtn);//login
				
				login = false;
			}
		}
		else if(mState == LoginState.LoginFail)
		{
			mState = LoginState.Idle;
			// Confirm triggers a relogin through MainMgr; any other reply quits the game.
			UIManager.UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel,string.Empty,msgInfo,(string msg)=>
			{
				if(msg.Equals("confirm"))
				{
					MainMgr.Instance.Relogin();
				}
				else
				{
					MainMgr.Instance.QuitGame();
				}
			});
		}
	}

	/// <summary>
	/// Removes the SwitchPage listener that was added after the first login.
	/// </summary>
	void OnDispose()
	{
		EventManager.Instance.RemoveListener<string>("SwitchPage",
			UpdateMobageBtn);
	}
	
	public void DashBoardCompOnDismiss()
	{
		EventManager.Instance.SendEvent<int>("DashBoardClose",1);
		MobageBtnController.updateNow=true;
	}
}
