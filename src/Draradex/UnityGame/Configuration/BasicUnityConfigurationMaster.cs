/*
 * An empty ScriptableObject type; UnityConfigurationMasterDelegator derives from it unchanged.
 */
using UnityEngine;

namespace Draradex.UnityGame.Configuration
{
    public class BasicUnityConfigurationMaster : ScriptableObject
    {
    }
}
