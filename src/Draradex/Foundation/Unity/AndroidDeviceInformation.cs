using System;
using UnityEngine;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Identifiers of this device. The device stand-in has no Android or advertising ids, so both
    /// are derived from one id generated on first use and kept in PlayerPrefs.
    /// </summary>
    public class AndroidDeviceInformation : Service
    {
        private const string deviceIdKey = "DeviceId";

        public string AndroidID()
        {
            return "android-" + DeviceID();
        }

        public string GoogleAdID()
        {
            return "ad-" + DeviceID();
        }

        public string DeviceID()
        {
            if (!PlayerPrefs.HasKey(deviceIdKey))
            {
                PlayerPrefs.SetString(deviceIdKey, Guid.NewGuid().ToString());
            }
            return PlayerPrefs.GetString(deviceIdKey);
        }
    }
}
