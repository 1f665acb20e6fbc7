using System;
using System.Collections.Generic;
using Draradex;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;

/// <summary>
/// Shows ads of the Tabligh network, falling back to the Tapsell network when Tabligh has no ad
/// for the slot. Ad slots are looked up by their index; every result is also sent as an event.
/// </summary>
public class TablighManager : AdvertismentPlayer, Service
{
    private static TablighManager lastCreated;

    public List<AdInfo> taplighAdInfos = new List<AdInfo>();
    public List<AdInfo> tapsellAdInfos = new List<AdInfo>();

    public readonly HashSet<int> cachedAds = new HashSet<int>();

    private bool isShowingAd;

    public TablighManager()
    {
        CommonServices.ConfigurationManager().Configure(this);
        lastCreated = this;
    }

    /// <summary>
    /// Name of an ad slot for reports, "&lt;AdType&gt;_&lt;index&gt;", from the last created
    /// manager's Tabligh slots; empty for an unknown slot or when no manager exists.
    /// </summary>
    public static string GetAdUnitName(int index)
    {
        if (lastCreated == null)
        {
            return string.Empty;
        }
        var info = lastCreated.taplighAdInfos.Find(i => i.index == index);
        return info == null ? string.Empty : info.type + "_" + index;
    }

    public void CacheAd(int index)
    {
        cachedAds.Add(index);
    }

    public void Init()
    {
    }

    public bool IsShowingAd()
    {
        return isShowingAd;
    }

    public string PlayerName()
    {
        return "Tabligh";
    }

    public void RequestAd(int index, Action onSuccess, Action<AdRequestFailedReason> onFailure)
    {
        isShowingAd = true;
        Show("Tabligh", taplighAdInfos, index, () => OnSuccess(index, onSuccess),
            () => Show("Tapsell", tapsellAdInfos, index, () => OnSuccess(index, onSuccess), () => OnFailure(index, onFailure)));
    }

    private void Show(string network, List<AdInfo> adInfos, int index, Action onCompleted, Action onNoAd)
    {
        var info = adInfos.Find(i => i.index == index);
        if (info == null || string.IsNullOrEmpty(info.id))
            onNoAd();
        else
            AdNetwork.ShowAd(network, info.id, onCompleted, onNoAd);
    }

    // The event is sent before the caller's callback, so events keep the order of the results.
    private void OnSuccess(int index, Action onSuccess)
    {
        isShowingAd = false;
        CommonServices.EventManager().Propagate(new AdvertismentPlayerCompletedEvent(PlayerName(), index), this);
        onSuccess();
    }

    private void OnFailure(int index, Action<AdRequestFailedReason> onFailure)
    {
        isShowingAd = false;
        CommonServices.EventManager().Propagate(new AdvertismentPlayerFailedEvent(PlayerName(), index, AdRequestFailedReason.NoAd), this);
        onFailure(AdRequestFailedReason.NoAd);
    }
}
