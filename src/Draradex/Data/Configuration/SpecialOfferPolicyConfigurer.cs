/*
 * Asset type, creatable from the Unity Create menu, that holds four timing values for the special
 * offer policy: a minimum playing time, a minimum session time, an active period and a deactive
 * period. RegisterSelf enrolls it for SpecialOfferPolicyManager. Configure copies all four
 * integers one to one onto the manager's properties.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;

using Draradex.Domain;
using Draradex.UnityGame.Configuration;



namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/SpecialOfferPolicyConfigurer")]
    public class SpecialOfferPolicyConfigurer : ScriptableConfiguration , Configurer<SpecialOfferPolicyManager>
    {
        public int minimumPlayingTime;
        public int minimumSessionTime;

        public int activePeriod;
        public int deactivePeriod;


        public void Configure(SpecialOfferPolicyManager entity)
        {
            entity.MinimumPlayingTime = minimumPlayingTime;
            entity.MinimumSessionTime = minimumSessionTime;
            entity.ActivePeriod = activePeriod;
            entity.DeactivePeriod = deactivePeriod;
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<SpecialOfferPolicyManager>(this);
        }
    }

}
