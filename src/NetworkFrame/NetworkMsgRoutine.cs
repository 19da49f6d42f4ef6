// The game's request routine: sends one NetworkCommand over HTTP and hands the reply to its callbacks on the main thread.
//
// Wire format (the game server stand-in follows it):
// - Request: HTTP POST (UnityEngine.WWW with a WWWForm) to base + cmd.mUrl, where base is
//   NetworkInitializer.LoginURL for login-server commands (cmd.loginServer) and
//   NetworkInitializer.GameURL for the rest; both end with "/". Body:
//   application/x-www-form-urlencoded UTF-8, the NetworkArgument pairs in the order added, plus
//   "token" = GameInfo.mToken when the caller set no token and one is known. The caller sends
//   "uid" itself.
// - Reply: HTTP 200, body = the JSON of the command's reply class (cmd.mRuntimeClass), or any text
//   for a command without a reply class (the callback gets the text as a string).
// - Error reply: a JSON object whose top-level "code" is a non-zero number, e.g.
//   {"code": 201, "msg": "not enough gold"} -> error callback with ErrMessage(code, msg). Any HTTP
//   status may carry it.
// - Optional in any JSON object reply: "ev": [{"id": 100, "i": ...}] -> each entry goes to
//   EventMgr.Do after the callback (100 relogin, 101 main page, 102 drop cached replies, ...).
// - Failure: no answer, a timeout (30 s) or an HTTP error page without an error object ->
//   ErrMessage with a negative code (ErrMessage.CODE_*, or minus the HTTP status).
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using GameCore;

namespace NetworkFrame
{
    /// <summary>
    /// States: IDLE (free, or dropped by NetworkHandler.Clear) -> WAITING (queued by Init) ->
    /// APPLYING (PostRequest sent it; NetworkHandler calls Update each frame) -> IDLE once the
    /// callbacks ran. A reply that arrives after the routine left APPLYING is dropped.
    /// </summary>
    public class NetworkMsgRoutine
    {
        private const float TIMEOUT_SECONDS = 30f;

        public NetworkCommand mNetworkCmd;
        private NetworkArgument mArgument;
        private NetworkCallback mCallback;
        private NetworkErrorCallback mErrorCallback;

        private WWW mWWW;
        private DateTime mStartTime;

        private static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        private ROUTINE_STATE mState = ROUTINE_STATE.IDLE;
        public ROUTINE_STATE CurState
        {
            get { return mState; }
            set { mState = value; }
        }

        public NetworkMsgRoutine()
        {
        }

        public void Init(NetworkCommand cmd, NetworkArgument arg, NetworkCallback cb, NetworkErrorCallback cbErr)
        {
            Abort();
            mNetworkCmd = cmd;
            mArgument = arg != null ? arg : new NetworkArgument();
            mCallback = cb;
            mErrorCallback = cbErr;
            CurState = ROUTINE_STATE.WAITING;
        }

        public string GetRequestUrl()
        {
            string baseUrl = mNetworkCmd.loginServer ? NetworkInitializer.LoginURL : NetworkInitializer.GameURL;
            return baseUrl + mNetworkCmd.mUrl;
        }

        public WWWForm BuildForm()
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> pair in mArgument.Params)
            {
                form.AddField(pair.Key, pair.Value);
            }
            if (!mArgument.HasParam("token") && !string.IsNullOrEmpty(GameCore.GameInfo.mToken))
            {
                form.AddField("token", GameCore.GameInfo.mToken);
            }
            return form;
        }

        /// <summary>
        /// Starts the HTTP request and returns at once; the answer is picked up by Update.
        /// </summary>
        public void PostRequest()
        {
            Abort();
            CurState = ROUTINE_STATE.APPLYING;
            mStartTime = DateTime.UtcNow;
            mWWW = new WWW(GetRequestUrl(), BuildForm());
        }

        private void Abort()
        {
            if (mWWW != null)
            {
                mWWW.Dispose();
                mWWW = null;
            }
        }

        /// <summary>
        /// Main thread, once per frame while APPLYING. Ends IDLE after the callbacks ran.
        /// </summary>
        public void Update()
        {
            if (CurState != ROUTINE_STATE.APPLYING)
            {
                return;
            }
            if (mWWW == null)
            {
                CurState = ROUTINE_STATE.IDLE;
                return;
            }
            string body = null;
            string failure = null;
            int status = 0;
            if (!mWWW.isDone)
            {
                if ((DateTime.UtcNow - mStartTime).TotalSeconds <= TIMEOUT_SECONDS)
                {
                    return;
                }
                failure = "timeout";
            }
            else
            {
                failure = mWWW.error;
                status = ReadStatus(mWWW);
                byte[] bytes = mWWW.bytes;
                if (bytes != null && (bytes.Length > 0 || failure == null))
                {
                    body = mWWW.text;
                }
                if (failure == null && status == 0)
                {
                    status = 200;
                }
            }
            Abort();
            CurState = ROUTINE_STATE.IDLE;

            uint id = mNetworkCmd.mId;
            ErrMessage err = null;
            object result = null;
            JsonData events = null;
            JsonData root = ReadObject(body);
            if (root != null)
            {
                if (root.ContainsKey("ev") && root["ev"] != null && root["ev"].IsArray)
                {
                    events = root["ev"];
                }
                if (root.ContainsKey("code") && root["code"] != null && !IsZero(root["code"]))
                {
                    string text = root.ContainsKey("msg") && root["msg"] != null && root["msg"].IsString ? (string)root["msg"] : string.Empty;
                    err = new ErrMessage((int)JsonMapperExtend.Convert(root["code"], typeof(int)), text);
                }
            }
            if (err == null && (body == null || status != 200))
            {
                int code = status > 0 ? -status : ErrMessage.CODE_NO_ANSWER;
                err = new ErrMessage(code, "Network error (" + (failure != null ? failure : "no answer") + ")");
            }

            bool handled = false;
            if (err == null)
            {
                Type type = null;
                if (!string.IsNullOrEmpty(mNetworkCmd.mRuntimeClass))
                {
                    type = FindType(mNetworkCmd.mRuntimeClass);
                    if (type == null)
                    {
                        err = new ErrMessage(ErrMessage.CODE_NO_CLASS, "Unknown reply class " + mNetworkCmd.mRuntimeClass);
                    }
                }
                if (err == null && mCallback != null && type != null)
                {
                    object[] returned;
                    handled = HotfixManager.Instance.TryDoHotfix(HotfixPoint.NetworkJsonCallback, id.ToString(), "networkcallback", mCallback, out returned, body, type);
                }
                if (err == null && !handled)
                {
                    try
                    {
                        result = JsonMapperExtend.ToObject(type, body);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("NetworkMsgRoutine: reply of " + id + " does not read as " + mNetworkCmd.mRuntimeClass + ": " + e.Message);
                        err = new ErrMessage(ErrMessage.CODE_BAD_REPLY, "Bad reply from server");
                    }
                }
            }

            try
            {
                if (err != null)
                {
                    Debug.Log("NetworkMsgRoutine: " + id + " " + mNetworkCmd.mUrl + " failed: " + err.code + " " + err.msg);
                    if (mNetworkCmd.isForceRelogin)
                    {
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, err.msg, delegate(string s)
                        {
                            MainMgr.Instance.Relogin();
                        });
                    }
                    else if (mErrorCallback != null)
                    {
                        mErrorCallback(id, err);
                    }
                }
                else if (!handled)
                {
                    mNetworkCmd.data = result;
                    if (mCallback != null)
                    {
                        mCallback(id, result);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            if (events != null)
            {
                DispatchEvents(events);
            }
        }

        /// <summary>
        /// The code of the "STATUS" header ("HTTP/1.1 404 Not Found"); 0 when there was no answer.
        /// </summary>
        private static int ReadStatus(WWW www)
        {
            string line;
            if (www.responseHeaders == null || !www.responseHeaders.TryGetValue("STATUS", out line) || line == null)
            {
                return 0;
            }
            string[] parts = line.Split(' ');
            int code;
            if (parts.Length > 1 && int.TryParse(parts[1], out code))
            {
                return code;
            }
            return 0;
        }

        private static void DispatchEvents(JsonData events)
        {
            for (int i = 0; i < events.Count; i++)
            {
                try
                {
                    EventUnit unit = (EventUnit)JsonMapperExtend.Convert(events[i], typeof(EventUnit));
                    Single<EventMgr>.Instance.Do(unit);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static JsonData ReadObject(string body)
        {
            if (body == null || !body.TrimStart().StartsWith("{"))
            {
                return null;
            }
            try
            {
                JsonData data = JsonMapper.ToObject(body);
                return data != null && data.IsObject ? data : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool IsZero(JsonData value)
        {
            if (value.IsInt)
            {
                return (int)value == 0;
            }
            if (value.IsLong)
            {
                return (long)value == 0;
            }
            if (value.IsDouble)
            {
                return (double)value == 0;
            }
            if (value.IsString)
            {
                string s = (string)value;
                return s == string.Empty || s == "0";
            }
            // "code": false / null / {} is not an error code.
            return true;
        }

        /// <summary>
        /// Reply classes are named without namespace; NetworkFrame is looked at first, then the
        /// global namespace, then any other.
        /// </summary>
        public static Type FindType(string name)
        {
            lock (sTypes)
            {
                Type found;
                if (sTypes.TryGetValue(name, out found))
                {
                    return found;
                }
                found = typeof(NetworkMsgRoutine).Assembly.GetType("NetworkFrame." + name, false);
                if (found == null)
                {
                    found = typeof(NetworkMsgRoutine).Assembly.GetType(name, false);
                }
                if (found == null)
                {
                    foreach (Type t in typeof(NetworkMsgRoutine).Assembly.GetTypes())
                    {
                        if (t.Name == name && !t.IsGenericTypeDefinition)
                        {
                            found = t;
                            break;
                        }
                    }
                }
                sTypes[name] = found;
                return found;
            }
        }
    }
}
