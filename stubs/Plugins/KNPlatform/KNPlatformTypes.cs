// Stand-in for the KNPlatform SDK's data classes (error, user info, init configuration, recharge, game info, share and local notification items).
public class KNPlatformError
{
    public int Code;
    public string Description;
}

public class KNPlatformUserInfo
{
    public string UserId;
    public string Nickname;
    public string SessionId;
    // "Male", "Female" or anything else for unknown (LoginPageController maps it to a sex code).
    public string Gender;
    public string BirthDay;
    public string Thumb;
    public bool IsFacebookBound;
    public bool IsGooglePlusBound;
    public bool IsTwitteBound;
}

public class KNInitConfigure
{
    public string AppId;
    public string AppKey;
    public KNPlatform_REGION Region;
    public KNPlatform_SERVER_TYPE ServerType;
}

public class KNPlatformRechargeItem
{
    public string OrderSerial;
    public string IabProductId;
    public int CoinCount;
    public string RechargeTitle;
    public string RechargeDescription;
}

public class KNPlatformGameInfoItem
{
    public string GameRoleName;
    public string GameRoleLevel;
    public string GameRoleId;
    public string GameServerName;
    public string GameServerId;
}

public class KNFacebookShareLinkItem
{
    public string ContentTitle;
    public string ContentDescription;
    public string ImageUrl;
    public string ContentUrl;
}

public class KNPlatformLocalNotificationItem
{
    public string Message;
    // Seconds from now until the notification fires.
    public long Interval;
    public int NotifyId;
    public string Title;
    public string BarMessage;
    public string CallbackParams;
}
