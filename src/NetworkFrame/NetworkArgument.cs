// The game's request parameters: ordered key/value pairs sent as a form-url-encoded POST body.
using System;
using System.Collections.Generic;
using System.Text;

namespace NetworkFrame
{
    public class NetworkArgument
    {
        private List<KeyValuePair<string, string>> mParams = new List<KeyValuePair<string, string>>();

        public NetworkArgument()
        {
        }

        /// <summary>
        /// A key added twice keeps its first position and takes the new value. Null becomes "".
        /// </summary>
        public void AddParam(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            if (value == null)
            {
                value = string.Empty;
            }
            for (int i = 0; i < mParams.Count; i++)
            {
                if (mParams[i].Key == key)
                {
                    mParams[i] = new KeyValuePair<string, string>(key, value);
                    return;
                }
            }
            mParams.Add(new KeyValuePair<string, string>(key, value));
        }

        public bool HasParam(string key)
        {
            return GetParam(key) != null;
        }

        /// <summary>
        /// Null when the key was never added.
        /// </summary>
        public string GetParam(string key)
        {
            for (int i = 0; i < mParams.Count; i++)
            {
                if (mParams[i].Key == key)
                {
                    return mParams[i].Value;
                }
            }
            return null;
        }

        public int Count
        {
            get { return mParams.Count; }
        }

        public List<KeyValuePair<string, string>> Params
        {
            get { return mParams; }
        }

        /// <summary>
        /// "k1=v1&amp;k2=v2", each key and value percent-encoded (UTF-8).
        /// </summary>
        public string ToPostBody()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < mParams.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append('&');
                }
                sb.Append(Uri.EscapeDataString(mParams[i].Key));
                sb.Append('=');
                sb.Append(Uri.EscapeDataString(mParams[i].Value));
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return ToPostBody();
        }
    }
}
