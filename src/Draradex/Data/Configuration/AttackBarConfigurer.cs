/*
 * Configuration asset for attack bar strategies that chooses which base maximum to apply from the
 * strategy's runtime type.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/AttackBarConfigurer"))]
  public class AttackBarConfigurer : ScriptableConfiguration, Configurer<AttackBarStrategy>
  {

    public int baseMaxValueByMerge;
    public int baseMaxValueByTime;

    //Fields are only for MergeStrategy
    public int addedValueToMaxAfterAttack;
    public int mergeScore;

    public int minimumFulffillLevel;

    /// <summary>
    /// Any AttackBarStrategyByMerge, subclasses included, gets baseMaxValueByMerge plus the two
    /// merge-only fields; every other strategy gets baseMaxValueByTime only. Example: with 100 by
    /// merge and 60 by time, a merge strategy ends with 100 and any other with 60.
    /// </summary>
    public void Configure(AttackBarStrategy entity)
    {
      if (entity is AttackBarStrategyByMerge)
      {
        entity.baseMaxValue = baseMaxValueByMerge;
        entity.As<AttackBarStrategyByMerge>().addedValueToMaxAfterAttack = addedValueToMaxAfterAttack;
        entity.As<AttackBarStrategyByMerge>().mergeScore = mergeScore;
      }
      else
      {
        entity.baseMaxValue = baseMaxValueByTime;
      }

      // Set after the branch, so both kinds of strategy get the same minimum level.
      entity.minimumFullfillLevel = minimumFulffillLevel;
    }

    public override void RegisterSelf(ConfigurationManager manager)
    {
      manager.Register<AttackBarStrategy>(this);
    }
  }

}
