// Stand-in for the game's login and game server: answers each command URL with the JSON of its reply file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Plain HTTP stand-in on 127.0.0.1. A request to "/&lt;path&gt;" (the command's URL as
    /// NetworkInitializer names it) is answered with replies/&lt;path&gt;.json, after filling its
    /// placeholders:
    ///   "{{port}}"  the port it listens on (a number; the quotes go too; inside a longer string
    ///               just the digits)
    ///   "{{now}}"   the current unix time in seconds (a number); "{{now+N}}" N seconds later
    ///   "{{tz}}"    the zone offset in minutes as CheckInData.t reads it: minus the local UTC
    ///               offset, so 480 stands for UTC-8 (a number)
    ///   {{host}}    "127.0.0.1" (inside a string)
    ///   {{form.KEY}} the request's form parameter KEY, or "" (inside a string)
    /// An unknown path answers {"code": 404, "msg": ...}. Every request is logged to stdout.
    /// It keeps no state and no game rules.
    /// </summary>
    public class StandInServer
    {
        public const string HOST = "127.0.0.1";
        public const int ERROR_UNKNOWN = 404;
        public const int ERROR_BAD_FILE = 500;

        private HttpListener mListener;
        private Thread mThread;
        private string mRepliesDir;
        private int mPort;
        private TextWriter mLog;
        private readonly object mLogLock = new object();

        public int Port
        {
            get { return mPort; }
        }

        public string BaseUrl
        {
            get { return "http://" + HOST + ":" + mPort + "/"; }
        }

        public StandInServer(int port, string repliesDir, TextWriter log)
        {
            mPort = port;
            mRepliesDir = Path.GetFullPath(repliesDir);
            mLog = log != null ? log : Console.Out;
        }

        /// <summary>
        /// Port 0 picks a free loopback port.
        /// </summary>
        public void Start()
        {
            if (mPort == 0)
            {
                mPort = FreePort();
            }
            mListener = new HttpListener();
            mListener.Prefixes.Add(BaseUrl);
            mListener.Start();
            mThread = new Thread(Loop);
            mThread.IsBackground = true;
            mThread.Name = "GameServer";
            mThread.Start();
        }

        public void Stop()
        {
            if (mListener != null)
            {
                try
                {
                    mListener.Stop();
                    mListener.Close();
                }
                catch (Exception)
                {
                }
                mListener = null;
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Loop()
        {
            while (mListener != null && mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    Handle((HttpListenerContext)state);
                }, context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            string body;
            try
            {
                List<KeyValuePair<string, string>> form = ReadParams(request);
                string path = request.Url.AbsolutePath.Trim('/');
                Log(request.HttpMethod + " /" + path + " " + FormatParams(form));
                string file = ReplyFile(path);
                if (file == null)
                {
                    status = ERROR_UNKNOWN;
                    body = ErrorReply(ERROR_UNKNOWN, "unknown command: /" + path);
                    Log("  -> unknown URL /" + path + ", error " + ERROR_UNKNOWN);
                }
                else
                {
                    body = Fill(File.ReadAllText(file, Encoding.UTF8), form);
                    Log("  -> " + Path.GetRelativePath(mRepliesDir, file));
                }
            }
            catch (Exception e)
            {
                status = ERROR_BAD_FILE;
                body = ErrorReply(ERROR_BAD_FILE, "stand-in failure: " + e.Message);
                Log("  -> failure: " + e.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception e)
            {
                Log("  -> could not answer: " + e.Message);
            }
        }

        /// <summary>
        /// replies/&lt;path&gt;.json, or null when there is none or the path leaves the folder.
        /// </summary>
        public string ReplyFile(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Contains("..") || path.Contains("\\"))
            {
                return null;
            }
            string file = Path.GetFullPath(Path.Combine(mRepliesDir, path + ".json"));
            if (!file.StartsWith(mRepliesDir + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                return null;
            }
            return File.Exists(file) ? file : null;
        }

        public string Fill(string text, List<KeyValuePair<string, string>> form)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int tz = -(int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
            text = text.Replace("\"{{port}}\"", mPort.ToString());
            text = text.Replace("\"{{now}}\"", now.ToString());
            text = FillNowPlus(text, now);
            text = text.Replace("\"{{tz}}\"", tz.ToString());
            text = text.Replace("{{port}}", mPort.ToString());
            text = text.Replace("{{host}}", HOST);
            int start = text.IndexOf("{{form.", StringComparison.Ordinal);
            while (start >= 0)
            {
                int end = text.IndexOf("}}", start, StringComparison.Ordinal);
                if (end < 0)
                {
                    break;
                }
                string key = text.Substring(start + 7, end - start - 7);
                string value = EscapeJson(FindParam(form, key));
                text = text.Substring(0, start) + value + text.Substring(end + 2);
                start = text.IndexOf("{{form.", start + value.Length, StringComparison.Ordinal);
            }
            return text;
        }

        /// <summary>
        /// "{{now+N}}": the unix time N seconds from now (a number).
        /// </summary>
        private static string FillNowPlus(string text, long now)
        {
            const string open = "\"{{now+";
            int start = text.IndexOf(open, StringComparison.Ordinal);
            while (start >= 0)
            {
                int end = text.IndexOf("}}\"", start, StringComparison.Ordinal);
                long add;
                if (end < 0 || !long.TryParse(text.Substring(start + open.Length, end - start - open.Length), out add))
                {
                    break;
                }
                string value = (now + add).ToString();
                text = text.Substring(0, start) + value + text.Substring(end + 3);
                start = text.IndexOf(open, start + value.Length, StringComparison.Ordinal);
            }
            return text;
        }

        private static string FindParam(List<KeyValuePair<string, string>> form, string key)
        {
            foreach (KeyValuePair<string, string> pair in form)
            {
                if (pair.Key == key)
                {
                    return pair.Value;
                }
            }
            return string.Empty;
        }

        private static List<KeyValuePair<string, string>> ReadParams(HttpListenerRequest request)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
            AddPairs(result, request.Url.Query.TrimStart('?'));
            if (request.HasEntityBody)
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string type = request.ContentType != null ? request.ContentType : string.Empty;
                if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) || (type.Length == 0 && body.Contains("=")))
                {
                    AddPairs(result, body);
                }
                else if (body.Length > 0)
                {
                    result.Add(new KeyValuePair<string, string>("(body)", body));
                }
            }
            return result;
        }

        private static void AddPairs(List<KeyValuePair<string, string>> result, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (string part in text.Split('&'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                int eq = part.IndexOf('=');
                string key = eq >= 0 ? part.Substring(0, eq) : part;
                string value = eq >= 0 ? part.Substring(eq + 1) : string.Empty;
                result.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
            }
        }

        private static string FormatParams(List<KeyValuePair<string, string>> form)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in form)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                sb.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return sb.ToString();
        }

        public static string ErrorReply(int code, string msg)
        {
            return "{\"code\": " + code + ", \"msg\": \"" + EscapeJson(msg) + "\"}";
        }

        private static string EscapeJson(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        private void Log(string line)
        {
            lock (mLogLock)
            {
                mLog.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
                mLog.Flush();
            }
        }
    }
}
