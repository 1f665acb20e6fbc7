// Stand-in for the Unity engine's WWW: a real HTTP request over HttpClient (Unity cannot run here).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly string requestUrl;
        private volatile bool done;
        private string responseText;
        private string errorText;

        // The request starts here: POST when postData is given, GET otherwise.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (request.Content != null)
                            {
                                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                            }
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorText = e.Message;
                done = true;
                return;
            }
            Task.Run(() => Send(request));
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await client.SendAsync(request))
                {
                    responseText = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                errorText = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public string url
        {
            get { return requestUrl; }
        }

        public string text
        {
            get { return done ? responseText ?? string.Empty : string.Empty; }
        }

        public string error
        {
            get { return done ? errorText : null; }
        }
    }
}
