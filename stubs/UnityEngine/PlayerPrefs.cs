// Stand-in for the Unity engine's PlayerPrefs: one JSON file under Application.persistentDataPath (Unity cannot run here).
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
            Set(key, value);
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

        internal static void ClearCache()
        {
            values = null;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set rewrites the whole file at once here; Unity keeps changes in memory and
            // writes them on PlayerPrefs.Save or when the application quits.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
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
                    foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
                    {
                        if (property.Value.Type == JTokenType.Integer)
                        {
                            values[property.Name] = (int)property.Value;
                        }
                        else
                        {
                            values[property.Name] = (string)property.Value;
                        }
                    }
                }
                return values;
            }
        }
    }
}
