/*
 * Grants a one-time reward for rating the game. The reward is the coefficient times the current
 * production rate; it is added to currency and announced by an event.
 */
using Keiwando.BigInteger;
using System;
using Draradex.Foundation;
using Draradex.Foundation.Base;

public class RateRewardManager
{
    private Func<BigInteger> GetProduceRate;

    private bool isEnable;
    private int coefficient;

    public RateRewardManager(Func<BigInteger> GetProduceRate)
    {
        CommonServices.ConfigurationManager().Configure(this);
        this.GetProduceRate = GetProduceRate;
    }

    public bool IsEnable
    {
        get { return isEnable; }
        set { isEnable = value; }
    }

    public int Coefficient
    {
        get { return coefficient; }
        set { coefficient = value; }
    }

    public void RequestRate(Action OnRewarded)
    {
        if (StateManager.Instance.IsRatedBefore())
            return;

        ServiceLocator.Find<MarketFunctionalityManager>().RequestRating();
        // The rated state is set before the reward is granted, so later calls return at the check
        // above.
        StateManager.Instance.SetRateState(true);

        UserSystem.Instance.AddCurrency(GetReward());

        OnRewarded.Invoke();
        CommonServices.EventManager().Propagate(new RateSuccessFullEvent(GetReward()), this);
    }

    public BigInteger GetReward()
    {
        // Example: a coefficient of 3 and a production rate of 200 give a reward of 600. The rate
        // is read afresh on each call.
        return coefficient * GetProduceRate.Invoke();
    }
}
