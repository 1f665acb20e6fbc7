using System;
using System.Collections.Generic;
using Draradex.Foundation.Base;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Shows Unity Ads through the ad network. Ad slots are looked up by their index; a slot that
    /// is missing or has no unit id fails with NoAd. Every result is also sent as an event.
    /// </summary>
    public class UnityAdvertismentPlayer : AdvertismentPlayer, Service
    {
        public readonly HashSet<int> cachedAds = new HashSet<int>();

        private string appId;
        private List<AdInfo> adInfos = new List<AdInfo>();
        private bool isShowingAd;

        public UnityAdvertismentPlayer()
        {
            CommonServices.ConfigurationManager().Configure(this);
        }

        public void SetAppID(string appId)
        {
            this.appId = appId;
        }

        public void AddAdInfo(AdInfo info)
        {
            adInfos.Add(info);
        }

        public void CacheAd(int index)
        {
            cachedAds.Add(index);
        }

        public void Init()
        {
        }

        public bool IsShowingAd()
        {
            return isShowingAd;
        }

        public string PlayerName()
        {
            return "UnityAds";
        }

        public void RequestAd(int index, Action onSuccess, Action<AdRequestFailedReason> onFailure)
        {
            var info = adInfos.Find(i => i.index == index);
            if (info == null || string.IsNullOrEmpty(info.id))
            {
                OnFailure(index, onFailure);
                return;
            }

            isShowingAd = true;
            AdNetwork.ShowAd(PlayerName(), info.id, () => OnSuccess(index, onSuccess), () => OnFailure(index, onFailure));
        }

        // The event is sent before the caller's callback, so events keep the order of the results.
        private void OnSuccess(int index, Action onSuccess)
        {
            isShowingAd = false;
            CommonServices.EventManager().Propagate(new AdvertismentPlayerCompletedEvent(PlayerName(), index), this);
            onSuccess();
        }

        private void OnFailure(int index, Action<AdRequestFailedReason> onFailure)
        {
            isShowingAd = false;
            CommonServices.EventManager().Propagate(new AdvertismentPlayerFailedEvent(PlayerName(), index, AdRequestFailedReason.NoAd), this);
            onFailure(AdRequestFailedReason.NoAd);
        }
    }
}
