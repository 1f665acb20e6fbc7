namespace Draradex.Foundation.Base
{
    public interface PersistentDataManager
    {
        void Save();
        void Load();
        void Register(PersistentDataLoader loader);
        void UnRegister(PersistentDataLoader loader);
        bool Has(PersistentDataLoader loader);
    }
}
