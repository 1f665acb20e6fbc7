/*
 * Pack shop event for a successful purchase, carrying the shop model and state.
 */
namespace Draradex
{
    public class PackShopPurchaseSucceededEvent : PackShopPurchaseEvent
    {
        public PackShopPurchaseSucceededEvent(ShopModel model, int shopState) : base(model, shopState)
        {
        }
    }
}
