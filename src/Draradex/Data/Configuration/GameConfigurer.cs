/*
 * Configuration asset holding boss and unit config arrays and passing them to the game through
 * ShallowCopy.
 */
using SeganX;
using UnityEngine;
using UnityEngine.Serialization;
using Draradex;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/GameConfigurer"))]
  public class GameConfigurer : ScriptableConfiguration, Configurer<SeganX.Game>
  {

    /// <summary>
    /// The finder strings only carry attributes naming the arrays to fill from Resources; their own
    /// values are not read in this class.
    /// </summary>
    [AutoFillAssetArray("bossConfigs")]
    public string bossConfigsFinder;
    [AutoFillAssetArray("unitConfigs")]
    public string unitConfigsFinder;

    public BossConfig[] bossConfigs;
    public UnitConfig[] unitConfigs;

    public void Configure(SeganX.Game entity)
    {
      // Each array goes through ShallowCopy on this asset before being assigned to the game.
      entity.bossConfigs = this.ShallowCopy(bossConfigs);
      entity.unitConfigs = this.ShallowCopy(unitConfigs);
    }

    public override void RegisterSelf(ConfigurationManager manager)
    {
      manager.Register<SeganX.Game>(this);
    }

  }

}
