namespace Draradex.Foundation
{
    /// <summary>
    /// Marker for objects kept in the ServiceLocator.
    /// </summary>
    public interface Service
    {
    }
}
