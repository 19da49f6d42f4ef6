// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public sealed partial class PlayerPrefs
    {
        /// <summary>
        /// All keys live in one in-memory dictionary of int, float or string values. It is loaded
        /// from a JSON file on first use, and again whenever the data path changes. Unity writes to
        /// disk only on Save or on quit, but here every set or delete rewrites the whole file at
        /// once, going through a temporary file.
        /// </summary>
        private const string FileName = "PlayerPrefs.json";

        private static readonly object gate = new object();
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v = Get(key);
            return v is int ? (int)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v = Get(key);
            return v is float ? (float)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key) as string;
            return v ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Load().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (Load().Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Load().Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                Load();
                Write();
            }
        }

        private static void Set(string key, object value)
        {
            lock (gate)
            {
                Load()[key] = value;
                Write();
            }
        }

        private static object Get(string key)
        {
            lock (gate)
            {
                object v;
                return Load().TryGetValue(key, out v) ? v : null;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        // Loads the file the first time, and again when the data path has changed.
        private static Dictionary<string, object> Load()
        {
            string path = FilePath;
            if (values != null && loadedFrom == path)
            {
                return values;
            }
            values = new Dictionary<string, object>();
            loadedFrom = path;
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
                if (root == null)
                {
                    return values;
                }
                foreach (KeyValuePair<string, JsonNode> pair in root)
                {
                    JsonObject entry = pair.Value as JsonObject;
                    if (entry == null || entry["type"] == null || entry["value"] == null)
                    {
                        continue;
                    }
                    string type = entry["type"].GetValue<string>();
                    JsonNode value = entry["value"];
                    if (type == "int")
                    {
                        values[pair.Key] = value.GetValue<int>();
                    }
                    else if (type == "float")
                    {
                        values[pair.Key] = value.GetValue<float>();
                    }
                    else
                    {
                        values[pair.Key] = value.GetValue<string>();
                    }
                }
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Warning] PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return values;
        }

        private static void Write()
        {
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, object> pair in values)
            {
                JsonObject entry = new JsonObject();
                if (pair.Value is int)
                {
                    entry["type"] = "int";
                    entry["value"] = (int)pair.Value;
                }
                else if (pair.Value is float)
                {
                    entry["type"] = "float";
                    entry["value"] = (float)pair.Value;
                }
                else
                {
                    entry["type"] = "string";
                    entry["value"] = (string)pair.Value;
                }
                root[pair.Key] = entry;
            }
            string path = FilePath;
            string temp = path + ".tmp";
            File.WriteAllText(temp, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            File.Move(temp, path, true);
            loadedFrom = path;
        }
    }
}
