/*
 * Asset type, creatable from the Unity Create menu, that holds whether the rate reward is enabled
 * and its coefficient. RegisterSelf enrolls it with the configuration manager under
 * RateRewardManager. Configure assigns both values directly to the manager's properties.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;


using Draradex.Data.PersistentData;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/RateRewardManagerConfigurer")]
    public class RateRewardConfigurer: ScriptableConfiguration, Configurer<RateRewardManager>
    {
        public bool isEnable;
        public int coefficient;

        public void Configure(RateRewardManager entity)
        {
            entity.IsEnable = isEnable;
            entity.Coefficient = coefficient;
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<RateRewardManager>(this);
        }
    }

}
