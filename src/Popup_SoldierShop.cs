using System.Collections.Generic;
using Keiwando.BigInteger;
using SeganX;
using UnityEngine;
using UnityEngine.UI;
using Draradex;

/// <summary>
/// The soldier shop: one item per unit level; buying one spends its price and places that unit on
/// a free tile.
/// </summary>
public class Popup_SoldierShop : GameState
{
    public SoldierShopItem itemTemplate;
    public Transform content;
    public float itemSpacing = 1.2f;
    public List<SoldierShopItem> items = new List<SoldierShopItem>();

    public State_InGame state;
    bool ignoreBack;

    public Popup_SoldierShop Setup(State_InGame state)
    {
        this.state = state;
        var configs = gameManager.unitConfigs;
        for (int level = 0; level < configs.Length; level++)
        {
            var item = Instantiate(itemTemplate, content, false);
            item.gameObject.SetActive(true);
            var position = new Vector3(content.position.x, content.position.y - level * itemSpacing, content.position.z);
            item.transform.position = position;
            item.buttonImage.transform.position = new Vector3(position.x + 1.5f, position.y, position.z);
            items.Add(item.Setup(this, level));
        }
        CommonServices.EventManager().Propagate(new SoldierShopOpened(), this);
        return this;
    }

    public void SetIgnoreBack(bool ignore)
    {
        ignoreBack = ignore;
    }

    public override void Back()
    {
        if (ignoreBack)
            return;
        CommonServices.EventManager().Propagate(new SoldierShopClosedEvent(PopupClosingType.Phone), this);
        base.Back();
    }

    /// <summary>
    /// Buys one unit of the level: fails with NoSlot when the board is full, NoMoney when the
    /// price cannot be spent.
    /// </summary>
    public bool Buy(int level)
    {
        var model = gameManager.shopItemModels[level];
        var data = new ShopItemData { id = level };
        var tile = gameManager.boardModel.GetFreeTile();
        if (tile == null)
        {
            CommonServices.EventManager().Propagate(new SoldierItemPurchaseFailedEvent(data, model, SoldierPurchaseFailureReason.NoSlot), this);
            return false;
        }
        BigInteger price = model.GetCurrentPrice();
        if (!UserSystem.Instance.SpendCurrency(price))
        {
            CommonServices.EventManager().Propagate(new SoldierItemPurchaseFailedEvent(data, model, SoldierPurchaseFailureReason.NoMoney), this);
            return false;
        }
        state.unitManager.GenerateUnit(tile, level, true, BoxType.Normal);
        CommonServices.EventManager().Propagate(new SoldierItemPurchaseSucceededEvent(data, model, SoldierPurchaseType.Normal), this);
        return true;
    }
}

/// <summary>
/// One item of the soldier shop (a unit level with its price and buy button).
/// </summary>
public class SoldierShopItem : Base
{
    public Image buttonImage;
    public Text nameText;
    public Text priceText;
    public int level;

    Popup_SoldierShop shop;

    public SoldierShopItem Setup(Popup_SoldierShop shop, int level)
    {
        this.shop = shop;
        this.level = level;
        gameObject.name = "Item" + level;
        nameText.text = gameManager.unitConfigs[level].unitName;
        priceText.text = gameManager.shopItemModels[level].GetCurrentPrice().ToString();
        return this;
    }

    public void BuyButton()
    {
        shop.Buy(level);
    }
}
