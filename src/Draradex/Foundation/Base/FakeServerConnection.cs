/*
 * Stands in for a server connection by answering requests from two preset strings, chosen by path.
 * The constructor passes the instance to the configuration manager, and both callbacks run
 * synchronously inside Request.
 */
using System;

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

        public void Request(HTTPRequest request, Action<string> onSuccess, Action onFailure)
        {
            // The path "register" returns cohortResponse and "data" returns configsResponse. Any
            // other path gives null, which takes the failure callback, as does an empty preset.
            var response = request.path == "register" ? cohortResponse : request.path == "data" ? configsResponse : null;
            if (string.IsNullOrEmpty(response))
                onFailure();
            else
                onSuccess(response);
        }
    }
}
