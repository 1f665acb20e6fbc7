/*
 * Collects request settings through chained setters, each returning the same builder, and turns
 * them into an HTTPRequest on Build. Unset type, path and body keep their default values.
 */
using System.Collections.Generic;

namespace Draradex.Foundation.Base
{
    public class HTTPRequestBuilder
    {
        private HTTPRequestType requestType;
        private string path;
        private string body;
        /// <summary>
        /// Both dictionaries start empty, so a request built without headers or parameters gets
        /// empty collections rather than null.
        /// </summary>
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        public HTTPRequestBuilder()
        {
        }

        public HTTPRequestBuilder SetType(HTTPRequestType type)
        {
            requestType = type;
            return this;
        }

        public HTTPRequestBuilder SetPath(string path)
        {
            this.path = path;
            return this;
        }

        public HTTPRequestBuilder SetBody(string body)
        {
            this.body = body;
            return this;
        }

        public HTTPRequestBuilder AddHeader(string key, string value)
        {
            // Indexer assignment means a repeated key replaces the earlier value instead of
            // throwing.
            headers[key] = value;
            return this;
        }   

        public HTTPRequestBuilder AddParameter(string key, string value)
        {
            parameters[key] = value;
            return this;
        }

        /// <summary>
        /// The builder's own dictionaries are passed in, so headers or parameters added after Build
        /// also appear in requests already built.
        /// </summary>
        public HTTPRequest Build()
        {
            return new HTTPRequest(requestType, path, body, headers, parameters);
        }
    }
}
