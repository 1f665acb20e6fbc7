// Stand-in for the ad network SDKs (AdMob, Unity Ads, Tapsell, Tabligh): no ads here, a configured unit "shows" at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdNetwork
{
    public class ShownAd
    {
        public string network;
        public string unitId;
    }

    public static List<ShownAd> ShownAds = new List<ShownAd>();

    /// <summary>
    /// A unit with no id has no ad; any other unit is recorded and completes.
    /// </summary>
    public static void ShowAd(string network, string unitId, Action onCompleted, Action onNoAd)
    {
        if (string.IsNullOrEmpty(unitId))
        {
            onNoAd();
            return;
        }
        ShownAds.Add(new ShownAd { network = network, unitId = unitId });
        Debug.Log("AdNetwork: shown " + network + " " + unitId);
        onCompleted();
    }
}
