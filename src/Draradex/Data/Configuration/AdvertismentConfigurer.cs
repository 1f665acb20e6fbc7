/*
 * Configuration asset that holds one shared ad table and feeds it to three ad back ends. Each
 * Configure picks the id column for its own back end and turns every row into an AdInfo, while
 * AdMob and Unity also receive an app id.
 */
using System.Collections.Generic;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Unity;
using Draradex.UnityGame.Configuration;
using UnityEngine;

namespace Draradex.Data.Configuration
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/AdvertismentConfigurer"))]
  public class AdvertismentConfigurer : ScriptableConfiguration, Configurer<AdMobAdvertismentPlayer>,
    Configurer<UnityAdvertismentPlayer>,
    Configurer<TablighManager>
  {
    /// <summary>
    /// One row per ad slot; index and type are shared by all back ends, while each back end reads
    /// only its own id field.
    /// </summary>
    [System.Serializable]
    public struct AdInfo
    {
      public string optionalName;
      public int index;
      public string adMobId;
      public string unityId;
      public string tapsellId;
      public string taplighId;
      public AdType type;
    }
    [System.Serializable]
    public struct AdMobSpecificSettings
    {
      public string appId;
      public bool enableTestDevices;
      public string[] testDevices;
    }
    [System.Serializable]
    public struct UnityAdSpecificSettings
    {
      public string appId;
    }

    public AdInfo[] ads;
    public AdMobSpecificSettings admobSettings;
    public UnityAdSpecificSettings unityAdSettings;

    public void Configure(AdMobAdvertismentPlayer entity)
    {
      entity.SetAppID(admobSettings.appId);

      foreach(AdInfo info in ads)
      {
        entity.AddAdInfo(new Foundation.Unity.AdInfo(info.index, info.adMobId, info.type));
      }

      // The setter is called in both branches, with an empty list when test devices are disabled,
      // so the testDevices array is ignored unless the flag is on.
      if(admobSettings.enableTestDevices)
        entity.SetTestDevices(admobSettings.testDevices);
      else
        entity.SetTestDevices(new List<string>());

    }

    public void Configure(UnityAdvertismentPlayer entity)
    {
      foreach (AdInfo info in ads)
      {
        entity.AddAdInfo(new Foundation.Unity.AdInfo(info.index, info.unityId, info.type));
      }

      entity.SetAppID(unityAdSettings.appId);
    }

    /// <summary>
    /// Registers under all three back-end types this class configures.
    /// </summary>
    public override void RegisterSelf(ConfigurationManager manager)
    {
      manager.Register<AdMobAdvertismentPlayer>(this);
      manager.Register<UnityAdvertismentPlayer>(this);
      manager.Register<TablighManager>(this);
    }

    /// <summary>
    /// Fills the Tapligh and Tapsell lists from the same row, so each row yields one entry in each
    /// list with the same index and type but a different id.
    /// </summary>
    public void Configure(TablighManager entity)
    {
      foreach(AdInfo info in ads)
      {
        entity.taplighAdInfos.Add(new Foundation.Unity.AdInfo(info.index, info.taplighId, info.type));
        entity.tapsellAdInfos.Add(new Foundation.Unity.AdInfo(info.index, info.tapsellId, info.type));
      }
    }
  }
}
