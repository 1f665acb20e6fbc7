/*
 * Keeps the invitation rewarded-times count in sync between StateManager's global config and the
 * InvitationRewardManager from the service locator. Load writes the stored count into the manager,
 * and Save copies the manager's count back into the config.
 */
using Draradex.Data.Configuration;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Data.PersistentData
{
    public class InvitationRewardManagerPersistentLoader : PersistentDataLoader
    {
        public void Load()
        {
            var invitationManager = ServiceLocator.Find<InvitationRewardManager>();
            invitationManager.SetRewardedTimes(StateManager.Instance.GlobalConfig().inviationRewardedTimes);
            
        }

        public void Save()
        {
            var invitationManager = ServiceLocator.Find<InvitationRewardManager>();
            StateManager.Instance.GlobalConfig().inviationRewardedTimes= invitationManager.RewardedTimes();
        }
    }

}
