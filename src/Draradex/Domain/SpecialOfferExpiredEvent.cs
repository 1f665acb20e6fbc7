/*
 * Game event with no payload, raised for special-offer expiry.
 */
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class SpecialOfferExpiredEvent : GameEvent
    {
        public SpecialOfferExpiredEvent()
        {

        }
    }
}
