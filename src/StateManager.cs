using System;
using Keiwando.BigInteger;
using SeganX;
using UnityEngine;
using Draradex.Data.Configuration;

/// <summary>
/// Saved in the state manager's data; the persistent loaders of sharing and invitations read and
/// write it, and StateManager.Save stores it with the rest.
/// </summary>
[Serializable]
public class GlobalConfig
{
    public int gameSharedTimes;
    public int inviationRewardedTimes;
    public string lastGeneratedInvitationCode = string.Empty;
    public string[] usedInvitationCodes = new string[0];
}

/// <summary>
/// Everything the state manager keeps between runs, saved as JSON under "StateManagerData".
/// BigInteger values are kept as decimal strings.
/// </summary>
[Serializable]
public class StateManagerData
{
    public bool isFinishedTutorial;
    public string lastTutorialId = string.Empty;
    public int lastTutorialState;
    public int lastGeneratedUnitTileId = -1;
    public int gameSession;
    public bool isRated;
    public bool isAttackButtonActive;
    public int currentBoss;
    public string bossRemainingHP = "0";
    public int maxUnitLevel;
    public string lastEnemyReward = "0";
    public int packShopState;
    public string addedCoinFromStart = "0";
    public int upgradeUnitLevelForAd;
    public int videoUnitId;
    public int royalCourier1ForAd;
    public int royalCourier2ForAd;
    public long lastExitTimeTicks;
    public GlobalConfig globalConfig = new GlobalConfig();
}

/// <summary>
/// Keeps the game's progress flags and counters. Setters change memory only; Save writes them
/// (Main calls it on quit and pause).
/// </summary>
public class StateManager
{
    const string SaveKey = "StateManagerData";

    public static StateManager Instance { get; private set; }

    StateManagerData data;
    StateManagerConfigurer gameConfig;

    public StateManager()
    {
        Instance = this;
        Load();
    }

    void Load()
    {
        data = JsonUtility.FromJson<StateManagerData>(PlayerPrefsEx.GetString(SaveKey, string.Empty));
        if (data == null)
        {
            data = new StateManagerData();
        }
    }

    public void Save()
    {
        PlayerPrefsEx.SetString(SaveKey, JsonUtility.ToJson(data));
    }

    public StateManagerConfigurer GameConfig()
    {
        return gameConfig;
    }

    public void SetGameConfig(StateManagerConfigurer config)
    {
        gameConfig = config;
    }

    public GlobalConfig GlobalConfig()
    {
        return data.globalConfig;
    }

    public bool GetIsFinishedTutorial()
    {
        return data.isFinishedTutorial;
    }

    public void SetIsFinishedTutorial(bool isFinished)
    {
        data.isFinishedTutorial = isFinished;
    }

    public string GetLastTutorialId()
    {
        return data.lastTutorialId;
    }

    public void SetLastTutorialId(string id)
    {
        data.lastTutorialId = id;
    }

    public int GetLastTutorialState()
    {
        return data.lastTutorialState;
    }

    public int GetLastGeneratedUnitTileId()
    {
        return data.lastGeneratedUnitTileId;
    }

    public void SetLastGeneratedUnitTileId(int tileId)
    {
        data.lastGeneratedUnitTileId = tileId;
    }

    public int GetGameSession()
    {
        return data.gameSession;
    }

    public void IncreaseGameSession()
    {
        data.gameSession++;
    }

    /// <summary>
    /// Sessions before this one: 0 during the first session.
    /// </summary>
    public int GetAmountGameSessionFromStart()
    {
        return Math.Max(0, data.gameSession - 1);
    }

    public bool IsRatedBefore()
    {
        return data.isRated;
    }

    public void SetRateState(bool isRated)
    {
        data.isRated = isRated;
    }

    public bool GetIsAttackButtonActive()
    {
        return data.isAttackButtonActive;
    }

    public void SetIsAttackButtonActive(bool isActive)
    {
        data.isAttackButtonActive = isActive;
    }

    public int GetCurrentBoss()
    {
        return data.currentBoss;
    }

    public void SetCurrentBoss(int boss)
    {
        data.currentBoss = boss;
    }

    /// <summary>
    /// 0 while none is kept.
    /// </summary>
    public BigInteger GetBossRemainingHP()
    {
        return BigInteger.Parse(data.bossRemainingHP);
    }

    public void SetBossRemainingHP(BigInteger hp)
    {
        data.bossRemainingHP = hp.ToString();
    }

    public int GetMaxUnitLevel()
    {
        return data.maxUnitLevel;
    }

    public void SetMaxUnitLevel(int level)
    {
        data.maxUnitLevel = level;
    }

    public BigInteger GetLastEnemyReward()
    {
        return BigInteger.Parse(data.lastEnemyReward);
    }

    public void SetLastEnemyReward(BigInteger reward)
    {
        data.lastEnemyReward = reward.ToString();
    }

    public int GetPackShopState()
    {
        return data.packShopState;
    }

    public BigInteger GetAddedCoinFromStart()
    {
        return BigInteger.Parse(data.addedCoinFromStart);
    }

    public int GetUpgradeUnitLevelForAd()
    {
        return data.upgradeUnitLevelForAd;
    }

    public int GetVideoUnitId()
    {
        return data.videoUnitId;
    }

    public int GetRoyalCurier1ForAd()
    {
        return data.royalCourier1ForAd;
    }

    public int GetRoyalCurier2ForAd()
    {
        return data.royalCourier2ForAd;
    }

    /// <summary>
    /// Now while no exit time was ever kept, so a first start counts no time away.
    /// </summary>
    public DateTime GetLastExitTime()
    {
        if (data.lastExitTimeTicks <= 0)
        {
            return DateTime.Now;
        }
        return new DateTime(data.lastExitTimeTicks);
    }

    public void SetLastExitTime(DateTime time)
    {
        data.lastExitTimeTicks = time.Ticks;
    }
}
