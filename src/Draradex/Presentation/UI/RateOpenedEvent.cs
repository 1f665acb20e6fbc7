/*
 * An event with no data, sent when the rate popup's Setup runs.
 */
namespace Draradex.Presentation.UI
{
    public class RateOpenedEvent : MarketRateEvent
    {
    }
}
