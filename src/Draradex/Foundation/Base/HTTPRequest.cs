/*
 * Immutable value holding everything needed to send one HTTP request; it is normally filled by the
 * request builder.
 */
using System.Collections.Generic;

namespace Draradex.Foundation.Base
{
    public struct HTTPRequest
    {
        public readonly HTTPRequestType requestType;
        public readonly string path;
        public readonly string body;
        /// <summary>
        /// The fields are readonly, but the dictionaries are references, so their contents can
        /// still change after the request is created.
        /// </summary>
        public readonly Dictionary<string, string> headers;
        public readonly Dictionary<string, string> parameters;

        public HTTPRequest(HTTPRequestType requestType, string path, string body, Dictionary<string, string> headers, Dictionary<string, string> parameters)
        {
            this.requestType = requestType;
            this.path = path;
            this.body = body;
            this.headers = headers;
            this.parameters = parameters;
        }
    }
}
