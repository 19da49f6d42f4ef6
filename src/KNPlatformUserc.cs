/*
 * Declares user enums and the login completion interface.
 */
using UnityEngine;

#region KNPlatformUser Connect
public enum Gender {
    UNKNOW, MALE, FEMALE
}

public enum AccountType{
    ANONYMOUS,
    REGISTERED,
    SINA_WEIBO,
    QQ,
    QQ_WEIBO,
    ND91,
    /// <summary>
    /// TYPE1 is 11, so TYPE2 to TYPE10 are 12 to 20, and 6 to 10 are unnamed.
    /// </summary>
    TYPE1=11,
    TYPE2, TYPE3, TYPE4, TYPE5, TYPE6, TYPE7, TYPE8, TYPE9, TYPE10
}

public interface KNPlatformLogin {
    void onKNPlatformLoginComplete(KNPlatformError error, KNPlatformUserInfo userInfo);
}
#endregion
