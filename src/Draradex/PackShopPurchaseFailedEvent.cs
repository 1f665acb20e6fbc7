/*
 * Pack shop event for a failed purchase, carrying the shop model and state.
 */
namespace Draradex
{
    public class PackShopPurchaseFailedEvent : PackShopPurchaseEvent
    {
        public PackShopPurchaseFailedEvent(ShopModel model, int shopState) : base(model, shopState)
        {
        }
    }
}
