/*
 * Store-facing calls: the store's name and a rating request.
 */
namespace Draradex.Foundation.Base
{
    public interface MarketFunctionalityManager
    {
        string MarketName();
        void RequestRating();
    }
}
