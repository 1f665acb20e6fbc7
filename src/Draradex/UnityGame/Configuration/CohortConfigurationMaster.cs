/*
 * Configuration asset, created from the Assets menu, that holds a cohort's id, name and multiline
 * description.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Draradex.UnityGame.Configuration
{
    [CreateAssetMenu(fileName = "CohortConfigurationMaster", menuName = "Draradex/Configuration/CohortConfigurationMaster")]
    public class CohortConfigurationMaster : UnityConfigurationMasterDelegator
    {
        /// <summary>
        /// Keeps values saved under the old field name version.
        /// </summary>
        [FormerlySerializedAs("version")]
        public int id;
        public string name;

        [Multiline]
        public string description;
    }
}
