/*
 * Decides when interstitial ads are requested from the ad player. Attack ads are requested
 * whenever the remove-interstitial item has not been bought, with no cooldown. Shop ads also need
 * a ready flag and a minimum player level; each shop attempt clears the flag and registers a clock
 * callback that sets it again after the shop period. The constructor passes the instance to the
 * configuration manager's Configure and then marks the shop ad ready.
 */
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;
using Draradex.BaseGame.Configuration;

namespace Draradex.Domain
{
    public class IntrestitialAdvertismentPolicyManager : Service
    {
        private const int AttackInterstitialAdUnit = 13;
        private const int ShopInterstitialAdUnit = 14;

        private float shopAdPeriod;
        private int shopAdMinLevel;

        private bool isShopAdReady;

        public IntrestitialAdvertismentPolicyManager() : base()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
            // Starts ready, so the first shop visit at or above the minimum level can request an
            // ad without waiting a period.
            isShopAdReady = true;
        }

        public void SetSoldierShopAdPeriod(float period)
        {
            shopAdPeriod = period;
        }

        public void SetSoldierShopMinLevel(int level)
        {
            shopAdMinLevel = level;
        }

        public void TryShowAttackIntrestitalAd()
        {
            // Players who bought the remove-all-interstitial item skip the request; nothing else
            // limits how often attack ads are requested.
            if (!Base.gameManager.shopModel.HasBoughtBefore(ShopItemType.RemoveAllInterstitialAd)) {
                // Both callbacks are empty, so whether the ad completes or fails makes no
                // difference here.
                ServiceLocator.Find<AdvertismentPlayer>().RequestAd(AttackInterstitialAdUnit, () => { }, (reason) => { });
            }
        }

        public void TryShowSoldierShopIntrestialAd()
        {
            if (CanShowShopAd()) {
                // Cleared before the purchase check, so the cooldown also runs for players whose
                // ad request is skipped.
                SetShopAdReady(false);

                if (!Base.gameManager.shopModel.HasBoughtBefore(ShopItemType.RemoveAllInterstitialAd)) {
                    ServiceLocator.Find<AdvertismentPlayer>().RequestAd(ShopInterstitialAdUnit, () => { }, (reason) => { });
                }

                //Timer
                ServiceLocator.Find<Clock>().Register(shopAdPeriod, () => {
                    // Until this runs CanShowShopAd is false; with a period of 60 clock units, a
                    // second attempt 30 units later does nothing.
                    SetShopAdReady(true);
                });
            }
        }

        private bool CanShowShopAd()
        {
            // Both conditions must hold; with a minimum level of 5, a level-4 player gets no shop
            // ad even while the flag is ready.
            return isShopAdReady && PlayerLevel() >= shopAdMinLevel;
        }

        private int PlayerLevel()
        {
            return UserSystem.Instance.GetLevel();
        }

        private void SetShopAdReady(bool isReady)
        {
            isShopAdReady = isReady;
        }
    }
}
