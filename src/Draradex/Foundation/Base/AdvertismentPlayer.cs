/*
 * Plays ads by index; callers such as AttackManager grant rewards only in RequestAd's onSuccess.
 */
using System;

namespace Draradex.Foundation.Base
{
    public interface AdvertismentPlayer
    {
        void CacheAd(int index);
        void Init();
        bool IsShowingAd();
        string PlayerName();
        void RequestAd(int index, Action onSuccess, Action<AdRequestFailedReason> onFailure);
    }
}
