using System;
using System.Collections.Generic;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Shows Unity Ads through the ad network (see NetworkAdvertismentPlayer).
    /// </summary>
    public class UnityAdvertismentPlayer : NetworkAdvertismentPlayer
    {
        private List<AdInfo> adInfos = new List<AdInfo>();

        public UnityAdvertismentPlayer()
        {
            CommonServices.ConfigurationManager().Configure(this);
        }

        /// <summary>
        /// The ad network stand-in needs no app id.
        /// </summary>
        public void SetAppID(string appId)
        {
        }

        public void AddAdInfo(AdInfo info)
        {
            adInfos.Add(info);
        }

        public override string PlayerName()
        {
            return "UnityAds";
        }

        protected override void Show(int index, Action onCompleted, Action onNoAd)
        {
            Show(PlayerName(), adInfos, index, onCompleted, onNoAd);
        }
    }
}
