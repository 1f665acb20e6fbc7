/// <summary>
/// The game's enums, in one file. Names are the ones the callers use (misspellings included).
/// </summary>
public enum AdType
{
    /// <summary>
    /// Each AdInfo slot carries one of these; values count from 0 in declared order, so inserting a
    /// member renumbers those after it.
    /// </summary>
    Rewarded,
    Interstitial
}

public enum PopupClosingType
{
    /// <summary>
    /// Popup_SoldierShop.Back reports its closing with Phone.
    /// </summary>
    Phone,
    Normal
}

public enum AdvertismentRewardType
{
    None,
    X2Product,
    X2Damage,
    StartGameDoubleCoin,
    GiftUpgrade,
    RoyalCourierFirstOption,
    RoyalCourierSecondOption,
    DoubleAttackReward,
    FullfillAttack,
    ShopVideoUnit
}

public enum ProgressType
{
    UnitLevelUp,
    NewUnit
}

public enum BoxType
{
    /// <summary>
    /// Units bought in the soldier shop are generated with Normal.
    /// </summary>
    Normal,
    Prize
}

public enum AttackResult
{
    Win,
    Lose
}

public enum SettingsSoundType
{
    Effects,
    Music
}

public enum SettingsSoundState
{
    On,
    Off
}

public enum SettingsInfoType
{
}

public enum SoldierPurchaseType
{
    /// <summary>
    /// Popup_SoldierShop.Buy reports every successful buy as Normal.
    /// </summary>
    Normal,
    Ad
}

public enum SoldierPurchaseFailureReason
{
    /// <summary>
    /// Popup_SoldierShop.Buy checks for a free tile first, so NoSlot wins over NoMoney when both
    /// hold.
    /// </summary>
    NoMoney,
    NoSlot,
    Locked
}

public enum RoyalCourierState
{
    LevelUpgrade,
    ProduceForXMinuteYTimes,
    OneTileXTimeProduceYMinute,
    AttackImmediatly,
    CoinXTimeLevel,
    PlaceUnitXLevelLowerMax,
    GenerateXLevelUpperUnitYMinute,
    FullfillAllEmptyTileWithGiftBox,
    LevelUpXLevelOneTile
}

public enum ShopItemType
{
    RemoveAllInterstitialAd,
    Coin,
    Unit
}

public enum TutorialState
{
    Message,
    SelectBuilding,
    PlaceBuilding,
    WaitForSeconds,
    DragBuilding,
    WaitForXMerge,
    WaitForReachConditionToBuyShop,
    TapperShowForSeconds,
    ShowPower,
    TapperShow,
    TapButton,
    DisableNewItemPanel,
    ShowProduceRate,
    WaitForCloseNewItemPanel,
    AttackButtonOk,
    AttackButtonShow,
    ShowCurrency,
    WarehouseShow,
    WarehouseButton,
    SelectSlot,
    Unbox,
    SelectShopItem,
    BuyItem,
    WarehouseDisablePanel
}
