/*
 * One piece of saved state, registered through PersistentDataManager.Register.
 */
namespace Draradex.Foundation.Base
{
    public interface PersistentDataLoader
    {
        void Load();
        void Save();
    }
}
