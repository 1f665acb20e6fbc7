/*
 * Game event with no payload, raised for special-offer activation.
 */
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class SpecialOfferActivatedEvent : GameEvent
    {
        public SpecialOfferActivatedEvent()
        {

        }
    }
}
