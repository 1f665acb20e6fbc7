/*
 * Immutable pairing of a reward kind and a big-integer amount, built by the invitation reward
 * manager.
 */
using Keiwando.BigInteger;

namespace Draradex.Domain
{
    public struct InvitationReward
    {
        public readonly InvitationRewardType rewardType;
        public readonly BigInteger amount;

        public InvitationReward(InvitationRewardType rewardType, BigInteger amount)
        {
            this.rewardType = rewardType;
            this.amount = amount;
        }
    }
}
