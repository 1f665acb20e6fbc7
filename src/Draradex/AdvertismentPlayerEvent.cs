/*
 * Event types for the outcome of an ad request: an abstract base under GameEvent, a result base
 * that records which player and which ad unit were involved, and completed and failed subclasses,
 * where the failed one also keeps the failure reason.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
    public abstract class AdvertismentPlayerEvent : GameEvent
    {
        protected AdvertismentPlayerEvent()
        {
        }
    }

    public abstract class AdvertismentPlayerResultEvent : AdvertismentPlayerEvent
    {
        public readonly string playerName;
        /// <summary>
        /// Index of the ad unit that was requested, matching the integer passed to the ad player's
        /// RequestAd.
        /// </summary>
        public readonly int adUnitIndex;

        public AdvertismentPlayerResultEvent(string playerName, int adUnitIndex) : base()
        {
            this.playerName = playerName;
            this.adUnitIndex = adUnitIndex;
        }
    }

    public class AdvertismentPlayerCompletedEvent : AdvertismentPlayerResultEvent
    {
        public AdvertismentPlayerCompletedEvent(string playerName, int adUnitIndex) : base(playerName, adUnitIndex)
        {
        }
    }

    public class AdvertismentPlayerFailedEvent : AdvertismentPlayerResultEvent
    {
        public readonly AdRequestFailedReason failureReason;

        public AdvertismentPlayerFailedEvent(string playerName, int adUnitIndex, AdRequestFailedReason failureReason) : base(playerName, adUnitIndex)
        {
            this.failureReason = failureReason;
        }
    }
}
