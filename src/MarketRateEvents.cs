/*
 * Event types for market rating; the subclass carries the granted reward amount.
 */
using Keiwando.BigInteger;
using Draradex.Foundation.Base;

public class MarketRateEvent : GameEvent 
{

}

public class RateSuccessFullEvent : MarketRateEvent
{
    public BigInteger amount;

    public RateSuccessFullEvent(BigInteger amount)
    {
        this.amount = amount;
    }
}
