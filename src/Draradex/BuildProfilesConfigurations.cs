/*
 * ScriptableObject asset that maps each market build target to the array of configuration assets
 * used for it, alongside one master configuration.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using Draradex.UnityGame;
using Draradex.UnityGame.Configuration;

namespace Draradex
{
    [CreateAssetMenu(fileName = "BuildProfilesConfigurations", menuName = ("Draradex/Configuration/BuildProfilesConfiguration"))]
    public class BuildProfilesConfigurations : ScriptableObject
    {

        public BasicUnityConfigurationMaster masterConfiguration;

        [Serializable]
        public class BuildProfileConfig
        {
            public MarketBuildTarget profileTarget;
            public ScriptableConfiguration[] configurations;
        }

        public BuildProfileConfig[] buildConfigs;

        /// <summary>
        /// Scans buildConfigs in order and returns the configurations of the first entry whose
        /// target equals the argument, so a later duplicate target is never reached; returns null,
        /// not an empty sequence, when nothing matches.
        /// </summary>
        public IEnumerable<ScriptableConfiguration> ConfigsFor(MarketBuildTarget target)
        {

            foreach(BuildProfileConfig config in buildConfigs)
            {
                if (config.profileTarget.Equals(target))
                {
                    return config.configurations;
                }
            }
            return null;
        }

    }
}
