/*
 * Base for server balance parsers. Parse stores the manager and lets the subclass add one
 * DynamicConfigurer per target type. It then runs the subclass's key tree against the JSON and
 * registers every configurer with the manager. Leaves of the tree do not set values directly: they
 * add closures to the configurer for their type, and the manager receives those configurers only
 * in the final step. TryParse is where keys are looked up and failures are logged.
 */
using NiceJson;
using System;
using System.Collections.Generic;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public abstract class BasicConfigParser : ServerBalanceConfigParser
    {

        protected ServerBalanceConfigParseManager configManager;

        /// <summary>
        /// Order matters here. InternalParse needs the configurers from InitialDynamicConfigurers,
        /// and registration comes last so each configurer already holds its actions.
        /// </summary>
        public void Parse(JsonNode data, ServerBalanceConfigParseManager configManager)
        {
            this.configManager = configManager;
            InitialDynamicConfigurers();
            InternalParse(data);
            RegisterDynamicConfigurers();
        }

        private List<ConfigurerHolder> configurerHolders = new List<ConfigurerHolder>();
        /// <summary>
        /// Returns the configurer of the first holder whose type matches T, or null when no
        /// AddConfigurerFor&lt;T&gt; call came before it.
        /// </summary>
        private DynamicConfigurer<T> FindConfigurer<T>()
        {
            foreach (var holder in configurerHolders)
            {
                if (holder.Configurer() is DynamicConfigurer<T>)
                {
                    return holder.Configurer() as DynamicConfigurer<T>;
                }
            }
            return null;
        }
        protected void AddConfigurerFor<T>()
        {
            configurerHolders.Add(new ConfigurerHolder<T>(new DynamicConfigurer<T>()));
        }

        private void RegisterDynamicConfigurers()
        {
            foreach (var holder in configurerHolders)
            {
                holder.RegisterTo(configManager);
            }
        }

        /// <summary>
        /// A missing key is logged and skipped. Exceptions from parseAction are logged rather than
        /// rethrown, so sibling keys are still parsed.
        /// </summary>
        public void TryParse(JsonNode parent, string key, System.Action<JsonNode> parseAction)
        {
            try
            {
                if (parent.ContainsKey(key))
                {
                    parseAction(parent[key]);
                }
                else
                {
                    UnityEngine.Debug.LogErrorFormat("Couldn't find key \"{0}\" in in \"{1}\"  ", key, GetType());
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogErrorFormat("There was some error in processing key \"{0}\" in \"{1}\" \n {2}", key, GetType(), e);
            }
        }

        protected abstract void InternalParse(JsonNode data);
        protected abstract void InitialDynamicConfigurers();

        protected PaseContext Context(string key, ConfigAction config)
        {
            return new PaseContext { key = key, config = config, owner = this };
        }

        protected PaseContext Context(string key, params PaseContext[] children)
        {
            return new PaseContext { key = key, owner = this, children = new List<PaseContext>(children) };
        }

        protected ConfigAction<T> ConfigFor<T>(System.Action<T, JsonNode> configAction)
        {
            return new ConfigAction<T> { configurer = FindConfigurer<T>(), action = configAction };
        }

        /// <summary>
        /// Example: 25 becomes 0.25.
        /// </summary>
        protected static float IntToPercent(int value)
        {
            return (float)value / 100f;
        }
    }
}
