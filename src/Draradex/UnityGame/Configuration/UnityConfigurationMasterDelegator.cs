/*
 * Adds nothing to BasicUnityConfigurationMaster; it is only a distinct asset type.
 */
namespace Draradex.UnityGame.Configuration
{
    public class UnityConfigurationMasterDelegator : BasicUnityConfigurationMaster
    {
    }
}
