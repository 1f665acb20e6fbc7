/*
 * Carries the cumulative share count, for example 1 after the first share.
 */
namespace Draradex
{
    public class UserInvitationSharedEvent : Domain.InvitationRewardEvent
    {
        public readonly int shareTimes;

        public UserInvitationSharedEvent(int shareTimes)
        {
            this.shareTimes = shareTimes;
        }
    }
}
