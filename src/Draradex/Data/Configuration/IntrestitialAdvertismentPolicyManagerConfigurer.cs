/*
 * Asset type, creatable from the Unity Create menu, that holds the interstitial ad settings for
 * the soldier shop: a period and a minimum level. RegisterSelf enrolls this asset with the
 * configuration manager under IntrestitialAdvertismentPolicyManager. Configure pushes both values
 * onto a policy instance through its two setters.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Domain;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/InterstitialAdvertismentPolicyManagerConfigurer")]
    public class IntrestitialAdvertismentPolicyManagerConfigurer : ScriptableConfiguration, Configurer<IntrestitialAdvertismentPolicyManager>
    {
        public float soldierShopAdPeriod;
        public int soldierShopAdMinLevel;

        public void Configure(IntrestitialAdvertismentPolicyManager entity)
        {
            entity.SetSoldierShopAdPeriod(soldierShopAdPeriod);
            entity.SetSoldierShopMinLevel(soldierShopAdMinLevel);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<IntrestitialAdvertismentPolicyManager>(this);
        }


    }

}
