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

    public static bool IsShowing
    {
        get { return false; }
    }

    /// <summary>
    /// A unit with no id has no ad to give (onNoAd); any other unit is recorded and completes.
    /// </summary>
    public static void ShowAd(string network, string unitId, Action onCompleted, Action onNoAd)
    {
        if (string.IsNullOrEmpty(unitId))
        {
            Debug.Log("AdNetwork: no ad for " + network);
            if (onNoAd != null)
                onNoAd();
            return;
        }

        ShownAds.Add(new ShownAd { network = network, unitId = unitId });
        Debug.Log("AdNetwork: shown " + network + " " + unitId);
        if (onCompleted != null)
            onCompleted();
    }
}
