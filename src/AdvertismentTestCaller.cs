/*
 * Requests a rewarded ad from the AdvertismentPlayer found through ServiceLocator, passing this
 * component's success and failure handlers.
 */
using UnityEngine;
using Draradex.Foundation;
using Draradex.Foundation.Base;

public class AdvertismentTestCaller : MonoBehaviour
{
	public void TestAdvertisment()
	{
        ServiceLocator.Find<AdvertismentPlayer>().RequestAd((int)AdType.Rewarded, OnSuccess, OnFailed);
	}

    private void OnSuccess()
    {

	}

    private void OnFailed(AdRequestFailedReason reason)
    {

	}
}
