/*
 * Configuration asset that copies five period times and five matching database strings onto an
 * AdManager, and registers itself with the configuration manager under the AdManager type.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = ("Draradex/Configuration/AdManagerConfigurer"))]
    public class AdManagerConfigurer : ScriptableConfiguration, Configurer<AdManager>
    {

        //1.Damage*2
        public int x2DamagePeriodTime;

        //2.coin+
        public int coinPlusPeriodTime;

        //3.coin*2
        public int x2CoinPeriodTime;

        //4.fullfill
        public int fullfillPeriodTime;

        //5.freeItem
        public int freeItemPeriodTime;

        /// <summary>
        /// Each string pairs with the period time of the same name, one pair per reward kind in the
        /// numbered list above.
        /// </summary>
        public string x2DamageDatabaseString;

        public string coinPlusDatabaseString;

        public string x2CoinDatabaseString;

        public string fullfillDatabaseString;

        public string freeItemDatabaseString;

        /// <summary>
        /// Overwrites all ten of the entity's fields one to one, so any values set on the AdManager
        /// beforehand are replaced by this asset's values.
        /// </summary>
        public void Configure(AdManager entity)
        {
            entity.x2DamagePeriodTime = x2DamagePeriodTime;
            entity.coinPlusPeriodTime = coinPlusPeriodTime;
            entity.x2CoinPeriodTime = x2CoinPeriodTime;
            entity.fullfillPeriodTime = fullfillPeriodTime;
            entity.freeItemPeriodTime = freeItemPeriodTime;
            entity.x2DamageDatabaseString = x2DamageDatabaseString;
            entity.coinPlusDatabaseString = coinPlusDatabaseString;
            entity.x2CoinDatabaseString = x2CoinDatabaseString;
            entity.fullfillDatabaseString = fullfillDatabaseString;
            entity.freeItemDatabaseString = freeItemDatabaseString;
        }

        /// <summary>
        /// Registers under the AdManager type argument, matching the Configurer&lt;AdManager&gt;
        /// interface this class implements.
        /// </summary>
        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<AdManager>(this);
        }
    }
}
