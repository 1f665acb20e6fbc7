using System;
using Keiwando.BigInteger;

/// <summary>
/// Identifies a shop item; id is the unit level.
/// </summary>
[Serializable]
public class ShopItemData
{
    public int id;
}

/// <summary>
/// One unit in the soldier shop, priced by its UnitConfig.
/// </summary>
public class ShopItemModel
{
    public UnitConfig config;

    public ShopItemModel(UnitConfig config)
    {
        this.config = config;
    }

    public BigInteger GetCurrentPrice()
    {
        return config.price;
    }
}
