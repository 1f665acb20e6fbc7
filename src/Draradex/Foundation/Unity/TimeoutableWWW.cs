/*
 * Extends WWW so that a coroutine waiting on it stops after a set number of seconds and marks the
 * request as timed out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Draradex.Foundation.Unity
{
    public class TimeoutableWWW : WWW
    {
        private float timeOut;
        private float elapsedTime;
        public bool IsTimeOuted { get; private set; }

        public TimeoutableWWW(string url, byte[] postData, Dictionary<string, string> headers) : base(url, postData, headers)
        {
            elapsedTime = 0;
            IsTimeOuted = false;
        }

        public void SetTimeOut(float timeOut)
        {
            this.timeOut = timeOut;
        }

        public override bool keepWaiting
        {
            get
            {
                // Unity polls keepWaiting each frame, and elapsed frame time accumulates until it
                // exceeds timeOut, which is zero unless SetTimeOut is called.
                if (elapsedTime > timeOut)
                {
                    IsTimeOuted = true;
                    return false;
                }
                elapsedTime += Time.deltaTime;
                return base.keepWaiting;
            }
        }
    }
}
