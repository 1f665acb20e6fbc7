using System;
using System.Collections.Generic;
using Draradex.Foundation.Base;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Shows ads through the ad network. Ad slots are looked up by their index; a missing slot, or
    /// one the network has no ad for, fails with NoAd. Every result is also sent as an event.
    /// </summary>
    public abstract class NetworkAdvertismentPlayer : AdvertismentPlayer, Service
    {
        private bool isShowingAd;

        public void CacheAd(int index)
        {
        }

        public void Init()
        {
        }

        public bool IsShowingAd()
        {
            return isShowingAd;
        }

        public abstract string PlayerName();

        public void RequestAd(int index, Action onSuccess, Action<AdRequestFailedReason> onFailure)
        {
            isShowingAd = true;
            Show(index, () => OnSuccess(index, onSuccess), () => OnFailure(index, onFailure));
        }

        /// <summary>
        /// Shows the slot's ad on this player's network(s); onNoAd when none has it.
        /// </summary>
        protected abstract void Show(int index, Action onCompleted, Action onNoAd);

        protected static void Show(string network, List<AdInfo> adInfos, int index, Action onCompleted, Action onNoAd)
        {
            var info = adInfos.Find(i => i.index == index);
            if (info == null)
                onNoAd();
            else
                AdNetwork.ShowAd(network, info.id, onCompleted, onNoAd);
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
