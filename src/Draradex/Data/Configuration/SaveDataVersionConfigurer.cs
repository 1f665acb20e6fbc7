/*
 * Asset type, creatable from the Unity Create menu with a default file name, that stores the
 * current save data version number. RegisterSelf enrolls it with the configuration manager for
 * SaveDataTransformManager. Configure hands that version number to the transform manager.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/SaveDataVersionConfigurer", fileName = "SaveDataVersionConfiguration")]
    public class SaveDataVersionConfigurer : ScriptableConfiguration, Configurer<SaveDataTransformManager>
    {
        public int currentSaveDataVersion;
        public void Configure(SaveDataTransformManager entity)
        {
            entity.SetCurrentSaveDataVersion(currentSaveDataVersion);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<SaveDataTransformManager>(this);
        }
    }

}
