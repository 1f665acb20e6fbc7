/*
 * Sends HTTP requests to a configured server and reports results through callbacks. Request builds
 * a TimeoutableWWW from the HTTPRequest, with the body as UTF-8 for POST and a query string for
 * GET. It applies the current timeout and hands a Connecting coroutine to the Clock service, which
 * drives the request until the download finishes or times out. baseURL and timeOut are shared
 * state read at request time, so changing them affects only later requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Base;

namespace Draradex.Foundation.Unity
{
    public class RealServerConnection: ServerConnection, Service
    {
        private string baseURL;
        private float timeOut;

        /// <summary>
        /// The ConfigurationManager is handed this instance during construction, so it must already
        /// be registered with the ServiceLocator when this is created.
        /// </summary>
        public RealServerConnection()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure<RealServerConnection>(this);
        }

        public void SetTimeOut(float timeOut)
        {
            this.timeOut = timeOut;
        }

        public void SetBaseURL(string url)
        {
            this.baseURL = url;
        }

        public void Request(HTTPRequest request, Action<string> onSuccess, Action onFailure)
        {
            Debug.Log("requesting " + request.path);
            var www = CreateWWWFrom(request);
            www.SetTimeOut(timeOut);
            // The failure callback takes no argument, so it is wrapped to discard the string that
            // Connecting passes.
            ServiceLocator.Find<Clock>().RegisterCoroutine(Connecting(www, onSuccess, (_) => onFailure()));
        }

        private TimeoutableWWW CreateWWWFrom(HTTPRequest request)
        {
            // For example, base "base" and path "scores" give "base/scores".
            string url = String.Format("{0}/{1}", baseURL, request.path);
            switch (request.requestType)
            {
                case HTTPRequestType.POST:
                    byte[] postData = Encoding.UTF8.GetBytes(request.body);
                    return new TimeoutableWWW(url, postData, request.headers);
                case HTTPRequestType.GET:
                    string parameters = FormatedParameters(request.parameters);
                    return new TimeoutableWWW(url + parameters, null, request.headers);
                default:
                    return null;
            }
        }

        private string FormatedParameters(Dictionary<string, string> parameters)
        {
            if (parameters.Count == 0)
            {
                return string.Empty;
            }
            var stringBuilder = new StringBuilder("?");
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                stringBuilder.Append(parameter.Key);
                stringBuilder.Append("=");
                stringBuilder.Append(parameter.Value);
                stringBuilder.Append("&");
            }
            // Drops the trailing ampersand: {a:1, b:2} builds "?a=1&b=2&" and returns "?a=1&b=2".
            // An empty dictionary returns early, so no lone "?" is appended.
            stringBuilder.Length--;
            return stringBuilder.ToString();
        }

        private IEnumerator Connecting(TimeoutableWWW request, Action<string> successCallback, Action<string> failCallback)
        {
            yield return request;
            if (request.isDone)
            {
                Debug.LogFormat("Response url: {0} | Message {1} ", request.url, request.text);
            }

            // A timeout takes precedence over any error, and both failure paths pass an empty
            // string.
            if (request.IsTimeOuted)
            {
                Debug.LogErrorFormat("Error: {0}", "Time Out");
                failCallback(string.Empty);
            }
            else if (!string.IsNullOrEmpty(request.error))
            {
                Debug.LogErrorFormat("Error: {0}", request.error);
                failCallback(string.Empty);
            }
            else
            {
                successCallback(request.text);
            }
        }
    }
}
