/*
 * Declares the platform connection enums and the completion delegates for binding social accounts
 * and for direct recharge. Every delegate here reports a KNPlatformError, and the enums take
 * implicit values from 0.
 */
using UnityEngine;

#region KNPlatform Connect

/// <summary>
/// Sandbox is 0 and production is 1.
/// </summary>
public enum KNPlatform_SERVER_TYPE {

    KNPlatform_SANDBOX,
    KNPlatform_PRODUCTION,


}
public enum KNPlatform_REGION{
    KNPlatform_REGION_US,
    KNPlatform_REGION_CN,
    KNPlatform_REGION_TC,
    KNPlatform_REGION_JP,
    KNPlatform_REGION_KR,
}

public enum KNPlatform_BIND_PLATFORM {
    KNPlatform_Facebook,
    KNPlatform_Twitter,
    KNPlatform_GooglePlus,

}

public delegate void onBindFacebookCallbackComplete(KNPlatformError error);
public delegate void onBindFacebookComplete(KNPlatformError error);
public delegate void onBindGooglePlusCallbackComplete(KNPlatformError error);
public delegate void onBindGooglePlusComplete(KNPlatformError error);
/// <summary>
/// Unlike the per-network callbacks around it, this one also names which network the bind result
/// belongs to.
/// </summary>
public delegate void onBindOtherPlatformComplete(KNPlatformError error, KNPlatform_BIND_PLATFORM sns);
public delegate void onBindTwitterCallbackComplete(KNPlatformError error);
public delegate void onBindTwitterComplete(KNPlatformError error);
/// <summary>
/// Besides the error, passes the thirdOrderId string for the recharge.
/// </summary>
public delegate void onDirectRechargeComplete(KNPlatformError error, string thirdOrderId);
#endregion

#region KNPlatformCalendarc
/// <summary>
/// None is 0, so a default-initialised unit field reads as no unit.
/// </summary>
public enum KNPlatformCalendarUnit {
    KNPlatformCalendarUnitNone,
    KNPlatformCalendarUnitYear,
    KNPlatformCalendarUnitMonth,
    KNPlatformCalendarUnitDay,
    KNPlatformCalendarUnitHour,
    KNPlatformCalendarUnitMinute,
    KNPlatformCalendarUnitSecond,
    KNPlatformCalendarUnitWeekday,

}

#endregion 

#region KNPlatformCenter

public enum KNPlatformCenterType {
    KNPlatformCenterProfile,
    KNPlatformCenterForum,
    KNPlatformCenterGame,
    KNPlatformCenterCustomerView,
    KNPlatformCenterFeedback,
    KNPlatformCenterSystemMessageView,


}

#endregion

#region KNPlatformXPromotion

/// <summary>
/// Top, Center and Bottom map to 0, 1 and 2.
/// </summary>
public enum KNPlatformXPromotionPosition {
    KNPlatformXPromotionPositionTop,
    KNPlatformXPromotionPositionCenter,
    KNPlatformXPromotionPositionBottom
}

#endregion
