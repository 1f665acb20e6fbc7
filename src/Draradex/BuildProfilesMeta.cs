/*
 * Asset holding per-target build metadata (product name, scripting symbol and configuration list),
 * with a lookup by target and a gather of every profile's symbol.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using Draradex.UnityGame;
using Draradex.UnityGame.Configuration;

namespace Draradex
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/BuildProfilesMeta"))]
  public class BuildProfilesMeta : ScriptableObject
  {

    [Serializable]
    public class BuildProfileMeta
    {
      public MarketBuildTarget profileTarget;
      public string productName;
      public string ScriptingSymbol;
      public ScriptableConfiguration[] configurations;
    }

    public BuildProfileMeta[] buildProfiles;

    /// <summary>
    /// Linear scan where the first entry with an equal target wins; null when no entry matches.
    /// </summary>
    public BuildProfileMeta ProfileFor(MarketBuildTarget target)
    {
      foreach (BuildProfileMeta meta in buildProfiles)
      {
        if (meta.profileTarget.Equals(target))
        {
          return meta;
        }
      }

      return null;
    }

    /// <summary>
    /// Collects one symbol per profile in array order, keeping duplicates and null or empty values,
    /// so the list length equals the number of profiles.
    /// </summary>
    public List<string> ProfileSymbols()
    {
      var symbols = new List<string>();
      foreach (var profileMeta in buildProfiles)
      {
        symbols.Add(profileMeta.ScriptingSymbol);
      }

      return symbols;
    }
  }
}
