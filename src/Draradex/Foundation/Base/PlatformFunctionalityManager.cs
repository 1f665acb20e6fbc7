/*
 * Gives the platform's app version code as an integer.
 */
namespace Draradex.Foundation.Base
{
    public interface PlatformFunctionalityManager
    {
        int VersionCode();
    }
}
