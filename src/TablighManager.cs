using System;
using System.Collections.Generic;
using Draradex;
using Draradex.Foundation.Unity;

/// <summary>
/// Shows ads of the Tabligh network, falling back to the Tapsell network when Tabligh has no ad
/// for the slot (see NetworkAdvertismentPlayer).
/// </summary>
public class TablighManager : NetworkAdvertismentPlayer
{
    private static TablighManager lastCreated;

    public List<AdInfo> taplighAdInfos = new List<AdInfo>();
    public List<AdInfo> tapsellAdInfos = new List<AdInfo>();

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

    public override string PlayerName()
    {
        return "Tabligh";
    }

    protected override void Show(int index, Action onCompleted, Action onNoAd)
    {
        Show("Tabligh", taplighAdInfos, index, onCompleted,
            () => Show("Tapsell", tapsellAdInfos, index, onCompleted, onNoAd));
    }
}
