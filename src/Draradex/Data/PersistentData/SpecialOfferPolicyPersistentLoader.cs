/*
 * Loads and saves the SpecialOfferPolicyManager's PackShopPolicyData as JSON in PlayerPrefsEx
 * under a single key. If parsing gives null, Load falls back to new data. Save serializes whatever
 * data the manager currently holds.
 */
using System;
using SeganX;
using UnityEngine;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Draradex.Data.PersistentData
{
    public class SpecialOfferPolicyPersistentLoader : PersistentDataLoader
    {
        public void Load()
        {
            var data = JsonUtility.FromJson<PackShopPolicyData>(PlayerPrefsEx.GetString("PackShopPolicyDataEx", string.Empty));
            // Fallback data records the current local time as its last activation and marks the
            // pack discount as not yet initialized.
            if (data == null)
            {
                data = new PackShopPolicyData();
                data.lastActivatedTime = DateTime.Now.ToString();
                data.isInitializedPackDiscount = false;
            }
            
            ServiceLocator.Find<SpecialOfferPolicyManager>().Data = data;
        }

        public void Save()
        {
            PlayerPrefsEx.SetString("PackShopPolicyDataEx", JsonUtility.ToJson( ServiceLocator.Find<SpecialOfferPolicyManager>().Data));
            
        }

    }

}
