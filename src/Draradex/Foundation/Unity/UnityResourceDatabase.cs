using UnityEngine;

namespace Draradex.Foundation.Unity
{
    public class UnityResourceDatabase : Service
    {
        /// <summary>
        /// The key is a path under Resources; a missing resource gives null.
        /// </summary>
        public T Find<T>(string key) where T : Object
        {
            return Resources.Load<T>(key);
        }
    }
}
