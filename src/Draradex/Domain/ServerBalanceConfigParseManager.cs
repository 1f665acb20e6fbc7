/*
 * Applies a server balance payload to the configuration manager. Parse records the manager, passes
 * the config version to the initializer, then runs each registered parser over the "configs"
 * object. Parsers call back into AddConfigurer, which merges their configurer with the one already
 * registered for that type by way of a composite.
 */
using System;
using System.Collections.Generic;
using NiceJson;
using UnityEngine;
using Draradex.BaseGame.Configuration;

namespace Draradex.Domain
{
    public class ServerBalanceConfigParseManager
    {
        private List<ServerBalanceConfigParser> configParsers = new List<ServerBalanceConfigParser>();
        /// <summary>
        /// Parse sets this before any parser runs, because AddConfigurer reads it when parsers call
        /// back.
        /// </summary>
        private ConfigurationManager configManager;

        public ServerBalanceConfigParseManager()
        { 
            InitParsers();
        }

        private void InitParsers()
        {
            Register(new GiftBoxConfigParser());
            Register(new AdvertisementConfigParser());
            Register(new RoyalCourierConfigParser());
            Register(new MinLevelsBalanceConfigParser());
        }

        private void Register(ServerBalanceConfigParser parser)
        {
            configParsers.Add(parser);
        }

        public void Parse(
            JsonObject data, 
            ConfigurationManager configManager, 
            ServerBalanceInitializer balanceInitializer)
        {
            this.configManager = configManager;

            // The version is read outside any try, so a non-numeric "configVersion" string throws
            // out of Parse before any config is parsed.
            TryParseConfigVersion(data, balanceInitializer);
            TryParseConfigs(data);
        }

        void TryParseConfigVersion(JsonObject data, ServerBalanceInitializer balanceInitializer)
        {
            int configVersion = -1;
            if (data.ContainsKey("configVersion"))
            {
                configVersion = int.Parse((string)data["configVersion"]);
            }

            balanceInitializer.SetBalanceConfigVersion(configVersion);
        }

        void TryParseConfigs(JsonObject data)
        {
            try
            {
                // A missing "configs" key throws here and is only logged, so no parser runs.
                JsonObject configs = data["configs"].As<JsonObject>();

                foreach (var parser in configParsers)
                {
                    TryParse(parser, configs);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        void TryParse(ServerBalanceConfigParser parser, JsonNode data)
        {
            // Catching each parser separately keeps one malformed section from stopping the
            // parsers after it.
            try
            {
                parser.Parse(data, this);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Error parsing config for {0} : {1}", parser.GetType(), e);
            }
        }

        public void AddConfigurer<T>(Configurer<T> configurer)
        {
            // Example: adding B while A is registered replaces A with a composite of A then B.
            // Adding C next appends to that composite, giving A, B, C.
            var existingConfigurer = configManager.FindConfigurer<T>();
            if (existingConfigurer is CompositeConfigurer<T>)
            {
                existingConfigurer.As<CompositeConfigurer<T>>().AddConfigurer(configurer);
            }
            else
            {
                var newConfigurer = new CompositeConfigurer<T>();
                newConfigurer.AddConfigurer(existingConfigurer);
                newConfigurer.AddConfigurer(configurer);

                configManager.RemoveConfigurer<T>();
                configManager.Register<T>(newConfigurer);
            }
        }
    }
}
