using UnityEngine;

/// <summary>
/// An attribute that names an array property which is to be filled with all objects found
/// under the resources folder.
///
/// <p>Example: If one wants all found 'bossConfigs' then one would attach this attribute
/// with the propertyName of 'bossConfigs'.</p>
/// </summary>
public class AutoFillAssetArrayAttribute : PropertyAttribute
{
    /// <summary>
    /// Must match the target array's serialized field name exactly, because the array is found
    /// through this string, not through a reference.
    /// </summary>
    public readonly string propertyName;

    /// <summary>
    /// Sole constructor. Takes in the name of the property.
    /// </summary>
    /// <param name="propertyName">Name of property</param>
    public AutoFillAssetArrayAttribute(string propertyName)
    {
        this.propertyName = propertyName;
    }
}
