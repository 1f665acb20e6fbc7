using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Base;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    /// <summary>
    /// Asset with the answers the offline server connection gives, when the services list names it
    /// as the ServerConnection.
    /// </summary>
    [CreateAssetMenu(menuName = "Draradex/Configuration/FakeServerConnectionConfigurer")]
    public class FakeServerConnectionConfigurer : ScriptableConfiguration, Configurer<FakeServerConnection>
    {
        public string cohortResponse;
        public string configsResponse;

        public void Configure(FakeServerConnection entity)
        {
            entity.cohortResponse = cohortResponse;
            entity.configsResponse = configsResponse;
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<FakeServerConnection>(this);
        }
    }
}
