using Draradex.BaseGame.Configuration;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;

/// <summary>
/// Provides static accessors for services commonly required
/// for a game project
/// </summary>
public static class CommonServices
{
    /// <summary>
    /// Access the event manager using ServiceLocator.Find
    /// </summary>
    /// <remarks>
    /// This returns the EventManager that is currently attached at runtime
    /// </remarks>
    /// <returns>The event manager</returns>
    public static EventManager EventManager()
    {
        // Looked up on every call and not cached here, so callers get whichever instance is
        // registered at that moment.
        return ServiceLocator.Find<EventManager>();
    }

    /// <summary>
    /// Accesses the resource database using ServiceLocator.Find
    /// </summary>
    /// <returns>The resource database</returns>
    public static UnityResourceDatabase ResourceDatabase()
    {
        return ServiceLocator.Find<UnityResourceDatabase>();
    }

    /// <summary>
    /// Accesses the configuration manager using ServiceLocator.Find
    /// </summary>
    /// <returns>The configuration manager</returns>
    public static ConfigurationManager ConfigurationManager()
    {
        return ServiceLocator.Find<ConfigurationManager>();
    }
}
