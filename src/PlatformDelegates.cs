/// <summary>
/// Completion callbacks for platform services: sharing, login and logout, user lookup, balance,
/// purchase, friend lists, sign-in, notifications and message counts. Several pass a
/// KNPlatformError first, followed by any result.
/// </summary>
public delegate void onFacebookShareLinkComplete(KNPlatformError error);
public delegate void onFacebookSharePhotoComplete(KNPlatformError error);
public delegate void onFacebookShareVideoComplete(KNPlatformError error);
public delegate void onGameComplete();
public delegate void onGetBalanceComplete(KNPlatformError error, string balance);
public delegate void onGetFacebookFriendListComplete(string data);
public delegate void onGetKickIdsFromFacebookIdsComplete(string data);
public delegate void onGetUserComplete(KNPlatformError error, KNPlatformUserInfo userInfo);
public delegate void onGoogleGameServiceSignInComplete(KNPlatformError error);
/// <summary>
/// The payload arrives as parsed JSON, not as the raw string the friend-list callbacks receive.
/// </summary>
public delegate void onLocalNotificationNotify(LitJson.JsonData callbackArray);
public delegate void onLoginComplete(KNPlatformError error, KNPlatformUserInfo userInfo);
public delegate void onLogoutComplete();
public delegate void onPurchaseItemComplete(KNPlatformError error, string transactionId);
public delegate void onReceiveCustomerServiceMessageComplete(int count);
public delegate void onReceiveSystemMessageComplete(int count);
