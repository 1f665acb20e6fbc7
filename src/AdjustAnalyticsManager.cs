/*
 * Turns internal game events into Adjust analytics events, each named by a fixed token and
 * carrying string callback parameters. ProcessEvent picks one handler per event with a type-check
 * chain. It then may also send a first-open event, and it always runs the resource snapshot check.
 * Most handlers start from DefaultParams, which adds the player level and a cohort-version tag.
 * They fill COMPONENT, TYPE, MEASURE and COIN_INVENTORY with values that depend on the event. Each
 * handler ends by passing a token and its parameters to Track. Track sends nothing when the token
 * is empty, so events no branch recognises are silently dropped.
 */
using System.Collections.Generic;
using Draradex;
using Draradex.Presentation.UI;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Domain;
using UnityEngine;
using com.adjust.sdk;

/// <summary>
/// Handles analytics events.
/// </summary>
public class AdjustAnalyticsManager : BasicAnalyticsManager
{

	//Params
	protected const string PLAYERLEVEL = "player lvl";
	/// <summary>
	/// Parameter keys. The same few keys are reused by every event, and each handler decides what
	/// each key means for its own token.
	/// </summary>
	protected const string COIN_INVENTORY = "Coin Inventory";
	protected const string COMPONENT = "Component";
	protected const string TYPE = "Type";
	protected const string MEASURE = "Measure";
	protected const string COHORT_VERSION = "cohort-version";

	//Events
	private const string FIRST_OPEN_EVENT = "zfzug8";
	/// <summary>
	/// Adjust event tokens. Each handler picks exactly one of these per tracked event, and several
	/// game events may share one token with a different TYPE value.
	/// </summary>
	private const string APP_LOAD_EVENT = "p1wwqi";
	private const string APP_CLOSE_EVENT = "vqkboo";
	private const string TUTORIAL_START_EVENT = "qp4wr6";
	private const string TUTORIAL_STEP_EVENT = "zggvsd";
	private const string TUTORIAL_MERGE_EVENT = "fdptrl";
	private const string TUTORIAL_FINISH_EVENT = "or3dl9";

	private const string ROYAL_AVAILABLE_EVENT = "rxlwi0";
	private const string ROYAL_OPEN_EVENT = "h5txb5";
	private const string ROYAL_CLOSE_EVENT = "exnslg";
	private const string ROYAL_LEAVE_EVENT = "wpgxbp";
	private const string ROYAL_ACTIVE_EVENT = "19cewg";

	private const string GIFT_BOX_AVAILABLE_EVENT = "4qhfy8";
	private const string GIFT_BOX_OPEN_EVENT = "1xmpo2";
	private const string GIFT_BOX_UPGRADE_EVENT = "eqo7oz";

	private const string ATTACK_START_EVENT = "b8wa7j";
	private const string ATTACK_WIN_EVENT = "gtr0ao";
	private const string ATTACK_REWARD_EVENT = "qqqfqd";
	private const string ATTACK_LOSE_EVENT = "3l8yss";

	private const string NEW_ITEM_EVENT = "qxj6vm";
	private const string LEVELUP_EVENT = "vwvrqw";

	private const string SETTING_OPEN_EVENT = "rmm43t";
	private const string SETTING_CLOSE_EVENT = "fnr6dw";
	private const string SETTING_MUSIC_EVENT = "vsq9hs";
	private const string SETTING_SFX_EVENT = "feog58";

	private const string BUG_EVENT = "hsspem";

	private const string PLAYER_AD_COMPLETE_EVENT = "ys4pig";
	private const string PLAYER_NOAD_EVENT = "e14dbc";
	private const string PLAYER_AD_NO_CONNECTION_EVENT = "p566ee";
	private const string PLAYER_AD_INCOMPLETE_EVENT = "8qrh81";

	private const string AD_PERFORMANCE_COMPLETE_EVENT = "g0cwkk";
	private const string AD_PERFORMANCE_INCOMPLETE_EVENT = "iyr1yd";
	private const string AD_PERFORMANCE_NOAD_EVENT = "mt18i6";

	private const string PLAYER_AD_REQUEST_YES_EVENT = "i2lkr6";
	private const string PLAYER_AD_REQUEST_NO_EVENT = "1uq0z9";

	private const string SHARE_POPUP_EVENT = "u1g3q4";
	private const string SHARE_ENTER_CODE_EVENT = "odnz2x";
	private const string SHARE_FRIEND_EVENT = "40m7id";
	private const string SHARE_POPUP_CLOSE_EVENT = "pa8xdl";

	private const string RATE_POPUP_EVENT = "zgs1gz";
	private const string RATE_ACCEPT_EVENT = "zbaqju";
	private const string RATE_POPUP_CLOSE_EVENT = "6k4sd4";

	private const string IAP_OPEN_EVENT = "qkzibw";
	private const string IAP_CLOSE_EVENT = "2oez5w";
	private const string IAP_SUCCESS_EVENT = "cj2vpe";
	private const string IAP_FAILED_EVENT = "yigd9k";

	private const string ACHIEVEMENT_DONE_EVENT = "6edhx1";
	private const string ACHIEVEMENT_CLAIM_EVENT = "k8p133";
	private const string ACHIEVEMENT_CLOSE_EVENT = "f4hx09";
	private const string ACHIEVEMENT_OPEN_EVENT = "94wnb4";

	private const string MONSTER_BOOK_OPEN_EVENT = "dd59uh";
	private const string MONSTER_BOOK_CLOSE_EVENT = "8khaci";
	private const string MONSTER_BOOK_TAP_EVENT = "qs0t1o";

	private const string SHOP_SOLDIER_OPEN = "p87yb7";
	private const string SHOP_SOLDIER_CLOSE = "1vc36p";
	private const string SHOP_SOLDIER_ITEM = "t6rcbw";
	private const string SHOP_SOLDIER_AT_ITEM = "md00of";

	private const string SOURCE_EVENT = "n8nl0w";

	private const string CHANGE_PAGE_EVENT = "un1960";

	private Dictionary<string, string> eventTokenMap = new Dictionary<string, string>();

	protected override void InternalInit()
	{
		base.InternalInit();
	}

	/// <summary>
	/// The first matching check wins, so the order of these branches decides which handler sees an
	/// event that would pass more than one check. Events matching none of them reach no handler,
	/// but they still go through the first-open check and the resource snapshot check below.
	/// </summary>
	protected override void ProcessEvent (GameEvent evt)
	{
		if (evt.Is<RoyalCourierEvent>())
		{
			ProcessRoyalCourierEvent(evt.As<RoyalCourierEvent>());
			
		} else if(evt.Is<AdvertismentPlayerEvent>() )	{
			ProcessAdvertismentPlayerEvent(evt.As<AdvertismentPlayerEvent>());

		} else if(evt.Is<SoldierShopEvent>())	{
			ProcessSoldierShopEvent(evt.As<SoldierShopEvent>());

		} else if(evt.Is<AchievementEvent>())	{
			ProcessAchievementEvent(evt.As<AchievementEvent>());

		} else if(evt.Is<AdvertismentEvent>())	{
			ProcessAdvertismentEvent(evt.As<AdvertismentEvent>());

		} else if(evt.Is<AppEvent>()) {
			ProcessApplicationEvent(evt.As<AppEvent>());

		} else if(evt.Is<AttackEvent>()) {
			ProcessAttackEvent(evt.As<AttackEvent>());

		} else if(evt.Is<LogicEvent>())	{
			ProcessLogicEvent(evt.As<LogicEvent>());

		} else if(evt.Is<GiftBoxEvent>()) {
			ProcessGiftBoxEvent(evt.As<GiftBoxEvent>());

		} else if(evt.Is<MonsterBookEvent>()) {
			ProcessMonsterBookEvent(evt.As<MonsterBookEvent>());

		} else if (evt.Is<PackShopEvent>())	{
			ProcessPackShopEvent(evt.As<PackShopEvent>());

		} else if (evt.Is<SettingsEvent>()) {
			ProcessSettingsEvent(evt.As<SettingsEvent>());

		} else if (evt.Is<InvitationRewardEvent>()){
			
			ProcessInvitationEvents(evt.As<InvitationRewardEvent>());

		}else if(evt.Is<MarketRateEvent>())	{
			
			ProcessMarketRateEvents(evt.As<MarketRateEvent>());
			
		} else if (evt.Is<TabChangedEvent>()) {
			ProcessTabChangedEvent(evt.As<TabChangedEvent>());
		} else if (evt.Is<AdvertismentRequestResultEvent>()) {
			ProcessAdvertismentRequestResultEvent(evt.As<AdvertismentRequestResultEvent>());
		} 

		// This runs after the main dispatch, so an opening event gets the first-open token in
		// addition to whatever its handler sent. It only fires while the session count since the
		// start is zero. Track(token) uses EmptyParams, so this event carries no player level or
		// cohort tag.
		if (evt is AppOpenedEvent && StateManager.Instance.GetAmountGameSessionFromStart() == 0)
		{
			Track(FIRST_OPEN_EVENT);
		}

		ProcessSourceEvent (evt);
	}

	/// <summary>
	/// Sends an extra snapshot of the player's economy alongside the normal event for a few chosen
	/// triggers. These are a unit level-up, an attack start, an app close, the unit manager
	/// finishing setup and a coin purchase of a soldier.
	/// </summary>
	void ProcessSourceEvent(GameEvent evt)
	{
		if((evt is ProgressEvent && evt.As<ProgressEvent>().progressType == ProgressType.UnitLevelUp) ||
			evt is AttackStartedEvent ||
			evt is AppClosedEvent ||
			evt is UnitManagerInitializedEvent ||
			evt is SoldierItemPurchaseSucceededEvent)
		{
			var param =	DefaultParams()
						.SetParam(COIN_INVENTORY, GetBaseProduceRate())
						.SetParam(COMPONENT, UserSystem.Instance.GetAllCurrencyString())
						.SetParam(TYPE,StateManager.Instance.GetMaxUnitLevel())
						.SetParam(MEASURE, Base.gameManager.shopItemModels[StateManager.Instance.GetMaxUnitLevel()].GetCurrentPrice());

			Track(SOURCE_EVENT, param);
		}
	}
	
	/// <summary>
	/// All three app lifecycle outcomes share the close token and are told apart only by TYPE. A
	/// real close gives "yes", a cancelled close gives "no" and a pause gives "minimize". Any other
	/// AppEvent leaves the token empty and is not sent.
	/// </summary>
	void ProcessApplicationEvent (AppEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();

		if(evt.Is<AppClosedEvent>()) {
			token = APP_CLOSE_EVENT;
			param.SetParam(TYPE, "yes");
		} else if(evt.Is<AppClosingCanceledEvent>()) {
			token = APP_CLOSE_EVENT;
			param.SetParam(TYPE, "no");
		} else if(evt.Is<AppPausedEvent>()){
			token = APP_CLOSE_EVENT;
			param.SetParam(TYPE, "minimize");
		}

		Track(token, param);
	}

	void ProcessLogicEvent(LogicEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();

		// MEASURE holds the unit level for every ProgressEvent. Only level-ups add coins.
		if (evt.Is<ProgressEvent>())
		{		
			param.SetParam(MEASURE, evt.As<ProgressEvent>().unitLevel);

			if ( evt.As<ProgressEvent>().progressType == ProgressType.UnitLevelUp)
			{
				// A level-up also records the coin balance. A new unit records only the level
				// already placed in MEASURE, and other progress types leave the token empty.
				token = LEVELUP_EVENT;
				param.SetParam(COIN_INVENTORY, PlayerCoins());

			} else if (evt.As<ProgressEvent>().progressType == ProgressType.NewUnit)
			{
				token = NEW_ITEM_EVENT;
			}

		}else if (evt is TutorialStartedEvent){
			token = TUTORIAL_START_EVENT;
		}else if (evt is Draradex.TutorialEndedEvent){
			token = TUTORIAL_FINISH_EVENT;
		}else if (evt.Is<TutorialStepEvent>()){
			token = TUTORIAL_STEP_EVENT;
			param.SetParam(TYPE, evt.As<TutorialStepEvent>().tut_funel);
		}else if (evt.Is<TutorialMergeEvent>()){
			token = TUTORIAL_MERGE_EVENT;
			param.SetParam(TYPE, evt.As<TutorialMergeEvent>().mergeCount);
			param.SetParam(MEASURE, evt.As<TutorialMergeEvent>().unitLevel);

		}else if (evt.Is<BugEvent>()){ 
			token = BUG_EVENT;

			// MEASURE is the player's highest unit level at the moment of the bug. TYPE is only
			// added when the message is not empty.
			var message = evt.As<BugEvent>().message;

			param.SetParam(MEASURE, StateManager.Instance.GetMaxUnitLevel());
			if( !message.Equals(string.Empty)) {
				param.SetParam(TYPE, message); 
			}
		}else if (evt.Is<UnitGeneratedEvent>() && evt.As<UnitGeneratedEvent>().boxType == BoxType.Prize){
			token = GIFT_BOX_AVAILABLE_EVENT;
			var unitGeneratedEvent = evt.As<UnitGeneratedEvent>();
			param.SetParam(MEASURE, unitGeneratedEvent.unit.GetLevel());
		}else if (evt.Is<UnitManagerInitializedEvent>()){
			token = APP_LOAD_EVENT;

			var unitManagerInitializedEvent = evt.As<UnitManagerInitializedEvent>();
			// TYPE carries the emptyCounter value from the init event. The app-load token is sent
			// once the unit manager reports it is initialised.
			param.SetParam(TYPE, unitManagerInitializedEvent.emptyCounter);
			param.SetParam(COIN_INVENTORY, PlayerCoins());
		}

		Track(token, param);
	}

	void ProcessSettingsEvent(SettingsEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();
		
		if (evt.Is<SettingsOpenedEvent>()) {
			token = SETTING_OPEN_EVENT;
		} else if (evt.Is<SettingsClosedEvent>()) {
			token = SETTING_CLOSE_EVENT;
			param.SetParam(TYPE, ClosingTypeToString(evt.As<SettingsClosedEvent>().closingType));
		} else if (evt.Is<SoundSettingsChangedEvent>()) {

			// The music token is the default. It is switched to the effects token only when the
			// sound type is Effects. TYPE is "on" or "off" by the new state and is left unset for
			// any other state.
			token = SETTING_MUSIC_EVENT;
			var soundSettingsEvent = evt.As<SoundSettingsChangedEvent>();

			if (soundSettingsEvent.soundType == SettingsSoundType.Effects) {
				token = SETTING_SFX_EVENT;
			} else if (soundSettingsEvent.soundType == SettingsSoundType.Music) {
				token = SETTING_MUSIC_EVENT;
			}

			if (soundSettingsEvent.soundState == SettingsSoundState.On) {
				param.SetParam(TYPE, "on");
			} else if (soundSettingsEvent.soundState == SettingsSoundState.Off) {
				param.SetParam(TYPE, "off");
			}
		}

		Track(token, param);
	}

	/// <summary>
	/// Every courier event except ability activation describes the courier by joining its two
	/// option IDs with an underscore. For example, option IDs 3 and 7 give TYPE "3_7".
	/// </summary>
	void ProcessRoyalCourierEvent(RoyalCourierEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();

		if (evt is RoyalCourierOpenedEvent)
		{
			token = ROYAL_OPEN_EVENT;
			param.SetParam(TYPE, evt.royalCourierModel.GetOptionID1().ToString()+"_"+evt.royalCourierModel.GetOptionID2().ToString());

		}else if (evt is RoyalCourierDestroyedEvent)
		{
			token = ROYAL_LEAVE_EVENT;
			param.SetParam(TYPE, evt.royalCourierModel.GetOptionID1().ToString()+"_"+evt.royalCourierModel.GetOptionID2().ToString());
		}else if (evt is RoyalCourierGeneratedEvent)
		{
			token = ROYAL_AVAILABLE_EVENT;
			param.SetParam(TYPE, evt.royalCourierModel.GetOptionID1().ToString()+"_"+evt.royalCourierModel.GetOptionID2().ToString());

		}else if (evt is RoyalCourierClosedEvent)
		{
			token = ROYAL_CLOSE_EVENT;
			param.SetParam(TYPE, evt.royalCourierModel.GetOptionID1().ToString()+"_"+evt.royalCourierModel.GetOptionID2().ToString());	
		
		}else if (evt is RoyalCourierAbilitiyActivatedEvent)
		{
			token = ROYAL_ACTIVE_EVENT;
			var abilityEvent = evt.As<RoyalCourierAbilitiyActivatedEvent>();

			var stateTypeString = GetRoyalCourierStateString(abilityEvent.state);
			var componentTypeString = "purchase";
			
			// COMPONENT records how the ability was paid for. It is "ad" when it came with a video
			// and "purchase" otherwise. TYPE is the readable name of the courier state.
			if (abilityEvent.isWithVideo)
				componentTypeString = "ad";

			param.SetParam(COMPONENT, componentTypeString);
			param.SetParam(TYPE, stateTypeString);
		}

		Track(token, param);
	}

	void ProcessGiftBoxEvent (GiftBoxEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();
		// MEASURE is set before the type check, so both opened and upgraded boxes report the box's
		// unit level. Only upgrades add TYPE "complete".
		param.SetParam(MEASURE, evt.unitLevel);

		if (evt is GiftBoxOpenedEvent) {
			token = GIFT_BOX_OPEN_EVENT;
		} else if (evt is GiftBoxUpgradedEvent) {
			token = GIFT_BOX_UPGRADE_EVENT;
			param.SetParam (TYPE, "complete");
		}

		Track (token, param);
	}

	void ProcessAdvertismentPlayerEvent (AdvertismentPlayerEvent evt)
	{
		var param = DefaultParams ();
		var token = string.Empty;

		// Only result events are tracked. MEASURE is the ad's value, found by mapping the ad unit
		// index to a reward type and then to that reward's value.
		if(evt is AdvertismentPlayerResultEvent)
		{
			param.SetParam (COMPONENT, evt.As<AdvertismentPlayerResultEvent> ().playerName)
				.SetParam (TYPE, TablighManager.GetAdUnitName(evt.As<AdvertismentPlayerResultEvent> ().adUnitIndex))
				.SetParam (MEASURE, GetAdValue(AdUnitIndexToRewardType(evt.As<AdvertismentPlayerResultEvent>().adUnitIndex)));

			if(evt is AdvertismentPlayerFailedEvent) {
				// A failure is split by reason. NoAd gets the no-ad performance token and every
				// other reason counts as incomplete. Any event that is not a failure is counted as
				// complete.
				if(evt.As<AdvertismentPlayerFailedEvent>().failureReason == AdRequestFailedReason.NoAd)	{
					token = AD_PERFORMANCE_NOAD_EVENT;

				} else {					
					token = AD_PERFORMANCE_INCOMPLETE_EVENT;
				}

			} else {
				token = AD_PERFORMANCE_COMPLETE_EVENT;
			}
		} 
		Track (token, param);
	}

	void ProcessAttackEvent (AttackEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();
		
		if (evt.Is<AttackButtonActivatedEvent>())
		{
		} else if (evt.Is<AttackFinishedEvent>()) {

			var attackEvent = evt.As<AttackFinishedEvent> ();

			// The skipped flag becomes the readable TYPE on a win. On a loss, TYPE is rewardOrHP
			// instead.
			var skipType = "no skiped";
			if(attackEvent.isSkiped)
				skipType = "skiped";

			if (attackEvent.result == AttackResult.Win) {
				token = ATTACK_WIN_EVENT;
				param.SetParam(TYPE, skipType)
					.SetParam (COIN_INVENTORY, PlayerCoins ())
						.SetParam (COMPONENT, ProductionCoefficient())
						.SetParam (MEASURE, attackEvent.bossLevel);

				// A win sends two events. The reward event is tracked here first, with rewardOrHP
				// as TYPE. The win event itself goes out at the end of the method.
				var rewardParams = DefaultParams();
				rewardParams.SetParam(TYPE, attackEvent.rewardOrHP)
					.SetParam (COIN_INVENTORY, PlayerCoins ())
						.SetParam (COMPONENT, ProductionCoefficient())
							.SetParam (MEASURE, attackEvent.bossLevel);
				Track(ATTACK_REWARD_EVENT, rewardParams);
			} else {
				token = ATTACK_LOSE_EVENT;
				param.SetParam(TYPE, attackEvent.rewardOrHP)
					.SetParam (COIN_INVENTORY, PlayerCoins ())
						.SetParam (COMPONENT, ProductionCoefficient())
							.SetParam (MEASURE, attackEvent.bossLevel);
			}

		} else if (evt.Is<AttackStartedEvent>()) {
			token = ATTACK_START_EVENT;

			// The same start token is used for ad-fulfilled attacks in ProcessAdvertismentEvent
			// with TYPE "ad". Here it is "royal" for courier-started attacks and "normal"
			// otherwise.
			if(evt.Is<AttackStartedByRoyalCourierEvent>())
				param.SetParam(TYPE, "royal");
			else
				param.SetParam(TYPE, "normal");


			param.SetParam(COMPONENT, ProductionCoefficient())
				.SetParam (COIN_INVENTORY, PlayerCoins ())
					.SetParam (MEASURE, StateManager.Instance.GetCurrentBoss());
		}

		Track (token, param);
	}

	void ProcessAdvertismentRequestResultEvent(AdvertismentRequestResultEvent evt)
	{
		var param = DefaultParams();
		var token = string.Empty;

		// TYPE and MEASURE describe the ad unit and are filled for both success and failure. The
		// result decides only which token they go with.
		param.SetParam(TYPE, TablighManager.GetAdUnitName(evt.adUnitIndex))
			 .SetParam(MEASURE, GetAdValue(AdUnitIndexToRewardType(evt.adUnitIndex)));

		if(evt is AdvertismentRequestFailedEvent)
		{
			var reason = evt.As<AdvertismentRequestFailedEvent>().failureReason;
			if(reason == AdRequestFailedReason.PlayerCanceled)
				token = PLAYER_AD_INCOMPLETE_EVENT;
			else if(reason == AdRequestFailedReason.NoAd)
				token = PLAYER_NOAD_EVENT;
			// A failed gift-upgrade ad also sends a separate gift-box-upgrade event with the
			// upgrade level as MEASURE. This happens before the main event. It is still sent when
			// the reason is neither NoAd nor PlayerCanceled, with an empty TYPE. In that case the
			// main token stays empty and only this extra event goes out.
			if(AdUnitIndexToRewardType(evt.adUnitIndex) == AdvertismentRewardType.GiftUpgrade)
			{
				var giftUpgradeParam = DefaultParams()
														.SetParam(MEASURE, StateManager.Instance.GetUpgradeUnitLevelForAd());
				var failedReasonType = string.Empty;
				if(reason == AdRequestFailedReason.NoAd)
					failedReasonType = "noad";
				else if(reason == AdRequestFailedReason.PlayerCanceled)
					failedReasonType = "incomplte";

				giftUpgradeParam.SetParam(TYPE, failedReasonType);
				Track(GIFT_BOX_UPGRADE_EVENT, giftUpgradeParam);
			}
		}
		else
			token = PLAYER_AD_COMPLETE_EVENT;

		Track (token, param);
	}

	void ProcessAdvertismentEvent (AdvertismentEvent evt)
	{
		var param = DefaultParams();
		var token = string.Empty;
		if (evt.Is<AttackFullfilledByAdEvent>()) {
			token = ATTACK_START_EVENT;
			param.SetParam (COMPONENT, ProductionCoefficient ())
				.SetParam (COIN_INVENTORY, PlayerCoins ())
				.SetParam (TYPE, "ad")
					.SetParam (MEASURE, StateManager.Instance.GetCurrentBoss());
		}else if (evt.Is<SoldierShopNoConnectionEvent>()){
			// Shares the ad-soldier token with ad purchases in ProcessSoldierShopEvent. TYPE marks
			// the missing connection and MEASURE is the video unit's ID.
			token = SHOP_SOLDIER_AT_ITEM;
			param.SetParam(MEASURE, StateManager.Instance.GetVideoUnitId())
				.SetParam (TYPE, "not connection");
		}else if (evt.Is<GiftBoxNoConnectionEvent>()){
			token = GIFT_BOX_UPGRADE_EVENT;
			param.SetParam (MEASURE, evt.As<GiftBoxNoConnectionEvent> ().level)
				.SetParam (TYPE, "noconnection");
		}else if (evt.Is<AdvertismentRewardEvent>()){
			// For reward events, TYPE names the ad unit for the reward type and MEASURE is a stat
			// worked out from the reward type and its extra info. Both a shown ad and a missing
			// connection count as the player saying yes. A disabled ad counts as no.
			var rewardType = evt.As<AdvertismentRewardEvent>().rewardType;
			var info = evt.As<AdvertismentRewardEvent>().info;

			param.SetParam (TYPE, GetAdUnitNameString(rewardType))
				.SetParam (MEASURE, StatValueFor(rewardType, info));

			if(evt is ShowingAdvertismentEvent)
			{
				token = PLAYER_AD_REQUEST_YES_EVENT;
			
			}else if(evt.Is<AdvertismentDisabledEvent>()){
				token = PLAYER_AD_REQUEST_NO_EVENT;
			
			}else if (evt.Is<NoInternetConectionForWatchingAdEvent>()){
				token = PLAYER_AD_REQUEST_YES_EVENT;
			}
		}

		Track (token, param);
	}

	void ProcessTabChangedEvent(TabChangedEvent evt)
	{
		// COMPONENT is the tab being left and TYPE is the tab being opened.
		var param = DefaultParams().SetParam(COMPONENT, evt.sourceTab)
					.SetParam(TYPE,evt.destinationTab);
		Track(CHANGE_PAGE_EVENT,param);
	}

	/// <summary>
	/// Reads the production coefficient from the game manager's current state, viewed as the
	/// in-game state.
	/// </summary>
	int ProductionCoefficient()
	{
		return Base.gameManager.CurrentState.As<State_InGame> ().ProductionCoefficient ();
	}

	void ProcessInvitationEvents(InvitationRewardEvent evt)
	{
		var param = DefaultParams();
		var token = string.Empty;

		if(evt is UserInvitationOpenedEvent){ 
			token = SHARE_POPUP_EVENT;
			
		} else if (evt is UserInvitationCloseEvent) {
			token = SHARE_POPUP_CLOSE_EVENT;
			param.SetParam (TYPE, ClosingTypeToString(evt.As<UserInvitationCloseEvent>().closingType));
			
		} else if (evt is UserInvitationSharedEvent) {
			token = SHARE_FRIEND_EVENT;

		} else if (evt is InvitationValidationFailedEvent ||
			evt is InvitationFailedByMaxEvent ||
			evt is InvitationRewardedEvent) {

			// The three code-entry outcomes share one token. TYPE tells them apart: a validation
			// result, "successful" or "max limit". A validation result not listed below leaves
			// TYPE empty.
			token = SHARE_ENTER_CODE_EVENT;

			var type = string.Empty;
			if(evt is InvitationValidationFailedEvent)
			{
				var codeValidationResult = evt.As<InvitationValidationFailedEvent>().codeValidationResult;

				if(codeValidationResult == CodeValidationResult.AlreadyUsed)
				{
					type = "already used";
				}
				else if(codeValidationResult == CodeValidationResult.Invalid)
				{
					type = "invalid";
				}
				else if(codeValidationResult == CodeValidationResult.OwnnedKeyUsed)
				{
					type = "owned key";
				}
				else if(codeValidationResult == CodeValidationResult.TimeExpired)
				{
					type = "time expired";
				}
			} else if(evt is InvitationRewardedEvent)
			{
				type = "successful";
			} else if(evt is InvitationFailedByMaxEvent)
			{
				type = "max limit";	
			}

			// By default the reward reported is the next one the reward manager would hand out.
			// Only a rewarded event replaces it with the reward actually granted. The reward's
			// type becomes COMPONENT and its amount becomes MEASURE.
			var receivedReward = ServiceLocator.Find<InvitationRewardManager>().DetermineNextReward();
			if(evt is InvitationRewardedEvent)
				receivedReward = evt.As<InvitationRewardedEvent>().reward;

			param.SetParam(COMPONENT, receivedReward.rewardType)
				.SetParam (TYPE, type)
					.SetParam (MEASURE, receivedReward.amount);
		}

		Track (token, param);
	}

	void ProcessMarketRateEvents(MarketRateEvent evt)
	{
		var param = DefaultParams();
		var token = string.Empty;

		if(evt is RateSuccessFullEvent){
			token = RATE_ACCEPT_EVENT;
			// For an accepted rating, MEASURE is the amount carried by the event.
			param.SetParam(MEASURE, evt.As<RateSuccessFullEvent>().amount);
		} else if (evt is RateOpenedEvent) {

			token = RATE_POPUP_EVENT;
		} else if (evt is RateClosedEvent) {

			token = RATE_POPUP_CLOSE_EVENT;
			param.SetParam (TYPE, ClosingTypeToString(evt.As<RateClosedEvent>().closingType));
		}

		Track (token, param);
	}

	void ProcessPackShopEvent (PackShopEvent evt)
	{
		var token = string.Empty;
		// MEASURE starts as the pack shop state for every pack shop event. COMPONENT shows whether
		// a special offer is active at the moment of tracking. A successful purchase overwrites
		// MEASURE with the current price for the purchased state.
		var param = DefaultParams().SetParam(MEASURE, StateManager.Instance.GetPackShopState());

		if(ServiceLocator.Find<Draradex.Domain.SpecialOfferPolicyManager>().IsSpecialOfferActive()){
			param.SetParam(COMPONENT, "special offer");
		}else{
			param.SetParam(COMPONENT, "normal");
		}

		if (evt.Is<PackShopOpenedEvent>()) {
			token = IAP_OPEN_EVENT;
		} else if (evt.Is<PackShopClosedEvent>()) {
			token = IAP_CLOSE_EVENT;
			param.SetParam (TYPE, ClosingTypeToString(evt.As<PackShopClosedEvent>().closingType));
		} else if (evt.Is<PackShopPurchaseSucceededEvent>()) {
			token = IAP_SUCCESS_EVENT;
			param.SetParam (MEASURE, CurrentPriceFor(evt.As<PackShopPurchaseEvent>().shopState));
		} else if (evt.Is<PackShopPurchaseFailedEvent>()) {
			token = IAP_FAILED_EVENT;
		}

		Track (token, param);
	}

	void ProcessAchievementEvent(AchievementEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();
		if (evt.Is<AchievementOpenedEvent>()) {
			token = ACHIEVEMENT_OPEN_EVENT;

		} else if (evt.Is<AchievementClosedEvent>()) {
			token = ACHIEVEMENT_CLOSE_EVENT;
			param.SetParam (TYPE, ClosingTypeToString(evt.As<AchievementClosedEvent>().closingType));

		} else if (evt.Is<AchievementClaimedEvent>()) {
			token = ACHIEVEMENT_CLAIM_EVENT;
			var model = evt.As<AchievementClaimedEvent>().model;
			param.SetParam (COMPONENT, model.GetID()) 
				.SetParam (TYPE, model.GetCurrentClaimState())
					.SetParam (MEASURE, model.GetReward(model.GetCurrentClaimState()-1).ToString());
		} else if (evt.Is<AchievementDoneEvent>()) {

			token = ACHIEVEMENT_DONE_EVENT;
			// For a finished achievement, COMPONENT is the achievement ID and TYPE is the star
			// value.
			param.SetParam (COMPONENT, evt.As<AchievementDoneEvent> ().id)
				.SetParam (TYPE, evt.As<AchievementDoneEvent>().star);
		}

		Track (token, param);
	}

	void ProcessSoldierShopEvent (SoldierShopEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams ();

		if (evt is SoldierShopOpened) {
			token = SHOP_SOLDIER_OPEN;

		} else if (evt is SoldierShopClosedEvent) {
			token = SHOP_SOLDIER_CLOSE;
			param.SetParam (TYPE, ClosingTypeToString(evt.As<SoldierShopClosedEvent>().closingType));

		} else if (evt is SoldierItemPurchaseFailedEvent || evt is SoldierItemPurchaseSucceededEvent) {

			// Ad purchases get the ad-soldier token without coin or price data. Coin purchases add
			// the coin balance and the item's current price. Both kinds record the soldier ID as
			// MEASURE.
			if (evt.As<SoldierItemPurchaseEvent>().purchaseType == SoldierPurchaseType.Ad) {
				token = SHOP_SOLDIER_AT_ITEM;
			} else {
				param.SetParam (COIN_INVENTORY, PlayerCoins ())
				.SetParam (COMPONENT, evt.As<SoldierItemPurchaseEvent>().model.GetCurrentPrice());
				token = SHOP_SOLDIER_ITEM;
			}

			param.SetParam (MEASURE, evt.As<SoldierItemPurchaseEvent>().data.id);

			// TYPE is "ok" on success. On failure it is the readable failure reason.
			if (evt is SoldierItemPurchaseFailedEvent) {
				param.SetParam (TYPE, GetSoldierShopStatString (evt.As<SoldierItemPurchaseFailedEvent> ().reason));
			} else {
				param.SetParam (TYPE, "ok");
			}
		}

		Track (token, param);
	}

	void ProcessMonsterBookEvent (MonsterBookEvent evt)
	{
		var token = string.Empty;
		var param = DefaultParams();
		// MEASURE defaults to the current boss. A tapped item replaces it with the tapped model's
		// ID.
		param.SetParam(MEASURE, StateManager.Instance.GetCurrentBoss());
		if (evt.Is<MonsterBookOpenedEvent>()) {
			token = MONSTER_BOOK_OPEN_EVENT;
		} else if (evt.Is<MonsterBookClosedEvent>()) {
				token = MONSTER_BOOK_CLOSE_EVENT;
				param.SetParam (TYPE, ClosingTypeToString(evt.As<MonsterBookClosedEvent>().closingType));
		} else if (evt.Is<MonsterBookItemTappedEvent>()) {
				token = MONSTER_BOOK_TAP_EVENT;
				param.SetParam (MEASURE, evt.As<MonsterBookItemTappedEvent>().model.GetId());
		}

		Track (token, param);
	}

	string PlayerCoins()
	{
		// Returns the balance as a string, which is the form used for COIN_INVENTORY everywhere.
		return UserSystem.Instance.GetCurrencyString ();
	}

	/// <summary>
	/// Builds the base parameter set used by almost every event. It holds the player level and a
	/// cohort tag in the form market_cohort_balance, where market is the first character of the
	/// market name. For example, a market named "Abc", cohort 4 and balance 9 give "A_4_9".
	/// </summary>
	Dictionary<string, object> DefaultParams()
	{
		return EmptyParams()
			.SetParam(PLAYERLEVEL, PlayerLevel())
			.SetParam(COHORT_VERSION, 
				string.Format("{0}_{1}_{2}", MarketID(), ServiceLocator.Find<Draradex.Domain.UserCohortAssignmentManager>().AssignedCohortVersion(), ServiceLocator.Find<Draradex.Domain.ServerBalanceInitializer>().BalanceConfigVersion()));
	}

	string MarketID()
	{
		return ServiceLocator.Find<MarketFunctionalityManager>().MarketName()[0].ToString();
	}

	void Track(string token)
	{
		Track(token, EmptyParams());
	}

	/// <summary>
	/// Converts every parameter value to a string with ToString and adds it as an Adjust callback
	/// parameter. It then logs the event when debug is on and sends it. Returning on an empty token
	/// is what lets handlers leave the token unset for events they don't report.
	/// </summary>
	void Track(string token, Dictionary<string, object> parameters)
	{

		if(token.IsNullOrEmpty())
			return;

		AdjustEvent adjustEvent = new AdjustEvent(token);
		foreach(var param in parameters)
		{
			adjustEvent.addCallbackParameter(param.Key, param.Value.ToString());	
		}

		if(debug)
			Debug.LogFormat("Sending Adjust event '{0}': {1}", token, FormatParameters(parameters));

		Adjust.trackEvent(adjustEvent);
	}
}
