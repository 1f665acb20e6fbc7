/*
 * Lists what an invitation pays: nothing, a gold tile, or coins.
 */
namespace Draradex.Domain
{
    public enum InvitationRewardType
    {
        NoReward,
        GoldTile,
        Coin
    }
}
