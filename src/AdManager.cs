using UnityEngine;

/// <summary>
/// Holds the cooldown settings of the rewarded ads, from AdManagerConfigurer (and the server
/// balance) when the manager wakes; the ad buttons that would wait on them are not built.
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

    void Awake()
    {
        Instance = this;
        CommonServices.ConfigurationManager().Configure(this);
    }

    /// <summary>
    /// The tutorial's end starts the cooldowns; nothing here waits on them.
    /// </summary>
    public void ForceStartCoroutins()
    {
    }
}
