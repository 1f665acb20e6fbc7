/*
 * Reads royalCourierConfigs into StateManager's game config. Minute values are converted to
 * seconds, and the session count is passed through unchanged.
 */
using NiceJson;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class RoyalCourierConfigParser : BasicConfigParser
    {
        override protected void InitialDynamicConfigurers()
        {
            AddConfigurerFor<StateManager>();
        }

        override protected void InternalParse(JsonNode data)
        {
            // minPassedTimeMinutes appears twice, but once under generationValues and once under
            // removeValues, so each path sets a different field.
            Context("royalCourierConfigs",
                Context("generationValues",
                    Context("minPassedTimeMinutes", ConfigFor<StateManager>((e, d) => e.GameConfig().royalCourierGenerateTime = MinutesToSeconds((int)d)))
                ),
                Context("removeValues",
                    Context("minPassedTimeMinutes", ConfigFor<StateManager>((e, d) => e.GameConfig().royalCourierExpirationTime = MinutesToSeconds((int)d))),
                    Context("minPassedSessions", ConfigFor<StateManager>((e, d) => e.GameConfig().royalCourierLiveTimeSession = (int)d))
                )
            ).ExecuteOn(data);
        }


        /// <summary>
        /// Example: 5 minutes gives 300 seconds.
        /// </summary>
        private static int MinutesToSeconds(int minutes)
        {
            return minutes * 60;
        }
    }
}
