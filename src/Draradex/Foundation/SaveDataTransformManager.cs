/*
 * Brings stored save data up to the current format. It reads the saved version number (0 when none
 * is stored) and passes it to every registered transformer in the order they were added. It then
 * stores the current version. The constructor hands the instance to the configuration manager,
 * which is where the version and transformers can be supplied.
 */
using System.Collections.Generic;

namespace Draradex.Foundation
{
    public class SaveDataTransformManager
    {
        private int currentSaveDataVersion;
        private List<SaveDataTransformer> saveDataTransformers = new List<SaveDataTransformer>();


        public SaveDataTransformManager()
        {
            ServiceLocator.Find<Draradex.BaseGame.Configuration.ConfigurationManager>().Configure(this);
        }

        public void SetCurrentSaveDataVersion(int version)
        {
            currentSaveDataVersion = version;
        }

        public void AddSaveDataTransformer(SaveDataTransformer saveDataTransformer)
        {
            saveDataTransformers.Add(saveDataTransformer);
        }

        public void Transform()
        {
            // Each transformer gets the same starting version, not one updated by earlier
            // transformers.
            var version = SeganX.PlayerPrefsEx.GetInt("SaveVersion", 0);
            foreach(var transformer in saveDataTransformers)
            {
                transformer.Transform(version);
            }

            //Update version
            SeganX.PlayerPrefsEx.SetInt("SaveVersion", currentSaveDataVersion);
        }
    }
}
