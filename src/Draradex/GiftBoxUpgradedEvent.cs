/*
 * Gift box event for an upgrade, passing the unit level to GiftBoxEvent.
 */
namespace Draradex
{
    public class GiftBoxUpgradedEvent : GiftBoxEvent
    {
        public GiftBoxUpgradedEvent(int unitLevel) : base(unitLevel)
        {
        }
    }
}
