using Draradex.Foundation;
using Draradex.Foundation.Base;

/// <summary>
/// Double production: while active the production coefficient is 2, for
/// StateManager.GameConfig().doubleProductTime seconds of frames.
/// </summary>
public class DoubleProductManager : Base
{
    public const int X2ProductAdIndex = 11;

    public BoldAnimation doubleCoinButtonBoldAnimation;

    bool isActive;
    float remainedTime;

    public void Activate()
    {
        isActive = true;
        remainedTime = StateManager.Instance.GameConfig().doubleProductTime;
    }

    public bool IsActive()
    {
        return isActive;
    }

    /// <summary>
    /// The double-coin button: a rewarded ad (X2Product), when its cooldown is not running, turns
    /// double production on and starts the cooldown.
    /// </summary>
    public void DoubleCoinButton()
    {
        var ads = AdManager.Instance;
        if (isActive || !ads.IsAdReady(ads.x2CoinDatabaseString))
            return;
        ServiceLocator.Find<AdvertismentPlayer>().RequestAd(X2ProductAdIndex, () =>
        {
            ads.StartCooldown(ads.x2CoinPeriodTime, ads.x2CoinDatabaseString);
            Activate();
        }, reason => { });
    }

    void Update()
    {
        if (!isActive)
            return;
        remainedTime -= UnityEngine.Time.deltaTime;
        if (remainedTime <= 0)
        {
            isActive = false;
            remainedTime = 0;
        }
    }
}
