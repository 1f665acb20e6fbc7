// Stand-in for the Unity engine's PlayerPrefs: one JSON file under Application.persistentDataPath (Unity cannot run here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        internal static void ClearCache()
        {
            values = null;
            loadedFrom = null;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Loaded on first use and again whenever persistentDataPath points somewhere else.
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && path == loadedFrom)
                {
                    return values;
                }
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    try
                    {
                        foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
                        {
                            switch (property.Value.Type)
                            {
                                case JTokenType.Integer:
                                    values[property.Name] = (int)(long)property.Value;
                                    break;
                                case JTokenType.Float:
                                    values[property.Name] = (float)(double)property.Value;
                                    break;
                                default:
                                    values[property.Name] = (string)property.Value;
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
                    }
                }
                return values;
            }
        }
    }
}
