using System;
using System.Collections.Generic;

namespace Draradex.BaseGame.Configuration
{
    /// <summary>
    /// Configures with actions added at run time (e.g. from the server balance), run in the order
    /// added.
    /// </summary>
    public class DynamicConfigurer<T> : Configurer<T>, Configurer
    {
        private readonly List<Action<T>> configActions = new List<Action<T>>();

        public void AddConfigAction(Action<T> configAction)
        {
            configActions.Add(configAction);
        }

        public void Configure(T entity)
        {
            foreach (var configAction in configActions)
            {
                // A server value is converted only here, so a bad one fails its own action and the
                // others still apply, as the balance parsers promise.
                try
                {
                    configAction(entity);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }
}
