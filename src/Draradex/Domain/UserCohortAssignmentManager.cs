using System;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    /// <summary>
    /// Keeps the player's cohort (test group); -1 means none is assigned yet. The value is saved
    /// by CohortAssignmentManagerPersistentLoader.
    /// </summary>
    public class UserCohortAssignmentManager : Service
    {
        private const int noCohort = -1;

        private int defaultCohort;
        private int assignedCohortVersion = noCohort;

        public UserCohortAssignmentManager(int defaultCohort)
        {
            this.defaultCohort = defaultCohort;
        }

        public int AssignedCohortVersion()
        {
            return assignedCohortVersion;
        }

        public void SetAssignedCohortVersion(int cohortVersion)
        {
            assignedCohortVersion = cohortVersion;
        }

        /// <summary>
        /// Asks the server for a cohort only when none is assigned. When the server cannot answer,
        /// the default cohort is taken and reported to the server.
        /// </summary>
        public void Initialize(Action onAssigned)
        {
            if (assignedCohortVersion != noCohort)
            {
                onAssigned();
                return;
            }

            ServiceLocator.Find<ServerCommunicationManager>().RequestUserCohort(
                (cohort) =>
                {
                    SetAssignedCohortVersion(cohort);
                    onAssigned();
                },
                () =>
                {
                    SetAssignedCohortVersion(defaultCohort);
                    ServiceLocator.Find<ServerCommunicationManager>().SendUserCohort(defaultCohort);
                    onAssigned();
                });
        }
    }
}
