/*
 * Defines the advertisement event types built on GameEvent. Reward events share
 * AdvertismentRewardEvent, which carries a reward type and an optional integer info. Three reward
 * subclasses report no connection, an ad being shown, or ads disabled, and each offers both
 * constructor forms. Other events signal a missing connection at the soldier shop or gift box, an
 * attack fulfilled by an ad, and the completed or failed outcome of an ad request for an ad unit
 * index.
 */
using Draradex.Foundation.Base;

namespace Draradex {
	
	public abstract class AdvertismentEvent: GameEvent {

		protected AdvertismentEvent () {
		}
	}


	public abstract class AdvertismentRewardEvent : AdvertismentEvent {

		public readonly AdvertismentRewardType rewardType;
		/// <summary>
		/// Stays 0 when the single-argument constructor is used.
		/// </summary>
		public readonly int info;

		public AdvertismentRewardEvent(AdvertismentRewardType rewardType) {
			this.rewardType = rewardType;
		}
		
		/// <summary>
		/// Chains to the one-argument constructor so rewardType is set before info.
		/// </summary>
		public AdvertismentRewardEvent(AdvertismentRewardType rewardType, int info): this(rewardType){
			this.info = info;
		}
		
	}

	public class AttackFullfilledByAdEvent : AdvertismentEvent {

		public AttackFullfilledByAdEvent() {
	
		}
	}

	public class SoldierShopNoConnectionEvent : AdvertismentEvent {

		public SoldierShopNoConnectionEvent() {

		}
	}
	
	public class GiftBoxNoConnectionEvent : AdvertismentEvent {

		public readonly int level;
		public GiftBoxNoConnectionEvent(int level) {
			this.level = level;
		}
	}

	public class NoInternetConectionForWatchingAdEvent : AdvertismentRewardEvent {
		public NoInternetConectionForWatchingAdEvent(AdvertismentRewardType rewardType): base(rewardType){
		}
		
		public NoInternetConectionForWatchingAdEvent(AdvertismentRewardType rewardType, int info): base(rewardType, info) {
		}
	}
	
	public class ShowingAdvertismentEvent: AdvertismentRewardEvent {

		public ShowingAdvertismentEvent(AdvertismentRewardType rewardType) : base(rewardType){
		}
		
		public ShowingAdvertismentEvent(AdvertismentRewardType rewardType, int info) : base(rewardType, info){
		}
	}
	
	public class AdvertismentDisabledEvent: AdvertismentRewardEvent {
		public AdvertismentDisabledEvent(AdvertismentRewardType rewardType) : base(rewardType){
		}
		
		public AdvertismentDisabledEvent(AdvertismentRewardType rewardType, int info) : base(rewardType, info){
		}
	}

	/// <summary>
	/// Inherits GameEvent directly rather than AdvertismentEvent. Its completed and failed
	/// subclasses both carry the ad unit index.
	/// </summary>
	public class AdvertismentRequestResultEvent : GameEvent {
		public readonly int adUnitIndex;
		public AdvertismentRequestResultEvent(int adUnitIndex) {
			this.adUnitIndex = adUnitIndex;
		}
	}

	public class AdvertismentRequestCompletedEvent : AdvertismentRequestResultEvent {
		public AdvertismentRequestCompletedEvent(int adUnitIndex) : base(adUnitIndex) {
		}
	}

	public class AdvertismentRequestFailedEvent : AdvertismentRequestResultEvent {
		
		public readonly AdRequestFailedReason failureReason;
		public AdvertismentRequestFailedEvent(int adUnitIndex, AdRequestFailedReason failureReason) : base(adUnitIndex) {
			this.failureReason = failureReason;
		}
	}
}
