// Stand-in for the Unity engine: WWW (real HTTP through System.Net.Http, run in the background) and WWWForm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed partial class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private byte[] responseBytes = new byte[0];
        private string responseError;
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private AssetBundle bundle;
        private bool disposed;

        public string url { get; private set; }
        /// <summary>
        /// This value is stored but has no effect on how or when the request runs.
        /// </summary>
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url)
        {
            Start(url, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            Start(url, form.data, form.headers);
        }

        public WWW(string url, byte[] postData)
        {
            Start(url, postData ?? new byte[0], null);
        }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            Dictionary<string, string> h = new Dictionary<string, string>();
            if (headers != null)
            {
                foreach (DictionaryEntry e in headers)
                {
                    h[e.Key.ToString()] = e.Value == null ? string.Empty : e.Value.ToString();
                }
            }
            Start(url, postData ?? new byte[0], h);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Start(url, postData ?? new byte[0], headers);
        }

        // No cache here: always downloads.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        public bool isDone { get { return done; } }
        /// <summary>
        /// Unlike Unity, which reports fractions while a transfer is under way, progress jumps
        /// straight from 0 to 1 when the request ends; uploadProgress below does the same.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public float uploadProgress { get { return done ? 1f : 0f; } }
        public int size { get { return done ? responseBytes.Length : 0; } }

        public string error { get { return done ? responseError : null; } }

        public byte[] bytes { get { return done ? responseBytes : new byte[0]; } }

        public int bytesDownloaded { get { return bytes.Length; } }

        public string text
        {
            get
            {
                if (!done)
                {
                    return string.Empty;
                }
                string s = Encoding.UTF8.GetString(responseBytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (done && responseBytes.Length > 0)
                {
                    tex.LoadImage(responseBytes);
                }
                return tex;
            }
        }

        /// <summary>
        /// Unlike Unity, which returns a texture that cannot be read, this returns a readable
        /// texture, exactly as texture does.
        /// </summary>
        public Texture2D textureNonReadable { get { return texture; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && responseError == null)
                {
                    bundle = AssetBundle.CreateFromMemoryImmediate(responseBytes);
                }
                return bundle;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (done && tex != null)
            {
                tex.LoadImage(responseBytes);
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                cancel.Cancel();
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString((s ?? string.Empty).Replace("+", " "));
        }

        private void Start(string address, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            url = address;
            threadPriority = ThreadPriority.Normal;
            Task.Run(delegate { Run(address, postData, requestHeaders); });
        }

        private void Run(string address, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            try
            {
                if (address != null && address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    ReadFile(address);
                }
                else
                {
                    Fetch(address, postData, requestHeaders);
                }
            }
            catch (Exception e)
            {
                responseError = e is OperationCanceledException && cancel.IsCancellationRequested ? "Aborted" : e.Message;
            }
            finally
            {
                done = true;
            }
        }

        private void ReadFile(string address)
        {
            string path = Uri.UnescapeDataString(address.Substring("file://".Length));
            if (path.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring("localhost".Length);
            }
            if (!File.Exists(path))
            {
                responseError = "Couldn't open file " + path;
                return;
            }
            responseBytes = File.ReadAllBytes(path);
        }

        private void Fetch(string address, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
            string contentType = "application/x-www-form-urlencoded";
            if (requestHeaders != null)
            {
                foreach (KeyValuePair<string, string> h in requestHeaders)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        contentType = h.Value;
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            if (postData != null)
            {
                ByteArrayContent content = new ByteArrayContent(postData);
                content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                request.Content = content;
            }
            using (HttpResponseMessage response = client.SendAsync(request, cancel.Token).GetAwaiter().GetResult())
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                foreach (KeyValuePair<string, IEnumerable<string>> pair in response.Headers)
                {
                    h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
                }
                foreach (KeyValuePair<string, IEnumerable<string>> pair in response.Content.Headers)
                {
                    h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
                }
                headers = h;
                responseBytes = response.Content.ReadAsByteArrayAsync(cancel.Token).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
        }
    }

    public sealed partial class WWWForm
    {
        private readonly List<string> fieldNames = new List<string>();
        private readonly List<byte[]> fieldValues = new List<byte[]>();
        private readonly List<string> fileNames = new List<string>();
        private readonly List<string> mimeTypes = new List<string>();
        private readonly string boundary = "----StandInFormBoundary" + Guid.NewGuid().ToString("N");
        private bool containsFiles;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            fieldNames.Add(fieldName);
            fileNames.Add(null);
            fieldValues.Add(e.GetBytes(value ?? string.Empty));
            mimeTypes.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            containsFiles = true;
            fieldNames.Add(fieldName);
            fileNames.Add(fileName ?? fieldName + ".dat");
            fieldValues.Add(contents ?? new byte[0]);
            mimeTypes.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = containsFiles ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                if (containsFiles)
                {
                    for (int i = 0; i < fieldNames.Count; i++)
                    {
                        StringBuilder part = new StringBuilder();
                        part.Append("--").Append(boundary).Append("\r\n");
                        part.Append("Content-Disposition: form-data; name=\"").Append(fieldNames[i]).Append('"');
                        if (fileNames[i] != null)
                        {
                            part.Append("; filename=\"").Append(fileNames[i]).Append('"');
                        }
                        part.Append("\r\nContent-Type: ").Append(mimeTypes[i]).Append("\r\n\r\n");
                        WriteAscii(stream, part.ToString());
                        stream.Write(fieldValues[i], 0, fieldValues[i].Length);
                        WriteAscii(stream, "\r\n");
                    }
                    WriteAscii(stream, "--" + boundary + "--\r\n");
                }
                else
                {
                    for (int i = 0; i < fieldNames.Count; i++)
                    {
                        if (i > 0)
                        {
                            WriteAscii(stream, "&");
                        }
                        WriteAscii(stream, Uri.EscapeDataString(fieldNames[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(fieldValues[i])));
                    }
                }
                return stream.ToArray();
            }
        }

        private static void WriteAscii(Stream stream, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            stream.Write(b, 0, b.Length);
        }
    }
}
