/*
 * Reason passed to RequestAd's failure callback: no ad, or player cancelled.
 */
namespace Draradex.Foundation.Base
{
    public enum AdRequestFailedReason
    {
        NoAd,
        PlayerCanceled
    }
}
