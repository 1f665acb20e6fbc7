namespace Draradex.Foundation.Base
{
    public class FakeServerConnection : ServerConnection, Service
    {
        public string configsResponse;
        public string cohortResponse;

        public FakeServerConnection()
        {
            ServiceLocator.Find<Draradex.BaseGame.Configuration.ConfigurationManager>().Configure(this);
        }
    }
}
