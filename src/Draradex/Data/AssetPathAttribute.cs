using System;
using UnityEngine;

namespace Draradex.Data
{
  /// <summary>
  /// A Property attribute that will be applied to a string and return the path to the requested asset.
  /// 
  /// <p> This assumes that if C is of type T and C.ConfigPath is set as a path to the that asset of type T then
  /// When the editor applies this attribute it will ask unity for an asset of that type at the configured
  /// Path for the asset.
  /// </p>
  /// <p>Note: This attribute only applies to a string property.</p>
  /// </summary>
  public class AssetPathAttribute : PropertyAttribute
  {
    /// <summary>
    /// The type of Unity Object to ask for upon resolving the path. Assumes that the asset at
    /// the desired path is of this type.
    /// </summary>
    public Type type;

    /// <summary>
    /// if <c>true</c> treat the given path it is located in the Resources
    /// folder. Default is <c>false</c>.
    /// </summary>
    public bool treatAsResource;

    /// <summary>
    /// If no type is given it defaults to a Text Asset
    /// </summary>
    public AssetPathAttribute()
    {
      // Only the parameterless form falls back to TextAsset. treatAsResource keeps its field
      // default of false.
      type = typeof(TextAsset);
    }

    /// <summary>
    /// Returns the path of asset of type <paramref name="type"/>
    /// </summary>
    /// <param name="type">Unity Object type to lookup asset of.</param>
    public AssetPathAttribute(Type type) : this(type, false)
    {

    }

    /// <summary>
    /// Returns the path of asset of type <paramref name="type"/>.
    /// <p>Treats as resource of treatAsResource is set to <c>true</c></p>
    /// </summary>
    /// <param name="type">The Unity Object type.</param>
    /// <param name="treatAsResource">Flag to treat as Resource folder asset.</param>
    public AssetPathAttribute(Type type, bool treatAsResource)
    {
      // A null type is stored as given. Only the parameterless constructor supplies a default
      // type.
      this.type = type;
      // When true, the string is treated as a path inside a Resources folder, not as a project
      // asset path.
      this.treatAsResource = treatAsResource;
    }
  }
}
