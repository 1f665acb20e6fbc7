using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cooldowns of the rewarded ads. The periods and keys come from AdManagerConfigurer (and the
/// server balance) when the manager wakes. An ad is ready while its cooldown is not running.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance { get; private set; }

    //1.Damage*2
    public int x2DamagePeriodTime;
    //2.coin+
    public int coinPlusPeriodTime;
    //3.coin*2
    public int x2CoinPeriodTime;
    //4.fullfill
    public int fullfillPeriodTime;
    //5.freeItem
    public int freeItemPeriodTime;

    public string x2DamageDatabaseString;
    public string coinPlusDatabaseString;
    public string x2CoinDatabaseString;
    public string fullfillDatabaseString;
    public string freeItemDatabaseString;

    Dictionary<string, bool> readyAds = new Dictionary<string, bool>();

    void Awake()
    {
        Instance = this;
        CommonServices.ConfigurationManager().Configure(this);
    }

    /// <summary>
    /// Starts one cooldown per rewarded ad; each marks its ad ready when its period has passed.
    /// </summary>
    public void ForceStartCoroutins()
    {
        StartCooldown(x2DamagePeriodTime, x2DamageDatabaseString);
        StartCooldown(coinPlusPeriodTime, coinPlusDatabaseString);
        StartCooldown(x2CoinPeriodTime, x2CoinDatabaseString);
        StartCooldown(fullfillPeriodTime, fullfillDatabaseString);
        StartCooldown(freeItemPeriodTime, freeItemDatabaseString);
    }

    /// <summary>
    /// Starts the ad's cooldown, as when its ad has been watched.
    /// </summary>
    public void StartCooldown(int periodTime, string databaseString)
    {
        StartCoroutine(Cooldown(periodTime, databaseString));
    }

    public bool IsAdReady(string databaseString)
    {
        bool ready;
        return !readyAds.TryGetValue(databaseString ?? string.Empty, out ready) || ready;
    }

    IEnumerator Cooldown(int periodTime, string databaseString)
    {
        string key = databaseString ?? string.Empty;
        readyAds[key] = false;
        yield return new WaitForSeconds(periodTime);
        readyAds[key] = true;
    }
}
