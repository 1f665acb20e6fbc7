using System;
using System.Collections.Generic;
using Draradex.Foundation;

namespace Draradex.BaseGame.Configuration
{
    /// <summary>
    /// Keeps one configurer per type, keyed by typeof(T) exactly: an entity is configured by the
    /// configurer registered for the type it is passed as, not for its base types.
    /// </summary>
    public class ConfigurationManager : Service
    {
        private readonly Dictionary<Type, object> configurers = new Dictionary<Type, object>();

        /// <summary>
        /// A second configurer for the same type replaces the first.
        /// </summary>
        public void Register<T>(Configurer<T> configurer)
        {
            configurers[typeof(T)] = configurer;
        }

        /// <summary>
        /// Returns null when no configurer is registered for T.
        /// </summary>
        public Configurer<T> FindConfigurer<T>()
        {
            object configurer;
            if (configurers.TryGetValue(typeof(T), out configurer))
            {
                return (Configurer<T>)configurer;
            }
            return null;
        }

        public void RemoveConfigurer<T>()
        {
            configurers.Remove(typeof(T));
        }

        /// <summary>
        /// With no configurer registered for T, the entity is left as it is.
        /// </summary>
        public void Configure<T>(T entity)
        {
            var configurer = FindConfigurer<T>();
            if (configurer != null)
            {
                configurer.Configure(entity);
            }
        }
    }
}
