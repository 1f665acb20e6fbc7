/*
 * Keeps a list of persistent-data loaders and runs Save or Load on each one, in the order they
 * were registered.
 */
using System.Collections.Generic;
using Draradex.Foundation;

namespace Draradex.Foundation.Base
{
    public class BasicPersistentDataManager : PersistentDataManager, Service
    {
        private readonly List<PersistentDataLoader> loaders = new List<PersistentDataLoader>();

        public void Save()
        {
            foreach (var loader in loaders)
            {
                loader.Save();
            }
        }

        public void Load()
        {
            foreach (var loader in loaders)
            {
                loader.Load();
            }
        }

        public void Register(PersistentDataLoader loader)
        {
            // Duplicates are not checked, so a loader registered twice is saved and loaded twice,
            // and UnRegister removes only one occurrence.
            loaders.Add(loader);
        }

        public void UnRegister(PersistentDataLoader loader)
        {
            loaders.Remove(loader);
        }

        public bool Has(PersistentDataLoader loader)
        {
            return loaders.Contains(loader);
        }
    }
}
