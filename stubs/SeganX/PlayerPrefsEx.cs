// Stand-in for the SeganX framework's PlayerPrefsEx: the same calls over PlayerPrefs, without encryption.
using UnityEngine;

namespace SeganX
{
    public static class PlayerPrefsEx
    {
        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
