/*
 * Asset type, creatable from the Unity Create menu, that supplies the tutorial popup with its
 * steps. RegisterSelf enrolls it for Popup_Tutorial. Configure clones the asset and sets the
 * popup's items to the result of ShallowCopy applied to the clone's steps array.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/TutorialConfigurer")]

    public class TutorialConfigurer : ScriptableConfiguration , Configurer<Popup_Tutorial>
    {

        [AutoFillAssetArray("steps")]
        public string stepsTemp;
        public Tutorial[] steps;

        public void Configure (Popup_Tutorial entity)
        {
            var copy = Instantiate(this);
            entity.items = ShallowCopy(copy.steps);
        }

        public override void RegisterSelf (ConfigurationManager manager)
        {
            manager.Register<Popup_Tutorial>(this);
        }
    }

}
