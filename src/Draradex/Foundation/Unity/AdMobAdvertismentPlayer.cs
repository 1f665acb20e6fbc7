using System;
using System.Collections.Generic;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Shows AdMob ads through the ad network (see NetworkAdvertismentPlayer).
    /// </summary>
    public class AdMobAdvertismentPlayer : NetworkAdvertismentPlayer
    {
        private List<AdInfo> adInfos = new List<AdInfo>();

        public AdMobAdvertismentPlayer()
        {
            CommonServices.ConfigurationManager().Configure(this);
        }

        /// <summary>
        /// The ad network stand-in needs no app id and no test devices.
        /// </summary>
        public void SetAppID(string appId)
        {
        }

        public void AddAdInfo(AdInfo info)
        {
            adInfos.Add(info);
        }

        public void SetTestDevices(string[] testDevices)
        {
        }

        public void SetTestDevices(List<string> testDevices)
        {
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
