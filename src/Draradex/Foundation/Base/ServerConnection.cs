/*
 * Sends an HTTPRequest, returning the answer text or calling onFailure.
 */
using System;

namespace Draradex.Foundation.Base
{
    public interface ServerConnection
    {
        void Request(HTTPRequest request, Action<string> onSuccess, Action onFailure);
    }
}
