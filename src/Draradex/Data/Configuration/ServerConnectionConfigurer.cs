/*
 * Asset type, creatable from the Unity Create menu, that holds a server domain and a timeout for
 * RealServerConnection. RegisterSelf enrolls it with the configuration manager. Configure passes
 * serverDomain to SetBaseURL and timeOut to SetTimeOut.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Unity;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/ServerConnectionConfigurer")]
    public class ServerConnectionConfigurer : ScriptableConfiguration, Configurer<RealServerConnection>
    {
        public string serverDomain;
        public float timeOut;

        public void Configure(RealServerConnection entity)
        {
            entity.SetBaseURL(serverDomain);
            entity.SetTimeOut(timeOut);
        }


        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<RealServerConnection>(this);
        }
    }
}
