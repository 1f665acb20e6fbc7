/*
 * Server calls for the cohort and balance config; on RequestUserCohort failure,
 * UserCohortAssignmentManager sends its default cohort back.
 */
using System;
using NiceJson;

namespace Draradex.Foundation.Base
{
    public interface ServerCommunicationManager
    {
        void RequestUserCohort(Action<int> onSuccess, Action onFailure);
        void SendUserCohort(int cohortVersion);
        void RequestBalanceConfig(int cohortIndex, Action<JsonObject> onSuccess, Action onFailure);
    }
}
