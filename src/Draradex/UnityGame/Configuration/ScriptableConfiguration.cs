using UnityEngine;
using Draradex.BaseGame.Configuration;

namespace Draradex.UnityGame.Configuration
{
    /// <summary>
    /// A configuration asset that registers itself, as the configurer of the types it serves,
    /// with a configuration manager.
    /// </summary>
    public abstract class ScriptableConfiguration : ScriptableObject
    {
        public abstract void RegisterSelf(ConfigurationManager manager);

        /// <summary>
        /// A new array holding the same elements (the elements themselves are not copied).
        /// </summary>
        protected T[] ShallowCopy<T>(T[] array)
        {
            return (T[])array.Clone();
        }
    }
}
