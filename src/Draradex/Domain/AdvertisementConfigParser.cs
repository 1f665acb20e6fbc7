/*
 * Maps the server's adConfigs section onto ad settings: rewarded-ad cooldowns and durations, and
 * the interstitial shop-ad period. It adds configurers for AdManager, StateManager and
 * IntrestitialAdvertismentPolicyManager, then builds a key tree whose leaves queue assignments on
 * those configurers.
 */
using NiceJson;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class AdvertisementConfigParser : BasicConfigParser
    {
        /// <summary>
        /// Each type used in ConfigFor below must be added here first, because ConfigFor looks up
        /// its configurer while InternalParse builds the tree.
        /// </summary>
        override protected void InitialDynamicConfigurers()
        {
            AddConfigurerFor<AdManager>();
            AddConfigurerFor<StateManager>();
            AddConfigurerFor<IntrestitialAdvertismentPolicyManager>();
        }

        override protected void InternalParse(JsonNode data)
        {
            // Example: adConfigs.adRewarded.doubleCoin.coolDownTimeSecond = 30 queues
            // x2CoinPeriodTime = 30 on AdManager. Both StateManager leaves share one configurer,
            // and only the shop-ad cooldown is read as a float rather than an int.
            Context("adConfigs",
                Context("adRewarded",
                    Context("doubleCoin",
                        Context("coolDownTimeSecond",
                            ConfigFor<AdManager>((e, d) => e.x2CoinPeriodTime = (int)d)
                        ),
                        Context("effectDurationSecond",
                            ConfigFor<StateManager>((e, d) => e.GameConfig().doubleProductTime = (int)d)
                        )
                    ),
                    Context("doubleAppOpenSaving",
                        Context("savingTimeSecond",
                            ConfigFor<StateManager>((e, d) => e.GameConfig().maximumTimeAfterExitGame = (int)d)
                        )
                    ),
                    Context("freeSoldier",
                        Context("coolDownTime",
                            ConfigFor<AdManager>((e, d) => e.freeItemPeriodTime = (int)d)
                        )
                    )
                ),
                Context("adInterstitial",
                    Context("shopAd",
                        Context("coolDownTime",
                            ConfigFor<IntrestitialAdvertismentPolicyManager>((e, d) => e.SetSoldierShopAdPeriod((float)d))
                        )
                    )
                )
            ).ExecuteOn(data);
        }
    }
}
