namespace Draradex.BaseGame.Configuration
{
    /// <summary>
    /// Non-generic marker, so configurers of different types can share one list.
    /// </summary>
    public interface Configurer
    {
    }

    public interface Configurer<T>
    {
        void Configure(T entity);
    }
}
