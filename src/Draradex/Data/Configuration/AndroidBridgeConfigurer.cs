/*
 * Configuration asset that hands its list of in-app purchase product descriptions to the
 * AndroidBridge.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/AndroidBridgeConfigurer"))]
  public class AndroidBridgeConfigurer : ScriptableConfiguration, Configurer<AndroidBridge>
  {
    public AndroidBridge.ProductInfo[] IAPProducts;

    public void Configure(AndroidBridge entity)
    {
      // Assigns the array itself, not a copy, so the bridge and this asset share one array.
      entity.productsInfo = IAPProducts;
    }

    public override void RegisterSelf(ConfigurationManager manager)
    {
      manager.Register<AndroidBridge>(this);
    }

  }

}
