// Stand-in for the KNPlatform SDK's entry class: sign-in answers as the test account, recharges answer unpaid, the rest logs what it is asked.
using UnityEngine;

public static class KNPlatform
{
    // Error code of the unpaid answer to a recharge.
    public const int RechargeCancelledCode = -1;

    private static KNInitConfigure mConfig = null;
    private static string mPaidOrderId = null;

    // For tests only (nothing in the game or the player calls it): the next KNDirectRecharge
    // answers paid with this third-party order id, once.
    public static void SetNextRechargePaidForTest(string thirdOrderId)
    {
        mPaidOrderId = thirdOrderId;
    }

    public static void KNInit(KNInitConfigure config)
    {
        mConfig = config;
        Debug.Log("KNPlatform stand-in: init appId=" + config.AppId + " region=" + config.Region + " server=" + config.ServerType);
    }

    // Answers on a later frame with the test account: loginComplete(null, user). Logout and the
    // Facebook invite callbacks are never called (no platform UI here).
    public static void KNLogin(int mode, onLoginComplete loginComplete, onLogoutComplete logoutComplete,
        onFacebookFriendInviteData inviteData, onFacebookFriendInviteGift inviteGift)
    {
        if (mConfig == null)
        {
            Debug.LogWarning("KNPlatform stand-in: login before init");
        }

        KNPlatformUserInfo userInfo = new KNPlatformUserInfo();
        userInfo.UserId = SdkTestAccount.Id;
        userInfo.Nickname = SdkTestAccount.Name;
        userInfo.SessionId = "session-" + userInfo.UserId;
        userInfo.Gender = string.Empty;
        userInfo.BirthDay = string.Empty;
        userInfo.Thumb = string.Empty;
        Debug.Log("KNPlatform stand-in: login mode " + mode + " as test account " + userInfo.UserId + " (" + userInfo.Nickname + ")");

        SdkCallbackRunner.Post(delegate()
        {
            if (loginComplete != null)
            {
                loginComplete(null, userInfo);
            }
        });
    }

    // The stand-in has no messages to report, so it never calls these.
    public static void KNSetCustomerServiceMessageDel(onReceiveCustomerServiceMessageComplete del)
    {
    }

    public static void KNSetSystemMessageDel(onReceiveSystemMessageComplete del)
    {
    }

    public static void KNEnterPlatformCenter(KNPlatformCenterType type)
    {
        Debug.Log("KNPlatform stand-in: enter platform center " + type);
    }

    public static void KNShowCustomerServiceView()
    {
        Debug.Log("KNPlatform stand-in: show customer service view");
    }

    public static void KNShowFeedbackView()
    {
        Debug.Log("KNPlatform stand-in: show feedback view");
    }

    public static void KNShowSystemMessageView()
    {
        Debug.Log("KNPlatform stand-in: show system message view");
    }

    // Answers on a later frame. Unpaid: rechargeComplete(error, null), the error meaning
    // cancelled. Paid only after SetNextRechargePaidForTest: rechargeComplete(null, orderId).
    public static void KNDirectRecharge(KNPlatformRechargeItem item, onDirectRechargeComplete rechargeComplete)
    {
        Debug.Log("KNPlatform stand-in: recharge order=" + item.OrderSerial + " product=" + item.IabProductId
            + " title=" + item.RechargeTitle);

        string paidOrderId = mPaidOrderId;
        mPaidOrderId = null;

        SdkCallbackRunner.Post(delegate()
        {
            if (rechargeComplete == null)
            {
                return;
            }
            if (paidOrderId != null)
            {
                Debug.Log("KNPlatform stand-in: recharge paid by a test, order id " + paidOrderId);
                rechargeComplete(null, paidOrderId);
            }
            else
            {
                Debug.Log("KNPlatform stand-in: recharge not paid (cancelled)");
                KNPlatformError error = new KNPlatformError();
                error.Code = RechargeCancelledCode;
                error.Description = "Purchase cancelled: no payment service in this build.";
                rechargeComplete(error, null);
            }
        });
    }

    public static void KNSubmitGameInfo(KNPlatformGameInfoItem item)
    {
        Debug.Log("KNPlatform stand-in: game info role=" + item.GameRoleName + " id=" + item.GameRoleId
            + " level=" + item.GameRoleLevel + " server=" + item.GameServerName + " (" + item.GameServerId + ")");
    }

    // Logs the share and answers done on a later frame: shareComplete(null).
    public static void KNFacebookShareLink(KNFacebookShareLinkItem item, onFacebookShareLinkComplete shareComplete)
    {
        Debug.Log("KNPlatform stand-in: Facebook share link title=" + item.ContentTitle + " description=" + item.ContentDescription
            + " image=" + item.ImageUrl + " url=" + item.ContentUrl);
        SdkCallbackRunner.Post(delegate()
        {
            if (shareComplete != null)
            {
                shareComplete(null);
            }
        });
    }

    // Logs it; nothing fires, so the notify callback is never called.
    public static void KNSetLocalNotification(KNPlatformLocalNotificationItem item, onLocalNotificationNotify notify)
    {
        Debug.Log("KNPlatform stand-in: local notification " + item.NotifyId + " in " + item.Interval + " s: "
            + item.Title + " / " + item.Message);
    }

    public static void KNCancelAllLocalNotification()
    {
        Debug.Log("KNPlatform stand-in: cancel all local notifications");
    }

    public static bool KNIsAmazonMarket()
    {
        return false;
    }

    public static void KNGoogleGameServiceAchievementUnlock(string achievementId)
    {
        Debug.Log("KNPlatform stand-in: unlock Google Play achievement " + achievementId);
    }
}
