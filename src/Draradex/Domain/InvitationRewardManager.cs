/*
 * Validates invitation codes and grants escalating rewards up to a configured limit. ValidateCode
 * checks the limit first, then asks the code validator service; a valid code goes to RewardPlayer,
 * which picks the reward with DetermineNextReward, applies it, calls the caller's callback,
 * propagates an event and only then increments the count. The first reward is a gold tile made
 * through the action passed to Setup, later ones are coins scaled by the production rate, so Setup
 * must run before the first valid code.
 */
using System;
using Keiwando.BigInteger;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class InvitationRewardManager : Service
    {
        /// <summary>
        /// Once rewardedTimes reaches this, ValidateCode refuses codes and DetermineNextReward
        /// returns NoReward.
        /// </summary>
        private int maxRewardTimes;
        /// <summary>
        /// Number of rewards already granted; it also serves as the reward index on every event
        /// raised here.
        /// </summary>
        private int rewardedTimes;
        private int coinRewardCoefficient;
        /// <summary>
        /// Invoked for the first reward only; it stays null until Setup is called.
        /// </summary>
        private Action SetSpecialTileFunction;

        public InvitationRewardManager() : base()
        {
            CommonServices.ConfigurationManager().Configure(this);
        }

        public void Setup(Action SetSpecialTileFunction)
        {
            this.SetSpecialTileFunction = SetSpecialTileFunction;
        }

        public void SetCoinRewardCoefficient(int coefficient)
        {
            coinRewardCoefficient = coefficient;
        }

        public void SetMaxRewardTimes(int maxRewardTimes)
        {
            this.maxRewardTimes = maxRewardTimes;
        }

        public int MaxRewardTimes()
        {
            return maxRewardTimes;
        }

        public void SetRewardedTimes(int times)
        {
            rewardedTimes = times;
        }

        public int RewardedTimes()
        {
            return rewardedTimes;
        }

        public void ValidateCode(string code, Action<InvitationReward> onRewardedCallback, Action onMaxRewardTimesReached, Action<CodeValidationResult> onInvalidCallback)
        {
            // With a limit of 3 and 3 rewards given, the caller's limit callback runs and the code
            // is never validated.
            if (rewardedTimes >= maxRewardTimes)
            {
                onMaxRewardTimesReached();
                CommonServices.EventManager().Propagate(new InvitationFailedByMaxEvent(rewardedTimes), this);
                return;
            }

            CodeValidationResult validationResult = ServiceLocator.Find<InvitationCodeGeneratorAndValidator>().Validate(code);

            if (validationResult == CodeValidationResult.Valid)
            {
                RewardPlayer(onRewardedCallback);
            }
            else
            {
                // Rejected codes leave rewardedTimes unchanged, so they never use up a reward.
                onInvalidCallback(validationResult);
                CommonServices.EventManager().Propagate(new InvitationValidationFailedEvent(rewardedTimes,validationResult), this);
            }
        }

        public InvitationReward DetermineNextReward()
        {
            // A limit of 0 means even the first call yields NoReward with amount 0.
            if (rewardedTimes >= maxRewardTimes)
                return new InvitationReward(InvitationRewardType.NoReward, 0);

            // Index 0 is the gold tile with amount 1; every later index gives coins.
            if (rewardedTimes == 0)
                return new InvitationReward(InvitationRewardType.GoldTile, 1);

            return new InvitationReward(InvitationRewardType.Coin, CalculateCoinReward());
        }

        private BigInteger CalculateCoinReward()
        {
            // Coefficient 10 times a produce rate of 250 gives 2500 coins, read from the unit
            // manager of the current in-game state.
            return coinRewardCoefficient * Base.gameManager.CurrentState.As<State_InGame>().unitManager.GetRealProduceRate();
        }

        private void RewardPlayer(Action<InvitationReward> onRewardedCallback)
        {
            InvitationReward reward = DetermineNextReward();

            // Every non-gold-tile type goes to coins; NoReward cannot reach this point because
            // ValidateCode stops at the limit first.
            if (reward.rewardType == InvitationRewardType.GoldTile)
                RewardAGoldenTile();
            else
                RewardCoin(reward.amount);

            onRewardedCallback(reward);
            // The event carries the count before the increment, so the first reward is reported
            // with index 0.
            CommonServices.EventManager().Propagate(new InvitationRewardedEvent(rewardedTimes,reward), this);
            rewardedTimes++;
        }

        private void RewardCoin(BigInteger amount)
        {
            UserSystem.Instance.AddCurrency(amount);
        }

        private void RewardAGoldenTile()
        {
            SetSpecialTileFunction();
        }
    }
}
