/*
 * Keeps this player's AdMob app id, test devices and ad slots, and hands itself to the
 * configuration manager in its constructor. Showing an ad runs the shared network helper under the
 * name "AdMob", which looks up the requested slot among the added AdInfo entries.
 */
using System;
using System.Collections.Generic;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Shows AdMob ads through the ad network (see NetworkAdvertismentPlayer).
    /// </summary>
    public class AdMobAdvertismentPlayer : NetworkAdvertismentPlayer
    {
        private string appId;
        private List<string> testDevices = new List<string>();
        private List<AdInfo> adInfos = new List<AdInfo>();

        public AdMobAdvertismentPlayer()
        {
            CommonServices.ConfigurationManager().Configure(this);
        }

        public void SetAppID(string appId)
        {
            this.appId = appId;
        }

        public void AddAdInfo(AdInfo info)
        {
            // Slots are matched by index with List.Find, so when an index is added twice the first
            // entry wins.
            adInfos.Add(info);
        }

        public void SetTestDevices(string[] testDevices)
        {
            // A null array gives an empty list.
            SetTestDevices(new List<string>(testDevices ?? new string[0]));
        }

        public void SetTestDevices(List<string> testDevices)
        {
            // Keeps the caller's list itself, not a copy.
            this.testDevices = testDevices;
        }

        public override string PlayerName()
        {
            return "AdMob";
        }

        protected override void Show(int index, Action onCompleted, Action onNoAd)
        {
            Show(PlayerName(), adInfos, index, onCompleted, onNoAd);
        }
    }
}
