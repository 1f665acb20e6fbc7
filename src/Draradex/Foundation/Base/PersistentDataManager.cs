/*
 * Saves and loads the game's data, with loaders added through Register.
 */
namespace Draradex.Foundation.Base
{
    public interface PersistentDataManager
    {
        void Save();
        void Load();
        void Register(PersistentDataLoader loader);
    }
}
