/*
 * Receives callbacks from the native Android side as method calls by name on this MonoBehaviour,
 * each carrying one string message, and forwards them to the static delegates on
 * KNPlatformCallbackManager. Most handlers parse the message as JSON with LitJson, copy named keys
 * into a result object or a KNPlatformError, and invoke the matching delegate. Success paths pass
 * null as the error and error paths pass null as the result, so one delegate serves both outcomes.
 * The delegates are shared static state that game code must assign before the native side reports
 * anything, because no handler checks them for null. A few handlers ignore the message or only log
 * it.
 */
using UnityEngine;
using System;
using LitJson;

// these function are called from the native side
public class KNPlatformAndroidCallback : MonoBehaviour
{
        /// <summary>
        /// Native code finds this method by its exact name, so renaming it stops delivery without
        /// any compile error. The login payload keeps the id under "userid", while the get-user
        /// payload below uses "uid".
        /// </summary>
        public void dranevan_unity_finish_login_method(string message)
        {
                Debug.Log ("onKNPlatformLoginComplete unity android call message" + message);
                // JsonMapper.ToObject throws on text that is not valid JSON, and each indexer
                // below throws if its key is absent. In either case the delegate is never called
                // and the game hears nothing about the login.
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformUserInfo userInfo = new KNPlatformUserInfo();
                // The explicit string casts require each value to be a JSON string. A numeric id
                // such as 12345 makes the cast throw rather than convert.
                userInfo.UserId = (string)jsond["userid"];
                userInfo.Nickname = (string)jsond["nickname"];
                userInfo.SessionId = (string)jsond["sessionid"];

                // Null in the first argument marks success. Invoking the static delegate while it
                // is unassigned throws NullReferenceException, so onLoginCpl must be set before
                // login starts.
                KNPlatformCallbackManager.onLoginCpl(null, userInfo);
        }

        public void dranevan_unity_finish_logout_method(string message)
        {
                Debug.Log ("onKNPlatformLogoutComplete unity android call message" + message);
                // The message is logged but not parsed, and the delegate is invoked with no
                // arguments.
                KNPlatformCallbackManager.onLogoutCpl();
        }

        public void dranevan_unity_finish_game_method(string message)
        {
                Debug.Log ("onKNPlatformGameComplete unity android call message" + message);
                // As with logout, nothing from the message reaches the game-complete handler.
                KNPlatformCallbackManager.onGameCpl();
        }

        // /////////////////////////////////9//////
        // general functions
        // /////////////////////////////////9//////

        public void dranevan_unity_get_user_complete_method(string message)
        {
                Debug.Log ("onKNPlatformGetUserComplete unity android call message" + message);
                // Parses the profile payload. Unlike login, the id comes from "uid" and no session
                // id is read, so SessionId keeps whatever value a new KNPlatformUserInfo starts
                // with.
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformUserInfo userInfo = new KNPlatformUserInfo();
                userInfo.UserId = (string)jsond["uid"];
                userInfo.Nickname = (string)jsond["nickname"];
                userInfo.Gender = (string)jsond["sex"];
                userInfo.BirthDay = (string)jsond["birthday"];
                userInfo.Thumb = (string)jsond["thumb"];
                // The bool casts need real JSON booleans, so "isFacebookBound":"true" written as a
                // string throws here. The key "isTwitterBound" fills the property spelled
                // IsTwitteBound.
                userInfo.IsFacebookBound = (bool)jsond["isFacebookBound"];
                userInfo.IsGooglePlusBound = (bool)jsond["isGooglePlusBound"];
                userInfo.IsTwitteBound = (bool)jsond["isTwitterBound"];
                
                KNPlatformCallbackManager.onGetUserCpl(null, userInfo);
        }

        public void dranevan_unity_get_user_error_method(string message)
        {
                Debug.Log ("onKNPlatformGetUserError unity android call message" + message);

                // Get-user errors have the shape {"code": integer, "message": string}. A code
                // written as 404 passes the int cast, but "404" written as a string throws.
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];

                // Failure goes through the same delegate as success, with the user object null, so
                // handlers must test the error first.
                KNPlatformCallbackManager.onGetUserCpl(error, null);
        }

        public void dranevan_unity_get_balance_complete_method(string message)
        {
                Debug.Log ("onKNPlatformGetBalanceComplete unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                // ToString accepts the balance whether the JSON holds a number or a string:
                // {"balance":250} and {"balance":"250"} both yield "250", which is passed on as
                // text.
                string balance = jsond["balance"].ToString ();
                KNPlatformCallbackManager.onGetBalanceCpl(null, balance);
        }

        public void dranevan_unity_get_balance_error_method(string message)
        {
                Debug.Log ("onKNPlatformGetBalanceError unity android call message" + message);

                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                // Balance errors use the code/message shape, and the balance argument is null on
                // failure.
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];

                KNPlatformCallbackManager.onGetBalanceCpl(error, null);
        }

        public void dranevan_unity_direct_charge_complete_method(string message)
        {
                Debug.Log ("onKNPlatformRechargeComplete unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                // The order id is read from the key "3rdorderid" and converted to text the same
                // way, so numeric and string ids both pass.
                string orderId = jsond["3rdorderid"].ToString ();
                KNPlatformCallbackManager.onDirectRechargeCpl(null, orderId);
        }

        public void dranevan_unity_direct_charge_error_method(string message)
        {
                Debug.Log ("onKNPlatformRechargeError unity android call message" + message);

                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                // Recharge errors keep their text under "description", not under "message" as
                // every other error payload in this class does. A recharge error that carries only
                // "message" makes this indexer throw.
                error.Description = (string)jsond["description"];

                KNPlatformCallbackManager.onDirectRechargeCpl(error, null);
        }

        // /////////////////////////////////9//////
        // Facebook functions
        // /////////////////////////////////9//////

        public void dranevan_unity_find_kick9id_from_facebookid_complete_method(string message)
        {
                Debug.Log ("onGetKickIdsFromFacebookIdsComplete unity android call message " + message);

                // The message is not parsed. The handler gets only the literal "success", and the
                // error method below sends "failure", so no ids in the payload reach game code.
                KNPlatformCallbackManager.onGetK9idsFromfbCpl("success");
        }

        public void dranevan_unity_find_kick9id_from_facebookid_error_method(string message)
        {
                Debug.Log ("onGetKickIdsFromFacebookIdsComplete unity android call message " + message);

                KNPlatformCallbackManager.onGetK9idsFromfbCpl("failure");
        }

        public void dranevan_unity_facebook_share_link_complete_method(string message)
        {
                Debug.Log ("Facebook Share Link : " + message);
                // Share-link success discards the message and reports only a null error. The video
                // and photo success methods below do the same without logging.
                KNPlatformCallbackManager.onFacebookShareLinkCpl(null);
        }

        public void dranevan_unity_facebook_share_link_error_method(string message)
        {
                Debug.Log ("dranevan_unity_facebook_share_link_error_method unity android call message" + message);

                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];

                KNPlatformCallbackManager.onFacebookShareLinkCpl(error);
        }

        public void dranevan_unity_facebook_share_video_complete_method(string message)
        {
                // There is no log and no parsing here; the delegate only learns that no error
                // occurred.
                KNPlatformCallbackManager.onFacebookShareVideoCpl(null);
        }

        public void dranevan_unity_facebook_share_video_error_method(string message)
        {
                Debug.Log ("dranevan_unity_facebook_share_video_error_method unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];

                KNPlatformCallbackManager.onFacebookShareVideoCpl(error);
        }

        public void dranevan_unity_facebook_share_photo_complete_method(string message)
        {
                KNPlatformCallbackManager.onFacebookSharePhotoCpl(null);
        }

        public void dranevan_unity_facebook_share_photo_error_method(string message)
        {
                Debug.Log ("dranevan_unity_facebook_share_photo_error_method unity android call message" + message);

                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];

                KNPlatformCallbackManager.onFacebookSharePhotoCpl(error);
        }

        public void dranevan_unity_facebook_bind_complete_method(string message)
        {
                Debug.Log ("facebook bind success");
                KNPlatformCallbackManager.onBindFacebookCpl(null);
        }

        public void dranevan_unity_facebook_bind_error_method(string message)
        {
                Debug.Log ("facebook bind fail");
                // Bind errors for Facebook, Google Plus and Twitter, and their bind-callback
                // variants, all parse the same code/message shape; only the delegate they invoke
                // differs.
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onBindFacebookCpl(error);
        }

        public void dranevan_unity_facebook_get_friend_list_complete_method(string message)
        {
                Debug.Log ("faceboook get friends successs");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformFacebookGetFriendListInfo userInfo = new KNPlatformFacebookGetFriendListInfo();
                // Offset, Total and Friends are all cast as strings, so the native side must send
                // them as JSON strings. "total":25 sent as a number throws here, and the friend
                // list reaches the handler as one string.
                userInfo.Offset = (string)jsond["offset"];
                userInfo.Total = (string)jsond["total"];
                userInfo.Friends = (string)jsond["friends"];
        
                
                // These logs print the three copied values verbatim, including the whole friends
                // string.
                Debug.Log(userInfo.Offset);
                Debug.Log(userInfo.Total);
                Debug.Log(userInfo.Friends);
                
                KNPlatformCallbackManager.onFacebookGetFriendListCpl(null, userInfo);
        }

        public void dranevan_unity_facebook_get_auth_friend_list_complete_method(string message)
        {
                Debug.Log ("faceboook get auth friends successs");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformFacebookGetFriendListInfo userInfo = new KNPlatformFacebookGetFriendListInfo();
                // The authorised-friends payload is read without an offset, so Offset is left
                // unset on this object while Total and Friends are read as strings, as above.
                userInfo.Total = (string)jsond["total"];
                userInfo.Friends = (string)jsond["friends"];
                
                Debug.Log(userInfo.Total);
                Debug.Log(userInfo.Friends);
                
                KNPlatformCallbackManager.onFacebookGetAuthFriendListCpl(null, userInfo);
        }

        public void dranevan_unity_facebook_get_auth_friend_list_error_method(string message)
        {
                Debug.Log ("facebook get auth friends fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                // This goes to the authorised-friends delegate, not to the plain friend-list
                // delegate handled just below.
                KNPlatformCallbackManager.onFacebookGetAuthFriendListCpl(error, null);
        }

        public void dranevan_unity_facebook_get_friend_list_error_method(string message)
        {
                Debug.Log ("facebook get friends fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onFacebookGetFriendListCpl(error, null);
        }

        public void dranevan_unity_get_facebook_request_complete_method(string message)
        {
                Debug.Log ("faceboook get requests successs");
                // Count requires "result" to be present and to hold an array or an object. With
                // "result":[] the loop runs zero times and the handler still receives the parsed
                // object.
                JsonData jsond = JsonMapper.ToObject(message);
                // Count is taken on the "result" array. The loop only
                // logs, and the whole parsed object goes to the handler unchanged.
                int len = jsond["result"].Count;
                Debug.Log("count:" + len);
                // For "result":[a,b,c], len is 3 and the loop logs indices 0, 1 and 2.
                for (int i = 0; i < len; i++)
                {
                        Debug.Log(jsond["result"][i]);
                }
                Debug.Log(message);
                
                
                // Unlike the other handlers, this passes the raw JsonData rather than a typed
                // object, so the handler reads "result" and any other keys itself.
                KNPlatformCallbackManager.onFacebookGetRequestListCpl(null, jsond);
        }

        public void dranevan_unity_get_facebook_request_error_method(string message)
        {
                Debug.Log ("facebook get requests fail");
                // On failure the request-list delegate gets null in place of the JsonData.
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                KNPlatformCallbackManager.onFacebookGetRequestListCpl(error, null);
        }

        public void dranevan_unity_facebook_get_request_detail_complete_method(string message)
        {
                Debug.Log ("faceboook get requests successs");
                JsonData jsond = JsonMapper.ToObject(message);
                // Eleven string fields are copied one to one from camelCase keys. Every key must
                // be present and hold a JSON string, so a numeric createdTime, for example, throws
                // before the delegate runs.
                KNPlatformFacebookRequestItem requestInfo = new KNPlatformFacebookRequestItem();
                requestInfo.ApplicationId = (string)jsond["applicationId"];
                requestInfo.ApplicationName = (string)jsond["applicationName"];
                requestInfo.ApplicationNameSpace = (string)jsond["applicationNameSpace"];
                requestInfo.CreatedTime = (string)jsond["createdTime"];
                requestInfo.Data = (string)jsond["data"];
                requestInfo.FromId = (string)jsond["fromId"];
                requestInfo.FromName = (string)jsond["fromName"];
                requestInfo.Id = (string)jsond["id"];
                requestInfo.Message = (string)jsond["message"];
                requestInfo.ToId = (string)jsond["toId"];
                requestInfo.ToName = (string)jsond["toName"];
                
                
                KNPlatformCallbackManager.onFacebookGetRequestDetailCpl(null, requestInfo);
        }

        public void dranevan_unity_facebook_get_request_detail_error_method(string message)
        {
                Debug.Log ("facebook get requests fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                KNPlatformCallbackManager.onFacebookGetRequestDetailCpl(error, null);
        }

        public void dranevan_unity_facebook_delete_request_complete_method(string message)
        {
                Debug.Log ("delete request message : " + message);
                // Delete success passes only a null error; the message is logged but not parsed.
                KNPlatformCallbackManager.onFacebookDeleteRequestCpl(null);
        }

        public void dranevan_unity_facebook_delete_request_error_method(string message)
        {
                Debug.Log ("facebook delete requests fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                KNPlatformCallbackManager.onFacebookDeleteRequestCpl(error);
        }
        
        // /////////////////////////////////9//////
        // GooglePlus functions
        // /////////////////////////////////9//////

        public void dranevan_unity_googleplus_bind_complete_method()
        {
                // This completion takes no message and only reports a null error to its delegate,
                // as do the Twitter and bind-callback completions below.
                Debug.Log ("googleplus bind success");
                KNPlatformCallbackManager.onBindGooglePlusCpl(null);
        }
        public void dranevan_unity_googleplus_bind_error_method(string message)
        {
                Debug.Log ("googleplus bind fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onBindGooglePlusCpl(error);
        }

        // /////////////////////////////////9//////
        // Twitter functions
        // /////////////////////////////////9//////

        public void dranevan_unity_twitter_bind_complete_method()
        {
                Debug.Log ("twitter bind success");
                KNPlatformCallbackManager.onBindTwitterCpl(null);
        }
        public void dranevan_unity_twitter_bind_error_method(string message)
        {
                Debug.Log ("twitter bind fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onBindTwitterCpl(error);
        }

        // /////////////////////////////////9//////
        // bind other platform callbacks
        // /////////////////////////////////9//////

        public void dranevan_unity_facebook_bind_callback_complete_method()
        {
                Debug.Log ("facebook bind callback success");
                // The bind-callback delegates are separate fields from the bind delegates above,
                // so a handler set on onBindFacebookCpl does not receive these.
                KNPlatformCallbackManager.onBindFacebookCallbackCpl(null);
        }

        public void dranevan_unity_facebook_bind_callback_error_method(string message)
        {
                Debug.Log ("facebook bind callback fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onBindFacebookCallbackCpl(error);
        }

        public void dranevan_unity_googleplus_bind_callback_complete_method()
        {
                Debug.Log ("googleplus bind success");
                KNPlatformCallbackManager.onBindGooglePlusCallbackCpl(null);
        }

        public void dranevan_unity_googleplus_bind_callback_error_method(string message)
        {
                Debug.Log ("googleplus bind callback fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onBindGooglePlusCallbackCpl(error);
        }

        public void dranevan_unity_twitter_bind_callback_complete_method()
        {
                Debug.Log ("twitter bind callback success");
                KNPlatformCallbackManager.onBindTwitterCallbackCpl(null);
        }

        public void dranevan_unity_twitter_bind_callback_error_method(string message)
        {
                Debug.Log ("twitter bind callback fail");
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onBindTwitterCallbackCpl(error);
        }

        // /////////////////////////////////9//////
        // Notification functions
        // /////////////////////////////////9//////

        public void dranevan_unity_local_notification_complete_method(string message)
        {
                // This only logs the message; nothing from this handler is forwarded to game code.
                Debug.Log ("onKNPlatformLocalNotification unity android call message" + message);
        }

        // /////////////////////////////////9//////
        // Store 1.0 functions
        // /////////////////////////////////9//////

        public void dranevan_unity_transaction_purchase_item_complete_method(string message)
        {
                Debug.Log ("onKNPlatformTransactionPurchaseItem unity android call message" + message);
        
                JsonData jsond = JsonMapper.ToObject(message);
                // The transaction id must be a JSON string under "transactionid". Unlike the
                // balance and the order id it is cast rather than converted with ToString, so a
                // numeric id throws.
                string transactionId = (string)jsond["transactionid"];
        
                KNPlatformCallbackManager.onPurchaseItemCpl(null, transactionId);
        }

        public void dranevan_unity_transaction_purchase_item_cancel_method(string message)
        {
                // A cancelled purchase is only logged. onPurchaseItemCpl is not invoked, so code
                // waiting on that delegate gets neither success nor error for a cancel.
                Debug.Log ("onKNPlatformTransactionPurchaseItemCancel unity android call message" + message);
        }

        public void dranevan_unity_transaction_purchase_item_error_method(string message)
        {
                Debug.Log ("onKNPlatformTransactionPurchaseItemError unity android call message" + message);

                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                
                KNPlatformCallbackManager.onPurchaseItemCpl(error, null);
        }

        // /////////////////////////////////9//////
        // Customer Services functions
        // /////////////////////////////////9//////

        public void dranevan_unity_on_custom_service_message_method(string message)
        {
                Debug.Log("onKNPlatformCustomServiceMessageCallback unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                // messageCount must be a JSON integer and is handed straight to the handler;
                // {"messageCount":3} delivers 3.
                int number = (int)jsond["messageCount"];
                KNPlatformCallbackManager.onReceiveCSMessageCpl(number);
        }

        public void dranevan_unity_on_system_message_method(string message)
        {
                Debug.Log("onKNPlatformSystemMessageCallback unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                int number = (int)jsond["messageCount"];
                // System messages use the same messageCount key but go to a different delegate
                // than customer-service messages.
                KNPlatformCallbackManager.onReceiveSystemMessageCpl(number);
        }

        // /////////////////////////////////9//////
        // Facebook invite
        // /////////////////////////////////9//////

        public void dranevan_unity_facebook_friend_invite_complete_method(string message)
        {
                Debug.Log ("onFacebookFriendInviteComplete unity android call message");
                // Invite success does not read or log the message and reports only a null error.
                KNPlatformCallbackManager.onFBFriendInviteCpl(null);
        }

        public void dranevan_unity_facebook_friend_invite_error_method(string message)
        {
                Debug.Log ("onFacebookFriendInviteComplete unity android call message " + message);
                
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                KNPlatformCallbackManager.onFBFriendInviteCpl(error);
        }
        
        public void dranevan_unity_facebook_app_invite_complete_method(string message)
        {
                Debug.Log ("onFacebookAppInviteComplete unity android call message");
                KNPlatformCallbackManager.onFacebookAppInviteCpl(null);
        }
        
        public void dranevan_unity_facebook_app_invite_error_method(string message)
        {
                Debug.Log ("onFacebookAppInviteComplete unity android call message " + message);
                
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                KNPlatformCallbackManager.onFacebookAppInviteCpl(error);
        }
        
        public void dranevan_unity_facebook_share_complete_method(string message)
        {
                Debug.Log ("onFacebookShareComplete unity android call message");
                KNPlatformCallbackManager.onFBShareCpl(null);
        }
        
        public void dranevan_unity_facebook_share_error_method(string message)
        {
                Debug.Log ("onFacebookShareComplete unity android call message " + message);
                
                JsonData jsond = JsonMapper.ToObject(message);
                KNPlatformError error = new KNPlatformError();
                error.Code = (int)jsond["code"];
                error.Description = (string)jsond["message"];
                KNPlatformCallbackManager.onFBShareCpl(error);
        }

        public void dranevan_unity_facebook_friend_invite_data_method(string message)
        {
                Debug.Log ("onFacebookFriendInviteDataComplete unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                // This passes the string under "data" directly instead of wrapping it in an
                // object, and the value must be a JSON string.
                KNPlatformCallbackManager.onFacebookFriendInviteDataCpl((string)jsond["data"]);
        }

        public void dranevan_unity_facebook_friend_invite_gift_method(string message)
        {
                Debug.Log ("onFacebookFriendInviteGiftComplete unity android call message" + message);
                JsonData jsond = JsonMapper.ToObject(message);
                // The gift handler likewise forwards only the "objectid" string.
                KNPlatformCallbackManager.onFacebookFriendInviteGiftCpl((string)jsond["objectid"]);
        }
}

/// <summary>
/// Holds one public static delegate for each callback kind; game code assigns them and the Android
/// callback class above invokes them. Because they are static, each field is shared by the whole
/// process. Assigning with = replaces any earlier handler, while += chains handlers so each of them
/// runs in the order added.
/// </summary>
public class KNPlatformCallbackManager
{
        /// <summary>
        /// A paired success/error callback shares one field. For example, onGetUserCpl receives
        /// (null, userInfo) on success and (error, null) on failure, so one handler must check both
        /// arguments.
        /// </summary>
        public static onLoginComplete onLoginCpl;
        public static onLogoutComplete onLogoutCpl;
        public static onDirectRechargeComplete onDirectRechargeCpl;
        public static onGetBalanceComplete onGetBalanceCpl;
        public static onGetUserComplete onGetUserCpl;
        public static onPurchaseItemComplete onPurchaseItemCpl;
        public static onReceiveSystemMessageComplete onReceiveSystemMessageCpl;
        public static onReceiveCustomerServiceMessageComplete onReceiveCSMessageCpl;
        public static onFacebookFriendInviteData onFacebookFriendInviteDataCpl;
        public static onFacebookFriendInviteGift onFacebookFriendInviteGiftCpl;
        public static onFacebookFriendInviteComplete onFBFriendInviteCpl;
        public static onFacebookShareComplete onFBShareCpl;
        public static onGetKickIdsFromFacebookIdsComplete onGetK9idsFromfbCpl;
        public static onBindFacebookComplete onBindFacebookCpl;
        public static onBindGooglePlusComplete onBindGooglePlusCpl;
        public static onBindTwitterComplete onBindTwitterCpl;
        public static onBindFacebookCallbackComplete onBindFacebookCallbackCpl;
        public static onBindGooglePlusCallbackComplete onBindGooglePlusCallbackCpl;
        public static onBindTwitterCallbackComplete onBindTwitterCallbackCpl;
        public static onFacebookAppInviteComplete onFacebookAppInviteCpl;
        public static onFacebookGetFriendListComplete onFacebookGetFriendListCpl;
        public static onFacebookGetAuthFriendsListComplete onFacebookGetAuthFriendListCpl;
        public static onFacebookGetRequestListComplete onFacebookGetRequestListCpl;
        public static onFacebookGetRequestDetailComplete onFacebookGetRequestDetailCpl;
        public static onFacebookDeleteRequestComplete onFacebookDeleteRequestCpl;
        public static onFacebookShareLinkComplete onFacebookShareLinkCpl;
        public static onFacebookSharePhotoComplete onFacebookSharePhotoCpl;
        public static onFacebookShareVideoComplete onFacebookShareVideoCpl;
        public static onBindOtherPlatformComplete onBindOtherPlatformCpl;
        public static onGameComplete onGameCpl;
        public static onLocalNotificationNotify onLocalNotificationNotifyCpl;
        public static onGoogleGameServiceSignInComplete onGoogleGameServiceSignInCpl;
}
