/*
 * Talks to the game server through the ServerConnection service. It registers the device to get a
 * cohort number, reports a cohort chosen offline, and fetches the balance config for a cohort.
 * Every request gets client-version and market headers, and JSON bodies carry the device
 * identifiers from CreateDefaultData. Responses are parsed in the TryExtract methods, which turn
 * any parse error into onFailure; transport failures reach onFailure directly through Request.
 */
using NiceJson;
using System;
using UnityEngine;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;

namespace Draradex
{
    public class RealServerCommunicationManager : ServerCommunicationManager, Service
    {
        /// <summary>
        /// Posts the device identifiers to register. On success the body must contain data.cohort;
        /// for example, {"data":{"cohort":3}} passes 3 to onSuccess.
        /// </summary>
        public void RequestUserCohort(Action<int> onSuccess, Action onFailure)
        {
            var info = CreateDefaultData();

            var requestBuilder = new HTTPRequestBuilder()
                .AddHeader("Content-Type", "application/json")
                .SetType(HTTPRequestType.POST)
                .SetBody(info.ToJsonString())
                .SetPath("register");

            AddDefaultHeadersTo(requestBuilder);

            var request = requestBuilder.Build();

            ServiceLocator.Find<ServerConnection>().Request(request, (response) => { TryExtractCohort(response, onSuccess, onFailure); }, onFailure);
        }

        /// <summary>
        /// Fire-and-forget: both callbacks are empty, so neither success nor failure is reported
        /// back.
        /// </summary>
        public void SendUserCohort(int cohortVersion)
        {
            var info = CreateDefaultData();

            info.Add("cohort", cohortVersion.ToString());

            var requestBuilder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.POST)
                .SetPath("register/offline")
                .SetBody(info.ToJsonString())
                .AddHeader("Content-Type", "application/json");

            AddDefaultHeadersTo(requestBuilder);
            var request = requestBuilder.Build();

            ServiceLocator.Find<ServerConnection>().Request(request,
                (s) => { }
                , () => { });
        }

        private void TryExtractCohort(string rawResponse, Action<int> onSuccess, Action onFailure)
        {
            // The -1 never reaches onSuccess, because a failed read returns early from the catch
            // block.
            var cohort = -1;

            try
            {
                var response = JsonNode.ParseJsonString(rawResponse);
                cohort = (int)response["data"]["cohort"];
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                onFailure();
                return;
            }

            // Called outside the try, so an exception thrown by onSuccess is not mistaken for a
            // bad response and does not also trigger onFailure.
            onSuccess(cohort);
        }

        public void RequestBalanceConfig(int cohortIndex, Action<JsonObject> onSuccess, Action onFailure)
        {
            var requestBuilder = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.GET)
                .SetPath("data")
                .AddParameter("cohort", cohortIndex.ToString());

            AddDefaultHeadersTo(requestBuilder);

            var request = requestBuilder
                .Build();

            ServiceLocator.Find<ServerConnection>().Request(request, (response) => { TryExtractConfig(response, onSuccess, onFailure); }, onFailure);
        }

        private void TryExtractConfig(string rawResponse, Action<JsonObject> onSuccess, Action onFailure)
        {
            JsonObject config = null;

            try
            {
                var json = JsonNode.ParseJsonString(rawResponse);

                // Any msg other than ok is treated as a failure, and data is not read.
                if (!json["msg"].ToString().Equals("ok"))
                {
                    onFailure();
                    return;
                }

                config = MonoEx.As<JsonObject>(json["data"]["config"]);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                onFailure();
                return;
            }

            onSuccess(config);
        }

        private HTTPRequestBuilder AddDefaultHeadersTo(HTTPRequestBuilder builder)
        {
            return builder.AddHeader("client-version", ServiceLocator.Find<PlatformFunctionalityManager>().VersionCode().ToString())
                .AddHeader("market", MarketCode());
        }

        /// <summary>
        /// Sent as the market header on every request.
        /// </summary>
        private string MarketCode()
        {
            return "1";
        }

        /// <summary>
        /// Built fresh on each call. RequestUserCohort and SendUserCohort send the same three
        /// identifiers, with SendUserCohort adding a cohort field.
        /// </summary>
        public JsonObject CreateDefaultData()
        {
            var device = ServiceLocator.Find<AndroidDeviceInformation>();
            return new JsonObject {
                { "androidId", device.AndroidID()},
                { "googleAdId", device.GoogleAdID() },
                { "identity", device.DeviceID() }
            };
        }
    }
}
