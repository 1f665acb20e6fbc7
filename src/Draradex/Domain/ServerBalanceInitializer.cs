/*
 * Requests the balance config from the server and applies it through a fresh
 * ServerBalanceConfigParseManager, then signals the caller. The last applied payload is kept, so
 * when a request fails the same data is parsed again. With nothing cached, the callback still runs
 * with no config applied, so each outcome ends in one call to the stored callback.
 */
using System;
using NiceJson;
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class ServerBalanceInitializer : Service
    {
        private ServerConnection serverConnection;
        private ConfigurationManager configurationManager;

        private Action onDataInitializedCallback;
        private JsonObject lastBalanceConfigData;
        /// <summary>
        /// This stays 0 until a payload is parsed. A parsed payload without "configVersion" sets it
        /// to -1.
        /// </summary>
        private int balanceConfigVersion;

        public ServerBalanceInitializer()
        {
            this.serverConnection = ServiceLocator.Find<ServerConnection>();
            this.configurationManager = ServiceLocator.Find<ConfigurationManager>();
        }

        public JsonObject LastBalanceConfigData()
        {
            return lastBalanceConfigData;
        }

        public void SetLastBalanceConfigData(JsonObject balanceConfigData)
        {
            lastBalanceConfigData = balanceConfigData;
        }

        public void InitializeServerData(Action onInitializedCallback)
        {
            // The callback is stored before the request because the failure path reaches it
            // through OnConnectionFailure.
            this.onDataInitializedCallback = onInitializedCallback;

            ServiceLocator
                .Find<ServerCommunicationManager>()
                .RequestBalanceConfig(
                    ServiceLocator.Find<UserCohortAssignmentManager>().AssignedCohortVersion(),
                    ParseConfigData,
                    OnConnectionFailure);
        }

        public void SetBalanceConfigVersion(int version)
        {
            balanceConfigVersion = version;
        }

        public int BalanceConfigVersion()
        {
            return balanceConfigVersion;
        }

        void OnConnectionFailure()
        {
            TryRestoreLastBalanceConfigData();
        }

        private void TryRestoreLastBalanceConfigData()
        {
            Debug.Log("TryRestoreLastBalanceConfigData");

            // The cached data comes from an earlier parse or from SetLastBalanceConfigData.
            if (lastBalanceConfigData != null)
            {
                ParseConfigData(lastBalanceConfigData);
            }
            else
            {
                onDataInitializedCallback.Invoke();
            }
        }

        private void ParseConfigData(JsonObject configData)
        {
            // The payload is cached before parsing so that a later failed request can reapply it.
            lastBalanceConfigData = configData;
            // Parse writes the version back through SetBalanceConfigVersion, so the log below
            // shows the new value.
            new ServerBalanceConfigParseManager().Parse(configData, configurationManager, this);

            Debug.Log("Config Version: " + balanceConfigVersion);

            onDataInitializedCallback.Invoke();
        }
    }
}
