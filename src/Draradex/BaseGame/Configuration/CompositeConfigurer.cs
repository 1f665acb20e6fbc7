/*
 * Fans one Configure call out to every added Configurer<T>, and can register itself with a
 * ConfigurationManager.
 */
using System.Collections.Generic;

namespace Draradex.BaseGame.Configuration
{
    public class CompositeConfigurer<T> : Configurer<T>, Configurer
    {

        private List<Configurer<T>> configurers = new List<Configurer<T>>();

        public void AddConfigurer(Configurer<T> configurer)
        {
            configurers.Add(configurer);
        }

        public void Configure(T entity)
        {
            // Children run in the order they were added, so a later configurer can overwrite what
            // an earlier one set.
            foreach(var configurer in configurers)
            {
                configurer.Configure(entity);
            }
        }

        public void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register(this);
        }

    }
}
