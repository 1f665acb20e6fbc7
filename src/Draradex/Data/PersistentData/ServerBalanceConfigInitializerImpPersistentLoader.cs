/*
 * Stores the last balance config JSON object of a ServerBalanceInitializer in PlayerPrefsEx under
 * a fixed key. Load parses the stored string with NiceJson and hands the resulting JsonObject to
 * the initializer. Save serializes the initializer's current object back under that key.
 */
using NiceJson;
using SeganX;
using UnityEngine;

using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Data.PersistentData
{
    public class ServerBalanceConfigInitializerImpPersistentLoader : PersistentDataLoader
    {
        const string key = "BalanceConfigData";

        ServerBalanceInitializer balanceInitializer;



        public ServerBalanceConfigInitializerImpPersistentLoader(ServerBalanceInitializer balanceInitializer)
        {
            this.balanceInitializer = balanceInitializer;
        }

        public void Load()
        {
            var dataJson = PlayerPrefsEx.GetString(key, null);

            // If the read returns null, parsing is skipped and the initializer keeps whatever data
            // it already has.
            if (dataJson != null)
            {
                balanceInitializer.SetLastBalanceConfigData(JsonNode.ParseJsonString(dataJson).As<JsonObject>());
            }



        }

        void PersistentDataLoader.Save()
        {
            var data = balanceInitializer.LastBalanceConfigData();

            // A null object writes nothing, so any previously stored string stays as it is.
            if (data != null)
                PlayerPrefsEx.SetString(key, data.ToJsonString());
        }
    }

}
