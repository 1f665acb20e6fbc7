/*
 * Shop prices per shop state, as text or decimal, and a discount switch.
 */
namespace Draradex.Foundation.Base
{
    public interface PurchaseManager
    {
        string CurrentPriceTagFor(int shopState);
        decimal CurrentPriceFor(int shopState);
        void SetDiscountActive(bool active);
        bool IsDiscountActive();
    }
}
