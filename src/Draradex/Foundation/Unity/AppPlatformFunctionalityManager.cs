using Draradex.Foundation.Base;

namespace Draradex.Foundation.Unity
{
    public class AppPlatformFunctionalityManager : PlatformFunctionalityManager, Service
    {
        /// <summary>
        /// Version code of this build, sent to the server with every request.
        /// </summary>
        private const int versionCode = 1;

        public int VersionCode()
        {
            return versionCode;
        }
    }
}
