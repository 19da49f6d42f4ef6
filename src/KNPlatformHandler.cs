/*
 * Wraps the KNPlatform SDK in static methods. init configures the SDK, starts login and registers
 * the message-count callbacks. The SDK then calls back into this class: LoginComplete stores the
 * user, feeds analytics, notifies MainMgr and enables push notifications, and the message
 * callbacks overwrite the two counters that CheckMessage reads. The remaining methods open
 * platform views, start a direct recharge and submit the current role data from GameInfo. All
 * state is static, and KNUserInfo is null until a successful login.
 */
using System;
using UnityEngine;
using GameCore;

public class KNPlatformHandler
{
    /// <summary>
    /// Set only by LoginComplete: the user object on success, and null again when the callback
    /// reports an error or no user.
    /// </summary>
    public static KNPlatformUserInfo KNUserInfo = null;

    public static int CustomerServiceMessageCount = 0;
    public static int SystemMessageCount = 0;

    public static bool HasGooglePlayServiceSignIn = false;

    /// <summary>
    /// True when either counter is positive. Both start at zero, so this is false until a message
    /// callback reports a count.
    /// </summary>
    public static bool CheckMessage() 
    {
        return CustomerServiceMessageCount > 0 || SystemMessageCount > 0;
    }

    public static void init()
    {
        KNInitConfigure config = new KNInitConfigure();
        config.AppId = "YOUR_APP_ID";
        config.AppKey = "YOUR_APP_KEY";
        config.Region = KNPlatform_REGION.KNPlatform_REGION_US;
		// When CBT_LIVE is set the production server is used; otherwise the sandbox server is
		// used.
		if(PrefsConfig.Instance.CBT_LIVE)
		{
        	config.ServerType = KNPlatform_SERVER_TYPE.KNPlatform_PRODUCTION;
		}
		else
		{
		    config.ServerType = KNPlatform_SERVER_TYPE.KNPlatform_SANDBOX;
		}

        KNPlatform.KNInit(config);
        // Login starts right after init. Its outcome arrives later through LoginComplete or
        // LogoutComplete, and the two invite callbacks only log what they receive.
        KNPlatform.KNLogin(0, LoginComplete, LogoutComplete, ReceiveFacebookFriendInviteData, ReceiveFacebookFriendInviteGift);
        KNPlatform.KNSetCustomerServiceMessageDel(ReceiveCustomerServiceMessageComplete);
        KNPlatform.KNSetSystemMessageDel(ReceiveSystemMessageComplete);
    }

    public static void enterPlatformCenter(KNPlatformCenterType type)
    {
        // Profile, forum and game go through the generic center call, and the other three map to
        // dedicated view calls. Any type not listed does nothing.
        switch (type)
        {
            case KNPlatformCenterType.KNPlatformCenterProfile:
			case KNPlatformCenterType.KNPlatformCenterForum:
			case KNPlatformCenterType.KNPlatformCenterGame:
                KNPlatform.KNEnterPlatformCenter(type);
                break;
            case KNPlatformCenterType.KNPlatformCenterCustomerView:
                KNPlatform.KNShowCustomerServiceView();
                break;
            case KNPlatformCenterType.KNPlatformCenterFeedback:
                KNPlatform.KNShowFeedbackView();
                break;
            case KNPlatformCenterType.KNPlatformCenterSystemMessageView:
                KNPlatform.KNShowSystemMessageView();
                break;
        }
    }

	/// <summary>
	/// CoinCount stays 0 and the title and description are fixed. The result goes straight to the
	/// caller's rechargeComplete, not through this class.
	/// </summary>
	public static void rechargeIab(string orderSerial, string productId,onDirectRechargeComplete rechargeComplete)
	{
	    KNPlatformRechargeItem rechargeItem = new KNPlatformRechargeItem();
	    rechargeItem.OrderSerial = orderSerial; //游戏订单号
	    rechargeItem.IabProductId = productId; //计费点ID
	    rechargeItem.CoinCount = 0;
	    rechargeItem.RechargeTitle = "Diamonds"; //标题
	    rechargeItem.RechargeDescription = "Recharge Diamonds";		//描述
	    KNPlatform.KNDirectRecharge(rechargeItem, rechargeComplete);
	}

    #region CallBack

    /// <summary>
    /// A null error means success. The outcome is kept in HasGooglePlayServiceSignIn either way.
    /// </summary>
    public static void GoogleGameServiceSignInComplete(KNPlatformError error)
    {
        if (error == null)
        {
            HasGooglePlayServiceSignIn = true;
            Debug.Log("google game service sign in success");
        }
        else
        {
            HasGooglePlayServiceSignIn = false;
            Debug.Log("unity GoogleGameServiceSignInComplete callback error " + error.Description);
        }
    }

    private static void LoginComplete(KNPlatformError error, KNPlatformUserInfo userInfo)
    {
        // An error or a missing user returns before analytics, MainMgr or push notifications are
        // touched.
        if (error != null || userInfo == null)
        {
            KNUserInfo = null;
            Debug.Log("unity login callback error " + (error != null ? error.Description : ""));
            return;
        }
        string uid = userInfo.UserId;
        Debug.Log("unity login callback success"+uid);
		KNUserInfo = userInfo;

		Single<TalkingDataMgr>.Instance.AccountSetAccount(userInfo.UserId);
		Single<TalkingDataMgr>.Instance.AccountSetAccountName(userInfo.Nickname);

        MainMgr.Instance.OnLoginKick9Success();

		// Google Play Games authentication is attempted only when LOGIN_GPG is set; push
		// notifications are enabled in both cases.
		if(PrefsConfig.Instance.LOGIN_GPG)
		{
        	SocialPlatform.Authenticate();
		}
        PushNotification.Instance.SetEnabled(true);
    }

    /// <summary>
    /// A platform logout logs the game out through MainMgr and then quits the application.
    /// </summary>
    private static void LogoutComplete()
    {
        MainMgr.Instance.LogoutDranevan();
        Application.Quit();
    }

    /// <summary>
    /// The count is overwritten, not added to, so each callback replaces the previous total.
    /// </summary>
    public static void ReceiveSystemMessageComplete(int count)
    {
        SystemMessageCount = count;
    }

    public static void ReceiveCustomerServiceMessageComplete(int count)
    {
        CustomerServiceMessageCount = count;
    }

    public static void ReceiveFacebookFriendInviteData(string data)
    {
        Debug.Log("unity ReceiveFacebookFriendInviteData callback success " + data);
    }

    public static void ReceiveFacebookFriendInviteGift(string objectid)
    {
		Debug.Log("unity ReceiveFacebookFriendInviteGift callback success " + objectid);
    }
    
    #endregion

	public static void FacebookShareComplete(KNPlatformError error)
	{
		if (error == null)
		{
			Debug.Log("unity PublicFacebookFeedComplete callback success ");
		}
		else
		{
			Debug.Log("unity PublicFacebookFeedComplete callback error " + error.Description);
		}
	}

	/// <summary>
	/// Reads the player name, level, ID and world from GameInfo at call time and sends them to the
	/// platform as strings.
	/// </summary>
	public static void UpdateKNRoleInfo()
	{
		KNPlatformGameInfoItem gameInfo = new KNPlatformGameInfoItem();
		gameInfo.GameRoleName = GameInfo.mPlayerName;
		gameInfo.GameRoleLevel = GameInfo.Bank.lv.ToString();
		gameInfo.GameRoleId = GameInfo.mPlayerID.ToString();
		gameInfo.GameServerName = GameInfo.mWorldName;
		gameInfo.GameServerId = GameInfo.mWorldID.ToString();
		
		KNPlatform.KNSubmitGameInfo(gameInfo);
	}
}
