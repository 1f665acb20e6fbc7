// Stand-in for the SeganX framework's GameObjectEx extension helpers (global namespace).
using UnityEngine;

public static class GameObjectEx
{
    /// <summary>
    /// Instantiates the prefab under parent and returns its T component.
    /// </summary>
    public static T Clone<T>(this GameObject prefab, Transform parent, bool worldPositionStays) where T : Component
    {
        return Object.Instantiate(prefab, parent, worldPositionStays).GetComponent<T>();
    }
}
