using UnityEngine;

/// <summary>
/// One unit level; its index in gameManager.unitConfigs is the level. production is the coins per
/// second of one unit of this level.
/// </summary>
public class UnitConfig : ScriptableObject
{
    public string unitName;
    public int production;
    public int price;
}
