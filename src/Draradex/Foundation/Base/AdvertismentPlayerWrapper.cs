/*
 * Wraps another ad player and forwards every call to it unchanged, except RequestAd. For
 * RequestAd, the caller's callbacks are wrapped so that, after each one runs, a completed or
 * failed event carrying the ad index is propagated through the common event manager, with this
 * wrapper as the sender.
 */
using System;
using Draradex.Foundation;


namespace Draradex.Foundation.Base
{
    public class AdvertismentPlayerWrapper : AdvertismentPlayer, Service
    {

        private AdvertismentPlayer player;

        public AdvertismentPlayerWrapper(AdvertismentPlayer player)
        {
            this.player = player;

        }
        public void CacheAd(int index)
        {
            player.CacheAd(index);
        }

        public void Init()
        {
            player.Init();
        }

        public bool IsShowingAd()
        {
            return player.IsShowingAd();
        }

        public string PlayerName()
        {
            return player.PlayerName();
        }

        public void RequestAd(int index, System.Action onSuccessCallback, System.Action<AdRequestFailedReason> onFailureCallback)
        {
            System.Action onSuccess = () =>
             {
                 onSuccessCallback.Invoke();

                 // The event fires after the caller's callback, so if that callback throws, no
                 // event is sent.
                 SendSuccessEvent(index);
             };

            System.Action<AdRequestFailedReason> onFailure = (AdRequestFailedReason reason) =>
            {
                onFailureCallback.Invoke(reason);

                SendFailureEvent(index, reason);
            };

            // The inner player gets the wrapping lambdas, not the caller's own callbacks.
            player.RequestAd(index, onSuccess, onFailure);
        }

        private void SendSuccessEvent(int index)
        {
            CommonServices.EventManager().Propagate(new AdvertismentRequestCompletedEvent(index), this);
        }

        private void SendFailureEvent(int index, AdRequestFailedReason failureReason)
        {
            CommonServices.EventManager().Propagate(new AdvertismentRequestFailedEvent(index, failureReason), this);
        }
    }

}
