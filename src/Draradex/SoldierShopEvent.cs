/*
 * Soldier shop events cover the shop opening and closing and an item purchase carrying its data,
 * model and purchase type. The failed-purchase event extends the purchase event with a reason.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
    #region SoldierShopEvent - Shop
    public class SoldierShopEvent : GameEvent
    {
    }

    public class SoldierShopOpened : SoldierShopEvent { }

    public class SoldierShopClosedEvent : SoldierShopEvent
    {
        /// <summary>
        /// This field is public and not readonly, unlike the closing-type fields of the other popup
        /// events.
        /// </summary>
        public PopupClosingType closingType;

        public SoldierShopClosedEvent(PopupClosingType closingType)
        {
            this.closingType = closingType;
        }
	}

    public class SoldierItemPurchaseEvent : SoldierShopEvent
    {
        public ShopItemData data;
        public ShopItemModel model;
        public SoldierPurchaseType purchaseType;
        public SoldierItemPurchaseEvent(ShopItemData data , ShopItemModel model , SoldierPurchaseType purchaseType)
        {
            this.data = data;
            this.model = model;
            this.purchaseType = purchaseType;
        }
    }

    /// <summary>
    /// Because this class derives from SoldierItemPurchaseEvent, a C# type check for purchase
    /// events also matches failures.
    /// </summary>
    public class SoldierItemPurchaseFailedEvent : SoldierItemPurchaseEvent
    {
        public SoldierPurchaseFailureReason reason;
        /// <summary>
        /// The three-argument overload defaults purchaseType to SoldierPurchaseType.Normal and then
        /// goes through the full constructor.
        /// </summary>
        public SoldierItemPurchaseFailedEvent(ShopItemData data, ShopItemModel model, SoldierPurchaseFailureReason reason) : 
            this(data,model ,reason , SoldierPurchaseType.Normal) { }

        public SoldierItemPurchaseFailedEvent(ShopItemData data, ShopItemModel model, SoldierPurchaseFailureReason reason , SoldierPurchaseType purchaseType) : base(data , model , purchaseType)
        {
            this.reason = reason;
        }
    }
    #endregion
}
