/*
 * Asset type, creatable from the Unity Create menu, that holds the game link and the image used
 * for social sharing. RegisterSelf enrolls it with the configuration manager for
 * SocialSharingManager. Configure passes the link string and the Texture2D to that manager's
 * setters.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Data.PersistentData;
using Draradex.Domain;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/SocialSharingManagerConfigurer")]
    public class SocialSharingManagerConfigurer : ScriptableConfiguration , Configurer<SocialSharingManager>
    {

        public string gameLink;
        public Texture2D shareImage;

        public void Configure(SocialSharingManager entity)
        {
            entity.SetGameLink(gameLink);
            entity.SetShareImage(shareImage);
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<SocialSharingManager>(this);
        }
    }

}
