/*
 * Stores the cohort version assigned by a UserCohortAssignmentManager in PlayerPrefsEx under a
 * fixed key. The value is saved as JSON of a serializable class with a single field. Load reads
 * and parses the stored string and passes the version on to the manager. Save reads the version
 * back from the manager and writes it out.
 */
using SeganX;
using UnityEngine;
using Draradex.Domain;
using Draradex.Foundation.Base;

namespace Draradex.Data.PersistentData
{
    public class CohortAssignmentManagerPersistentLoader : PersistentDataLoader
    {

        
        const string key = "CohortData";

        UserCohortAssignmentManager cohortManager;



        public CohortAssignmentManagerPersistentLoader(UserCohortAssignmentManager cohortManager)
        {
            this.cohortManager = cohortManager;
        }

        public void Load() {
            string dataJson = PlayerPrefsEx.GetString(key, null);
            CohortAssignmentData data = JsonUtility.FromJson<CohortAssignmentData>(dataJson);

            // When parsing gives null, the manager keeps its current version.
            if (data != null)
            {
                cohortManager.SetAssignedCohortVersion(data.cohortVersion);
            }


        }

        

        /// <summary>
        /// This is an explicit interface implementation, so Save can only be called through a
        /// PersistentDataLoader reference.
        /// </summary>
        void PersistentDataLoader.Save()
        {
            CohortAssignmentData data = new CohortAssignmentData();
            data.cohortVersion = cohortManager.AssignedCohortVersion();


            PlayerPrefsEx.SetString(key, JsonUtility.ToJson(data));
        }

        [System.Serializable]
        public class CohortAssignmentData
        {
            public int cohortVersion;
        }

    }

}
