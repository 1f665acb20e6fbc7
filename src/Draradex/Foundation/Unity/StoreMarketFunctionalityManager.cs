using Draradex.Foundation.Base;
using Draradex.UnityGame;

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// The store the build is made for: its name and its rating page.
    /// </summary>
    public class StoreMarketFunctionalityManager : MarketFunctionalityManager, Service
    {
        private MarketBuildTarget buildTarget;

        public StoreMarketFunctionalityManager(MarketBuildTarget buildTarget)
        {
            this.buildTarget = buildTarget;
        }

        public string MarketName()
        {
            return buildTarget.ToString();
        }

        public void RequestRating()
        {
            AppStore.OpenRatingPage(MarketName());
        }
    }
}
