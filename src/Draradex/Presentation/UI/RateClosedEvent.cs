/*
 * Records whether the rate popup was closed by phone back or by its button.
 */
namespace Draradex.Presentation.UI
{
    public class RateClosedEvent : MarketRateEvent
    {
        public PopupClosingType closingType;
        
        public RateClosedEvent(PopupClosingType popupClosingType) : base()
        {
            closingType = popupClosingType;
        }
    }
}
