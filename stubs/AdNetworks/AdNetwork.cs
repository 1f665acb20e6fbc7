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
    /// The unit is recorded and completes; onNoAd is never called (the caller answers "no ad" itself
    /// for a unit with no id).
    /// </summary>
    public static void ShowAd(string network, string unitId, Action onCompleted, Action onNoAd)
    {
        ShownAds.Add(new ShownAd { network = network, unitId = unitId });
        Debug.Log("AdNetwork: shown " + network + " " + unitId);
        onCompleted();
    }
}
