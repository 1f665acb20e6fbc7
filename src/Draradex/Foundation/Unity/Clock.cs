/*
 * Runs delayed callbacks or arbitrary coroutines on this MonoBehaviour. Register waits delay
 * seconds of scaled time, then invokes the callback.
 */
using System.Collections;
using UnityEngine;

namespace Draradex.Foundation.Unity {

	public class Clock : MonoBehaviour, Service {

		public void Register(float delay, System.Action callback) {
			StartCoroutine(DelayedCall(delay, callback));
		}

		private IEnumerator DelayedCall(float delay, System.Action callback) {
			yield return new WaitForSeconds(delay);
			callback();
		}

		public void RegisterCoroutine(IEnumerator routine) {
			StartCoroutine(routine);
		}
	}
}
