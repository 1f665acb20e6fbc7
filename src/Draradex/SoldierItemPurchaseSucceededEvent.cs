/*
 * Soldier item purchase event for a success, handing item data, model and purchase type to the
 * base.
 */
namespace Draradex
{
    public class SoldierItemPurchaseSucceededEvent : SoldierItemPurchaseEvent
    {
        public SoldierItemPurchaseSucceededEvent(ShopItemData data, ShopItemModel model, SoldierPurchaseType purchaseType) : base(data, model, purchaseType)
        {
        }
    }
}
