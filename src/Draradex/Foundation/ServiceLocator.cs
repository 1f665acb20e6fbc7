using System;
using System.Collections.Generic;

namespace Draradex.Foundation
{
    /// <summary>
    /// Keeps one service per exact type key; a service is found only under the type it was
    /// registered with, not under its base types.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            Register(typeof(T), service);
        }

        /// <summary>
        /// A second service under the same key replaces the first.
        /// </summary>
        public static void Register(Type key, object service)
        {
            services[key] = service;
        }

        public static T Find<T>()
        {
            object service;
            if (services.TryGetValue(typeof(T), out service))
            {
                return (T)service;
            }
            return default(T);
        }

        public static void Clear()
        {
            services.Clear();
        }
    }
}
