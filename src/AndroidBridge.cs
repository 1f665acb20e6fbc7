using System;

/// <summary>
/// Holds the in-app product list its configurer assigns. Nothing in the game creates one; it has
/// no behaviour.
/// </summary>
public class AndroidBridge
{
    [Serializable]
    public class ProductInfo
    {
    }

    public ProductInfo[] productsInfo;
}
