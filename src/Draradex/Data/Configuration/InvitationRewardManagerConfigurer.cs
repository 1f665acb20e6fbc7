/*
 * Asset type, creatable from the Unity Create menu, that holds the invitation reward limits.
 * RegisterSelf enrolls it with the configuration manager for InvitationRewardManager. Configure
 * passes the coin reward coefficient and the maximum number of reward times to a manager instance
 * through its setters.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Domain;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/InvitationRewardManagerConfigurer")]
    public class InvitationRewardManagerConfigurer : ScriptableConfiguration, Configurer<InvitationRewardManager>
    {
        public int maxRewardTimes;
        public int coinRewardCoefficient;

        public void Configure(InvitationRewardManager entity)
        {
            entity.SetCoinRewardCoefficient(coinRewardCoefficient);
            entity.SetMaxRewardTimes(maxRewardTimes);
        }


        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<InvitationRewardManager>(this);
        }
    }

}
