/*
 * Configuration asset for gift box scoring values and random variables, handed to the model as a
 * clone.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/GiftBoxConfigurer"))]
  public class GiftBoxConfigurer : ScriptableConfiguration, Configurer<GiftBoxModel>
  {
    /// <summary>
    /// FormerlySerializedAs keeps data saved under the old name maxScore loading into this field.
    /// </summary>
    [FormerlySerializedAs("maxScore")] public int baseGenerationScore;

    public int buyFromShopScore;

    public int generateUnitScore;

    public float[] randomVar;
    public void Configure(GiftBoxModel entity)
    {
      // Instantiate clones this ScriptableObject, so changes the model makes to its config don't
      // alter the asset.
      entity.SetConfig(Instantiate(this));
    }

    public override void RegisterSelf(ConfigurationManager manager)
    {
      manager.Register<GiftBoxModel>(this);
    }
  }

}
