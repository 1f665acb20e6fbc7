using System;
using Keiwando.BigInteger;
using SeganX;
using UnityEngine;

/// <summary>
/// The player's saved level and currency, under "UserSystemData". The currency is kept as a
/// decimal string.
/// </summary>
[Serializable]
public class UserSystemData
{
    public int level = 1;
    public string currency = "0";
}

/// <summary>
/// Holds the player's level and currency. Changes stay in memory until Save (Main calls it on quit
/// and pause).
/// </summary>
public class UserSystem
{
    const string SaveKey = "UserSystemData";

    public static UserSystem Instance { get; private set; }

    int level = 1;
    BigInteger currency = 0;

    public UserSystem()
    {
        Instance = this;
        Load();
    }

    void Load()
    {
        var data = JsonUtility.FromJson<UserSystemData>(PlayerPrefsEx.GetString(SaveKey, string.Empty));
        if (data == null)
        {
            data = new UserSystemData();
        }
        level = data.level;
        currency = string.IsNullOrEmpty(data.currency) ? 0 : BigInteger.Parse(data.currency);
    }

    public void Save()
    {
        var data = new UserSystemData();
        data.level = level;
        data.currency = currency.ToString();
        PlayerPrefsEx.SetString(SaveKey, JsonUtility.ToJson(data));
    }

    public int GetLevel()
    {
        return level;
    }

    public void AddCurrency(BigInteger amount)
    {
        currency = currency + amount;
    }

    /// <summary>
    /// Takes the amount only when the player has that much; returns whether it did.
    /// </summary>
    public bool SpendCurrency(BigInteger amount)
    {
        if (currency < amount)
        {
            return false;
        }
        currency = currency - amount;
        return true;
    }

    public BigInteger GetCurrency()
    {
        return currency;
    }

    public string GetCurrencyString()
    {
        return UtilitySystem.GetFormattedCurrency(currency);
    }

    public string GetAllCurrencyString()
    {
        return currency.ToString();
    }

    public bool IsCurrencyBiggerThan(int value)
    {
        return currency > value;
    }

    public bool IsCurrencyEqualTo(int value)
    {
        return currency == value;
    }
}
