/*
 * Base class for handlers that turn game events into labelled parameters. Init registers the
 * instance with the EventManager found through ServiceLocator and then runs the subclass hook
 * InternalInit. Each GameEvent that reaches OnEvent goes to the subclass's ProcessEvent inside a
 * try block. The static helpers map game enums to fixed text labels and read current values from
 * StateManager and the in-game state. Ad handling turns a numeric ad unit index into a reward
 * type, which then picks a label, a stat value or an ad value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Keiwando.BigInteger;
using UnityEngine;
using Draradex;
using Draradex.Foundation;
using Draradex.Foundation.Base;

// ReSharper disable InconsistentNaming

public abstract class BasicAnalyticsManager : Base, EventListener
{
	public bool debug;

	/// <summary>
	/// Fixed labels for the royal courier states, chosen in GetRoyalCourierStateString; they are
	/// returned verbatim, so editing one changes the reported value.
	/// </summary>
	private const string ROYAL_UPGRADE = "minimume units lvl up";
	private const string ROYAL_PRODUCE = "4x coin in come";
	private const string ROYAL_TILE = "2x coin tile";
	private const string ROYAL_ATTACK = "attack ready";
	private const string ROYAL_COIN = "coin reward";
	private const string ROYAL_GENERATE = "tent lvl up";
	private const string ROYAL_PLACEUNIT = "high unit lvl";
	private const string ROYAL_FULLFILL = "all empty tile gift";

	/// <summary>
	/// Registration comes before InternalInit, so by the time the subclass hook runs, events can
	/// already reach OnEvent.
	/// </summary>
	public void Init()
	{
		ServiceLocator.Find<EventManager>().Register(this);
		InternalInit();
	}

	protected virtual void InternalInit()
	{

	}

	/// <summary>
	/// An exception from ProcessEvent is logged with the concrete subclass type and swallowed, so
	/// the code that raised the event carries on. This includes the exception StatValueFor throws
	/// for unsupported reward types.
	/// </summary>
	public void OnEvent(GameEvent evt, object sender)
	{
		try
		{
			ProcessEvent(evt);
		}
		catch (Exception exception)
		{
			Debug.LogErrorFormat("There was an error in {0}: {1}", GetType(), exception);
		}
	}

	protected int PlayerLevel()
	{
		return UserSystem.Instance.GetLevel();
	}

	protected abstract void ProcessEvent(GameEvent evt);

	/// <summary>
	/// Returns a new empty dictionary on each call, ready for chaining with SetParam.
	/// </summary>
	public static Dictionary<string, object> EmptyParams()
	{
		return new Dictionary<string, object>();
	}

	/// <summary>
	/// Unlisted reasons give an empty string rather than an error.
	/// </summary>
	protected static string GetSoldierShopStatString(SoldierPurchaseFailureReason reason)
	{
		switch (reason)
		{
			case SoldierPurchaseFailureReason.NoMoney:
				return "no money";
			case SoldierPurchaseFailureReason.NoSlot:
				return "no slot";
			case SoldierPurchaseFailureReason.Locked:
				return "lock";
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Both methods look up the PurchaseManager on each call and pass shopState through unchanged.
	/// </summary>
	public string CurrentPriceTagFor(int shopState)
	{
		return ServiceLocator.Find<PurchaseManager>().CurrentPriceTagFor(shopState);
	}

	public decimal CurrentPriceFor(int shopState)
	{
		return ServiceLocator.Find<PurchaseManager>().CurrentPriceFor(shopState);
	}

	protected static string ClosingTypeToString(PopupClosingType closingType)
	{
		switch (closingType)
		{
			case PopupClosingType.Phone:
				return "back phone";
			case PopupClosingType.Normal:
				return "close";
			default:
				return string.Empty;
		}
	}

	protected static string GetAdUnitNameString(AdvertismentRewardType rewardType)
	{
		switch (rewardType)
		{
			case AdvertismentRewardType.X2Product:
				return "X2 Product";
			case AdvertismentRewardType.X2Damage:
				return "X2 Damage";
			case AdvertismentRewardType.StartGameDoubleCoin:
				return "Start game double coin";
			case AdvertismentRewardType.GiftUpgrade:
				return "Gift upgrade";
			case AdvertismentRewardType.RoyalCourierFirstOption:
				return "1st Royal curier option";
			case AdvertismentRewardType.RoyalCourierSecondOption:
				return "2nd Royal curier option";
			case AdvertismentRewardType.DoubleAttackReward:
				return "Double attack reward";
			case AdvertismentRewardType.FullfillAttack:
				return "Fullfill attack";
			case AdvertismentRewardType.ShopVideoUnit:
				return "Shop video unit";
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Maps an ad unit index to its reward type: for example, 2 gives GiftUpgrade, while 5 or any
	/// other unlisted index gives None. The three named constants have to differ from 1, 2, 3, 4, 8
	/// and 9 and from one another, or the switch would not compile.
	/// </summary>
	protected static AdvertismentRewardType AdUnitIndexToRewardType(int adUnitIndex)
	{
		switch (adUnitIndex)
		{
			case 1:
				return AdvertismentRewardType.StartGameDoubleCoin;
			case 2:
				return AdvertismentRewardType.GiftUpgrade;
			case 3:
				return AdvertismentRewardType.RoyalCourierFirstOption;
			case 4:
				return AdvertismentRewardType.RoyalCourierSecondOption;
			case 8:
				return AdvertismentRewardType.ShopVideoUnit;
			case 9:
				return AdvertismentRewardType.X2Damage;
			case AttackManager.FullfillAttackAdIndex:
				return AdvertismentRewardType.FullfillAttack;
			case DoubleProductManager.X2ProductAdIndex:
				return AdvertismentRewardType.X2Product;
			case AttackManager.DoubleAttackRewardAdIndex:
				return AdvertismentRewardType.DoubleAttackReward;
			default:
				return AdvertismentRewardType.None;
		}
	}

	/// <summary>
	/// X2Damage and X2Product both report the current produce rate as a BigInteger, and the gift
	/// and courier types echo the info argument. Any other type, None included, throws.
	/// </summary>
	protected static object StatValueFor(AdvertismentRewardType rewardType, int info)
	{
		switch (rewardType)
		{
			case AdvertismentRewardType.X2Damage:
				return GetProduceRate();
			case AdvertismentRewardType.X2Product:
				return GetProduceRate();
			case AdvertismentRewardType.StartGameDoubleCoin:
				return StateManager.Instance.GetAddedCoinFromStart();
			case AdvertismentRewardType.DoubleAttackReward:
				return StateManager.Instance.GetLastEnemyReward();
			case AdvertismentRewardType.FullfillAttack:
				return Base.gameManager.CurrentState.As<State_InGame>().attackManager.GetAttackBarValue();
			case AdvertismentRewardType.ShopVideoUnit:
				return StateManager.Instance.GetVideoUnitId();
			case AdvertismentRewardType.GiftUpgrade:
				return info;
			case AdvertismentRewardType.RoyalCourierFirstOption:
				return info;
			case AdvertismentRewardType.RoyalCourierSecondOption:
				return info;
			default:
				throw new Exception("Not supported");
		}
	}

	/// <summary>
	/// Writes one ['key':'value'] block per entry, each followed by a space. For example, {level:
	/// 5} gives "['level':'5'] ", and an empty dictionary gives an empty string.
	/// </summary>
	protected string FormatParameters(Dictionary<string, object> parameters)
	{
		var builder = new StringBuilder();
		foreach (var parameter in parameters)
		{
			builder.Append(string.Format("['{0}':'{1}'] ", parameter.Key, parameter.Value));
		}
		return builder.ToString();
	}

	/// <summary>
	/// Unlike StatValueFor, this returns the rate as text, reads the gift and courier values from
	/// StateManager, and returns -1 for other types instead of throwing.
	/// </summary>
	protected static object GetAdValue(AdvertismentRewardType rewardType)
	{
		switch (rewardType)
		{
			case AdvertismentRewardType.X2Product:
				return GetProduceRateString();
			case AdvertismentRewardType.X2Damage:
				return GetProduceRateString();
			case AdvertismentRewardType.StartGameDoubleCoin:
				return StateManager.Instance.GetAddedCoinFromStart();
			case AdvertismentRewardType.GiftUpgrade:
				return StateManager.Instance.GetUpgradeUnitLevelForAd();
			case AdvertismentRewardType.RoyalCourierFirstOption:
				return StateManager.Instance.GetRoyalCurier1ForAd();
			case AdvertismentRewardType.RoyalCourierSecondOption:
				return StateManager.Instance.GetRoyalCurier2ForAd();
			case AdvertismentRewardType.DoubleAttackReward:
				return StateManager.Instance.GetLastEnemyReward();
			case AdvertismentRewardType.FullfillAttack:
				return Base.gameManager.CurrentState.As<State_InGame>().attackManager.GetAttackBarValue();
			case AdvertismentRewardType.ShopVideoUnit:
				return StateManager.Instance.GetVideoUnitId();
			default:
				return -1;
		}
	}

	/// <summary>
	/// LevelUpXLevelOneTile and any unlisted state both give an empty string.
	/// </summary>
	protected static string GetRoyalCourierStateString(RoyalCourierState state)
	{
		switch (state)
		{
			case RoyalCourierState.LevelUpgrade:
				return ROYAL_UPGRADE;
			case RoyalCourierState.ProduceForXMinuteYTimes:
				return ROYAL_PRODUCE;
			case RoyalCourierState.OneTileXTimeProduceYMinute:
				return ROYAL_TILE;
			case RoyalCourierState.AttackImmediatly:
				return ROYAL_ATTACK;
			case RoyalCourierState.CoinXTimeLevel:
				return ROYAL_COIN;
			case RoyalCourierState.PlaceUnitXLevelLowerMax:
				return ROYAL_PLACEUNIT;
			case RoyalCourierState.GenerateXLevelUpperUnitYMinute:
				return ROYAL_GENERATE;
			case RoyalCourierState.FullfillAllEmptyTileWithGiftBox:
				return ROYAL_FULLFILL;
			case RoyalCourierState.LevelUpXLevelOneTile:
				return string.Empty;
			default:
				return string.Empty;
		}
	}

	protected static string GetProduceRateString()
	{
		return GetProduceRate().ToString();
	}

	/// <summary>
	/// Both rate helpers read the unit manager of the current game state viewed as State_InGame, so
	/// they rely on that state being current.
	/// </summary>
	protected static BigInteger GetProduceRate()
	{
		return Base.gameManager.CurrentState.As<State_InGame>().unitManager.GetProduceRate();
	}

	protected static BigInteger GetBaseProduceRate()
	{
		return Base.gameManager.CurrentState.As<State_InGame>().unitManager.GetRealProduceRate();
	}
}
