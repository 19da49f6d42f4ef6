/*
 * Defines plain data holders for Facebook actions, open graph properties and objects, graph
 * requests, app requests and friend lists, plus the completion delegates for those calls. The
 * holders carry no logic: callers fill public fields, and loosely structured parts stay as LitJson
 * JsonData.
 */
using UnityEngine;
using LitJson;

public enum KNPlatformFacebookRequestType {
    KNPlatformFacebookRequestTypeApp,
    KNPlatformFacebookRequestTypeFriend,
    KNPlatformFacebookRequestTypeGift,
}

public class KNPlatformFacebookAction {
    public string actionType;
    /// <summary>
    /// Being const, Share and Likes are read through the type name, not through an instance.
    /// </summary>
    public const string Share = "og.share";
    public const string Likes = "og.likes";
}

public class KNPlatformFacebookProperty {
    public string propertyName;
    public string propertyType;
    public string propertyObject;
    public string propertySite_name;
    public string propertyDescription;
    public string propertyImage;
}

public class KNPlatformFacebookObjectData {
    public string objectType;
    public string objectTitle;
    public string objectDescription;
    public string objectImage;
    public string objectUrl;
    public string objectSiteName;
}

public class KNPlatformFacebookGraph {
    public string graphPath;
    public string graphMethod;
    /// <summary>
    /// Parameters stay as a JsonData tree, so any set of keys can be passed without a fixed schema.
    /// </summary>
    public JsonData graphParams;
}

public class KNPlatformFacebookRequestItem {

    public KNPlatformFacebookRequestType facebookRequestType;
    public JsonData rawData;
    public JsonData toUser;
    public JsonData fromUser;
    public JsonData dataJsonData;
    public string createdTime;
    public string requestId;
    public string requestData;
    public string requestMessage;
    /// <summary>
    /// C# is case-sensitive, so CreatedTime here and createdTime above are two separate fields that
    /// can hold different values.
    /// </summary>
    public string ApplicationId, ApplicationName, ApplicationNameSpace, CreatedTime, Data, FromId, FromName, Id, Message, ToId, ToName;

}

public class KNPlatformFacebookGetFriendListInfo {
		/// <summary>
		/// The update time is a long, while Offset, Total and Friends below are kept as strings
		/// rather than numbers.
		/// </summary>
		public long lastFacebookFriendUpdateTime;
		public bool needsUpdating;
	    public JsonData friendList;
	    public string Offset, Total, Friends;
}

public delegate void onFacebookAppInviteComplete(KNPlatformError error);
public delegate void onFacebookDeleteRequestComplete(KNPlatformError error);
public delegate void onFacebookFriendInviteComplete(KNPlatformError error);
/// <summary>
/// This and the gift delegate carry only a string, with no error argument.
/// </summary>
public delegate void onFacebookFriendInviteData(string data);
public delegate void onFacebookFriendInviteGift(string objectid);
public delegate void onFacebookGetAuthFriendsListComplete(KNPlatformError error, KNPlatformFacebookGetFriendListInfo getFriendListInfo);
public delegate void onFacebookGetFriendListComplete(KNPlatformError error, KNPlatformFacebookGetFriendListInfo getFriendListInfo);
public delegate void onFacebookGetRequestDetailComplete(KNPlatformError error, KNPlatformFacebookRequestItem item);
public delegate void onFacebookGetRequestListComplete(KNPlatformError error, JsonData data);
public delegate void onFacebookShareComplete(KNPlatformError error);
