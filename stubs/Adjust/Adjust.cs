// Stand-in for the Adjust analytics SDK (com.adjust.sdk): keeps each tracked event and logs it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public readonly string eventToken;
        public readonly Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters[key] = value;
        }
    }

    public static class Adjust
    {
        public static List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        /// <summary>
        /// Unlike the SDK, which sends events to Adjust's servers, this stub only keeps and logs
        /// them.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            TrackedEvents.Add(adjustEvent);
            var parameters = string.Join(", ", adjustEvent.callbackParameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Adjust: tracked " + adjustEvent.eventToken + " {" + parameters + "}");
        }
    }
}
