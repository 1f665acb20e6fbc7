/*
 * Events raised around invitation-code rewards, each carrying a reward index that the manager
 * fills with its count of rewards already granted. Subclasses add the granted reward, the
 * validation result of a rejected code, or nothing for the limit-reached case.
 */
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public abstract class InvitationRewardEvent : GameEvent
    {
        public readonly int rewardIndex;

        protected InvitationRewardEvent(int rewardIndex) : base()
        {
            this.rewardIndex = rewardIndex;
        }

        public InvitationRewardEvent() : base()
        {
            // -1 marks an event created without a reward index.
            rewardIndex = -1;
        }
    }

    public class InvitationRewardedEvent : InvitationRewardEvent
    {
        public readonly InvitationReward reward;

        public InvitationRewardedEvent(int rewardIndex, InvitationReward reward) : base(rewardIndex)
        {
            this.reward = reward;
        }
    }

    public class InvitationValidationFailedEvent : InvitationRewardEvent
    {
        /// <summary>
        /// Holds the validator's non-Valid result that caused the rejection.
        /// </summary>
        public CodeValidationResult codeValidationResult;

        public InvitationValidationFailedEvent(int rewardIndex, CodeValidationResult codeValidationResult) : base(rewardIndex)
        {
            this.codeValidationResult = codeValidationResult;
        }
    }

    public class InvitationFailedByMaxEvent : InvitationRewardEvent
    {
        public InvitationFailedByMaxEvent(int rewardIndex) : base(rewardIndex)
        {
        }
    }
}
