using System.Globalization;
using Draradex.Foundation.Base;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// Prices of the pack shop; shop state s is the pack at index s of the shop model's packs.
    /// </summary>
    public class StorePurchaseManager : PurchaseManager, Service
    {
        private bool isDiscountActive;

        /// <summary>
        /// While the special offer's discount is on, every pack costs half.
        /// </summary>
        public decimal CurrentPriceFor(int shopState)
        {
            decimal price = global::Base.gameManager.shopModel.PackConfigs()[shopState].price;
            if (isDiscountActive)
            {
                price /= 2;
            }
            return price;
        }

        public string CurrentPriceTagFor(int shopState)
        {
            return CurrentPriceFor(shopState).ToString(CultureInfo.InvariantCulture) + " $";
        }

        public void SetDiscountActive(bool active)
        {
            isDiscountActive = active;
        }

        public bool IsDiscountActive()
        {
            return isDiscountActive;
        }
    }
}
