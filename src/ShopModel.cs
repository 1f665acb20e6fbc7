using System;
using SeganX;
using UnityEngine;
using Draradex.Data.Configuration;

/// <summary>
/// When the pack shop button was first unlocked, saved under "ShopModelData".
/// </summary>
[Serializable]
public class ShopModelData
{
    public bool isUnlocked;
    public long unlockTimeTicks;
    public int unlockSession;
}

/// <summary>
/// The pack shop: its packs (from ShopConfigurer) and when its button was first unlocked.
/// </summary>
public class ShopModel
{
    const string SaveKey = "ShopModelData";

    ShopConfigurer.PackConfig[] packConfigs;
    ShopModelData data;

    public ShopModel()
    {
        data = JsonUtility.FromJson<ShopModelData>(PlayerPrefsEx.GetString(SaveKey, string.Empty));
        if (data == null)
        {
            data = new ShopModelData();
        }
        CommonServices.ConfigurationManager().Configure(this);
    }

    public void SetPackConfigs(ShopConfigurer.PackConfig[] packs)
    {
        packConfigs = packs;
    }

    public ShopConfigurer.PackConfig[] PackConfigs()
    {
        return packConfigs;
    }

    /// <summary>
    /// True when some bought pack holds an item of this type.
    /// </summary>
    public bool HasBoughtBefore(ShopItemType type)
    {
        foreach (var pack in packConfigs)
        {
            if (Array.IndexOf(pack.shopItemTypes, type) >= 0
                && AppStore.IsPurchased(pack.id.ToString()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlocked from the configured level on. The first time it is, the time and game session are
    /// saved.
    /// </summary>
    public bool IsShopButtonUnlocked()
    {
        bool unlocked = UserSystem.Instance.GetLevel() >= StateManager.Instance.GameConfig().packShopStartLevel;
        if (unlocked && !data.isUnlocked)
        {
            data.isUnlocked = true;
            data.unlockTimeTicks = DateTime.Now.Ticks;
            data.unlockSession = StateManager.Instance.GetGameSession();
            PlayerPrefsEx.SetString(SaveKey, JsonUtility.ToJson(data));
        }
        return unlocked;
    }

    public DateTime GetBuildTimeTime()
    {
        return new DateTime(data.unlockTimeTicks);
    }

    public int GetBuildTimeSession()
    {
        return data.unlockSession;
    }
}
