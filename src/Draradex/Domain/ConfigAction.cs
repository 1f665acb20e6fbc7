/*
 * Binds a JSON leaf to a typed configurer. Execute captures the node in a closure and hands it
 * over, so value conversion happens later, outside TryParse.
 */
using NiceJson;
using System;
using Draradex.BaseGame.Configuration;

namespace Draradex.Domain
{
    [Serializable]
    public class ConfigAction<T> : ConfigAction
    {
        public Action<T, JsonNode> action;
        public DynamicConfigurer<T> configurer;

        public ConfigAction()
        {
        }

        public void Execute(JsonNode data)
        {
            configurer.AddConfigAction(e => action(e, data));
        }
    }
}
