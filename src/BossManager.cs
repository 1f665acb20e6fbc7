using UnityEngine;

/// <summary>
/// Shows one boss (a clone of a boss prefab).
/// </summary>
public class BossPresenter : Base
{
    public int bossId;
    public BossConfig config;

    public BossPresenter Setup(int bossId)
    {
        this.bossId = bossId;
        var configs = gameManager.bossConfigs;
        if (configs != null && bossId >= 0 && bossId < configs.Length)
            config = configs[bossId];
        return this;
    }
}

/// <summary>
/// Holds the boss prefabs (one per boss config, by boss index) and the current boss.
/// </summary>
public class BossManager : Base
{
    public GameObject[] bossObjects;

    void Awake()
    {
        // Rule: when the prefab lists fewer boss objects than boss configs, the last one repeats.
        var configs = gameManager != null ? gameManager.bossConfigs : null;
        if (configs == null || bossObjects == null || bossObjects.Length == 0 || bossObjects.Length >= configs.Length)
            return;
        var all = new GameObject[configs.Length];
        for (int i = 0; i < all.Length; i++)
        {
            all[i] = bossObjects[System.Math.Min(i, bossObjects.Length - 1)];
        }
        bossObjects = all;
    }

    public int GetCurrentBossIndex()
    {
        int count = gameManager.bossConfigs.Length;
        return Mathf.Clamp(StateManager.Instance.GetCurrentBoss(), 0, count - 1);
    }

    public BossConfig GetCurrentBoss()
    {
        return gameManager.bossConfigs[GetCurrentBossIndex()];
    }

    public GameObject GetBossObject(int bossIndex)
    {
        return bossObjects[bossIndex];
    }
}
