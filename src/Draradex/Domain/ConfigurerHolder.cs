/*
 * Wraps a DynamicConfigurer<T> so a non-generic list can hold configurers of different types,
 * while RegisterTo still calls the manager's generic AddConfigurer<T> with the right T.
 */
using Draradex.BaseGame.Configuration;

namespace Draradex.Domain
{
    public class ConfigurerHolder<T> : ConfigurerHolder
    {
        DynamicConfigurer<T> dynamicConfigurer;

        public ConfigurerHolder(DynamicConfigurer<T> dynamicConfigurer)
        {
            this.dynamicConfigurer = dynamicConfigurer;
        }

        public Configurer Configurer()
        {
            return dynamicConfigurer;
        }

        public void RegisterTo(ServerBalanceConfigParseManager manager)
        {
            manager.AddConfigurer<T>(dynamicConfigurer);
        }
    }
}
